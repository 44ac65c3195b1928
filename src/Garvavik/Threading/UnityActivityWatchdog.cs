namespace Garvavik.Threading {
	/// <summary>
	/// Knows the thread the engine loop runs on: the one that wakes MainThreadDispatchHelper.
	/// </summary>
	public class UnityActivityWatchdog {
		private static System.Threading.Thread m_UnityThread;

		public static void Init() {
			m_UnityThread = System.Threading.Thread.CurrentThread;
		}

		public static bool CheckIfUnityThread() {
			return System.Threading.Thread.CurrentThread == m_UnityThread;
		}
	}
}
