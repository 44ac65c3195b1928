using System;
using System.Collections.Generic;

namespace Garvavik.Threading {
	/// <summary>
	/// Work handed to the main thread from any thread; Update (pumped by MainThreadDispatchHelper) runs it.
	/// Work dispatched on the main thread (as MainThreadWatchdog knows it) runs at once.
	/// </summary>
	public class MainThreadDispatcher {
		public static int currentFrame;

		private static readonly Queue<Action> m_Actions = new Queue<Action>();

		public static void DispatchToMainThread(Action action) {
			if (Internal.MainThreadWatchdog.CheckIfMainThread()) {
				action();
				return;
			}
			lock (m_Actions) {
				m_Actions.Enqueue(action);
			}
		}

		/// <summary>
		/// Runs what was queued before this call, in order; work queued while it runs waits for the next Update.
		/// </summary>
		public static void Update() {
			Action[] actions;
			lock (m_Actions) {
				actions = m_Actions.ToArray();
				m_Actions.Clear();
			}
			foreach (Action action in actions) {
				action();
			}
		}
	}
}
