namespace Garvavik.Threading {
	/// <summary>
	/// The main-thread watchdog under the name MainThreadDispatchHelper also starts it by: one thing, two names.
	/// </summary>
	public class UnityActivityWatchdog : Internal.MainThreadWatchdog {
	}
}
