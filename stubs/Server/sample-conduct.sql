-- Conduct grades, declarations, classroom events, dormitory information, conduct records.
-- The dormitory's second time window (115).
INSERT INTO Parameters (ID, Name, Value1, Value2, Sort, IsDelete, Status) SELECT 115, '晚归', '00:00:00', '23:59:59', 2, 0, 1 WHERE (SELECT COUNT(*) FROM Parameters WHERE ID = 115) = 1;
-- Conduct items and their levels; 未归 and 未晨练 are the dormitory's items.
INSERT INTO QualityTypeMaintenance (ID, cDepCode, DataSetID, IsDelete, IsSysParameter, Name, RewardsAndPunishmentsType, Status) VALUES
 (611, '101', '1', 0, 0, '好人好事', 1, 1), (612, '101', '1', 0, 0, '志愿服务', 1, 1), (613, '101', '1', 0, 0, '违纪', 2, 1),
 (614, '101', '1', 0, 1, '宿舍未归', 2, 1), (615, '101', '1', 0, 1, '未晨练', 2, 1);
INSERT INTO QualityTypeMaintenances (ID, IDs, cDepCode, IsDelete, IsSysParameter, Levels, Score, Sort, Status) VALUES
 (611, 6111, '101', 0, 0, '校级', 3, 1, 1), (611, 6112, '101', 0, 0, '班级', 1, 2, 1), (612, 6121, '101', 0, 0, '班级', 1, 1, 1),
 (613, 6131, '101', 0, 0, '警告', -2, 1, 1), (614, 6141, '101', 0, 1, '未归', -2, 1, 1), (615, 6151, '101', 0, 1, '未晨练', -1, 1, 1);
-- Base students are in school; 张三 keeps the dormitory with every dormitory role (6).
UPDATE tb_Person SET CurrentStatus = 1 WHERE CurrentStatus IS NULL;
INSERT INTO tb_Person_College_Role_Permissions (isid, Dormitory) VALUES (1, '6');
-- Two more students of class 7: 冯一 lives in room 101 with 张三, 褚二 (suspended, bad phone number) in room 102.
INSERT INTO tb_Person (isid, StudentID, Code, Name, Sex, Password, Tel, cDepCode, Grade_ID, Professional_ID, Classes_ID, Classes_Role, College_Role, IsDele, RegisterStatus, AuditingStatus, CandidateType_ID, CurrentStatus, DataSetID, ResidentialAddress, ResidentialAddressName, Nationality, PoliticalStatus) VALUES
 (601, '2024601', 601, '冯一', '1', '123456', '13800000601', '101', 3, 5, 7, '', '', 0, 1, 1, 1, 1, '1', 11, '1号楼101', '汉族', '团员'),
 (602, '2024602', 602, '褚二', '0', '123456', '1380000060', '101', 3, 5, 7, '', '', 0, 1, 1, 1, 2, '1', 612, '1号楼102', '汉族', '群众');
-- Dormitories: campuses, buildings, a floor; rooms 101 (张三's, ID 11), 102 and an empty 103.
INSERT INTO DormitoryBuildingConfiguration (ID, ClassificationType, DataSetID, Name, PID, Sort) VALUES
 (601, 1, '1', '南校区', 0, 1), (602, 2, '1', '1号楼', 601, 1), (603, 3, '1', '1层', 602, 1), (604, 1, '1', '西校区', 0, 2), (605, 2, '1', '5号楼', 604, 1);
INSERT INTO Dormitorys (ID, ActualNumber, cDepCode, Classes_ID, DataSetID, DormitoryBuilding_Campus_ID, DormitoryBuilding_Floor_ID, DormitoryBuilding_StoriedBuilding_ID, GroupSort, Name, Sex, Sort)
 SELECT 11, 2, '101', 7, '1', 601, 603, 602, 1, '101', '1', 1 WHERE NOT EXISTS (SELECT 1 FROM Dormitorys WHERE ID = 11);
INSERT INTO Dormitorys (ID, ActualNumber, cDepCode, Classes_ID, DataSetID, DormitoryBuilding_Campus_ID, DormitoryBuilding_Floor_ID, DormitoryBuilding_StoriedBuilding_ID, GroupSort, Name, Sex, Sort) VALUES
 (612, 1, '101', 7, '1', 601, 603, 602, 1, '102', '0', 2), (613, 0, '101', NULL, '1', 601, 603, 602, 1, '103', '1', 3);
-- Conduct records of today: audited lesson attendance (张三 late in two lessons, 李四 absent, 冯一 on leave at morning study),
-- 张三's audited and not yet audited declarations.
INSERT INTO AttendClassStatus (ID, Student_isid, StudentID, StudentName, StudentCode, Grade_ID, Grade_Name, Classes_ID, Classes_Name, Professional_ID, Professional_Name, DataSetID, cDepCode, cDepName, StudentsConductType, StudentsConductType_Name, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, Cause, TotalScore, lessonDate, Maker, AuditingPerson, AuditingStatus, AuditingStatusName, MyUser_isid, MyUser_Name)
 SELECT ID, isid, sid, nm, code, 3, '2024级', 7, '2024级软件1班', 5, '软件技术', '1', '101', '信息工程系', t, CASE t WHEN 1 THEN '课堂考勤' ELSE '日常素质评价' END, q, qn, ids, lv, cause, score, date('now', 'localtime') || ' 00:00:00', maker, '王老师', a, CASE a WHEN 1 THEN '同意' ELSE '未审核' END, 1, '王老师'
 FROM (SELECT 601 AS ID, 1 AS isid, '2024001' AS sid, '张三' AS nm, 1 AS code, 1 AS t, 504 AS q, '迟到' AS qn, NULL AS ids, NULL AS lv, '上课迟到' AS cause, -2 AS score, '王老师' AS maker, 1 AS a
       UNION ALL SELECT 602, 1, '2024001', '张三', 1, 2, 611, '好人好事', 6111, '校级', '拾金不昧', 3, '张三', 1
       UNION ALL SELECT 603, 2, '2024002', '李四', 2, 1, 501, '旷课', NULL, NULL, '无故旷课', -4, '王老师', 1
       UNION ALL SELECT 604, 1, '2024001', '张三', 1, 2, 612, '志愿服务', 6121, '班级', '参加社区志愿服务', 1, '张三', 0
       UNION ALL SELECT 605, 601, '2024601', '冯一', 601, 1, 502, '病假', NULL, NULL, '发烧', 0, '王老师', 1);
INSERT INTO AttendClassStatuss (ID, isid, Score, Section_ID, Section_Name) VALUES
 (601, 601, -1, 2, '第1-2节'), (601, 602, -1, 3, '第3-4节'), (603, 603, -4, 4, '第5-6节'), (605, 605, 0, 1, '早自习');
