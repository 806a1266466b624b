-- Push, student query and card, talk records, position reports.
-- JPush account (122): app key, master secret, seconds to wait for a position, minutes a position stays recent, days of authorisation.
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES
 (122, 'AppKey', 'xst-app-key', 1, 0, 1), (122, 'MasterSecret', 'xst-master-secret', 2, 0, 1), (122, '指令等待时间', '3', 3, 0, 1),
 (122, '位置时效', '10', 4, 0, 1), (122, '定位授权天数', '30', 5, 0, 1);
-- The teacher's menu gets the talk records (M13).
UPDATE Parameters SET Value1 = Value1 || ',M13' WHERE ID = 112 AND Value = '2' AND Value1 NOT LIKE '%M13%';
-- Three students of the teacher's class 7: one authorised for remote positions (with photos, parents and an old position),
-- one with a bad phone number, one whose authorisation ran out.
INSERT INTO tb_Person (isid, StudentID, Code, Name, Sex, Password, Tel, FatherTel, MotherTel, cDepCode, Grade_ID, Professional_ID, Classes_ID, Classes_Role, College_Role, IsDele, RegisterStatus, CurrentStatus, AuditingStatus, CandidateType_ID, DataSetID, Nationality, ReligiousBeliefs, PsychologicalProblems, HomeAddress, Photo, ID_Photo, LastLocalPhoneTel, Position_authorization_Start_Date, PositionReport) VALUES
 (401, '2024401', 4, '孙七', '1', '123456', '13800000401', '13900000401', '13700000401', '101', 3, 5, 7, '', '', 0, 1, 1, 1, 1, '1', '汉族', 0, 0, '杭州市滨江区', 'photos/2024401.jpg', 'photos/2024401_id.jpg', '13600000401', datetime('now', 'localtime', '-1 days'),
  '时间: ' || datetime('now', 'localtime', '-2 hours') || char(10) || '代码: 161' || char(10) || '纬度: 30.2' || char(10) || '经度: 120.1' || char(10) || '半径: 30' || char(10) || '地址: 学校' || char(10) || '运营商: 0' || char(10) || '定位类型: 网络定位成功' || char(10) || '位置描述: '),
 (402, '2024402', 5, '周八', '0', '123456', '1380000040', '', '', '101', 3, 5, 7, '', '', 0, 1, 1, 1, 1, '1', '汉族', 0, 0, '', NULL, NULL, NULL, NULL, NULL),
 (403, '2024403', 6, '吴十', '1', '123456', '13800000403', '', '', '101', 3, 5, 7, '', '', 0, 1, 1, 1, 1, '1', '汉族', 0, 0, '', NULL, NULL, NULL, datetime('now', 'localtime', '-60 days'), NULL);
-- Reviewed records this term: 孙七 -2 attendance, +3 conduct (101); 周八 -5 attendance (95); 吴十 none (100).
INSERT INTO AttendClassStatus (ID, Student_isid, StudentID, StudentName, StudentCode, Grade_ID, Grade_Name, Classes_ID, Classes_Name, Professional_ID, Professional_Name, DataSetID, cDepCode, cDepName, AuditingStatus, lessonDate, StudentsConductType, TotalScore) VALUES
 (401, 401, '2024401', '孙七', 4, 3, '2024级', 7, '2024级软件1班', 5, '软件技术', '1', '101', '信息工程系', 1, datetime('now', 'localtime', 'start of day'), 1, -2),
 (402, 401, '2024401', '孙七', 4, 3, '2024级', 7, '2024级软件1班', 5, '软件技术', '1', '101', '信息工程系', 1, datetime('now', 'localtime', 'start of day'), 2, 3),
 (403, 402, '2024402', '周八', 5, 3, '2024级', 7, '2024级软件1班', 5, '软件技术', '1', '101', '信息工程系', 1, datetime('now', 'localtime', 'start of day'), 1, -5);
