using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace MessageViewer.Helpers
{
	/// <summary>
	/// The files opened lately, newest first, kept across starts in a file beside the settings.
	/// Its length comes from the setting NavigateHistoryLength.
	/// </summary>
	public static class NavigateHistory
	{
		private static List<string> _files = new List<string>();

		private static string _FileName
		{
			get { return Path.Combine(Folder.DataFolder, "NavigateHistory.txt"); }
		}

		public static void Load()
		{
			_files.Clear();
			if (File.Exists(_FileName))
			{
				foreach (string line in File.ReadAllLines(_FileName))
				{
					if (line.Length > 0 && !_files.Contains(line))
					{
						_files.Add(line);
					}
				}
			}
			_Trim();
		}

		public static void Save()
		{
			File.WriteAllLines(_FileName, _files.ToArray());
		}

		/// <summary>
		/// Puts the file first; an earlier entry of the same file is dropped, the oldest beyond the
		/// length too.
		/// </summary>
		public static void Add(string file)
		{
			if (string.IsNullOrEmpty(file))
			{
				return;
			}
			_files.Remove(file);
			_files.Insert(0, file);
			_Trim();
		}

		public static void Fill(IList items)
		{
			foreach (string file in _files)
			{
				items.Add(file);
			}
		}

		private static void _Trim()
		{
			int length = Math.Max(0, Context.Settings.NavigateHistoryLength);
			if (_files.Count > length)
			{
				_files.RemoveRange(length, _files.Count - length);
			}
		}
	}
}
