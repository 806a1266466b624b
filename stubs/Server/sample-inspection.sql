-- Classroom, dormitory, blackboard, league class and psychology course scoring; quantified class evaluation.
-- A scorer role (college role 701) opening the five scoring screens; 2024701 is today's scorer of each kind, 2024702 is not.
INSERT INTO Parameters (ID, Name, Value, Value1, Value2, Sort, IsDelete, Status) VALUES (40, '卫生检查员', '701', 'M18,M20,M21,M26,M27', '1', 701, 0, 1);
INSERT INTO tb_Person (isid, StudentID, Code, Name, Sex, Password, Tel, cDepCode, Grade_ID, Professional_ID, Classes_ID, Classes_Role, College_Role, IsDele, RegisterStatus, AuditingStatus, CurrentStatus, DataSetID, ResidentialAddress, ResidentialAddressName) VALUES
 (701, '2024701', 701, '孙七', '1', '123456', '13800000701', '101', 3, 5, 7, '', '701,', 0, 1, 1, 1, '1', 701, '东校区1号楼101'),
 (702, '2024702', 702, '周八', '1', '123456', '13800000702', '101', 3, 5, 701, '', '701,', 0, 1, 1, 1, '1', 702, '东校区1号楼102');
INSERT INTO Classes (ID, cDepCode, Grade_ID, IsDele, MyUser_ID, Name, Professional_ID, SimpleName, Status, HideStatistics) VALUES (701, '101', 3, 0, 1, '2024级软件2班', 5, '软件2班', 1, 0);
UPDATE Classes SET HideStatistics = 0 WHERE HideStatistics IS NULL;
UPDATE Parameters SET Value2 = '1' WHERE ID = 37 AND Value2 IS NULL;
-- Dormitories: a campus, its building, two rooms.
INSERT INTO DormitoryBuildingConfiguration (ID, ClassificationType, DataSetID, Name, PID, Sort) VALUES (701, 1, '1', '东校区', 0, 701), (702, 2, '1', '1号楼', 701, 702);
INSERT INTO Dormitorys (ID, ActualNumber, cDepCode, Classes_ID, DataSetID, DormitoryBuilding_Campus_ID, DormitoryBuilding_StoriedBuilding_ID, GroupSort, Name, Sex, Sort) VALUES
 (701, 4, '101', 7, '1', 701, 702, 1, '101', '1', 1), (702, 4, '101', 701, '1', 701, 702, 1, '102', '1', 2);
-- Score items (classroom 94, dormitory 74, blackboard 67, league class 69, psychology course 72), grade lock (95, 68, 70, 73: 1 any grade),
-- dormitory full marks (75) and mode (109: 0 deduction).
INSERT INTO Parameter (ID, DataSetID) VALUES (94, '1'), (74, '1'), (67, '1'), (69, '1'), (72, '1');
INSERT INTO Parameters (ID, Name, Value, Value1, Value2, Value3, cDepCode, Sort, IsDelete, Status) VALUES
 (94, '地面', '10', NULL, NULL, NULL, '101', 1, 0, 1), (94, '讲台', '10', NULL, NULL, NULL, '101', 2, 0, 1),
 (67, '内容', '10', NULL, NULL, NULL, '101', 1, 0, 1), (67, '书写', '10', NULL, NULL, NULL, '101', 2, 0, 1),
 (69, '主题', '10', NULL, NULL, NULL, '101', 1, 0, 1), (69, '参与', '10', NULL, NULL, NULL, '101', 2, 0, 1),
 (72, '纪律', '10', NULL, NULL, NULL, '101', 1, 0, 1), (72, '互动', '10', NULL, NULL, NULL, '101', 2, 0, 1),
 (74, '地面', '1', '-10', '', '1', '101', 1, 0, 1), (74, '床铺', '2', '-10', '', '1', '101', 2, 0, 1),
 (95, '教室卫生跨年级', '1', NULL, NULL, NULL, '101', 1, 0, 1), (68, '板书跨年级', '1', NULL, NULL, NULL, '101', 1, 0, 1),
 (70, '团课跨年级', '1', NULL, NULL, NULL, '101', 1, 0, 1), (73, '心理课跨年级', '1', NULL, NULL, NULL, '101', 1, 0, 1),
 (75, '寝室卫生满分', '100', NULL, NULL, NULL, '101', 1, 0, 1), (109, '寝室评分模式', '0', NULL, NULL, NULL, '101', 1, 0, 1);
