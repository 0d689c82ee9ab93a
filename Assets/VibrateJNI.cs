using UnityEngine;

public class VibrateJNI : MonoBehaviour {
    
    private AndroidJavaClass cls_VibrateActivity;
    private static bool hasVibrator;

    // Use this for initialization
    void Start () {
        // Attaches the thread to the JVM before any Java calls.
        AndroidJNI.AttachCurrentThread();
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
            using( AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Create an instance of our Vibration Activity
                cls_VibrateActivity = new AndroidJavaClass("ch.velveza.marblerun.VibrateActivity");
            }
        }
        // Static and set only here, so vibrate does nothing before Start runs or on devices
        // without a vibrator.
        hasVibrator = cls_VibrateActivity.CallStatic<bool>("checkVibrator");
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void vibrate(int t)
    {
        // Call the vibrate function in theJava-Class
        if (hasVibrator)
        {
            // t is passed unchanged to the Java static vibrate method.
            cls_VibrateActivity.CallStatic("vibrate", t);
        }
    }
}
