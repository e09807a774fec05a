// Stand-in for the COM message library MVCOM: the library object (Library / LibraryClass).
// Written from the viewer's calls; the settings are shared by every object of the library.
using System;
using System.IO;

namespace MVCOM
{
	public interface Library
	{
		bool UseMAPIIfPossible { get; set; }
		string Version { get; }
		string DateFormat { get; set; }
		string TimeFormat { get; set; }
		void SetLicenseInfo(string name, string key);
		void LogStart(string file);
	}

	public class LibraryClass : Library
	{
		// The version the viewer compares with its resource (it needs at least its own value).
		private const string LibraryVersion = "1.0.0.0";

		private static string _dateFormat = string.Empty;
		private static string _timeFormat = string.Empty;
		private static string _logFile = null;
		private static readonly object _logLock = new object();

		// No MAPI on this machine: the value is kept, reading always goes through MsgReader.
		public bool UseMAPIIfPossible { get; set; }

		public string Version
		{
			get { return LibraryVersion; }
		}

		public string DateFormat
		{
			get { return _dateFormat; }
			set { _dateFormat = value ?? string.Empty; }
		}

		public string TimeFormat
		{
			get { return _timeFormat; }
			set { _timeFormat = value ?? string.Empty; }
		}

		public void SetLicenseInfo(string name, string key)
		{
			Log("licence info set for " + name);
		}

		public void LogStart(string file)
		{
			lock (_logLock) { _logFile = file; }
			Log("logging started, version " + LibraryVersion);
		}

		// Date and time as the library's formats say; both empty gives the culture's general format.
		internal static string FormatTime(DateTime time)
		{
			if (_dateFormat.Length == 0 && _timeFormat.Length == 0) { return time.ToString("G"); }
			return (time.ToString(_dateFormat.Length == 0 ? "d" : _dateFormat) + " " +
				time.ToString(_timeFormat.Length == 0 ? "t" : _timeFormat)).Trim();
		}

		internal static void Log(string line)
		{
			lock (_logLock)
			{
				if (_logFile == null) { return; }
				File.AppendAllText(_logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " MVCOM: " + line + Environment.NewLine);
			}
		}
	}
}
