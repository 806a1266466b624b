using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Jiguang.JPush.Model;
using Newtonsoft.Json;

namespace APP_WebServers.Resources
{
    [Activity(Label = "学生信息", Theme = "@style/AppTheme.NoActionBar")]
    public class StudentInformation : Activity
    {
        DataSet Ds;
        DataTable DT;
        DataRow DR;
        string Error;
        String strsql;
        string str;
        string PicName;
        string ID_PhotoName;
        TextView Name, Code, Classes_Name, Professional_Name, Nationality, ReligiousBeliefs, PoliticalStatus, PhotoType;
        Button Tel, FatherTel, MotherTel;
        TextView QQ, WeiXin, Email;
        ImageView Photo, ID_Photo;
        TextView tvID_Photo;
        TextView HomeAddress, ResidentialAddressName, SpecialSkill, PsychologicalProblems, Head, tvPassword, Idiosyncrasy;
        Button HeadTel, LastLocalPhoneTel;
        Button btnPosition;
        ProgressBar pbLoadWait;
        Button btnGetPosition;
        LinearLayout llFatherTel_T, llQQAndEmail_T, llHomeAddress_T, llPosition_T, llTel_T, llLastLocalPhoneTel_T;
        int CurrnetStudent_isid;
        TextView CoordinateTime;
        string[] PositionReports;
        string latitude;
        string longitude;
        string Content;
        TextView tvLabel;
        Android.Net.Uri CurrentCallTel;
        string Position_authorization_Days;
        int Access_to_specify_location_of_time;
        int Call_Tel_Role;
        bool IsRecordToCallInfo;


        protected override async void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.StudentInformation);

            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "学生信息";

            Name = FindViewById<TextView>(Resource.Id.Name);
            Code = FindViewById<TextView>(Resource.Id.Code);
            Classes_Name = FindViewById<TextView>(Resource.Id.Classes_Name);
            Professional_Name = FindViewById<TextView>(Resource.Id.Professional_Name);
            Nationality = FindViewById<TextView>(Resource.Id.Nationality);
            PoliticalStatus = FindViewById<TextView>(Resource.Id.PoliticalStatus);
            ReligiousBeliefs = FindViewById<TextView>(Resource.Id.ReligiousBeliefs);
            Tel = FindViewById<Button>(Resource.Id.Tel);
            FatherTel = FindViewById<Button>(Resource.Id.FatherTel);
            MotherTel = FindViewById<Button>(Resource.Id.MotherTel);
            QQ = FindViewById<TextView>(Resource.Id.QQ);
            WeiXin = FindViewById<TextView>(Resource.Id.WeiXin);
            Email = FindViewById<TextView>(Resource.Id.Email);
            PhotoType = FindViewById<TextView>(Resource.Id.PhotoType);
            Photo = FindViewById<ImageView>(Resource.Id.Photo);
            ID_Photo = FindViewById<ImageView>(Resource.Id.ID_Photo);
            tvID_Photo = FindViewById<TextView>(Resource.Id.tvID_Photo);
            Idiosyncrasy = FindViewById<TextView>(Resource.Id.Idiosyncrasy);
            HomeAddress = FindViewById<TextView>(Resource.Id.HomeAddress);
            ResidentialAddressName = FindViewById<TextView>(Resource.Id.ResidentialAddressName);
            tvPassword = FindViewById<TextView>(Resource.Id.tvPassword);
            SpecialSkill = FindViewById<TextView>(Resource.Id.SpecialSkill);
            PsychologicalProblems = FindViewById<TextView>(Resource.Id.PsychologicalProblems);
            Head = FindViewById<TextView>(Resource.Id.Head);
            HeadTel = FindViewById<Button>(Resource.Id.HeadTel);

            llFatherTel_T = FindViewById<LinearLayout>(Resource.Id.llFatherTel_T);
            llQQAndEmail_T = FindViewById<LinearLayout>(Resource.Id.llQQAndEmail_T);
            llHomeAddress_T = FindViewById<LinearLayout>(Resource.Id.llHomeAddress_T);
            llPosition_T = FindViewById<LinearLayout>(Resource.Id.llPosition_T);
            llTel_T = FindViewById<LinearLayout>(Resource.Id.llTel_T);
            llLastLocalPhoneTel_T = FindViewById<LinearLayout>(Resource.Id.llLastLocalPhoneTel_T);

            pbLoadWait = FindViewById<ProgressBar>(Resource.Id.pbLoadWait);
            btnGetPosition = FindViewById<Button>(Resource.Id.btnGetPosition);
            Tel.Click += Tel_Click;
            FatherTel.Click += FatherTel_Click;
            MotherTel.Click += MotherTel_Click;
            HeadTel.Click += HeadTel_Click;
            btnGetPosition.Click += BtnGetPosition_Click;
            LastLocalPhoneTel = FindViewById<Button>(Resource.Id.LastLocalPhoneTel);
            LastLocalPhoneTel.Click += LastLocalPhoneTel_Click;

