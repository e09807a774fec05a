using System;

namespace MessageViewer.Helpers
{
	public delegate void LogEventHandler(string message);

	/// <summary>
	/// A named log scope: its lines go to whoever listens to the static events, each line starting
	/// with the scope's name. Creating the scope and disposing it are logged too.
	/// </summary>
	public sealed class Log : IDisposable
	{
		public static event LogEventHandler LogErrorEvent;
		public static event LogEventHandler LogWarningEvent;
		public static event LogEventHandler LogInformationEvent;

		private string _name;
		private bool _disposed = false;

		public Log(string name)
		{
			_name = name;
			Info("begin");
		}

		public void Info(string message)
		{
			_Raise(LogInformationEvent, message);
		}

		public void Warning(string message)
		{
			_Raise(LogWarningEvent, message);
		}

		public void Dispose()
		{
			if (!_disposed)
			{
				_disposed = true;
				Info("end");
			}
		}

		private void _Raise(LogEventHandler handler, string message)
		{
			if (handler != null)
			{
				handler(_name + ": " + message);
			}
		}
	}
}
