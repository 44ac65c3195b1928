namespace Garvavik.Threading {
	/// <summary>
	/// Work run on a worker thread; AbortThreadedWork asks it to stop at its next check.
	/// </summary>
	public interface IThreadWorkerObject {
		void ExecuteThreadedWork();
		void AbortThreadedWork();
	}
}
