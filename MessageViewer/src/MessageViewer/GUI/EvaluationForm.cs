/*
 * Shows the evaluation notice as a modal dialog and decides from the clicked button what happens
 * next. Each button stores its choice and closes the form through DialogResult. Run reads that
 * choice, acts on it, and shows a fresh notice again unless the user cancelled or activation
 * produced a permanent licence.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MessageViewer.License;

namespace MessageViewer.GUI
{
	/// <summary>
	/// The evaluation notice: days left (or expired), Buy now, Enter key, Cancel. Run shows it
	/// until the user cancels or a key is activated; callers read LicManager.License afterwards.
	/// </summary>
	public class EvaluationForm : Form
	{
		private EvaluationAction _action = EvaluationAction.Cancel;

		private EvaluationForm()
		{
			Text = Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(380, 120);

			Label info = new Label();
			// The text is fixed when the form is built, so Run builds a new form on each pass to
			// show the licence state after any activation attempt.
			if (LicType.Expired == LicManager.License)
			{
				info.Text = "Your evaluation period has expired." + Environment.NewLine +
					"Please buy a licence or enter your licence key.";
			}
			else
			{
				info.Text = "Evaluation version: " + LicManager.DaysLeft + " day(s) left.";
			}
			info.TextAlign = ContentAlignment.MiddleCenter;
			info.SetBounds(12, 12, 356, 60);

			// With width 114, these lefts leave 7-pixel gaps: 12+114+7=133 and 133+114+7=254. The
			// last button ends at 368, which leaves 12 pixels before the 380-wide client edge.
			Button buy = _Button("Buy now", EvaluationAction.BuyNow, 12);
			Button enter = _Button("Enter key", EvaluationAction.EnterKey, 133);
			Button cancel = _Button("Cancel", EvaluationAction.Cancel, 254);

			Controls.Add(info);
			Controls.Add(buy);
			Controls.Add(enter);
			Controls.Add(cancel);
			AcceptButton = buy;
			CancelButton = cancel;
		}

		private Button _Button(string text, EvaluationAction action, int left)
		{
			Button b = new Button();
			b.Text = text;
			b.SetBounds(left, 84, 114, 25);
			// Setting DialogResult on a modal form closes it, which returns ShowDialog in Run.
			b.Click += delegate { _action = action; DialogResult = DialogResult.OK; };
			return b;
		}

		/// <summary>
		/// The button the user chose; closing the window counts as Cancel.
		/// </summary>
		public EvaluationAction Action
		{
			get { return _action; }
		}

		public static void Run()
		{
			EvaluationAction action;
			do
			{
				using (EvaluationForm form = new EvaluationForm())
				{
					form.ShowDialog(Context.MainForm);
					action = form.Action;
				}
				// Buy now does not leave the loop, so the notice comes back after the purchase
				// page opens.
				if (EvaluationAction.BuyNow == action)
				{
					LicManager.OpenBuyNowURL();
				}
				else if (EvaluationAction.EnterKey == action)
				{
					LicManager.Activate();
					// A failed or non-permanent activation falls through to the loop test, so the
					// notice is shown again.
					if (LicType.Permanent == LicManager.License) { return; }
				}
			}
			while (EvaluationAction.Cancel != action);
		}
	}
}
