using System;
using System.Diagnostics;
using System.IO;

namespace MessageViewer.Helpers
{
	public static class Exec
	{
		static readonly string[] _exec_extensions = { ".exe", ".com", ".bat", ".cmd", ".pif", ".scr", ".msi", ".vbs", ".js", ".wsf", ".lnk" };

		/// <summary>
		/// Opens the file with the program the shell associates with it. A missing association
		/// throws Win32Exception (native error 0x483).
		/// </summary>
		public static void Open(string path)
		{
			ProcessStartInfo psi = new ProcessStartInfo(path);
			psi.UseShellExecute = true;
			psi.WorkingDirectory = Path.GetDirectoryName(path);
			Process.Start(psi);
		}

		/// <summary>
		/// Shows the shell's "Open with" dialog for the file.
		/// </summary>
		public static void OpenWith(string path)
		{
			Process.Start("rundll32.exe", "shell32.dll,OpenAs_RunDLL " + path);
		}

		/// <summary>
		/// True for names of programs and scripts, which are run rather than opened.
		/// </summary>
		public static bool IsExecFileName(string fileName)
		{
			string ext = Path.GetExtension(fileName ?? string.Empty);
			return Array.IndexOf(_exec_extensions, ext.ToLowerInvariant()) >= 0;
		}
	}
}
