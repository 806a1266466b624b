-- Profiles, timetable, address books, department phones, video monitoring.
-- Base rows: sex coded as the profiles read it (1 男, 0 女); a candidate type; the grade in the address book (Value2 1).
UPDATE tb_Person SET Sex = CASE Sex WHEN '男' THEN '1' WHEN '女' THEN '0' ELSE Sex END, CandidateType_ID = IFNULL(CandidateType_ID, 1);
UPDATE tb_MyUser SET Sex = '1', JobTitleID = 1 WHERE isid = 1;
UPDATE Parameters SET Value2 = '1' WHERE ID IN (37, 40) AND Value2 IS NULL;
-- Fields a reviewed student may change (111).
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES
 (111, '身份证', '1', 1, 0, 1), (111, '父母电话', '1', 2, 0, 1), (111, '头像', '1', 3, 0, 1), (111, '家庭地址', '1', 4, 0, 1),
 (111, '原始学号', '0', 5, 0, 1), (111, '民族', '0', 6, 0, 1), (111, '出生日期', '1', 7, 0, 1), (111, '性别', '0', 8, 0, 1),
 (111, '户口性质', '0', 9, 0, 1), (111, '政治面貌', '0', 10, 0, 1), (111, '建行卡号', '1', 11, 0, 1);
-- A class role that keeps the timetable and a college role with the cadre address book.
INSERT INTO Parameters (ID, Name, Value, Value1, Value2, Sort, IsDelete, Status) VALUES
 (41, '学习委员', '901', 'M12,M30', '1', 901, 0, 1),
 (40, '系宣传部长', '902', 'M17', '1', 902, 0, 1);
-- Department phones (63).
INSERT INTO Parameters (ID, Name, Value, Value1, cDepCode, Sort, IsDelete, Status) VALUES
 (63, '系办公室', '0571-00000901', '李主任', '101', 1, 0, 1),
 (63, '学工办', '0571-00000902', '周老师', '101', 2, 0, 1);
-- A reviewed student: study committee member and college cadre.
INSERT INTO tb_Person (isid, StudentID, Code, Name, Sex, Password, Tel, cDepCode, Grade_ID, Professional_ID, Classes_ID, Classes_Role, College_Role, IsDele, RegisterStatus, AuditingStatus, CandidateType_ID, CurrentStatus, DataSetID, DateOfBirth, Nationality, ID_Number, HomeAddress, ZipCode, HouseholdRegister) VALUES
 (901, '2024901', 3, '陈九', '0', '123456', '13800000901', '101', 3, 5, 7, '901,', '902,', 0, 1, 2, 1, 1, '1', '2006-05-01 00:00:00', '汉族', '330100200605010021', '杭州市西湖区', '310000', '0');
UPDATE Classes SET CurriculumTable = 'photos/curriculum7.jpg' WHERE ID = 7 AND CurriculumTable IS NULL;
-- Video monitoring: the teacher's camera group and its cameras (the first plays from the file server, the second's server is down, the third has no address).
UPDATE Parameters SET Value1 = Value1 || ',M28' WHERE ID = 112 AND Value = '2' AND Value1 NOT LIKE '%M28%';
INSERT INTO RemoteMonitoring_Group (ID, cDepCode, GroupName) VALUES (901, '101', '教学楼');
INSERT INTO RemoteMonitoring_Group_Users (ID, MyUser_isid) VALUES (901, 1);
INSERT INTO RemoteMonitoring_Group_Cameras (ID, CameraCode) VALUES (901, 'C901'), (901, 'C902'), (901, 'C903');
INSERT INTO RemoteMonitoring_Camera (CameraCode, Name, Address, BroadcastAddress, Sort) VALUES
 ('C901', '大门', '教学楼大门', 'https://127.0.0.1:8443/video/gate.mp4', 1),
 ('C902', '走廊', '教学楼三楼', 'rtsp://127.0.0.1:9/corridor', 2),
 ('C903', '操场', '操场东侧', '', 3);
