using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;

namespace APP_WebServers
{
    /// <summary>
    /// 内置浏览器：Values = {类别, 网址, 是否关联账户(1), 是否网页内返回(1)}
    /// </summary>
    [Activity(Label = "学生通", Theme = "@style/AppTheme.NoActionBar")]
    public class Internalbrowser : Activity
    {
        WebView wvBrowser;
        string[] Values;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Internalbrowser);

            Values = Intent.GetStringArrayExtra("Values");
            switch (Values[0])
            {
                case "1":
                    Title = "知汇";
                    break;
                case "2":
                    Title = "成绩查询";
                    break;
                case "3":
                    Title = "学生通门户";
                    break;
                case "4":
                    Title = "企业招聘";
                    break;
                case "DepartmentWebsite":
                    Title = "部门网站";
                    break;
            }

            //关联账户的网站：网址后带上当前登录者的账号和账套
            string Url = Values[1];
            if (Values[2] == "1")
            {
                Url += string.Format("{0}Account={1}&DataSetID={2}", Url.Contains("?") ? "&" : "?",
                    Uri.EscapeDataString(DoWebService.CurrentUser.Account ?? ""), Uri.EscapeDataString(DoWebService.CurrentUser.DataSetID ?? ""));
            }

            wvBrowser = FindViewById<WebView>(Resource.Id.wvBrowser);
            wvBrowser.Settings.JavaScriptEnabled = true;
            wvBrowser.SetWebViewClient(new WebViewClient());   //链接在本页面内打开
            wvBrowser.LoadUrl(Url);
        }

        //返回键：允许网页内返回时先退回上一页
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back && Values[3] == "1" && wvBrowser.CanGoBack())
            {
                wvBrowser.GoBack();
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
    }
}
