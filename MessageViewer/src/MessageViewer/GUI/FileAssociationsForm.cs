using System;
using System.Drawing;
using System.Windows.Forms;

namespace MessageViewer.GUI
{
	/// <summary>
	/// Offers to open .msg and .eml files with this program. The associations are checked and set
	/// through FileAssociationFacade with the program's path; "Don't ask again" clears the
	/// NeedToCheckFileAssoc setting.
	/// </summary>
	public class FileAssociationsForm : Form
	{
		private static readonly string[] _extensions = { ".msg", ".eml" };

		private CheckBox[] _checks;
		private CheckBox _dontAsk;

		private FileAssociationsForm()
		{
			Text = "File associations";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(340, 170);

			Label info = new Label();
			info.Text = "Open these file types with " + Application.ProductName + ":";
			info.SetBounds(12, 12, 316, 18);
			Controls.Add(info);

			FileAssociationFacade facade = new FileAssociationFacade();
			_checks = new CheckBox[_extensions.Length];
			for (int i = 0; i < _extensions.Length; i++)
			{
				CheckBox c = new CheckBox();
				c.Text = _extensions[i];
				// An extension already ours is shown checked and disabled.
				bool associated = facade.IsAssociated(Application.ExecutablePath, _extensions[i]);
				c.Checked = true;
				c.Enabled = !associated;
				c.SetBounds(24, 36 + i * 24, 300, 20);
				_checks[i] = c;
				Controls.Add(c);
			}

			_dontAsk = new CheckBox();
			_dontAsk.Text = "Don't check at start-up";
			_dontAsk.Checked = !Context.Settings.NeedToCheckFileAssoc;
			_dontAsk.SetBounds(12, 100, 316, 20);
			Controls.Add(_dontAsk);

			Button ok = new Button();
			ok.Text = "OK";
			ok.SetBounds(172, 134, 75, 25);
			ok.Click += _ok_Click;
			Controls.Add(ok);

			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(253, 134, 75, 25);
			Controls.Add(cancel);

			AcceptButton = ok;
			CancelButton = cancel;
		}

		private void _ok_Click(object sender, EventArgs e)
		{
			FileAssociationFacade facade = new FileAssociationFacade();
			for (int i = 0; i < _extensions.Length; i++)
			{
				if (_checks[i].Enabled && _checks[i].Checked)
				{
					facade.SetAssociation(Application.ExecutablePath, _extensions[i]);
				}
			}
			DialogResult = DialogResult.OK;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Kept whether the user chose OK or Cancel.
			Context.Settings.NeedToCheckFileAssoc = !_dontAsk.Checked;
			base.OnFormClosed(e);
		}

		/// <summary>
		/// True when the start-up check is on and some extension is not ours.
		/// </summary>
		public static bool IsNeedToShow
		{
			get { return Context.Settings.NeedToCheckFileAssoc && !CheckAssociation(); }
		}

		/// <summary>
		/// True when every extension opens with this program.
		/// </summary>
		public static bool CheckAssociation()
		{
			FileAssociationFacade facade = new FileAssociationFacade();
			foreach (string ext in _extensions)
			{
				if (!facade.IsAssociated(Application.ExecutablePath, ext)) { return false; }
			}
			return true;
		}

		public static void Run()
		{
			using (FileAssociationsForm form = new FileAssociationsForm())
			{
				form.ShowDialog(Context.MainForm);
			}
		}
	}
}
