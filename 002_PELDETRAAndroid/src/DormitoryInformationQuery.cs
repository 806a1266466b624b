/*
 * Lists the students living in one dormitory room, or whose names match a search, within a chosen
 * campus and building. Setup loads the campuses into the first spinner, and choosing a campus
 * queries that campus's child buildings and fills the second spinner. Both searches read the
 * selected rows of those two tables by spinner position, so each table and its spinner must stay
 * index-aligned. Each search builds a WHERE clause from the current user's department and data
 * set, runs one large joined query through DoWebService, and binds the result to the list. Tapping
 * a student row stores the student's isid in a static field and opens StudentConductRecords.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using System.Data;

using Android.Content.Res;
using Android.Text;
using Android.Graphics.Drawables;

namespace APP_WebServers
{
    [Activity(Label = "寝室信息查询", Theme = "@style/AppTheme.NoActionBar")]
    public class DormitoryInformationQuery : Activity
    {
        /// <summary>
        /// Error receives the message that every DoWebService query writes back; a query counts as
        /// successful only when this text equals one fixed success string. strsql holds the most
        /// recent SQL sent.
        /// </summary>
        private string Error, strsql;
        /// <summary>
        /// DT_Campus and DT_StoriedBuilding back the two spinners row for row. DT_Dormitorys holds
        /// the latest search result, and row clicks index into it.
        /// </summary>
        DataTable DT_Campus, DT_StoriedBuilding, DT_Dormitorys, DT_CurrentStudent;
        List<string> L = new List<string>();
        DataTable DT = new DataTable();
        ArrayAdapter AA;
        Spinner spStoriedBuilding_T, spCampus_T;
        EditText etDormitory_Name_T, etStudentName_T;
        Button btnDown_T, btnUp_T, btnSearchDormitory_Name_T, btnSearchStudent_Name_T;
        TextView tvDormitory_Title_T;
        ListView lvDormitory_StudentName_T;

        /// <summary>
        /// These views sit before and after the adapter rows, so every list position is shifted by
        /// one relative to DT_Dormitorys; the click handler subtracts that offset.
        /// </summary>
        View HeaderView,FooterView;
        /// <summary>
        /// The same list instance supplies the items for both spinner adapters; it is cleared and
        /// refilled each time either adapter is built.
        /// </summary>
        ArrayList AL = new ArrayList();
        List<string> Records = new List<string>();
        /// <summary>
        /// Set from the clicked row just before StudentConductRecords starts. Because it is static,
        /// it is shared by every instance of this activity.
        /// </summary>
        public static int CurrnetStudent_isid;
        TextView tvLabel;
        /// <summary>
        /// Every query overwrites Ds, and only its first table is ever read.
        /// </summary>
        DataSet Ds;

        /// <summary>
        /// The campus query runs first because both spinners, both searches and the student
        /// preselection depend on DT_Campus. On a service error or an empty campus table, the
        /// method returns before any list, button or search handler is attached.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.layout_searchdormitoryinformation);


            tvLabel = FindViewById<TextView>(Resource.Id.tvLabel);
            tvLabel.Text = "寝室信息查询";

            // 寝室-校区
            strsql = string.Format(@"SELECT   DormitoryBuildingConfiguration.*
                                    FROM      DormitoryBuildingConfiguration
                                    WHERE   (ClassificationType = 1) AND (DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            // Any message other than the fixed success text is shown in the alert dialog, and
            // setup stops at this point.
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }

            // With no campus rows there is nothing to fill the spinner with and nothing for the
            // searches to index, so setup ends without a message.
            if (Ds.Tables[0].Rows.Count == 0)
            {
                return;
            }
            DT_Campus = Ds.Tables[0];
            spCampus_T = FindViewById<Spinner>(Resource.Id.spCampus_T);
            // The selection handler is attached before the adapter is assigned, so the handler
            // that loads the buildings is already in place when the campus items appear.
            spCampus_T.ItemSelected += SpCampus_T_ItemSelected;

            AL.Clear();
            for (int i = 0; i < DT_Campus.Rows.Count; i++)
            {
                // Spinner position i corresponds to DT_Campus.Rows[i]. Both searches and the
                // building handler rely on this order when they read the ID column.
                AL.Add(DT_Campus.Rows[i]["Name"].ToString());
            }
            AA = new ArrayAdapter(this, Resource.Layout.layout_spinneritem, AL);
            AA.SetDropDownViewResource(Resource.Layout.layout_spinneritemdropdown);
            spCampus_T.Adapter = AA;

            lvDormitory_StudentName_T = FindViewById<ListView>(Resource.Id.lvDormitory_StudentName_T);
            // When the dormitory permission flag is "0" and the role is "1", the list rows stay
            // unclickable. Every other combination lets a tap open the conduct records.
            if (Guide.Person_College_Role_Permissions_Dormitory == "0" && Guide.CurrentRole == "1")
            {
            }
            else
            {
                lvDormitory_StudentName_T.ItemClick += LvDormitory_StudentName_T_ItemClick;
            }

            // The header occupies list position 0, so the first result row appears at position 1.
            HeaderView = LayoutInflater.Inflate(Resource.Layout.layout_DormitoryInformationQueryItemHeader, null);
            lvDormitory_StudentName_T.AddHeaderView(HeaderView);
            // Fixed column captions, padded with spaces so they line up over the row layout's
            // columns.
            HeaderView.FindViewById<TextView>(Resource.Id.tvText).Text = " 序号      班级        姓名     寝室   学籍异动        请假";

            // The footer follows the last result row, so with N rows it sits at position N + 1.
            FooterView = LayoutInflater.Inflate(Resource.Layout.layout_DormitoryInformationQueryItemFooter, null);
            lvDormitory_StudentName_T.AddFooterView(FooterView);

            // 寝室-楼层
            spStoriedBuilding_T = FindViewById<Spinner>(Resource.Id.spStoriedBuilding_T);

            btnDown_T = FindViewById<Button>(Resource.Id.btnDown_T);
            btnDown_T.Click += BtnDown_T_Click;
            btnUp_T = FindViewById<Button>(Resource.Id.btnUp_T);
            btnUp_T.Click += BtnUp_T_Click;

            tvDormitory_Title_T = FindViewById<TextView>(Resource.Id.tvDormitory_Title_T);

            // 寝室号查询
            etDormitory_Name_T = FindViewById<EditText>(Resource.Id.etDormitory_Name_T);
            btnSearchDormitory_Name_T = FindViewById<Button>(Resource.Id.btnSearch_T);
            btnSearchDormitory_Name_T.Click += BtnSearch_T_Click;

            // 姓名查询
            etStudentName_T = FindViewById<EditText>(Resource.Id.etStudentName_T);
            btnSearchStudent_Name_T = FindViewById<Button>(Resource.Id.btnSearchStudent_Name_T);
            btnSearchStudent_Name_T.Click += BtnSearchStudent_Name_T_Click;

            if (Guide.CurrentRole == "1")//Student
            {
                // A student without a residential address has no room to preselect, so the
                // activity shows a toast and closes itself.
                if (string.IsNullOrEmpty(Guide.Message_Student_ResidentialAddress))
                {
                    Toast.MakeText(this, string.Format(@"你没有住寝室，不能使用此功能."), ToastLength.Long).Show();
                    Finish();
                    return;
                }

                // The stored residential address is used as a Dormitorys ID to fetch the student's
                // own room, which gives the campus that room belongs to.
                strsql = string.Format(@"SELECT   Dormitorys.*
                                    FROM      Dormitorys
                                    WHERE   (ID =  '{0}') AND (DataSetID = '{1}')", Guide.Message_Student_ResidentialAddress, DoWebService.CurrentUser.DataSetID);
                Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
                if (Error != "没有错误!")
                {
                    ShowAlert(string.Format("{0}", Error), "提示");
                    return;
                }
                // The following loop reads Rows[0], so this query is expected to return the
                // student's room.
                DT_CurrentStudent = Ds.Tables[0];

                // Finds the index of the room's campus in DT_Campus. Moving the spinner there lets
                // the selection handler reload the buildings for that campus instead of the first
                // one.
                for (int i = 0; i < DT_Campus.Rows.Count; i++)
                {
                    if (DT_Campus.Rows[i]["ID"].ToString() == DT_CurrentStudent.Rows[0]["DormitoryBuilding_Campus_ID"].ToString()) {
                        spCampus_T.SetSelection(i); 

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a filter from the user's department and data set, a partial name match, the
        /// selected campus, the selected building and Parameters.ID = 61, then lists every matching
        /// student's room row. The building spinner must already hold a selected row loaded by
        /// SpCampus_T_ItemSelected.
        /// </summary>
        private void BtnSearchStudent_Name_T_Click(object sender, EventArgs e)
        {
            string strWhere = string.Format(" WHERE Dormitorys.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            strWhere += string.Format(@" AND (Dormitorys.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            if (string.IsNullOrEmpty(etStudentName_T.Text.Trim()))
            {
                ShowAlert(string.Format(@"姓名不能为空"), "提示");
                return;
            }

            // Trimmed text is matched anywhere in the name through %…%. Single quotes are doubled
            // so the text stays inside the literal, turning a'b into a''b.
            strWhere += string.Format(" AND tb_Person.Name like '%{0}%'", etStudentName_T.Text.Trim().Replace("'", "''"));

            // The selected spinner position indexes DT_Campus directly, which relies on the order
            // in which the spinner items were added.
            strWhere += string.Format(" AND Dormitorys.DormitoryBuilding_Campus_ID = '{0}'", DT_Campus.Rows[spCampus_T.SelectedItemPosition]["ID"].ToString());

            // DT_StoriedBuilding is indexed by the building spinner's position, so it must match
            // the list that spinner was last given.
            strWhere += string.Format(" AND Dormitorys.DormitoryBuilding_StoriedBuilding_ID = '{0}'", DT_StoriedBuilding.Rows[spStoriedBuilding_T.SelectedItemPosition]["ID"].ToString());

            strWhere += string.Format(@" AND (Parameters.ID = 61)");  // 在校

            // The query joins each room to its campus, building and floor names and its class, and
            // joins students through ResidentialAddress = Dormitorys.ID. Two left-joined
            // subqueries bring in approved records dated from the server's GetDate() with
            // Section_ID 7 and 1, exposed as the *_NotInBed and *_MorningStudy columns. These
            // columns are null when no such record exists, and CurrentStatusName is null when
            // CurrentStatus is 1.
            strsql = string.Format(@"SELECT   0 AS CB, DormitoryBuildingConfiguration_1.Name AS DormitoryBuilding_Campus_Name, 
                                                    DormitoryBuildingConfiguration.Name AS DormitoryBuilding_StoriedBuilding_Name, 
                                                    DormitoryBuildingConfiguration_2.Name AS DormitoryBuilding_Floor_Name, 
                                                    Classes.SimpleName AS Dormitory_Classes_SimpleName, tb_Person.isid, tb_Person.StudentID, 
                                                    tb_Person.Name AS StudentName, Classes_1.SimpleName + ' ' + tb_Person.Name AS ClassesName_PersonName, 
                                                    Classes_1.SimpleName AS Person_Classes_SimpleName, tb_Person.ResidentialAddress, tb_Person.Photo, 
                                                    tb_Person.ID_Photo, tb_MyUser.UserName AS MyUser_Name, tb_MyUser.Tel AS MyUser_Tel, 
                                                    Professional.Name AS Professional_Name, tb_Person.CurrentStatus, 
                                                    (CASE tb_Person.CurrentStatus WHEN 1 THEN NULL ELSE Parameters.Name END) AS CurrentStatusName, 
                                                    AttendClassStatusInfo_NotInBed.Section_ID as Section_ID_NotInBed, AttendClassStatusInfo_NotInBed.Section_Name as Section_Name_NotInBed, AttendClassStatusInfo_MorningStudy.Section_ID as Section_ID_MorningStudy, AttendClassStatusInfo_MorningStudy.Section_Name as Section_Name_MorningStudy, Dormitorys.*
                                    FROM      Professional INNER JOIN
                                                    tb_Person ON Professional.ID = tb_Person.Professional_ID INNER JOIN
                                                    Parameters ON tb_Person.CurrentStatus = Parameters.Value LEFT OUTER JOIN
                                                    Classes AS Classes_1 LEFT OUTER JOIN
                                                    tb_MyUser ON Classes_1.MyUser_ID = tb_MyUser.isid ON tb_Person.Classes_ID = Classes_1.ID RIGHT OUTER JOIN
                                                    Classes RIGHT OUTER JOIN
                                                    DormitoryBuildingConfiguration INNER JOIN
                                                    Dormitorys INNER JOIN
                                                    DormitoryBuildingConfiguration AS DormitoryBuildingConfiguration_1 ON 
                                                    Dormitorys.DormitoryBuilding_Campus_ID = DormitoryBuildingConfiguration_1.ID ON 
                                                    DormitoryBuildingConfiguration.ID = Dormitorys.DormitoryBuilding_StoriedBuilding_ID INNER JOIN
                                                    DormitoryBuildingConfiguration AS DormitoryBuildingConfiguration_2 ON 
                                                    Dormitorys.DormitoryBuilding_Floor_ID = DormitoryBuildingConfiguration_2.ID ON 
                                                    Classes.ID = Dormitorys.Classes_ID ON tb_Person.ResidentialAddress = Dormitorys.ID LEFT OUTER JOIN
                                                        (SELECT   AttendClassStatus.Student_isid, AttendClassStatuss.Section_ID, AttendClassStatuss.Section_Name
                                                         FROM      AttendClassStatus INNER JOIN
                                                                         AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                                         WHERE   (AttendClassStatus.StudentsConductType = 1) AND (AttendClassStatus.AuditingStatus = 1) AND 
                                                                         (AttendClassStatuss.Section_ID = 7) AND (AttendClassStatus.lessonDate = DateName(YYYY,GetDate())+'-'+DateName(MM,GetDate())+'-'+DateName(DD,GetDate()))) 
                                                    AS AttendClassStatusInfo_NotInBed ON AttendClassStatusInfo_NotInBed.Student_isid = tb_Person.isid LEFT OUTER JOIN
                                                        (SELECT   AttendClassStatus.Student_isid, AttendClassStatuss.Section_ID, AttendClassStatuss.Section_Name
                                                         FROM      AttendClassStatus INNER JOIN
                                                                         AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                                         WHERE   (AttendClassStatus.StudentsConductType = 1) AND (AttendClassStatus.AuditingStatus = 1) AND 
                                                                         (AttendClassStatuss.Section_ID = 1) AND (AttendClassStatus.lessonDate = DateName(YYYY,GetDate())+'-'+DateName(MM,GetDate())+'-'+DateName(DD,GetDate()))) 
                                                    AS AttendClassStatusInfo_MorningStudy ON AttendClassStatusInfo_MorningStudy.Student_isid = tb_Person.isid
                                    {0}
                                    ORDER BY DormitoryBuildingConfiguration_1.Sort, DormitoryBuildingConfiguration.Sort, DormitoryBuildingConfiguration_2.Sort,Dormitorys.GroupSort, Dormitorys.Sort", strWhere);
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            // On a failed query the function returns above, and the previous result and list stay
            // as they were.
            DT_Dormitorys = Ds.Tables[0];

            // A name search can match students in several rooms, so no single-room title is shown.
            tvDormitory_Title_T.Text = "";

            // Each search creates a new adapter over the new table, which replaces the previous
            // result list completely.
            Adapter_DormitoryInformationQuery a = new Adapter_DormitoryInformationQuery(this, DT_Dormitorys);
            lvDormitory_StudentName_T.Adapter = a;

            // Hides the soft keyboard after the search so that the results are not covered by it.
            InputMethodManager inputManager = (InputMethodManager)
                            GetSystemService(Context.InputMethodService);
            if (inputManager != null)
                inputManager.HideSoftInputFromWindow(Window.DecorView.WindowToken,
                       HideSoftInputFlags.None);
        }

        /// <summary>
        /// Positions include the header and footer. With 3 rows, position 0 is the header,
        /// positions 1–3 map to rows 0–2, and position 4 is the footer, where 4 − 1 equals Count
        /// and the handler returns.
        /// </summary>
        void LvDormitory_StudentName_T_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e.Position == 0 || DT_Dormitorys.Rows.Count == e.Position - 1) {
                return;
            }

            // The row's isid is read as text and converted to an int before the next activity is
            // started.
            CurrnetStudent_isid = Convert.ToInt32(DT_Dormitorys.Rows[e.Position - 1]["isid"].ToString());
            Intent intent = new Intent();
            intent.SetClass(this, typeof(StudentConductRecords));

            // The extra is an array in a fixed order: CurrentStatus, the MorningStudy Section_ID,
            // then the NotInBed Section_ID. Either ID is empty text when that left join found no
            // record.
            string[] s = { DT_Dormitorys.Rows[e.Position - 1]["CurrentStatus"].ToString(), DT_Dormitorys.Rows[e.Position - 1]["Section_ID_MorningStudy"].ToString(), DT_Dormitorys.Rows[e.Position - 1]["Section_ID_NotInBed"].ToString() };
            intent.PutExtra("Values", s);
            StartActivity(intent);
        }

        /// <summary>
        /// Uses the same filter and query as the name search, except that the room is matched
        /// exactly by Dormitorys.Name. The up and down buttons call it directly with null
        /// arguments.
        /// </summary>
        private void BtnSearch_T_Click(object sender, EventArgs e)
        {
            string strWhere = string.Format(" WHERE Dormitorys.cDepCode = '{0}'", DoWebService.CurrentUser.cDepCode);
            strWhere += string.Format(@" AND (Dormitorys.DataSetID = '{0}')", DoWebService.CurrentUser.DataSetID);
            if (string.IsNullOrEmpty(etDormitory_Name_T.Text.Trim()))
            {
                ShowAlert(string.Format(@"寝室号不能为空"),"提示");
                return;
            }

            // An exact match on the trimmed room text, with single quotes doubled as in the name
            // search.
            strWhere += string.Format(" AND Dormitorys.Name = '{0}'", etDormitory_Name_T.Text.Trim().Replace("'", "''"));

            strWhere += string.Format(" AND Dormitorys.DormitoryBuilding_Campus_ID = '{0}'", DT_Campus.Rows[spCampus_T.SelectedItemPosition]["ID"].ToString());

            strWhere += string.Format(" AND Dormitorys.DormitoryBuilding_StoriedBuilding_ID = '{0}'", DT_StoriedBuilding.Rows[spStoriedBuilding_T.SelectedItemPosition]["ID"].ToString());

            strWhere += string.Format(@" AND (Parameters.ID = 61)");  // 在校

            strsql = string.Format(@"SELECT   0 AS CB, DormitoryBuildingConfiguration_1.Name AS DormitoryBuilding_Campus_Name, 
                                                    DormitoryBuildingConfiguration.Name AS DormitoryBuilding_StoriedBuilding_Name, 
                                                    DormitoryBuildingConfiguration_2.Name AS DormitoryBuilding_Floor_Name, 
                                                    Classes.SimpleName AS Dormitory_Classes_SimpleName, tb_Person.isid, tb_Person.StudentID, 
                                                    tb_Person.Name AS StudentName, Classes_1.SimpleName + ' ' + tb_Person.Name AS ClassesName_PersonName, 
                                                    Classes_1.SimpleName AS Person_Classes_SimpleName, tb_Person.ResidentialAddress, tb_Person.Photo, 
                                                    tb_Person.ID_Photo, tb_MyUser.UserName AS MyUser_Name, tb_MyUser.Tel AS MyUser_Tel, 
                                                    Professional.Name AS Professional_Name, tb_Person.CurrentStatus, 
                                                    (CASE tb_Person.CurrentStatus WHEN 1 THEN NULL ELSE Parameters.Name END) AS CurrentStatusName, 
                                                    AttendClassStatusInfo_NotInBed.Section_ID as Section_ID_NotInBed, AttendClassStatusInfo_NotInBed.Section_Name as Section_Name_NotInBed, AttendClassStatusInfo_MorningStudy.Section_ID as Section_ID_MorningStudy, AttendClassStatusInfo_MorningStudy.Section_Name as Section_Name_MorningStudy, Dormitorys.*
                                    FROM      Professional INNER JOIN
                                                    tb_Person ON Professional.ID = tb_Person.Professional_ID INNER JOIN
                                                    Parameters ON tb_Person.CurrentStatus = Parameters.Value LEFT OUTER JOIN
                                                    Classes AS Classes_1 LEFT OUTER JOIN
                                                    tb_MyUser ON Classes_1.MyUser_ID = tb_MyUser.isid ON tb_Person.Classes_ID = Classes_1.ID RIGHT OUTER JOIN
                                                    Classes RIGHT OUTER JOIN
                                                    DormitoryBuildingConfiguration INNER JOIN
                                                    Dormitorys INNER JOIN
                                                    DormitoryBuildingConfiguration AS DormitoryBuildingConfiguration_1 ON 
                                                    Dormitorys.DormitoryBuilding_Campus_ID = DormitoryBuildingConfiguration_1.ID ON 
                                                    DormitoryBuildingConfiguration.ID = Dormitorys.DormitoryBuilding_StoriedBuilding_ID INNER JOIN
                                                    DormitoryBuildingConfiguration AS DormitoryBuildingConfiguration_2 ON 
                                                    Dormitorys.DormitoryBuilding_Floor_ID = DormitoryBuildingConfiguration_2.ID ON 
                                                    Classes.ID = Dormitorys.Classes_ID ON tb_Person.ResidentialAddress = Dormitorys.ID LEFT OUTER JOIN
                                                        (SELECT   AttendClassStatus.Student_isid, AttendClassStatuss.Section_ID, AttendClassStatuss.Section_Name
                                                         FROM      AttendClassStatus INNER JOIN
                                                                         AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                                         WHERE   (AttendClassStatus.StudentsConductType = 1) AND (AttendClassStatus.AuditingStatus = 1) AND 
                                                                         (AttendClassStatuss.Section_ID = 7) AND (AttendClassStatus.lessonDate = DateName(YYYY,GetDate())+'-'+DateName(MM,GetDate())+'-'+DateName(DD,GetDate()))) 
                                                    AS AttendClassStatusInfo_NotInBed ON AttendClassStatusInfo_NotInBed.Student_isid = tb_Person.isid LEFT OUTER JOIN
                                                        (SELECT   AttendClassStatus.Student_isid, AttendClassStatuss.Section_ID, AttendClassStatuss.Section_Name
                                                         FROM      AttendClassStatus INNER JOIN
                                                                         AttendClassStatuss ON AttendClassStatus.ID = AttendClassStatuss.ID
                                                         WHERE   (AttendClassStatus.StudentsConductType = 1) AND (AttendClassStatus.AuditingStatus = 1) AND 
                                                                         (AttendClassStatuss.Section_ID = 1) AND (AttendClassStatus.lessonDate = DateName(YYYY,GetDate())+'-'+DateName(MM,GetDate())+'-'+DateName(DD,GetDate()))) 
                                                    AS AttendClassStatusInfo_MorningStudy ON AttendClassStatusInfo_MorningStudy.Student_isid = tb_Person.isid
                                    {0}
                                    ORDER BY DormitoryBuildingConfiguration_1.Sort, DormitoryBuildingConfiguration.Sort, DormitoryBuildingConfiguration_2.Sort,Dormitorys.GroupSort, Dormitorys.Sort", strWhere);
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_Dormitorys = Ds.Tables[0];

            Records.Clear();

            // The title comes from the first result row. For example, a class name X and room 305
            // give "班级:X   寝室号:305", while a row with no class name gives only "寝室号:305".
            if (DT_Dormitorys.Rows.Count != 0)
            {
                tvDormitory_Title_T.Text = string.Format("{0}寝室号:{1}",string.IsNullOrEmpty(DT_Dormitorys.Rows[0]["Dormitory_Classes_SimpleName"].ToString()) ? "" : "班级:" + DT_Dormitorys.Rows[0]["Dormitory_Classes_SimpleName"].ToString() + "   ", DT_Dormitorys.Rows[0]["Name"].ToString());
            }
            else
            {
                // With no rows returned, the title from the previous room is cleared.
                tvDormitory_Title_T.Text = "";
            }
            Adapter_DormitoryInformationQuery a = new Adapter_DormitoryInformationQuery(this, DT_Dormitorys);
            lvDormitory_StudentName_T.Adapter = a;

            InputMethodManager inputManager = (InputMethodManager)
                            GetSystemService(Context.InputMethodService);
            if (inputManager != null)
                inputManager.HideSoftInputFromWindow(Window.DecorView.WindowToken,
                       HideSoftInputFlags.None);
        }

        /// <summary>
        /// Steps the room number up by one and reruns the room search with the current campus and
        /// building. For example, "305" becomes "306". Non-numeric text is rejected with an alert
        /// before anything changes.
        /// </summary>
        private void BtnUp_T_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(etDormitory_Name_T.Text.Trim()))
            {
                ShowAlert(string.Format(@"寝室号不能为空"), "提示");
                return;
            }
            int iDormitoryUp;
            if (!int.TryParse(etDormitory_Name_T.Text, out iDormitoryUp))
            {
                ShowAlert(string.Format(@"寝室号必须为数字"), "提示");
                return;
            }
            // The field is rewritten first because BtnSearch_T_Click reads the room number from
            // this text box.
            etDormitory_Name_T.Text = (iDormitoryUp + 1).ToString();
            BtnSearch_T_Click(null, null);
        }

        /// <summary>
        /// Mirrors the up button but subtracts one, so "305" becomes "304" and "1" becomes "0". The
        /// resulting text is then searched like any typed value.
        /// </summary>
        private void BtnDown_T_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(etDormitory_Name_T.Text.Trim()))
            {
                ShowAlert(string.Format(@"寝室号不能为空"), "提示");
                return;
            }
            int iDormitoryDown;
            if (!int.TryParse(etDormitory_Name_T.Text, out iDormitoryDown))
            {
                ShowAlert(string.Format(@"寝室号必须为数字"), "提示");
                return;
            }
            etDormitory_Name_T.Text = (iDormitoryDown - 1).ToString();
            BtnSearch_T_Click(null, null);
        }

        /// <summary>
        /// e.Position indexes DT_Campus. The handler loads the configuration rows whose PID is the
        /// chosen campus's ID and rebuilds the building spinner from them. On a service error it
        /// returns early, and DT_StoriedBuilding and the building spinner keep their previous
        /// contents.
        /// </summary>
        void SpCampus_T_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            strsql = string.Format(@"SELECT   DormitoryBuildingConfiguration.*
                                    FROM      DormitoryBuildingConfiguration
                                    WHERE   (PID = '{0}') AND (DataSetID = '{1}')", DT_Campus.Rows[e.Position]["ID"].ToString(), DoWebService.CurrentUser.DataSetID);
            Ds = DoWebService.GetSqlDataSet(DoWebService.CurrentUser, strsql, out Error);
            if (Error != "没有错误!")
            {
                ShowAlert(string.Format("{0}", Error), "提示");
                return;
            }
            DT_StoriedBuilding = Ds.Tables[0];

            AL.Clear();
            for (int i = 0; i < DT_StoriedBuilding.Rows.Count; i++)
            {
                // Building spinner position i corresponds to DT_StoriedBuilding.Rows[i], the same
                // alignment the searches use.
                AL.Add(DT_StoriedBuilding.Rows[i]["Name"].ToString());
            }
            // A fresh adapter is assigned on every campus change, so the building list always
            // matches the table just loaded.
            AA = new ArrayAdapter(this, Resource.Layout.layout_spinneritem, AL);
            AA.SetDropDownViewResource(Resource.Layout.layout_spinneritemdropdown);
            spStoriedBuilding_T.Adapter = AA;
        }

        #region 消息提示框 
        /// <summary>
        /// Shows a message in a custom dialog layout that has a title, a message and a single
        /// confirm button, which closes the dialog. Every failed query and every rejected input on
        /// this screen reports through it.
        /// </summary>
        public void ShowAlert(string message, string Title)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.layout_alertdialog, null);

            AlertDialog alertDialog = new AlertDialog.Builder(this).Create();
            TextView tvTitle = (TextView)view.FindViewById(Resource.Id.AlertDialogTitle);
            TextView tvMessage = (TextView)view.FindViewById(Resource.Id.AlertDialogMessage);
            Button bntSubmit = (Button)view.FindViewById(Resource.Id.AlertDialogYes);
            Button bntCancle = (Button)view.FindViewById(Resource.Id.AlertDialogNo);

            tvMessage.Text = message;
            tvTitle.Text = Title;
            bntSubmit.Click += (object sender, EventArgs e) =>
            {
                alertDialog.Dismiss();
            };
            // The cancel button is hidden, leaving only the confirm button.
            bntCancle.Visibility = ViewStates.Gone;
            alertDialog.SetView(view);
            // Showing the dialog and adjusting its window are posted through RunOnUiThread, so the
            // dialog is displayed on the UI thread.
            RunOnUiThread(() =>
            {
                alertDialog.Show();
                // Removing the window background lets the custom layout's own background show, and
                // the 0.4 dim amount sets how much the screen behind the dialog is darkened.
                alertDialog.Window.SetBackgroundDrawable(null);
                alertDialog.Window.SetDimAmount(0.4f);
            });
        }
        #endregion
        /// <summary>
        /// Adds nothing beyond the base call.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        } 
    }
}
