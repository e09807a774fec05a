using System;
using System.Windows.Forms;

namespace MessageViewer
{
	static class Program
	{
		/// <summary>
		/// The main entry point of the viewer. A failed start has already been shown to the user by
		/// Init (error box or crash report); a crash report window is kept open until it is closed.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			try
			{
				CommandLine.Init(args);
			}
			catch (Exception)
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is GUI.CrashForm)
					{
						Application.Run(form);
						break;
					}
				}
				return;
			}
			CommandLine.Run();
			CommandLine.Done();
		}
	}
}
