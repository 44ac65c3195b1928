/*
 * Initialises both watchdogs on Awake, records Time.frameCount into MainThreadDispatcher each
 * Update, and calls MainThreadDispatcher.Update every 0.005 seconds through InvokeRepeating.
 */
namespace Garvavik.Threading.Internal {
	public class MainThreadDispatchHelper : UnityEngine.MonoBehaviour {
		private float WaitForSecondsTime = 0.005f;
		
		private void Awake() {
			MainThreadWatchdog.Init();
			UnityActivityWatchdog.Init();
			InvokeRepeating("UpdateMainThreadDispatcher", WaitForSecondsTime, WaitForSecondsTime);
		}

		private void Update() {
			MainThreadDispatcher.currentFrame = UnityEngine.Time.frameCount;
		}
		
		private void UpdateMainThreadDispatcher() {
			MainThreadDispatcher.Update();
		}
	}
}
