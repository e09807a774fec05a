using System;
using System.Drawing;
using System.Windows.Forms;

namespace MessageViewer.GUI
{
	/// <summary>
	/// A small modeless "please wait" window; its Text is shown as the message.
	/// </summary>
	public class WaitForm : Form
	{
		private Label _message;

		public WaitForm()
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterScreen;
			ControlBox = false;
			ShowInTaskbar = false;
			TopMost = true;
			ClientSize = new Size(300, 70);

			_message = new Label();
			_message.Dock = DockStyle.Fill;
			_message.TextAlign = ContentAlignment.MiddleCenter;
			_message.Text = "Please wait...";
			Controls.Add(_message);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			_message.Text = Text;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The caller keeps the UI thread busy after Show, so paint now.
			Refresh();
		}
	}
}
