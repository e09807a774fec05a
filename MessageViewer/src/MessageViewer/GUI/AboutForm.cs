/*
 * Builds a fixed-size About dialog entirely in code. A centred label fills the client area and
 * shows the product name, version and company, which Application reads from the assembly. An OK
 * button is docked below the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MessageViewer.GUI
{
	/// <summary>
	/// Help > About: product name, version and company.
	/// </summary>
	public class AboutForm : Form
	{
		public AboutForm()
		{
			Text = "About " + Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(320, 130);

			Label info = new Label();
			info.Text = Application.ProductName + Environment.NewLine +
				"Version " + Application.ProductVersion + Environment.NewLine +
				Application.CompanyName;
			info.TextAlign = ContentAlignment.MiddleCenter;
			info.Dock = DockStyle.Fill;

			Button ok = new Button();
			ok.Text = "OK";
			// Setting DialogResult lets the button close the dialog when it is shown with
			// ShowDialog, so it needs no click handler.
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;

			Controls.Add(info);
			// The button is added after the label, so it is docked first and the Fill label takes
			// only the space left above it.
			Controls.Add(ok);
			// Enter and Esc both press the same OK button, so either key closes the dialog.
			AcceptButton = ok;
			CancelButton = ok;
		}
	}
}
