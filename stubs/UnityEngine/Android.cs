// Stand-in for the game engine's Android bridge (UnityEngine): answers for the Java classes the game
// names. The device's vibrator only logs; the billing service is a stand-in that never sells anything:
// restoring finds nothing owned and every purchase is answered as not bought, by a message to the
// scene object named UnityGameObjectReceiver, as a Java plug-in's UnitySendMessage would.
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException (string message) : base (message) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread () { return 0; }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected string className;
		public AndroidJavaObject (string className) { this.className = className; }
		public void Dispose () { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		const string Player = "com.unity3d.player.UnityPlayer";
		const string Billing = "com.platoevolved.inappbilling.UnityAndroidInterface";
		const string Vibrator = "VibrateActivity";

		public AndroidJavaClass (string className) : base (className)
		{
			if (className != Player && className != Billing && !className.EndsWith ("." + Vibrator))
				throw new AndroidJavaException ("java.lang.ClassNotFoundException: " + className);
		}

		public T GetStatic<T> (string fieldName)
		{
			if (className == Player && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject ("android.app.Activity");
			throw new AndroidJavaException ("java.lang.NoSuchFieldError: " + fieldName);
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			if (className.EndsWith (Vibrator) && methodName == "checkVibrator")
				return (T)(object)SystemInfo.supportsVibration;
			throw new AndroidJavaException ("java.lang.NoSuchMethodError: " + methodName);
		}

		public void CallStatic (string methodName, params object[] args)
		{
			if (className.EndsWith (Vibrator) && methodName == "vibrate")
				Debug.Log ("VibrateActivity.vibrate " + args [0] + " ms");
			else if (className == Billing && (methodName == "StartInAppBilling" || methodName == "StopInAppBilling"))
				Debug.Log ("billing: " + methodName);
			else if (className == Billing && methodName == "RestoreTransactions")
				Answer ("log", "RestoreTransactions: nothing owned");
			else if (className == Billing && methodName == "PurchaseItem")
				Answer ("purchaseStateChanged", args [0] + ",CANCELED");
			else
				throw new AndroidJavaException ("java.lang.NoSuchMethodError: " + methodName);
		}

		static void Answer (string method, string message)
		{
			GameObject receiver = GameObject.Find ("UnityGameObjectReceiver");
			if (receiver != null)
				receiver.SendMessage (method, message);
		}
	}
}
