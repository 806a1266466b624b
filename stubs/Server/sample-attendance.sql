-- Attendance: leave requests, lesson records, statistics, application review, daily duty. Dates relative to today.
-- Timetable (44: which times apply; 45: sections with their times), attendance types (47), duty types (48), school status (61).
INSERT INTO Parameters (ID, Name, Value, Value1, Value2, Sort, IsDelete, Status) VALUES
 (45, '第1节', '1', '08:00-08:45', '08:10-08:55', 1, 0, 1), (45, '第2节', '2', '08:55-09:40', '09:05-09:50', 2, 0, 1),
 (45, '第3节', '3', '10:00-10:45', '10:10-10:55', 3, 0, 1), (45, '第4节', '4', '14:00-14:45', '14:30-15:15', 4, 0, 1),
 (45, '晚自习', '5', '18:30-21:00', '19:00-21:00', 5, 0, 1);
-- 47: Value the type, Value1 its score (per section or default), Value2 the types it clashes with, Value3 1 offered, Value4 0 present, Value5 1 counted as absent.
INSERT INTO Parameters (ID, Name, Value, Value1, Value2, Value3, Value4, Value5, Sort, IsDelete, Status) VALUES
 (47, '旷课', '501', '-2', ',501,502,503,', '1', '1', '1', 501, 0, 1), (47, '病假', '502', '0', ',501,502,503,', '1', '1', '1', 502, 0, 1),
 (47, '事假', '503', '5:-1,default:-0.5', ',501,502,503,', '1', '1', '1', 503, 0, 1), (47, '迟到', '504', '-0.5', ',504,', '1', '0', '0', 504, 0, 1);
-- Base rows: the grade offered for records (Value2 1), students in school, sex coded, a candidate type.
UPDATE Parameters SET Value2 = '1' WHERE ID = 37 AND Value2 IS NULL;
UPDATE tb_Person SET CurrentStatus = 1 WHERE CurrentStatus IS NULL;
UPDATE tb_Person SET Sex = CASE Sex WHEN '男' THEN '1' WHEN '女' THEN '0' ELSE Sex END, CandidateType_ID = IFNULL(CandidateType_ID, 1);
-- Two more students of class 7: one on leave (away from school), one in school.
INSERT INTO tb_Person (isid, StudentID, Code, Name, Sex, Password, Tel, cDepCode, Grade_ID, Professional_ID, Classes_ID, Classes_Role, College_Role, IsDele, RegisterStatus, AuditingStatus, CandidateType_ID, CurrentStatus, DataSetID) VALUES
 (501, '2024501', 501, '王五', '1', '123456', '13800000501', '101', 3, 5, 7, '', '', 0, 1, 1, 1, 2, '1'),
 (502, '2024502', 502, '钱七', '0', '123456', '13800000502', '101', 3, 5, 7, '', '', 0, 1, 1, 1, 1, '1');
-- Duty items (QualityTypeMaintenance of type 2) and their levels with scores.
INSERT INTO QualityTypeMaintenance (ID, Name, RewardsAndPunishmentsType, DataSetID, cDepCode, IsSysParameter, IsDelete, Status) VALUES
 (511, '卫生', 2, '1', '101', 1, 0, 1), (512, '纪律', 2, '1', '101', 1, 0, 1);
INSERT INTO QualityTypeMaintenances (ID, IDs, Levels, Score, cDepCode, IsSysParameter, Sort, IsDelete, Status) VALUES
 (511, 521, '一般', -1, '101', 1, 1, 0, 1), (511, 522, '严重', -3, '101', 1, 2, 0, 1), (512, 523, '迟到早退', -1, '101', 1, 1, 0, 1);
