/*
 * Lazily fetches the Java activity's static "instance" object through Unity's JNI bridge. The
 * lookup repeats on each access while the result is still null, and it works only in an Android
 * player.
 */
using UnityEngine;

public class AndroidRequest {
    private static AndroidJavaClass jc;
    private static AndroidJavaObject androidInstance;
    public static AndroidJavaObject Instance {
        get {
            if (androidInstance == null)
            {
                initAndroidInstance();
            }
            return androidInstance;
        }
    }

    private static void initAndroidInstance()
    {
        jc = new AndroidJavaClass ("com.ixvanor.unitylibrary.MainActivity");
        androidInstance = jc.GetStatic<AndroidJavaObject> ("instance");
    }
}
