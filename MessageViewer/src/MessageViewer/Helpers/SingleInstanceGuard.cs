using System;
using System.Threading;

namespace MessageViewer.Helpers
{
	/// <summary>
	/// Lets one running viewer at a time into the block it guards (reading or writing the shared
	/// files): a named mutex, taken on creation and released on Dispose.
	/// </summary>
	public sealed class SingleInstanceGuard : IDisposable
	{
		private Mutex _mutex;

		public SingleInstanceGuard()
		{
			_mutex = new Mutex(false, "MessageViewer.SingleInstanceGuard");
			try
			{
				_mutex.WaitOne();
			}
			catch (AbandonedMutexException)
			{
				// the other instance ended without releasing it: the mutex is ours now
			}
		}

		public void Dispose()
		{
			if (_mutex != null)
			{
				_mutex.ReleaseMutex();
				_mutex.Close();
				_mutex = null;
			}
		}
	}
}
