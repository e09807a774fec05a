using System;
using System.Drawing;
using System.Windows.Forms;
using MessageViewer.License;

namespace MessageViewer.GUI
{
	/// <summary>
	/// Help > Registration: takes a licence key and activates it through LicManager, which shows
	/// the error when activation fails. The form closes once a key is activated.
	/// </summary>
	public class RegistrationForm : Form
	{
		private TextBox _key;

		public RegistrationForm()
		{
			Text = "Registration";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(380, 110);

			Label label = new Label();
			label.Text = "Licence key:";
			label.SetBounds(12, 15, 356, 18);

			_key = new TextBox();
			_key.SetBounds(12, 36, 356, 20);

			Button ok = new Button();
			ok.Text = "Activate";
			ok.SetBounds(212, 72, 75, 25);
			ok.Click += _ok_Click;

			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(293, 72, 75, 25);

			Controls.Add(label);
			Controls.Add(_key);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		private void _ok_Click(object sender, EventArgs e)
		{
			string key = _key.Text.Trim();
			if (key.Length == 0) { return; }
			if (LicManager.Activate(key))
			{
				DialogResult = DialogResult.OK;
			}
		}
	}
}
