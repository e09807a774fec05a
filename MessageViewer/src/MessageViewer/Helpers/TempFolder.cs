/*
 * Creates per-process scratch folders under a shared temp root and removes leftovers. Each process
 * gets a subfolder named after its process id, and random unique folders are made inside it.
 * CleanUp deletes the process's own folder and any sibling whose name is not the id of a running
 * process.
 */
using System.Diagnostics;
using System.IO;

namespace MessageViewer.Helpers
{
	public static class TempFolder
	{
		private static int _pid = Process.GetCurrentProcess().Id;
		private static string _app = Path.Combine(
			Folder.TempFolder, _pid.ToString());
		public static string ApplicationTempFolder
		{
			get { return _app; }
		}
		public static string MakeUniqueFolder(string root)
		{
			string path;
			do
			{
				path = Path.Combine(root, Path.GetRandomFileName());
			}while(Directory.Exists(path));
			Directory.CreateDirectory(path);
			return path;
		}
		public static string GetTempFolder()
		{
			return MakeUniqueFolder(ApplicationTempFolder);
		}
		public static void CleanUp()
		{
			CleanUpFolder(ApplicationTempFolder);
			string[] folders;
			try
			{
				folders = Directory.GetDirectories(Folder.TempFolder);
			}
			catch
			{
				return;
			}
			foreach(string fullpath in folders)
			{
				string s = Path.GetFileName(fullpath);
				try
				{
					// A name that is not a number throws here, and so does an id with no running
					// process; either way the catch treats that folder as abandoned and deletes
					// it.
					int pid = int.Parse(s);
					Process.GetProcessById(pid);
				}
				catch
				{
					CleanUpFolder(fullpath);
				}
			}
		}
		public static void CleanUpFolder(string path)
		{
			try
			{
				Directory.Delete(path, true);
			}
			catch
			{
			}
		}
	}
}
