// Stand-in for the DevExpress editors (DevExpress.XtraEditors): the skinned form and user control,
// the message box, the editor repository items and the editor localizer, over plain WinForms.
// Only the members the viewer calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	/// <summary>A plain Form.</summary>
	public class XtraForm : Form
	{
	}

	/// <summary>A plain UserControl.</summary>
	public class XtraUserControl : UserControl
	{
	}

	/// <summary>Message boxes are WinForms message boxes.</summary>
	public static class XtraMessageBox
	{
		public static DialogResult Show(string text)
		{
			return MessageBox.Show(text);
		}

		public static DialogResult Show(string text, string caption)
		{
			return MessageBox.Show(text, caption);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, icon);
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(owner, text, caption, buttons, icon);
		}
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum StringId
	{
		CaptionError
	}

	/// <summary>The editors' own captions.</summary>
	public class Localizer
	{
		static readonly Localizer active = new Localizer();

		public static Localizer Active
		{
			get { return active; }
		}

		public virtual string GetLocalizedString(StringId id)
		{
			switch (id)
			{
				case StringId.CaptionError:
					return "Error";
				default:
					return id.ToString();
			}
		}
	}

	public enum ButtonPredefines
	{
		Glyph,
		Combo
	}

	public enum BorderStyles
	{
		Default,
		NoBorder
	}

	/// <summary>A button of a button editor (kept as a value).</summary>
	public class EditorButton
	{
		public EditorButton() : this(ButtonPredefines.Glyph)
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public ButtonPredefines Kind { get; set; }
	}

	/// <summary>The list of a combo box editor; every change is told to the combo boxes showing it.</summary>
	public class ComboBoxItemCollection : Collection<object>
	{
		internal event EventHandler Changed;

		protected override void InsertItem(int index, object item)
		{
			base.InsertItem(index, item);
			OnChanged();
		}

		protected override void SetItem(int index, object item)
		{
			base.SetItem(index, item);
			OnChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnChanged();
		}

		void OnChanged()
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	using DevExpress.XtraEditors.Controls;

	/// <summary>Settings and events shared by the editors a bar edit item shows.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		public string Name { get; set; }

		public bool AutoHeight { get; set; }

		/// <summary>Raised for a key pressed in an editor showing this item.</summary>
		public event KeyEventHandler KeyDown;

		/// <summary>Raised when the value of an editor showing this item changes.</summary>
		public event EventHandler EditValueChanged;

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		internal void RaiseKeyDown(object editor, KeyEventArgs e)
		{
			if (KeyDown != null)
			{
				KeyDown(editor, e);
			}
		}

		internal void RaiseEditValueChanged(object editor)
		{
			if (EditValueChanged != null)
			{
				EditValueChanged(editor, EventArgs.Empty);
			}
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		readonly List<EditorButton> buttons = new List<EditorButton>();

		public List<EditorButton> Buttons
		{
			get { return buttons; }
		}
	}

	/// <summary>A combo box editor: shown as a ToolStripComboBox by BarEditItem.</summary>
	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		readonly ComboBoxItemCollection items = new ComboBoxItemCollection();

		public ComboBoxItemCollection Items
		{
			get { return items; }
		}

		public bool ValidateOnEnterKey { get; set; }
	}

	public class RepositoryItemProgressBar : RepositoryItem
	{
		public bool PercentView { get; set; }

		public bool ShowTitle { get; set; }

		public int Step { get; set; }
	}
}
