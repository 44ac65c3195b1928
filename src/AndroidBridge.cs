/*
 * Calls Java methods on the current Unity Android activity, found once through
 * UnityPlayer.currentActivity and then cached.
 */
using UnityEngine;

public class AndroidBridge {
		private static AndroidJavaObject m_Activity;

		public AndroidBridge () {
		}

		private static AndroidJavaObject GetActivity () {
			if (m_Activity == null) {
				AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				m_Activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
			return m_Activity;
		}

		/// <summary>
		/// Call("m", "a", "b") binds here rather than to the params overload, because the
		/// non-expanded form wins.
		/// </summary>
		public static void Call (string methodName, string pas, string separator) {
			GetActivity().Call(methodName, new object[] { pas, separator });
		}

		public static void Call (string methodName, params object[] pas) {
			GetActivity().Call(methodName, pas);
		}

		/// <summary>
		/// Init receives the three strings in this order.
		/// </summary>
		public static void InitSDK (string pas, string separator, string paramSendMsgNotiClass) {
			GetActivity().Call("Init", new object[] { pas, separator, paramSendMsgNotiClass });
		}

		public static void Login () {
			GetActivity().Call("Login", new object[0]);
		}

		public static void Logout () {
			GetActivity().Call("Logout", new object[0]);
		}

		public static void Pay (string pas, string separator) {
			GetActivity().Call("Pay", new object[] { pas, separator });
		}
	}
