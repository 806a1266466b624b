-- Dormitory repairs, class fund, employment, material reports. Dates relative to today.
-- Room 101 (Dormitorys 11, 张三's), added once whoever adds it first.
INSERT INTO Dormitorys (ID, ActualNumber, cDepCode, Classes_ID, DataSetID, Name, Sex, Sort) SELECT 11, 2, '101', 7, '1', '101', '1', 1 WHERE NOT EXISTS (SELECT 1 FROM Dormitorys WHERE ID = 11);
-- The teacher's menu gets employment (M19), the student's material reports (M23).
UPDATE Parameters SET Value1 = Value1 || ',M19' WHERE ID = 112 AND Value = '2' AND Value1 NOT LIKE '%M19%';
UPDATE Parameters SET Value1 = Value1 || ',M23' WHERE ID = 112 AND Value = '1' AND Value1 NOT LIKE '%M23%';
-- Base students 张三 and 李四: the profile fields the employment SQL joins.
UPDATE tb_Person SET Sex = CASE Sex WHEN '男' THEN '1' WHEN '女' THEN '0' ELSE Sex END, CandidateType_ID = IFNULL(CandidateType_ID, 1), CurrentStatus = IFNULL(CurrentStatus, 1),
 IsNonresidential = IFNULL(IsNonresidential, 0), IsObtainStatus = IFNULL(IsObtainStatus, 1), SourceTypesID = IFNULL(SourceTypesID, 1),
 ReligiousBeliefs = IFNULL(ReligiousBeliefs, 0), PsychologicalProblems = IFNULL(PsychologicalProblems, 0) WHERE isid IN (1, 2);
-- Two more students of class 7: 郑八 lives in room 101 with 张三, 冯九 has a bad phone number.
INSERT INTO tb_Person (isid, StudentID, Code, Name, Sex, Password, Tel, Email, cDepCode, Grade_ID, Professional_ID, Classes_ID, Classes_Role, College_Role, IsDele, RegisterStatus, AuditingStatus, CandidateType_ID, CurrentStatus,
 IsNonresidential, IsObtainStatus, SourceTypesID, ReligiousBeliefs, PsychologicalProblems, DataSetID, ResidentialAddress, ResidentialAddressName) VALUES
 (801, '2024801', 801, '郑八', '1', '123456', '13800000801', 'zb@school.example', '101', 3, 5, 7, '', '', 0, 1, 1, 1, 1, 0, 1, 1, 0, 0, '1', 11, '1号楼101'),
 (802, '2024802', 802, '冯九', '0', '123456', '1380000080', NULL, '101', 3, 5, 7, '', '', 0, 1, 1, 1, 1, 0, 1, 1, 0, 0, '1', NULL, NULL);
INSERT INTO SeedValue (SeedKey, Value) VALUES ('PropertyManagementService', 810), ('EmploymentStatistics', 810), ('ClassStudentListReport_Person', 810), ('AttendClassStatus', 1000);
-- Dormitory repairs: states (99), methods (100: Value1 1 offered, Value2 1 off campus and paid, Value3 the instructions, '#' a new line),
-- the off-campus price list (101), the repairman of department 101 (103).
INSERT INTO Parameters (ID, Name, Value, Value1, Value2, Value3, cDepCode, Sort, IsDelete, Status) VALUES
 (99, '待维修', '1', NULL, NULL, NULL, NULL, 1, 0, 1), (99, '已完成', '2', NULL, NULL, NULL, NULL, 2, 0, 1), (99, '已延期', '3', NULL, NULL, NULL, NULL, 3, 0, 1),
 (100, '校内维修', '1', '1', '0', '写清故障后提交#宿管一周内上门', NULL, 1, 0, 1),
 (100, '校外维修', '2', '1', '1', '由{0}上门维修#电话{1}#上门费{2}元', NULL, 2, 0, 1),
 (100, '停用方式', '3', '0', '0', '不再提供', NULL, 3, 0, 1),
 (101, '水龙头更换', '30', '个', NULL, NULL, NULL, 1, 0, 1), (101, '灯管更换', '15', '根', NULL, NULL, NULL, 2, 0, 1),
 (103, '刘师傅', '13900000801', '330100198001010811', '20', '校外-收费维修', '101', 1, 0, 1);
-- Room 101's orders: 张三's open one, 郑八's extended one, a finished one (not listed).
INSERT INTO PropertyManagementService (ID, ProblemDescription, DormitoryBuildingConfiguration_ID, Person_isid, RepairMethods, RepairTel, RepairName, Repair_ID_Number, Repair_Photo, State, Remark, RepairDate, ConfirmDate, CompletionDate) VALUES
 (801, '台灯插座没电', 11, 1, 1, '', '', '', '', 1, '靠窗一侧', date('now', 'localtime', '-3 days'), NULL, NULL),
 (802, '门锁坏了', 11, 801, 2, '13900000801', '刘师傅', '330100198001010811', '', 3, '', date('now', 'localtime', '-20 days'), date('now', 'localtime', '-4 days'), NULL),
 (803, '窗帘杆掉了', 11, 1, 1, '', '', '', '', 2, '', date('now', 'localtime', '-30 days'), NULL, date('now', 'localtime', '-25 days'));
-- Class fund of class 7: projects of income (86) and spending (87); totals and this term's rows (500 in, 80 + 40 out).
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES
 (86, '班费收缴', '1', 1, 0, 1), (86, '活动结余', '2', 2, 0, 1), (87, '清洁用品', '1', 1, 0, 1), (87, '打印复印', '2', 2, 0, 1);
INSERT INTO ClassExpense (Classes_ID, Income, Spending) VALUES (7, 500, 120);
INSERT INTO ClassExpenses (IDs, Classes_ID, Type, Project, Remarks, Price, Maker, MakeDate) VALUES
 (801, 7, '1', '1', '每人收十元', 500, '张三', datetime('now', 'localtime', '-20 days')),
 (802, 7, '0', '1', '购买拖把', 80, '张三', datetime('now', 'localtime', '-5 days')),
 (803, 7, '0', '2', '打印资料', 40, '张三', datetime('now', 'localtime', '-3 days'));
-- Employment: 张三's units of 70 and 40 days ago, 郑八's of 5 days ago.
INSERT INTO EmploymentStatistics (ID, isid, Employment_unit, Organization_code, Unit_seat, Unit_contact, Unit_tel, CreateDate, IsIndustry_employment, IsWork) VALUES
 (800, 1, '临安五金店', '91330100X0', '临安', '何老板', '0571-00000800', datetime('now', 'localtime', '-70 days', 'start of day'), '是', '1'),
 (801, 1, '杭州软件公司', '91330100X1', '杭州', '陈经理', '0571-00000801', datetime('now', 'localtime', '-40 days', 'start of day'), '是', '1'),
 (802, 801, '宁波电子厂', '91330200X2', '宁波', '吴主管', '0574-00000802', datetime('now', 'localtime', '-5 days', 'start of day'), '是', '1');
-- Material reports: an open notice with an attachment (no report yet), an open one 张三 reported before, a closed one.
INSERT INTO ClassStudentListReport (ID, Title, Cause, Free1_Name, Free2_Name, IsStudents_through_app_to_report, IsUpLoadFile, StartDate, EndDate, CraeteDate) VALUES
 (801, '困难补助申请', '请填写家庭情况并上传证明材料。', '家庭人口', '年收入', 1, 1, date('now', 'localtime', '-5 days'), date('now', 'localtime', '+10 days'), date('now', 'localtime', '-6 days')),
 (802, '实习单位上报', '请填写实习单位。', '实习单位', NULL, 1, 0, date('now', 'localtime', '-5 days'), date('now', 'localtime', '+10 days'), date('now', 'localtime', '-5 days')),
 (803, '上学期评优', '已截止。', '事迹', NULL, 1, 0, date('now', 'localtime', '-60 days'), date('now', 'localtime', '-30 days'), date('now', 'localtime', '-61 days'));
INSERT INTO ClassStudentListReport_Class (ID, IDs, Classes_ID, Classes_Name, Grade_ID, Cause, NumberOfPeople, RealityNumberOfPeople, Status, Status_Name) VALUES
 (801, 8011, 7, '2024级软件1班', 3, '', 40, 0, 1, '未上报'), (802, 8021, 7, '2024级软件1班', 3, '', 40, 1, 1, '未上报'), (803, 8031, 7, '2024级软件1班', 3, '', 40, 0, 1, '未上报');
INSERT INTO ClassStudentListReport_Person (IDs, IDss, Student_isid, Free1, UpLoadFileName) VALUES (8021, 801, 1, '示范科技公司', '');
