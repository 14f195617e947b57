/*
 * Routes analytics events to Firebase Analytics through static calls on one persistent instance.
 * Init checks Firebase dependencies asynchronously and, when they are available, enables
 * collection, sets user properties and marks the instance ready. Each log call starts a coroutine
 * that waits for that ready flag before sending, so events logged before setup finishes are held
 * rather than sent early. Every static method uses _Instance, so an instance must have run Awake
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

public class GoogleAnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// First instance to run Awake; all static methods act through it.
    /// </summary>
    private static GoogleAnalyticsManager _Instance = null;

    /// <summary>
    /// Set only by SetReady; the logging coroutines wait on it.
    /// </summary>
    private bool _isReady = false;

    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    private void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // Any later copy destroys its whole GameObject, leaving the first instance as the only
            // one.
            if (_Instance.Equals(this) == false)
            {
                Destroy(this.gameObject);
            }
        }
    }

    public static void Init()
    {
        Debug.Log("-> Google Analytics Init !");

        // The continuation receives the dependency check's outcome through task.Result.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            _Instance.dependencyStatus = task.Result;
            if (_Instance.dependencyStatus == Firebase.DependencyStatus.Available)
            {
                _Instance.InitializeFirebase();
            }
            else
            {
                Debug.LogError("-> Could not resolve all Firebase dependencies: " + _Instance.dependencyStatus);

            }
            return;

        });
    }

    private void InitializeFirebase()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
        FirebaseAnalytics.SetUserId("Player");

        SetReady();
    }

    public static void LogStringEvent(string logName, string logParam, string logParamValue)
    {
        string text = string.Format("-> GA_Log_Event：{0} , {1} , {2}", logName, logParam, logParamValue);

        _Instance.StartCoroutine(_Instance.CoroutineLogEvent(logName, logParam, logParamValue, text));
    }

    public static void LogIntEvent(string logName, string logParam, int logParamValue)
    {
        string text = string.Format("-> GA_Log_Event：{0} , {1} , {2}", logName, logParam, logParamValue);

        _Instance.StartCoroutine(_Instance.CoroutineLogEvent(logName, logParam, logParamValue, text));
    }

    private void SetReady()
    {
        _isReady = true;

        Debug.Log("-> Google Analytics Ready !");
    }

    private IEnumerator CoroutineLogEvent(string logName, string logParam, string logParamValue, string text)
    {
        // WaitUntil re-checks once per frame, holding the event until SetReady has run.
        yield return new WaitUntil(() => _isReady == true);

        FirebaseAnalytics.LogEvent(logName, logParam, logParamValue);

        Debug.Log(text);
    }

    /// <summary>
    /// Integer overload; LogIntEvent reaches this one because its value is an int.
    /// </summary>
    private IEnumerator CoroutineLogEvent(string logName, string logParam, int logParamValue, string text)
    {
        yield return new WaitUntil(() => _isReady == true);

        FirebaseAnalytics.LogEvent(logName, logParam, logParamValue);

        Debug.Log(text);
    }
}
