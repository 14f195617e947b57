// Stand-in for Unity's Android bridge with a small stand-in device that answers only the Java
// calls this project makes: the activity's files folder and display metrics, and the social
// plugin's GetDpi and ShowReviewPage.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public T Call<T>(string methodName, params object[] args) { return (T)Device(methodName); }
        public T Get<T>(string fieldName) { return (T)Device(fieldName); }
        public T GetStatic<T>(string fieldName) { return (T)Device(fieldName); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Device(methodName); }
        public void CallStatic(string methodName, params object[] args) { Device(methodName); }

        public void Dispose()
        {
        }

        private object Device(string member)
        {
            switch (_className + "." + member)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getFilesDir":
                    return new AndroidJavaObject("java.io.File");
                case "java.io.File.getCanonicalPath":
                    return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "AndroidFiles")).FullName;
                case "android.app.Activity.getResources":
                    return new AndroidJavaObject("android.content.res.Resources");
                case "android.content.res.Resources.getDisplayMetrics":
                    return new AndroidJavaObject("android.util.DisplayMetrics");
                case "android.util.DisplayMetrics.widthPixels":
                    return Screen.width;
                case "android.util.DisplayMetrics.heightPixels":
                    return Screen.height;
                case "com.app.UnityAndroidPlugins.social.GetDpi":
                    return Screen.dpi;
                case "com.app.UnityAndroidPlugins.social.ShowReviewPage":
                    Console.WriteLine("[review] store review page opened");
                    return null;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + _className + "." + member);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
