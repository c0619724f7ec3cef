/*
 * Opens Android's share sheet through JNI, for plain text or for an image file. Each method builds
 * an ACTION_SEND intent, sets its extra and MIME type, and starts it from Unity's current
 * activity. On other platforms the calls do nothing.
 */
using System;
using UnityEngine;

public class Share : MonoBehaviour
{
	public static void Initialize()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
        }
	}

	public static void ShareMessage(string message)
	{
        if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			// Intent setters return the intent itself, so the results are read as
			// AndroidJavaObject and then dropped.
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
	}

	public static void ShareImage(string imgPath)
	{
        if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imgPath);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "image/*");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
	}
}
