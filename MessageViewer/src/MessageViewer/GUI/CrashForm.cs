using System;
using System.Drawing;
using System.Windows.Forms;

namespace MessageViewer.GUI
{
	/// <summary>
	/// Shows a crash report. The report is given through Text, which this form shows in a
	/// read-only box instead of its caption; reading Text gives the caption (window systems read
	/// the caption through it).
	/// </summary>
	public class CrashForm : Form
	{
		private TextBox _report;

		public CrashForm()
		{
			base.Text = "Unexpected error";
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(600, 400);
			MinimizeBox = false;

			_report = new TextBox();
			_report.Multiline = true;
			_report.ReadOnly = true;
			_report.ScrollBars = ScrollBars.Both;
			_report.WordWrap = false;
			_report.Dock = DockStyle.Fill;

			Button close = new Button();
			close.Text = "Close";
			close.Dock = DockStyle.Bottom;
			close.Click += delegate { Close(); };

			Controls.Add(_report);
			Controls.Add(close);
			CancelButton = close;
			ActiveControl = close;
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				if (_report == null) { base.Text = value; }
				else { _report.Text = value; }
			}
		}
	}
}
