using System;
using System.Drawing;
using System.Windows.Forms;

namespace MessageViewer.GUI
{
	/// <summary>
	/// The start-up window. ShowIt shows it on the calling thread before the main form's message
	/// loop starts; HideIt closes it (from any thread) and does nothing when it is not shown.
	/// </summary>
	public class SplashScreen : Form
	{
		private static SplashScreen _splash = null;

		private SplashScreen()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			TopMost = true;
			BackColor = Color.White;
			Size = new Size(360, 160);

			Label title = new Label();
			title.Text = Application.ProductName;
			title.Font = new Font(Font.FontFamily, 16F, FontStyle.Bold);
			title.TextAlign = ContentAlignment.MiddleCenter;
			title.Dock = DockStyle.Fill;

			Label status = new Label();
			status.Text = "Loading...";
			status.TextAlign = ContentAlignment.MiddleCenter;
			status.Dock = DockStyle.Bottom;
			status.Height = 30;

			Controls.Add(title);
			Controls.Add(status);
		}

		public static void ShowIt()
		{
			if (_splash != null) { return; }
			_splash = new SplashScreen();
			_splash.Show();
			// No message loop runs yet, so it is painted here once.
			_splash.Refresh();
			Application.DoEvents();
		}

		public static void HideIt()
		{
			SplashScreen splash = _splash;
			if (splash == null) { return; }
			_splash = null;
			if (splash.InvokeRequired)
			{
				splash.BeginInvoke(new MethodInvoker(splash.Close));
			}
			else
			{
				splash.Close();
			}
		}
	}
}
