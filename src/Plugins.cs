/*
 * Static screen-size, screen-density and review-page helpers: sizes come from
 * DisplayMetricsAndroid, while density and the review page are static calls on one Android Java
 * class.
 */
using System.Runtime.InteropServices;
using UnityEngine;


public class Plugins : MonoBehaviour {
	/// <summary>
	/// The Java class that both GetPluginDensity and ShowReviewPage load by name.
	/// </summary>
	const string PackageNameSocial = "com.app.UnityAndroidPlugins.social";


	[DllImport("__Internal")]
	private static extern float _GetScreenScale();

	[DllImport("__Internal")]
	private static extern int GetScreenWidth();

	[DllImport("__Internal")]
	private static extern int GetScreenHeight();

	[DllImport("__Internal")]
	private static extern int _ShowReviewPage(string app_id);


	public static int GetDeviceScreenWidth()
    {
		return DisplayMetricsAndroid.WidthPixels;
    }

    public static int GetDeviceScreenHeight()
    {
        return DisplayMetricsAndroid.HeightPixels;
    }
   
    public static float GetPluginDensity() {
		// The using block disposes the Java class reference once the call has returned.
		using(var cls = new AndroidJavaClass(Plugins.PackageNameSocial)) {
			return cls.CallStatic<float> ("GetDpi");
		}
	}

	public static void ShowReviewPage (string app_id) {
		
		using(var cls = new AndroidJavaClass(Plugins.PackageNameSocial)) {
			cls.CallStatic("ShowReviewPage");
		}
	}
}
