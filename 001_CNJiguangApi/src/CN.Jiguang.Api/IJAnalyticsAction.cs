// The binding's interface for the Java interface cn.jiguang.api.JAnalyticsAction, which JCoreManager.SetAnalysisAction takes.
using System;
using Android.Runtime;

namespace CN.Jiguang.Api {

	[Register ("cn/jiguang/api/JAnalyticsAction", "", "")]
	public partial interface IJAnalyticsAction : IJavaObject {
	}
}
