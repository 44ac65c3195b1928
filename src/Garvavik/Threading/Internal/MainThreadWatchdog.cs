/*
 * Remembers the main thread so callers can test whether they run on it. CheckIfMainThread calls
 * Init first, so the first qualifying caller is recorded.
 */
using System.Threading;

namespace Garvavik.Threading.Internal {
	public class MainThreadWatchdog {
		static System.Threading.Thread mainThread = null;
		
		public static void Init() {
			if(mainThread == null) {
				System.Threading.Thread thread = System.Threading.Thread.CurrentThread;
				// A thread is rejected if it is MTA, has a managed id above 1, or belongs to the
				// thread pool.
				if (thread.GetApartmentState() == System.Threading.ApartmentState.MTA ||
				    thread.ManagedThreadId > 1 ||
				    thread.IsThreadPoolThread) {
					UnityEngine.Debug.Log("Trying to Init a WorkerThread as the MainThread! ");
					return;
				}
				
				mainThread = thread;
			}
		}
		
		/// <summary>
		/// Checks if its called from main thread
		/// </summary>
		/// <returns></returns>
		public static bool CheckIfMainThread() {
			Init();
			return System.Threading.Thread.CurrentThread == mainThread;
		}
	}
}