-- Records. 501/502: 张三's leave requests (one audited, one pending for tomorrow, sections 第1节 and 第2节); 506: a pending one of the past.
-- 503-505: today's duty records in class 7 (张三's pending one, another cadre's, an audited one). 507/508: today's audited lesson records of 第1节.
INSERT INTO AttendClassStatus (ID, Student_isid, StudentID, StudentName, StudentCode, Classes_ID, Classes_Name, Grade_ID, Grade_Name, Professional_ID, Professional_Name, MyUser_isid, MyUser_Name, DataSetID, cDepCode, cDepName,
 StudentsConductType, StudentsConductType_Name, QualityTypeMaintenance_ID, QualityTypeMaintenance_Name, QualityTypeMaintenances_IDs, QualityTypeMaintenances_Levels, Cause, lessonDate, TotalScore, Maker, AuditingStatus, AuditingStatusName, AuditingPerson) VALUES
 (501, 1, '2024001', '张三', 1, 7, '2024级软件1班', 3, '2024级', 5, '软件技术', 1, '王老师', '1', '101', '信息工程系', 1, '课堂考勤', 502, '病假', NULL, NULL, '发烧去医院', date('now', 'localtime', '-2 day') || ' 00:00:00', 0, '张三', 1, '同意', '王老师'),
 (502, 1, '2024001', '张三', 1, 7, '2024级软件1班', 3, '2024级', 5, '软件技术', 1, '王老师', '1', '101', '信息工程系', 1, '课堂考勤', 503, '事假', NULL, NULL, '回家办理身份证', date('now', 'localtime', '+1 day') || ' 00:00:00', -1, '张三', 0, '未审核', NULL),
 (506, 2, '2024002', '李四', 2, 7, '2024级软件1班', 3, '2024级', 5, '软件技术', 1, '王老师', '1', '101', '信息工程系', 1, '课堂考勤', 503, '事假', NULL, NULL, '已过期的申请', date('now', 'localtime', '-1 day') || ' 00:00:00', -0.5, '李四', 0, '未审核', NULL),
 (503, 2, '2024002', '李四', 2, 7, '2024级软件1班', 3, '2024级', 5, '软件技术', 1, '王老师', '1', '101', '信息工程系', 2, '日常素质评价', 511, '卫生', 521, '一般', '课桌未整理', date('now', 'localtime') || ' 00:00:00', -1, '张三', 0, '未审核', NULL),
 (504, 502, '2024502', '钱七', 502, 7, '2024级软件1班', 3, '2024级', 5, '软件技术', 1, '王老师', '1', '101', '信息工程系', 2, '日常素质评价', 512, '纪律', 523, '迟到早退', '', date('now', 'localtime') || ' 00:00:00', -1, '陈九', 0, '未审核', NULL),
 (505, 2, '2024002', '李四', 2, 7, '2024级软件1班', 3, '2024级', 5, '软件技术', 1, '王老师', '1', '101', '信息工程系', 2, '日常素质评价', 512, '纪律', 523, '迟到早退', '', date('now', 'localtime') || ' 00:00:00', -1, '张三', 1, '同意', '王老师'),
 (507, 2, '2024002', '李四', 2, 7, '2024级软件1班', 3, '2024级', 5, '软件技术', 1, '王老师', '1', '101', '信息工程系', 1, '课堂考勤', 501, '旷课', NULL, NULL, '来自干部的报告:未请假', date('now', 'localtime') || ' 00:00:00', -2, '王老师', 1, '同意', '王老师'),
 (508, 502, '2024502', '钱七', 502, 7, '2024级软件1班', 3, '2024级', 5, '软件技术', 1, '王老师', '1', '101', '信息工程系', 1, '课堂考勤', 504, '迟到', NULL, NULL, '来自干部的报告', date('now', 'localtime') || ' 00:00:00', -0.5, '张三', 1, '同意', '张三');
INSERT INTO AttendClassStatuss (isid, ID, Section_ID, Section_Name, WorkStartTime, WorkEndTime, Score) VALUES
 (501, 501, 1, '第1节', '08:00', '08:45', 0), (502, 502, 1, '第1节', '08:00', '08:45', -0.5), (503, 502, 2, '第2节', '08:55', '09:40', -0.5),
 (504, 506, 3, '第3节', '10:00', '10:45', -0.5), (505, 507, 1, '第1节', '08:00', '08:45', -2), (506, 508, 1, '第1节', '08:00', '08:45', -0.5);