-- Checks of each kind (State 1 classroom, 2 dormitory, 3 blackboard, 4 league class, 5 psychology): today (scorer 2024701) and a week ago
-- (scorers 2024701 and 2024001, each scored class 7 / room 101, 2024701 also class 701 / room 102).
INSERT INTO HealthExaminationMain (ID, cDepCode, CheckTime, DataSetID, State, Title)
 SELECT 700 + s * 10 + d, '101', datetime('now', 'localtime', 'start of day', (-7 * d) || ' days'), '1', s, '检查' || s
 FROM (SELECT 1 s UNION SELECT 2 UNION SELECT 3 UNION SELECT 4 UNION SELECT 5), (SELECT 0 d UNION SELECT 1);
INSERT INTO HealthExaminationPerson (ID, HealthExaminationMain_ID, Person_isid)
 SELECT ID, ID, 701 FROM HealthExaminationMain WHERE ID BETWEEN 710 AND 759 UNION ALL SELECT ID + 1, ID, 1 FROM HealthExaminationMain WHERE ID BETWEEN 710 AND 759 AND ID % 10 = 1;
INSERT INTO HealthExaminationScores (ID, HealthExaminationPerson_ID, Classes_ID, ResidentialAddress, Results, C_Number, C1, C2, Photo1)
 SELECT p.ID * 10 + c.n, p.ID, CASE WHEN p.ID / 10 = 72 THEN NULL ELSE c.cls END, CASE WHEN p.ID / 10 = 72 THEN c.room END,
  CASE WHEN p.ID / 10 = 72 THEN 100 - (10 - c.a) - (10 - c.b) ELSE c.a + c.b END, 2,
  i.n1 || '#' || CASE WHEN p.ID / 10 = 72 THEN '-10' ELSE '10' END || '#' || CASE WHEN p.ID / 10 = 72 THEN c.a - 10 ELSE c.a END,
  i.n2 || '#' || CASE WHEN p.ID / 10 = 72 THEN '-10' ELSE '10' END || '#' || CASE WHEN p.ID / 10 = 72 THEN c.b - 10 ELSE c.b END, c.photo
 FROM HealthExaminationPerson p
 JOIN (SELECT 1 k, 1 n, 7 cls, 701 room, 9 a, 8 b, 'photos/2024001.jpg' photo UNION SELECT 1, 2, 701, 702, 8, 7, NULL UNION SELECT 2, 1, 7, 701, 10, 9, 'photos/t001.jpg') c ON p.ID % 10 = c.k
 JOIN (SELECT 71 s, '地面' n1, '讲台' n2 UNION SELECT 72, '地面', '床铺' UNION SELECT 73, '内容', '书写' UNION SELECT 74, '主题', '参与' UNION SELECT 75, '纪律', '互动') i ON p.ID / 10 = i.s
 WHERE p.ID BETWEEN 710 AND 759;
-- Quantified class evaluation (M7): check items, terms (46), weeks (98) and this month's audited checks of the two classes.
INSERT INTO CheckTypeMaintenance (ID, cDepCode, DataSetID, IsDelete, IsSysParameter, Sort, Status) VALUES (701, '101', '1', 0, 0, 701, 1);
INSERT INTO CheckTypeMaintenances (ID, IDs, cDepCode, IsDelete, IsSysParameter, Levels, Sort, Status) VALUES (701, 7011, '101', 0, 0, '纪律', 1, 1), (701, 7012, '101', 0, 0, '卫生', 2, 1);
INSERT INTO ClassesCheck (AuditingStatus, cDepCode, CheckTypeMaintenance_ID, CheckTypeMaintenances_IDs, Classes_ID, Classes_Name, DataSetID, Grade_ID, Grade_Name, Month, MyUser_Name, Score, Weeks, Year)
 SELECT a, '101', 701, t, c, n, '1', 3, '2024级', CAST(strftime('%m', 'now', 'localtime') AS INTEGER), '王老师', s, 1, CAST(strftime('%Y', 'now', 'localtime') AS INTEGER)
 FROM (SELECT 1 a, 7011 t, 7 c, '2024级软件1班' n, 8 s UNION ALL SELECT 1, 7011, 7, '2024级软件1班', 10 UNION ALL SELECT 1, 7012, 7, '2024级软件1班', 7
  UNION ALL SELECT 1, 7011, 701, '2024级软件2班', 9 UNION ALL SELECT 1, 7012, 701, '2024级软件2班', 9 UNION ALL SELECT 0, 7012, 701, '2024级软件2班', 1);
