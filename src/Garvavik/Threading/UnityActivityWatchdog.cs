namespace Garvavik.Threading {
	/// <summary>
	/// Started with MainThreadDispatchHelper; the main thread itself is known by MainThreadWatchdog.
	/// </summary>
	public class UnityActivityWatchdog {
		public static void Init() {
		}
	}
}