            CoordinateTime = FindViewById<TextView>(Resource.Id.CoordinateTime);

            btnPosition = FindViewById<Button>(Resource.Id.btnPosition);
            btnPosition.Click += BtnPosition_Click;

            DT = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "122", null, out Error);

            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            if(DT.Rows.Count==0)
            {
                Toast.MakeText(this, string.Format("极光账号没有配置，请联系管理员"), ToastLength.Long).Show();
            }
            else
            {
                Guide.client =new Jiguang.JPush.JPushClient(DT.Rows[0]["Value"].ToString(),DT.Rows[1]["Value"].ToString());
                Guide.Command_waiting_time = Convert.ToInt32(DT.Rows[2]["Value"].ToString()) *1000;
                Access_to_specify_location_of_time = Convert.ToInt32(DT.Rows[3]["Value"].ToString());
                Position_authorization_Days = DT.Rows[4]["Value"].ToString();
            }

            if (StudentInformation_Query.CurrnetStudent_isid !=-1)
            {
                CurrnetStudent_isid = StudentInformation_Query.CurrnetStudent_isid;
            }

            if (ClassroomDynamics.CurrnetStudent_isid != -1)
            {
                CurrnetStudent_isid = ClassroomDynamics.CurrnetStudent_isid;
            }

            if (AddressBook.CurrnetStudent_isid != -1)
            {
                CurrnetStudent_isid = AddressBook.CurrnetStudent_isid;
            }

            str = " WHERE   (Parameters_Grade.ID = 37) AND (tb_Person.IsDele = 0)  AND (Parameters_Auditing.ID = 39)  AND (Parameters_Sex.ID = 38) AND (Parameters_CandidateType_ID.ID = 42) AND (Parameters_RegisterStatus.ID = 43)  AND (Parameters_ReligiousBeliefs.ID = 96) AND (Parameters_PsychologicalProblems.ID = 97)";
            str += string.Format(" AND (tb_Person.isid = '{0}')", CurrnetStudent_isid);
            str += string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            strsql = string.Format(@"SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Code, tb_Person.Name, tb_Person.Sex, 
                                                    tb_Person.WeiXin, tb_Person.HeadPortrait_Photo, Parameters_Sex.Name AS SexName, 
                                                    tb_Person.DateOfBirth, tb_Person.Nationality, tb_Person.ID_Number, tb_Person.Idiosyncrasy, 
                                                    tb_Person.ID_Photo, tb_Person.PoliticalStatus, tb_Person.Password, tb_Person.Tel, 
                                                    tb_Person.FatherTel, tb_Person.MotherTel, tb_Person.QQ, tb_Person.Email, tb_Person.Photo, 
                                                    tb_Person.ConstructionBank, tb_Person.HomeAddress, tb_Person.ResidentialAddressName, 
                                                    tb_Person.TicketNumber, tb_Person.DataSetID, tb_Person.cDepCode, Department.cDepName, 
                                                    tb_Person.Grade_ID, Parameters_Grade.Name AS GradeName, tb_Person.Professional_ID, 
                                                    Professional.Name AS Professional_Name, tb_Person.Classes_ID, Classes.Name AS Classes_Name, 
                                                    tb_MyUser.UserName, tb_MyUser.Tel AS MyUser_Tel, tb_Person.Classes_Role, 
                                                    tb_Person.College_Role, tb_Person.IsDele, tb_Person.AuditingStatus, 
                                                    tb_Person.Position_authorization_Start_Date, 
                                                    Parameters_Auditing.Name AS AuditingStatusName, tb_Person.SchoolOfGraduation, 
                                                    tb_Person.SpecialSkill, tb_Person.AccountNo, tb_Person.RegisterStatus, 
                                                    Parameters_RegisterStatus.Name AS RegisterStatusName, tb_Person.CandidateType_ID, 
                                                    Parameters_CandidateType_ID.Name AS CandidateTypeName, tb_Person.LastLocalPhoneTel, 
                                                    tb_Person.PositionReport, Parameters_ReligiousBeliefs.Name AS ReligiousBeliefs_Name, 
                                                    Parameters_PsychologicalProblems.Name AS PsychologicalProblems_Name
                                    FROM      tb_Person INNER JOIN
                                                    Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN
                                                    Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN
                                                    Parameters AS Parameters_Grade ON tb_Person.Grade_ID = Parameters_Grade.Value INNER JOIN
                                                    Parameters AS Parameters_Auditing ON tb_Person.AuditingStatus = Parameters_Auditing.Value INNER JOIN
                                                    Parameters AS Parameters_Sex ON tb_Person.Sex = Parameters_Sex.Value INNER JOIN
                                                    Parameters AS Parameters_CandidateType_ID ON 
                                                    tb_Person.CandidateType_ID = Parameters_CandidateType_ID.Value INNER JOIN
                                                    Parameters AS Parameters_RegisterStatus ON 
                                                    tb_Person.RegisterStatus = Parameters_RegisterStatus.Value LEFT OUTER JOIN
                                                    Parameters AS Parameters_ReligiousBeliefs ON 
                                                    tb_Person.ReligiousBeliefs = Parameters_ReligiousBeliefs.Value LEFT OUTER JOIN
                                                    Parameters AS Parameters_PsychologicalProblems ON 
                                                    tb_Person.PsychologicalProblems = Parameters_PsychologicalProblems.Value LEFT OUTER JOIN
                                                    Classes ON tb_Person.Classes_ID = Classes.ID LEFT OUTER JOIN
                                                    tb_MyUser ON Classes.MyUser_ID = tb_MyUser.isid
                                    {0} ORDER BY  tb_Person.Professional_ID, tb_Person.Code", str);
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);

            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            if (Ds.Tables[0].Rows.Count == 0)
            {
                return;
            }

            DR = Ds.Tables[0].Rows[0];

            Name.Text = "姓名：" + DR["Name"].ToString();
            Code.Text = "编码：" + DR["Code"].ToString();
            Classes_Name.Text = "班级：" + DR["Classes_Name"].ToString();
            Professional_Name.Text = "专业：" + DR["Professional_Name"].ToString();
            Nationality.Text = "民族：" + DR["Nationality"].ToString();
            PoliticalStatus.Text = "政治面貌：" + DR["PoliticalStatus"].ToString();
            ReligiousBeliefs.Text = "宗教信仰：" + DR["ReligiousBeliefs_Name"].ToString();
            Tel.Text = DR["Tel"].ToString();
            FatherTel.Text = DR["FatherTel"].ToString();
            MotherTel.Text = DR["MotherTel"].ToString();
            QQ.Text = "QQ：" + DR["QQ"].ToString();
            WeiXin.Text = "微信：" + DR["WeiXin"].ToString();
            Email.Text = "Email：" + DR["Email"].ToString();
            Idiosyncrasy.Text = "特异体质：" + DR["Idiosyncrasy"].ToString();

            PicName = DR["Photo"].ToString();
            if (!string.IsNullOrEmpty(PicName))
            {
                Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                PhotoType.Text = "学籍相片";
            }
            else
            {
                PicName = DR["HeadPortrait_Photo"].ToString();
                if (!string.IsNullOrEmpty(PicName))
                {
                    Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, PicName)));
                    PhotoType.Text = "个人上传的相片";
                }
            }

            ID_PhotoName = DR["ID_Photo"].ToString();
            if (!string.IsNullOrEmpty(ID_PhotoName))
            {
                ID_Photo.SetImageBitmap(await CEncoder.GetImageBitmapFromUrl(string.Format(CommonParameters.httpServerUri, ID_PhotoName)));
            }
            else
            {
                tvID_Photo.Visibility = ViewStates.Gone;
            }

            HomeAddress.Text = "家庭地址：" + DR["HomeAddress"].ToString();
            ResidentialAddressName.Text = "住宿地址：" + DR["ResidentialAddressName"].ToString();
            tvPassword.Text = "学生密码：" + DR["Password"].ToString();
            SpecialSkill.Text = "特长：" + DR["SpecialSkill"].ToString();
            PsychologicalProblems.Text = "心理问题：" + DR["PsychologicalProblems_Name"].ToString();
            Head.Text = "班主任：" + DR["UserName"].ToString();
            HeadTel.Text = DR["MyUser_Tel"].ToString();
            LastLocalPhoneTel.Text = DR["LastLocalPhoneTel"].ToString();

            PositionReports = DR["PositionReport"].ToString().Split('\n');
            if (PositionReports.Length > 8)
            {
                CoordinateTime.Text = PositionReports[0].Substring(3);
                latitude = PositionReports[2].Split(':')[1].Trim();
                longitude = PositionReports[3].Split(':')[1].Trim();
                Title = DR["Name"].ToString();
                Content = "定位时间：" + CoordinateTime.Text;
            }

            if (string.IsNullOrEmpty(Position_authorization_Days))
            {
                btnGetPosition.Visibility = ViewStates.Gone;
            }
            else
            {
                if (!string.IsNullOrEmpty(DR["Position_authorization_Start_Date"].ToString()))
                {
                    if (Convert.ToDateTime(DR["Position_authorization_Start_Date"].ToString()).AddDays(Convert.ToInt32(Position_authorization_Days)) >= DateTime.Now.Date)
                    {
                        btnGetPosition.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        btnGetPosition.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    btnGetPosition.Visibility = ViewStates.Gone;
                }
            }
        }

        private void Get_GPS_Info()
        {
            Jiguang.JPush.Model.PushPayload pushPayload = new Jiguang.JPush.Model.PushPayload();
            Jiguang.JPush.Model.Audience audience = new Jiguang.JPush.Model.Audience() { Alias = new List<string>() { DR["StudentID"].ToString() } };
            Jiguang.JPush.Model.Message message = new Jiguang.JPush.Model.Message();
            message.Content = "GPS";
            message.Extras = new Dictionary<string, string>() { { "学号", DR["StudentID"].ToString() } };
            pushPayload.Audience = audience;
            pushPayload.Platform = new List<string>() { "android" };
            pushPayload.Message = message;
            string Result;
            Result = Guide.client.SendPush(pushPayload).Content;
            if (Result.Contains("msg_id"))
            {
                RunOnUiThread(() => Toast.MakeText(this, string.Format("指令发送成功，但不确定{0}的位置服务开启并对学生通授权。", DR["Name"].ToString()), ToastLength.Long).Show());
            }
            Thread.Sleep(Guide.Command_waiting_time);

            str = string.Format(" WHERE (tb_Person.isid = '{0}')", DR["isid"].ToString());
            str += string.Format(" AND (tb_Person.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            strsql = string.Format(@"SELECT  Name, PositionReport
                                    FROM      tb_Person
                                    {0}", str);
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);

            if (Error != "没有错误!")
            {
                RunOnUiThread(() =>
                {
                    pbLoadWait.Visibility = ViewStates.Gone;
                    ShowAlert(string.Format("{0}", Error), "提示");
                });
                return;
            }
            if (Ds.Tables[0].Rows.Count == 0)
            {
                RunOnUiThread(() => { pbLoadWait.Visibility = ViewStates.Gone; });
                return;
            }

            DataRow DR_GPS = Ds.Tables[0].Rows[0];
            RunOnUiThread(() =>
            {
                PositionReports = DR_GPS["PositionReport"].ToString().Split('\n');
                if (PositionReports.Length > 8)
                {
                    CoordinateTime.Text = PositionReports[0].Substring(3);
                    latitude = PositionReports[2].Split(':')[1].Trim();
                    longitude = PositionReports[3].Split(':')[1].Trim();
                    Title = DR_GPS["Name"].ToString();
                    Content = "定位时间：" + CoordinateTime.Text;
                    if (Convert.ToDateTime(PositionReports[0].Substring(3)) > DateTime.Now.AddMinutes(-Access_to_specify_location_of_time))
                    {
                        pbLoadWait.Visibility = ViewStates.Gone;
                        Toast.MakeText(this, string.Format("获取到近{0}分钟内的位置", Access_to_specify_location_of_time), ToastLength.Long).Show();
                        BtnPosition_Click(null, null);
                    }
                    else
                    {
                        Toast.MakeText(this, string.Format("不是近{0}分钟内的位置", Access_to_specify_location_of_time), ToastLength.Long).Show();
                    }
                }
                else
                {
                    Toast.MakeText(this, string.Format("没有获取到位置，位置服务(GPS)未开启或未对学生通授权。", ""), ToastLength.Long).Show();
                }
                pbLoadWait.Visibility = ViewStates.Gone;
            });


        }

        //刷新学生坐标
        private void BtnGetPosition_Click(object sender, EventArgs e)
        {
            if (pbLoadWait.Visibility != ViewStates.Gone)
            {
                return;
            }
            RunOnUiThread(() => { pbLoadWait.Visibility = ViewStates.Visible; });
            Thread thread = new Thread(new ThreadStart(Get_GPS_Info));
            thread.Start();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        private void BtnPosition_Click(object sender, EventArgs e)
        {
            if (pbLoadWait.Visibility != ViewStates.Gone)
            {
                return;
            }

            if (string.IsNullOrEmpty(latitude) || string.IsNullOrEmpty(longitude))
            {
                Toast.MakeText(this, string.Format("没上传坐标！", ""), ToastLength.Long).Show();
                return;
            }

            if (isAvilible("com.baidu.searchbox"))
            {
                Android.Content.Intent intent = new Android.Content.Intent();
                intent.SetData(Android.Net.Uri.Parse("baidumap://map/marker?" + "location=" + latitude + "," + longitude + "&title=" + Title + "&content=" + Content + "" +
                   "&traffic=on&src=andr.baidu.openAPIdemo"));
                StartActivity(intent);
            }
            else if (isAvilible("com.autonavi.minimap"))
            {
                double[] amap = baidu2AMap(Convert.ToDouble(latitude), Convert.ToDouble(longitude));
                Android.Net.Uri uri1 = Android.Net.Uri.Parse("androidamap://viewMap?" + "sourceApplication=" + "学生通" + "&poiname=" + Title + "  " + Content + "" + "&lat=" + amap[0] + "&lon=" + amap[1] + "&dev=" + (0));
                Android.Content.Intent intent1 = new Android.Content.Intent("android.intent.action.VIEW", uri1);
                intent1.SetPackage("com.autonavi.minimap");
                StartActivity(intent1);
            }
            else
                Toast.MakeText(this, string.Format("您的系统没有安装百度或高德地图，无法开启应用。", ""), ToastLength.Long).Show();
        }

        // 判断是否安装目标应用
        private bool isAvilible(string packageName)
        {
            foreach (PackageInfo info in PackageManager.GetInstalledPackages(PackageInfoFlags.Activities))
            {
                if (packageName == info.PackageName)
                {
                    return true;
                }
            }
            return false;
        }

        public static double[] baidu2AMap(double lat, double lon)
        {
            try
            {
                if (lat != 0 && lon != 0)
                {
                    double dLon = 0.006401062;
                    double dLat = 0.0060424805;
                    double[] location = null;
                    for (int i = 0; i < 2; i++)
                    {
                        location = new double[2];
                        double x = lon - dLon;
                        double y = lat - dLat;
                        double[] bdPoint = new double[2];
                        double bdLon = Math.Cos(thetaOffset(x) + Math.Atan2(y, x)) * (radiusOffset(y) + Math.Sqrt(x * x + y * y)) + 0.0065;
                        double bdLat = Math.Sin(thetaOffset(x) + Math.Atan2(y, x)) * (radiusOffset(y) + Math.Sqrt(x * x + y * y)) + 0.006;
                        bdPoint[1] = round(bdLon);
                        bdPoint[0] = round(bdLat);
                        location[1] = round(lon + x - bdPoint[1]);
                        location[0] = round(lat + y - bdPoint[0]);
                        dLon = lon - location[1];
                        dLat = lat - location[0];
                    }
                    return location;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return new double[] { lat, lon };
        }

        private static double radiusOffset(double value)
        {
            return Math.Sin(value * 3000.0 * 0.017453292519943295) * 2e-05;
        }

        private static double thetaOffset(double value)
        {
            return Math.Cos(value * 3000.0 * 0.017453292519943295) * 3e-06;
        }

        private static double round(double n)
        {
            return Math.Round(n, 8);
        }

        private void LastLocalPhoneTel_Click(object sender, EventArgs e)
        {
            if (DR["LastLocalPhoneTel"].ToString().Length < 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效！", DR["Name"].ToString(), Error), "提示");
                return;
            }
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage(string.Format("打电话给{0}:{1}", DR["Name"].ToString(), DR["LastLocalPhoneTel"].ToString()));
            alert.SetNeutralButton("放弃", (object d, DialogClickEventArgs s) =>
            {
                return;
            });
            alert.SetNegativeButton("打电话", (object d, DialogClickEventArgs s) =>
            {
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["LastLocalPhoneTel"].ToString());
                Call_Tel_Role = 1;
                IsRecordToCallInfo = false;
                CheckAppPermissions(1);
            });
            alert.Show();
        }

        //班主任电话
        private void HeadTel_Click(object sender, EventArgs e)
        {
            if (DR["MyUser_Tel"].ToString().Length != 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效！", DR["UserName"].ToString(), Error), "提示");
                return;
            }
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage(string.Format("打电话给{0}的班主任:{1}", DR["Name"].ToString(), DR["MyUser_Tel"].ToString()));
            alert.SetNeutralButton("放弃", (object d, DialogClickEventArgs s) =>
            {
                return;
            });
            alert.SetNegativeButton("打电话", (object d, DialogClickEventArgs s) =>
            {
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["MyUser_Tel"].ToString());
                Call_Tel_Role = 4;
                IsRecordToCallInfo = false;
                CheckAppPermissions(1);
            });
            alert.Show();
        }

        private void MotherTel_Click(object sender, EventArgs e)
        {
            if (DR["MotherTel"].ToString().Length != 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效！", DR["Name"].ToString(), Error), "提示");
                return;
            }
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage(string.Format("打电话给{0}的母亲:{1}", DR["Name"].ToString(), DR["MotherTel"].ToString()));
            alert.SetNeutralButton("放弃", (object d, DialogClickEventArgs s) =>
            {
                return;
            });
            alert.SetNegativeButton("打电话并记录", (object d, DialogClickEventArgs s) =>
            {
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["MotherTel"].ToString());
                Call_Tel_Role = 3;
                IsRecordToCallInfo = true;
                CheckAppPermissions(1);
            });
            alert.SetPositiveButton("打电话", (object d, DialogClickEventArgs s) =>
            {
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["MotherTel"].ToString());
                CheckAppPermissions(1);
                Call_Tel_Role = 3;
                IsRecordToCallInfo = false;
            });
            alert.Show();
        }

        private string GetCurrentCutSchoolHours(int Student_isid)
        {
            DateTime ldt_now = DateTime.Now;
            string ls_currentyear = ldt_now.Year.ToString();
            DataTable lsysdt = DoWebService.GetSystemParameters(DoWebService.CurrentUser, "46", null, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return null;
            }

            int startmonth, endmonth;
            startmonth = Convert.ToInt32(lsysdt.Rows[0]["Value"].ToString());
            endmonth = Convert.ToInt32(lsysdt.Rows[1]["Value"].ToString());
            ldt_now = DateTime.Now;
            int currentMonth = ldt_now.Month;
            string ls_begindate;
            string ls_enddate;
            if (endmonth <= currentMonth && currentMonth < startmonth)
            {
                ls_begindate = string.Format("{0}/{1}/01", ls_currentyear, lsysdt.Rows[1]["Value"].ToString());
                ldt_now = Convert.ToDateTime(ls_begindate);
                ldt_now = ldt_now.AddMonths(Convert.ToInt32(lsysdt.Rows[1]["Value1"].ToString()));
                ls_enddate = ldt_now.ToShortDateString();
            }
            else
            {
                ls_begindate = string.Format("{0}/{1}/01", ls_currentyear, lsysdt.Rows[0]["Value"].ToString());
                ldt_now = Convert.ToDateTime(ls_begindate);
                ldt_now = ldt_now.AddMonths(Convert.ToInt32(lsysdt.Rows[0]["Value1"].ToString()));
                ls_enddate = ldt_now.ToShortDateString();
            }

            string str, str1, str2, str3, str4;
            str = " WHERE  (1=1) ";
            str1 = "";
            str2 = "";
            str3 = "";
            str4 = " WHERE  (1=1) ";

            str += string.Format(" AND AttendClassStatus.Student_isid = '{0}'", Student_isid);
            str1 += string.Format(" AND Student_isid = '{0}'", Student_isid);
            str2 += string.Format(" AND Student_isid = '{0}'", Student_isid);
            str3 += string.Format(" AND tb_Person.isid = '{0}'", Student_isid);
            str4 += string.Format(" AND AttendClassStatus.Student_isid = '{0}'", Student_isid);

            str += string.Format(@" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", ls_begindate, ls_enddate);
            str1 += string.Format(@" AND  (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                        (lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", ls_begindate, ls_enddate);
            str2 += string.Format(@" AND  (lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                        (lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", ls_begindate, ls_enddate);
            str4 += string.Format(@" AND  (AttendClassStatus.lessonDate >= CONVERT(DATETIME, '{0} 00:00:00', 102)) AND 
                                        (AttendClassStatus.lessonDate <= CONVERT(DATETIME, '{1} 23:59:59', 102))", ls_begindate, ls_enddate);

            str += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");
            str1 += string.Format(" AND (AuditingStatus = 1)");
            str2 += string.Format(" AND (AuditingStatus = 1)");
            str4 += string.Format(" AND (AttendClassStatus.AuditingStatus = 1)");

            strsql = string.Format(@"SELECT   AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, ISNULL(aa.TotalScore, 
                                                0) AS StudentCheckOnWorkAttendance, ISNULL(bb.TotalScore, 0) AS StudentCommonlyQualityEvaluation, 
                                                100 + ISNULL(aa.TotalScore, 0) + ISNULL(bb.TotalScore, 0) AS ConductGrade, AttendClassStatus.StudentCode, 
                                                AttendClassStatus.Grade_ID, AttendClassStatus.Grade_Name, AttendClassStatus.Classes_ID, 
                                                AttendClassStatus.Classes_Name, AttendClassStatus.Professional_ID, AttendClassStatus.Professional_Name, 
                                                AttendClassStatus.DataSetID, AttendClassStatus.cDepCode, AttendClassStatus.cDepName, tb_Person.Tel, tb_Person.Sex, tb_Person.PoliticalStatus, DENSE_RANK() over(order by 100 + ISNULL(aa.TotalScore, 0) + ISNULL(bb.TotalScore, 0) DESC) as Sort
                                FROM      AttendClassStatus INNER JOIN
                                                tb_Person ON AttendClassStatus.Student_isid = tb_Person.isid LEFT OUTER JOIN
                                                    (SELECT   Student_isid, SUM(TotalScore) AS TotalScore
                                                        FROM      AttendClassStatus AS AttendClassStatus_1
                                                        WHERE   (StudentsConductType = 2) {1}
                                                        GROUP BY Student_isid) AS bb ON bb.Student_isid = AttendClassStatus.Student_isid LEFT OUTER JOIN
                                                    (SELECT   Student_isid, SUM(TotalScore) AS TotalScore
                                                        FROM      AttendClassStatus AS AttendClassStatus_2
                                                        WHERE   (StudentsConductType = 1) {2}
                                                        GROUP BY Student_isid) AS aa ON aa.Student_isid = AttendClassStatus.Student_isid
                                {0}
                                GROUP BY AttendClassStatus.Student_isid, AttendClassStatus.StudentID, AttendClassStatus.StudentName, aa.TotalScore, 
                                                bb.TotalScore, AttendClassStatus.StudentCode, AttendClassStatus.Grade_ID, AttendClassStatus.Grade_Name, 
                                                AttendClassStatus.Classes_ID, AttendClassStatus.Classes_Name, AttendClassStatus.Professional_ID, 
                                                AttendClassStatus.Professional_Name, AttendClassStatus.DataSetID, AttendClassStatus.cDepCode, 
                                                AttendClassStatus.cDepName, tb_Person.Tel, tb_Person.Sex, tb_Person.PoliticalStatus
                                union 
                                SELECT   tb_Person.isid, tb_Person.StudentID, tb_Person.Name, 0 AS StudentCheckOnWorkAttendance, 
                                                    0 AS StudentCommonlyQualityEvaluation, 100 AS ConductGrade, tb_Person.Code, tb_Person.Grade_ID, 
                                                    Parameters.Name AS Grade_Name, tb_Person.Classes_ID, Classes.Name AS Classes_Name, 
                                                    tb_Person.Professional_ID, Professional.Name AS Professional_Name, tb_Person.DataSetID, tb_Person.cDepCode, 
                                                    Department.cDepName, tb_Person.Tel, tb_Person.Sex, tb_Person.PoliticalStatus, null  as Sort
                                FROM      tb_Person INNER JOIN
                                                    Classes ON tb_Person.Classes_ID = Classes.ID INNER JOIN
                                                    Department ON tb_Person.cDepCode = Department.cDepCode INNER JOIN
                                                    Professional ON tb_Person.Professional_ID = Professional.ID INNER JOIN
                                                    Parameters ON tb_Person.Grade_ID = Parameters.Value
                                WHERE   (Parameters.ID = 37)
                                {3} AND (tb_Person.isid NOT IN
                                                    (SELECT   AttendClassStatus.Student_isid
                                                        FROM      AttendClassStatus INNER JOIN
                                                                        tb_Person ON AttendClassStatus.Student_isid = tb_Person.isid
						                                     {4}))
                                ORDER BY ConductGrade DESC", str, str1, str2, str3, str4);

            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);

            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return null;
            }
            DataTable dt = Ds.Tables[0];

            if (dt.Rows.Count == 0)
            {
                return null;
            }

            return dt.Rows[0]["StudentCheckOnWorkAttendance"].ToString();
        }

        private void FatherTel_Click(object sender, EventArgs e)
        {
            if (DR["FatherTel"].ToString().Length != 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效！", DR["Name"].ToString(), Error), "提示");
                return;
            }
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage(string.Format("打电话给{0}的父亲:{1}?", DR["Name"].ToString(), DR["FatherTel"].ToString()));
            alert.SetNeutralButton("放弃", (object d, DialogClickEventArgs s) =>
            {
                return;
            });
            alert.SetNegativeButton("打电话并记录", (object d, DialogClickEventArgs s) =>
            {
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["FatherTel"].ToString());
                Call_Tel_Role = 2;
                IsRecordToCallInfo = true;
                CheckAppPermissions(1);
            });
            alert.SetPositiveButton("打电话", (object d, DialogClickEventArgs s) =>
            {
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["FatherTel"].ToString());
                CheckAppPermissions(1);
                Call_Tel_Role = 2;
                IsRecordToCallInfo = false;
            });
            alert.Show();
        }

        private void ToCallInfo(string Student_isid, string ToCallName, string CallNumber, string Status)
        {
            Intent intent = new Intent();
            intent.SetClass(this, typeof(ToCallInfo));
            string[] values = new string[] { "1", Student_isid, ToCallName, CallNumber, Status };
            intent.PutExtra("Values", values);
            StartActivity(intent);
        }

        //学生电话
        private void Tel_Click(object sender, EventArgs e)
        {
            if (DR["Tel"].ToString().Length != 11)
            {
                ShowAlert(string.Format("{0}的电话号码无效！", DR["Name"].ToString(), Error), "提示");
                return;
            }
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage(string.Format("打电话给{0}:{1}?", DR["Name"].ToString(), DR["Tel"].ToString()));
            alert.SetNeutralButton("放弃", (object d, DialogClickEventArgs s) =>
            {
                return;
            });
            alert.SetNegativeButton("打电话并记录", (object d, DialogClickEventArgs s) =>
            {
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["Tel"].ToString());
                Call_Tel_Role = 1;
                IsRecordToCallInfo = true;
                CheckAppPermissions(1);
            });
            alert.SetPositiveButton("打电话", (object d, DialogClickEventArgs s) =>
            {
                CurrentCallTel = Android.Net.Uri.Parse("tel:" + DR["Tel"].ToString());
                Call_Tel_Role = 1;
                IsRecordToCallInfo = false;
                CheckAppPermissions(1);
            });
            alert.Show();
        }

        /// <summary>
        /// 检查应用权限
        /// </summary>
        /// <param name="requestCode"></param>
        private void CheckAppPermissions(int requestCode)
        {
            if (requestCode == 1)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                {
                    Intent intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivityForResult(intent, 1);
                }
                else
                {
                    //是否需要权限获取，需要则进行权限获取请求
                    if (PackageManager.CheckPermission(Android.Manifest.Permission.CallPhone, PackageName) != Permission.Granted)
                    {
                        String[] permissions = { Android.Manifest.Permission.CallPhone };
                        RequestPermissions(permissions, requestCode);
                    }
                    else
                    {
                        Intent intent = new Intent(Intent.ActionCall);
                        intent.SetData(CurrentCallTel);
                        StartActivityForResult(intent, 1);
                    }
                }
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == 1 && permissions.Length == 1)
            {
                //拨打电话权限
                if (grantResults.Length >= 1 && grantResults[0] == Permission.Granted)
                {
                    Intent intent = new Intent(Intent.ActionCall);
                    intent.SetData(CurrentCallTel);
                    StartActivityForResult(intent, 1);
                }
                else
                {
                    Toast.MakeText(this, string.Format("需要打电话权限，请重试并允许授权。", ""), ToastLength.Long).Show();
                }
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private List<string> L = new List<string>();
        private void WriteParentsCallNumber(string isid, string CurrentCutSchoolHours, string ToCallName, string CallNumber, int Status,
            string ToCallNames, string MyUserName)
        {
            L.Clear();
            string safeToCallName = (ToCallName ?? "").Replace("'", "''");
            string safeCallNumber = (CallNumber ?? "").Replace("'", "''");
            string safeMyUserName = (MyUserName ?? "").Replace("'", "''");
            strsql = string.Format(@"INSERT INTO ToCallInfo
                                                (Student_isid, CurrentCutSchoolHours, ToCallName, CallNumber, ToCallDate, Problem, Why, Cause, ConversationLocation, Status, ToCallNames, MyUserName)
                                        VALUES   ({0}, {1}, N'{2}', '{3}', '{4}', N'{5}', N'{6}', N'{7}', N'{8}', {9}, N'{10}', N'{11}')", isid, CurrentCutSchoolHours, safeToCallName, safeCallNumber, DateTime.Now.ToString(), "", "", "拨打电话", "", Status, safeToCallName, safeMyUserName);
            L.Add(strsql);
            DoWebService.ExecSqlCommandExt(DoWebService.CurrentUser, L.ToArray(), out Error);
        }

        public void ShowAlert(string message, string Title)
        {
            var builder = LayoutInflater.Inflate(Resource.Layout.alert_dialog, null);
            var alertDialog = new AlertDialog.Builder(this).Create();
            var body = (TextView)builder.FindViewById(Resource.Id.tvBody);
            var title = (TextView)builder.FindViewById(Resource.Id.tvTitle);
            var OK = (Button)builder.FindViewById(Resource.Id.btnOK);
            var cancel = (Button)builder.FindViewById(Resource.Id.btncancel);
            title.Text = Title;
            body.Text = message;
            OK.Click += (d, s) => { alertDialog.Dismiss(); };
            cancel.Visibility = ViewStates.Gone;
            alertDialog.SetView(builder);
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }

        public void ShowAlert()
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetTitle("情况说明");
            alert.SetIcon(Resource.Drawable.btn_checkbox_checked_mtrl);
            EditText input = new EditText(this);

            alert.SetView(input);
            alert.SetPositiveButton("保存", (senderAlert, args) =>
            {
                return;
            });
            alert.SetNegativeButton("放弃", (senderAlert, args) =>
            {
                return;
            });
            alert.SetNeutralButton("不保存通话记录", (senderAlert, args) =>
            {
                return;
            });

            RunOnUiThread(() =>
            {
                alert.Show();
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// 回复拨打电话结果
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 1)
            {
                switch (Call_Tel_Role)
                {
                    case 1:
                        if (IsRecordToCallInfo)
                        {
                            this.ToCallInfo(CurrnetStudent_isid.ToString(), DR["Name"].ToString(), DR["Tel"].ToString(), 1.ToString());
                        }
                        break;
                    case 2:
                        if (IsRecordToCallInfo)
                        {
                            this.ToCallInfo(CurrnetStudent_isid.ToString(), DR["Name"].ToString() + "的父亲", DR["FatherTel"].ToString(), 2.ToString());
                        }
                        WriteParentsCallNumber(DR["isid"].ToString(), GetCurrentCutSchoolHours(Convert.ToInt32(DR["isid"].ToString())), DR["Name"].ToString() + "的父亲", DR["FatherTel"].ToString(), 2, DR["Name"].ToString(), DR["UserName"].ToString());
                        break;
                    case 3:
                        if (IsRecordToCallInfo)
                        {
                            this.ToCallInfo(CurrnetStudent_isid.ToString(), DR["Name"].ToString() + "的母亲", DR["MotherTel"].ToString(), 2.ToString());
                        }
                        WriteParentsCallNumber(DR["isid"].ToString(), GetCurrentCutSchoolHours(Convert.ToInt32(DR["isid"].ToString())), DR["Name"].ToString() + "的母亲", DR["MotherTel"].ToString(), 2, DR["Name"].ToString(), DR["UserName"].ToString());
                        break;
                }
            }
        }
    }
}
