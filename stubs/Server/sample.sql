-- Sample data for a run (start.sh loads it into a new database): one school, its roles, a student, a teacher.
INSERT INTO SystemDataSet VALUES ('1', '示范职业学校', 'XST', 1);
INSERT INTO Department (cDepCode, cDepName, DataSetID, IsCollege, IsDel, IsEnable, ServiceMode, ServicePeriod_StartDate, ServicePeriod_EndDate, Sort) VALUES
 ('101', '信息工程系', '1', 1, 0, 1, '1', NULL, NULL, 1),
 ('102', '机电工程系', '1', 1, 0, 1, '2', '2024-09-01 00:00:00', '2025-07-01 00:00:00', 2);
INSERT INTO Professional (ID, cDepCode, IsDele, Name, Status) VALUES (5, '101', 0, '软件技术', 1), (6, '102', 0, '机电一体化', 1);
INSERT INTO Classes (ID, cDepCode, Grade_ID, IsDele, MyUser_ID, Name, Professional_ID, SimpleName, Status) VALUES
 (7, '101', 3, 0, 1, '2024级软件1班', 5, '软件1班', 1), (8, '102', 3, 0, 1, '2024级机电1班', 6, '机电1班', 1);
INSERT INTO tb_MyUser (isid, Account, cDepCode, DataSets, Email, FlagAdmin, IsAttendClassStatusRecordRole, IsDel, IsLocked, LoginAppCounter, Password, Tel, UserName, Photo) VALUES
 (1, 't001', '101', '1,', 'wang@school.example', 0, 1, 0, 0, 0, 'TpLoI1TFyvhrr6xJCiKKuQ==', '13900000001', '王老师', 'photos/t001.jpg');
INSERT INTO tb_Person (isid, StudentID, Code, Name, Sex, Password, Tel, cDepCode, Grade_ID, Professional_ID, Classes_ID, Classes_Role, College_Role, IsDele, RegisterStatus, AuditingStatus, DataSetID, ResidentialAddress, ResidentialAddressName, HeadPortrait_Photo, Email) VALUES
 (1, '2024001', 1, '张三', '男', '123456', '13800000001', '101', 3, 5, 7, '1,', '1,', 0, 1, 1, '1', 11, '1号楼101', 'photos/2024001.jpg', 'zs@school.example'),
 (2, '2024002', 2, '李四', '女', '123456', '13800000002', '101', 3, 5, 7, '', '', 0, 1, 1, '1', NULL, NULL, NULL, NULL),
 (3, '2024101', 1, '赵六', '男', '123456', '13800000003', '102', 3, 6, 8, '', '', 0, 1, 1, '1', NULL, NULL, NULL, NULL);
INSERT INTO Parameters (ID, Name, Value, Value1, Value2, Value3, cDepCode, Sort, IsDelete, Status) VALUES
 (112, '学生', '1', 'M1,M2,M3,M4,M11,M12,M19,M22', NULL, NULL, NULL, 1, 0, 1),
 (112, '教职工', '2', 'M7,M8,M9,M10,M15,M17,M30,M35', NULL, NULL, NULL, 2, 0, 1),
 (112, '家长', '3', 'M3,M10', NULL, NULL, NULL, 3, 0, 1),
 (37, '2024级', '3', NULL, NULL, NULL, NULL, 1, 0, 1),
 (55, '课堂考勤记载角色', '3', NULL, NULL, NULL, '101', 1, 0, 1),
 (40, '系学生会主席', '1', 'M25', NULL, NULL, NULL, 1, 0, 1),
 (41, '班长', '1', 'M5,M6,M14,M34', NULL, NULL, NULL, 1, 0, 1),
 (116, '学生公告', NULL, '本周五下午开展消防演练。', '2099-12-31', '1', NULL, 1, 0, 1),
 (116, '教师公告', NULL, '周三例会改到报告厅。', '2099-12-31', '2', NULL, 2, 0, 1),
 (116, '过期公告', NULL, '上学期的公告。', '2020-01-01', '1', NULL, 3, 0, 1),
 (113, '最低版本', '0.5', '当前版本已停用，请升级后使用。', NULL, NULL, NULL, 1, 0, 1),
 (119, '功能建议', '1', NULL, NULL, NULL, NULL, 1, 0, 1),
 (119, '问题反馈', '2', NULL, NULL, NULL, NULL, 2, 0, 1),
 (117, '开发单位', '示范职业学校信息中心', NULL, NULL, NULL, NULL, 1, 0, 1),
 (117, '运营单位', '学生通项目组', NULL, NULL, NULL, NULL, 2, 0, 1),
 (117, '分享应用给好友', 'DownLoad/qrcode.jpg', NULL, NULL, NULL, NULL, 3, 0, 1),
 (117, 'QQ客服:', '10001', NULL, NULL, NULL, NULL, 4, 0, 1),
 (117, '技术支持:', '信息中心', NULL, NULL, NULL, NULL, 5, 0, 1),
 (117, '微信:', 'xst_help', NULL, NULL, NULL, NULL, 6, 0, 1),
 (117, '电话:', '0571-00000000', NULL, NULL, NULL, NULL, 7, 0, 1),
 (117, '邮箱:', 'help@school.example', NULL, NULL, NULL, NULL, 8, 0, 1),
 (117, 'App下载地址', 'https://school.example/xst.apk', NULL, NULL, NULL, NULL, 9, 0, 1),
 (120, 'FTP账户', 'xst', 'xst', NULL, NULL, NULL, 1, 0, 1),
 (92, '学生通门户', '3', 'https://school.example/portal', '1', '1', NULL, 1, 0, 1);
-- Parameters several screens join: sex (38), review (39), candidate type (42), register status (43), religion (96), psychology (97),
-- class status (50), terms (46: start month, months), the calendar (114) around today, timetable (44), duty types (48), school
-- status (61), the dormitory's morning window (115), weeks (98), yes/no (2), student source (85), job title (36).
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (38, '男', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (38, '女', '0', 2, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (39, '审核中', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (42, '普通高中', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (43, '已注册', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (96, '无', '0', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (97, '无', '0', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (50, '正常', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Value1, Sort, IsDelete, Status) VALUES (46, '第一学期', '9', '5', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Value1, Sort, IsDelete, Status) VALUES (46, '第二学期', '2', '7', 2, 0, 1);
INSERT INTO Parameters (ID, Name, Value1, Value2, Value3, Sort, IsDelete, Status) VALUES (114, '本学期', date('now', 'localtime', '-30 days'), date('now', 'localtime', '+60 days'), '本学期', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (44, '作息时间', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (48, '日常素质', '2', 2, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Value1, Sort, IsDelete, Status) VALUES (61, '在校', '1', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Value1, Sort, IsDelete, Status) VALUES (61, '请假离校', '2', '0', 2, 0, 1);
INSERT INTO Parameters (ID, Name, Value1, Value2, Sort, IsDelete, Status) VALUES (115, '晨练', '00:00:00', '23:59:59', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (48, '奖励', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (98, '第一周', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (98, '第二周', '2', 2, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (2, '否', '0', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (2, '是', '1', 2, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (85, '应届', '1', 1, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (39, '审核通过', '2', 2, 0, 1);
INSERT INTO Parameters (ID, Name, Value, Sort, IsDelete, Status) VALUES (36, '讲师', '1', 1, 0, 1);
