// Stand-in for the DevExpress bars (DevExpress.XtraBars): a BarManager whose bars become a real
// MenuStrip (the main menu bar), ToolStrips (other bars) and a StatusStrip (the status bar) on its
// form, with items that show their caption, glyph, enabled and checked state and shortcut, and
// raise ItemClick / CheckedChanged when clicked. Only the members the viewer calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
	public enum BarDockStyle
	{
		None,
		Left,
		Top,
		Right,
		Bottom
	}

	[Flags]
	public enum BarCanDockStyle
	{
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8
	}

	[Flags]
	public enum BarLinkUserDefines
	{
		None = 0,
		Width = 1,
		PaintStyle = 2
	}

	public enum BarItemPaintStyle
	{
		Standard
	}

	public enum BarStaticItemSize
	{
		None,
		Spring
	}

	/// <summary>Where an item is shown: a menu (main menu or drop-down), a tool bar or the status bar.</summary>
	internal enum StripKind
	{
		Menu,
		Tool,
		Status
	}

	public class BarShortcut
	{
		public BarShortcut(Keys key)
		{
			Key = key;
		}

		public Keys Key { get; private set; }
	}

	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item)
		{
			Item = item;
		}

		public BarItem Item { get; private set; }
	}

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class BarManagerCategory
	{
		public BarManagerCategory(string name, Guid guid)
		{
			Name = name;
			Guid = guid;
		}

		public string Name { get; private set; }

		public Guid Guid { get; private set; }
	}

	/// <summary>A list that tells its owner of every item added.</summary>
	public class BarManagerCollection<T> : Collection<T>
	{
		readonly Action<T> added;

		internal BarManagerCollection(Action<T> added)
		{
			this.added = added;
		}

		public void AddRange(T[] items)
		{
			foreach (var item in items)
			{
				Add(item);
			}
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			added(item);
		}
	}

	/// <summary>One item shown on a bar or in a sub menu.</summary>
	public class LinkPersistInfo
	{
		public LinkPersistInfo(BarItem item) : this(item, false)
		{
		}

		public LinkPersistInfo(BarItem item, bool beginGroup)
		{
			Item = item;
			BeginGroup = beginGroup;
			Visible = true;
		}

		public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool visible, bool showCaption, int width)
		{
			UserDefines = userDefines;
			Item = item;
			Caption = caption;
			BeginGroup = beginGroup;
			Visible = visible;
			ShowCaption = showCaption;
			Width = width;
		}

		public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, BarItemPaintStyle paintStyle) : this(item, false)
		{
			UserDefines = userDefines;
			PaintStyle = paintStyle;
		}

		public BarItem Item { get; private set; }

		/// <summary>A separator goes before the item.</summary>
		public bool BeginGroup { get; private set; }

		public bool Visible { get; private set; }

		public BarLinkUserDefines UserDefines { get; private set; }

		public string Caption { get; private set; }

		public bool ShowCaption { get; private set; }

		/// <summary>Width of an edit item, used when UserDefines has Width.</summary>
		public int Width { get; private set; }

		public BarItemPaintStyle PaintStyle { get; private set; }
	}

	public class BarOptions
	{
		public bool AllowQuickCustomization { get; set; }

		public bool UseWholeRow { get; set; }

		public bool DisableClose { get; set; }

		public bool MultiLine { get; set; }

		public bool DrawDragBorder { get; set; }
	}

	/// <summary>A bar: its links become the items of one ToolStrip.</summary>
	public class Bar
	{
		readonly List<LinkPersistInfo> links = new List<LinkPersistInfo>();
		readonly BarOptions optionsBar = new BarOptions();

		public string BarName { get; set; }

		public string Text { get; set; }

		public int DockCol { get; set; }

		public int DockRow { get; set; }

		public BarDockStyle DockStyle { get; set; }

		public BarCanDockStyle CanDockStyle { get; set; }

		public Point FloatLocation { get; set; }

		public Size FloatSize { get; set; }

		public List<LinkPersistInfo> LinksPersistInfo
		{
			get { return links; }
		}

		public BarOptions OptionsBar
		{
			get { return optionsBar; }
		}

		internal BarManager Manager { get; set; }

		internal ToolStrip Strip { get; set; }

		/// <summary>Shows the bar's designed links again.</summary>
		public void Reset()
		{
			if (Manager != null)
			{
				Manager.Rebuild(this);
			}
		}
	}

	/// <summary>Holds the strips of one side of the form.</summary>
	public class BarDockControl : Panel
	{
	}

	/// <summary>An item of the bars; every strip item showing it follows its properties.</summary>
	public class BarItem : Component
	{
		readonly List<ToolStripItem> shown = new List<ToolStripItem>();
		string caption;
		Image glyph;
		bool enabled = true;
		BarShortcut shortcut;

		public string Caption
		{
			get { return caption; }
			set { caption = value; Refresh(); }
		}

		public Image Glyph
		{
			get { return glyph; }
			set { glyph = value; Refresh(); }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; Refresh(); }
		}

		public BarShortcut ItemShortcut
		{
			get { return shortcut; }
			set { shortcut = value; Refresh(); }
		}

		public Guid CategoryGuid { get; set; }

		public int Id { get; set; }

		public string Name { get; set; }

		public SuperToolTip SuperTip { get; set; }

		public event ItemClickEventHandler ItemClick;

		internal BarManager Manager { get; set; }

		internal IEnumerable<ToolStripItem> Shown
		{
			get { return shown; }
		}

		internal ToolStripItem Show(LinkPersistInfo link, StripKind kind)
		{
			var t = Create(link, kind);
			t.Tag = this;
			t.Name = Name;
			t.Disposed += delegate { shown.Remove(t); };
			shown.Add(t);
			Apply(t);
			return t;
		}

		internal virtual ToolStripItem Create(LinkPersistInfo link, StripKind kind)
		{
			ToolStripItem t;
			if (kind == StripKind.Menu)
			{
				t = new ToolStripMenuItem();
			}
			else
			{
				t = new ToolStripButton();
			}
			t.Click += delegate { OnClick(); };
			return t;
		}

		internal virtual void Apply(ToolStripItem t)
		{
			t.Text = caption;
			t.Image = glyph;
			t.Enabled = enabled;
			var menuItem = t as ToolStripMenuItem;
			if (menuItem != null && shortcut != null)
			{
				menuItem.ShortcutKeys = shortcut.Key;
			}
		}

		internal void Refresh()
		{
			foreach (var t in shown)
			{
				Apply(t);
			}
		}

		internal virtual void OnClick()
		{
			if (enabled && ItemClick != null)
			{
				ItemClick(this, new ItemClickEventArgs(this));
			}
		}
	}

	public class BarButtonItem : BarItem
	{
	}

	/// <summary>A check item; items sharing a non-zero GroupIndex are checked one at a time.</summary>
	public class BarCheckItem : BarItem
	{
		bool isChecked;

		public int GroupIndex { get; set; }

		public bool Checked
		{
			get { return isChecked; }
			set { SetChecked(value); }
		}

		/// <summary>Raised with this item when its Checked changes through Checked or a click.</summary>
		public event ItemClickEventHandler CheckedChanged;

		void SetChecked(bool value)
		{
			if (value == isChecked)
			{
				return;
			}
			isChecked = value;
			if (value && GroupIndex != 0 && Manager != null)
			{
				// The others of the group are unchecked without an event: the event tells of the
				// item chosen.
				foreach (var other in Manager.Items.OfType<BarCheckItem>())
				{
					if (other != this && other.GroupIndex == GroupIndex && other.isChecked)
					{
						other.isChecked = false;
						other.Refresh();
					}
				}
			}
			Refresh();
			if (CheckedChanged != null)
			{
				CheckedChanged(this, new ItemClickEventArgs(this));
			}
		}

		internal override void Apply(ToolStripItem t)
		{
			base.Apply(t);
			var menuItem = t as ToolStripMenuItem;
			if (menuItem != null)
			{
				menuItem.Checked = isChecked;
			}
			var button = t as ToolStripButton;
			if (button != null)
			{
				button.Checked = isChecked;
			}
		}

		internal override void OnClick()
		{
			if (!Enabled)
			{
				return;
			}
			// A grouped item stays checked when clicked again; a lone one toggles.
			SetChecked(GroupIndex != 0 || !isChecked);
			base.OnClick();
		}
	}

	/// <summary>A sub menu: a drop-down of its links.</summary>
	public class BarSubItem : BarItem
	{
		readonly List<LinkPersistInfo> links = new List<LinkPersistInfo>();

		public List<LinkPersistInfo> LinksPersistInfo
		{
			get { return links; }
		}

		internal override ToolStripItem Create(LinkPersistInfo link, StripKind kind)
		{
			ToolStripDropDownItem t;
			if (kind == StripKind.Menu)
			{
				t = new ToolStripMenuItem();
			}
			else
			{
				t = new ToolStripDropDownButton();
			}
			Manager.Fill(t.DropDownItems, links, StripKind.Menu);
			return t;
		}
	}

	/// <summary>The link of an edit item being edited.</summary>
	public class BarEditItemLink
	{
		internal BarEditItemLink(BarEditItem item)
		{
			Item = item;
		}

		public BarEditItem Item { get; private set; }

		public object EditValue
		{
			get { return Item.EditValue; }
			set { Item.EditValue = value; }
		}
	}

	/// <summary>An editor on a bar: a ToolStripComboBox whose text is the EditValue.</summary>
	public class BarEditItem : BarItem
	{
		RepositoryItem edit;
		object editValue;
		bool syncing;

		public bool AutoFillWidth { get; set; }

		public RepositoryItem Edit
		{
			get { return edit; }
			set
			{
				edit = value;
				var combo = value as RepositoryItemComboBox;
				if (combo != null)
				{
					combo.Items.Changed += delegate { SyncLists(); };
				}
			}
		}

		public object EditValue
		{
			get { return editValue; }
			set { SetValue(value, null); }
		}

		void SetValue(object value, ToolStripComboBox from)
		{
			editValue = value;
			var text = Convert.ToString(value);
			foreach (var box in Shown.OfType<ToolStripComboBox>())
			{
				if (box != from && box.Text != text)
				{
					SetText(box, text);
				}
			}
			if (edit != null)
			{
				edit.RaiseEditValueChanged(this);
			}
		}

		void SetText(ToolStripComboBox box, string text)
		{
			syncing = true;
			try
			{
				box.Text = text;
			}
			finally
			{
				syncing = false;
			}
		}

		void SyncLists()
		{
			foreach (var box in Shown.OfType<ToolStripComboBox>())
			{
				FillList(box);
			}
		}

		void FillList(ToolStripComboBox box)
		{
			var combo = edit as RepositoryItemComboBox;
			syncing = true;
			try
			{
				box.Items.Clear();
				if (combo != null)
				{
					box.Items.AddRange(combo.Items.ToArray());
				}
				// The list does not change the value.
				box.Text = Convert.ToString(editValue);
			}
			finally
			{
				syncing = false;
			}
		}

		internal override ToolStripItem Create(LinkPersistInfo link, StripKind kind)
		{
			var box = new ToolStripComboBox();
			box.AutoSize = false;
			box.Width = (link.UserDefines & BarLinkUserDefines.Width) != 0 && link.Width > 0 ? link.Width : 150;
			FillList(box);
			box.TextChanged += delegate
			{
				if (!syncing)
				{
					SetValue(box.Text, box);
				}
			};
			box.Enter += delegate { Manager.Activate(box, this); };
			box.Leave += delegate { Manager.Deactivate(box); };
			box.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				Manager.Activate(box, this);
				if (edit != null)
				{
					edit.RaiseKeyDown(box, e);
				}
			};
			return box;
		}

		internal override void Apply(ToolStripItem t)
		{
			t.Enabled = Enabled;
		}
	}

	/// <summary>A text on a bar: a label, in the status bar a status label.</summary>
	public class BarStaticItem : BarItem
	{
		public BarStaticItemSize AutoSize { get; set; }

		public BorderStyles Border { get; set; }

		public StringAlignment TextAlignment { get; set; }

		public int Width { get; set; }

		internal override ToolStripItem Create(LinkPersistInfo link, StripKind kind)
		{
			ToolStripLabel t;
			if (kind == StripKind.Status)
			{
				t = new ToolStripStatusLabel { Spring = AutoSize == BarStaticItemSize.Spring };
			}
			else
			{
				t = new ToolStripLabel();
			}
			t.TextAlign = TextAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter
				: TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
			return t;
		}
	}

	/// <summary>
	/// Puts its bars on its form at EndInit (or when the form's handle is made): the MainMenu bar
	/// as a MenuStrip, the StatusBar bar as a StatusStrip, the others as ToolStrips, each in the
	/// BarDockControl of its side, ordered by DockRow.
	/// </summary>
	public class BarManager : Component, ISupportInitialize
	{
		readonly BarManagerCollection<Bar> bars;
		readonly BarManagerCollection<BarItem> items;
		readonly List<BarManagerCategory> categories = new List<BarManagerCategory>();
		readonly List<BarDockControl> dockControls = new List<BarDockControl>();
		readonly List<RepositoryItem> repositoryItems = new List<RepositoryItem>();
		Control form;
		bool initializing;
		bool realised;

		public BarManager(IContainer container)
		{
			container.Add(this);
			bars = new BarManagerCollection<Bar>(b => b.Manager = this);
			items = new BarManagerCollection<BarItem>(i => i.Manager = this);
		}

		public BarManagerCollection<Bar> Bars
		{
			get { return bars; }
		}

		public BarManagerCollection<BarItem> Items
		{
			get { return items; }
		}

		public List<BarManagerCategory> Categories
		{
			get { return categories; }
		}

		public List<BarDockControl> DockControls
		{
			get { return dockControls; }
		}

		public List<RepositoryItem> RepositoryItems
		{
			get { return repositoryItems; }
		}

		public Docking.DockManager DockManager { get; set; }

		/// <summary>The form (or control) the bars are put on.</summary>
		public Control Form
		{
			get { return form; }
			set
			{
				form = value;
				form.HandleCreated += delegate { Realise(); };
			}
		}

		public Bar MainMenu { get; set; }

		public Bar StatusBar { get; set; }

		public int MaxItemId { get; set; }

		/// <summary>Kept as a value: no layout is stored, so LayoutUpgrade is never raised.</summary>
		public string LayoutVersion { get; set; }

		public event LayoutUpgradeEventHandler LayoutUpgrade;

		/// <summary>The editor being edited (the combo box control), or null.</summary>
		public Control ActiveEditor { get; private set; }

		/// <summary>The link of the edit item being edited, or null.</summary>
		public BarEditItemLink ActiveEditItemLink { get; private set; }

		/// <summary>No customization window over plain WinForms.</summary>
		public void Customize()
		{
		}

		public void BeginInit()
		{
			initializing = true;
		}

		public void EndInit()
		{
			initializing = false;
			Realise();
		}

		internal void Activate(ToolStripComboBox box, BarEditItem item)
		{
			ActiveEditor = box.ComboBox;
			ActiveEditItemLink = new BarEditItemLink(item);
		}

		internal void Deactivate(ToolStripComboBox box)
		{
			if (ActiveEditor == box.ComboBox)
			{
				ActiveEditor = null;
				ActiveEditItemLink = null;
			}
		}

		void Realise()
		{
			if (initializing || realised || form == null)
			{
				return;
			}
			realised = true;
			form.SuspendLayout();
			foreach (var side in bars.GroupBy(b => ToDock(b.DockStyle)))
			{
				var holder = DockControlFor(side.Key);
				// The last added is docked first, so row 0 ends up at the form's edge.
				foreach (var bar in side.OrderByDescending(b => b.DockRow))
				{
					var strip = Build(bar);
					holder.Controls.Add(strip);
					strip.SizeChanged += delegate { FitHolder(holder); };
				}
				FitHolder(holder);
			}
			form.ResumeLayout();
		}

		ToolStrip Build(Bar bar)
		{
			ToolStrip strip;
			StripKind kind;
			if (bar == MainMenu)
			{
				strip = new MenuStrip();
				kind = StripKind.Menu;
				var f = form as System.Windows.Forms.Form;
				if (f != null)
				{
					f.MainMenuStrip = (MenuStrip)strip;
				}
			}
			else if (bar == StatusBar)
			{
				strip = new StatusStrip();
				kind = StripKind.Status;
			}
			else
			{
				strip = new ToolStrip();
				strip.GripStyle = ToolStripGripStyle.Hidden;
				kind = StripKind.Tool;
			}
			strip.Text = bar.Text;
			strip.Dock = ToDock(bar.DockStyle);
			bar.Strip = strip;
			Fill(strip.Items, bar.LinksPersistInfo, kind);
			strip.Layout += delegate { Stretch(strip); };
			return strip;
		}

		internal void Rebuild(Bar bar)
		{
			if (bar.Strip == null)
			{
				return;
			}
			var old = bar.Strip.Items.Cast<ToolStripItem>().ToList();
			bar.Strip.Items.Clear();
			foreach (var t in old)
			{
				t.Dispose();
			}
			Fill(bar.Strip.Items, bar.LinksPersistInfo, bar == MainMenu ? StripKind.Menu : bar == StatusBar ? StripKind.Status : StripKind.Tool);
		}

		internal void Fill(ToolStripItemCollection target, IEnumerable<LinkPersistInfo> links, StripKind kind)
		{
			foreach (var link in links)
			{
				if (!link.Visible)
				{
					continue;
				}
				if (link.BeginGroup && target.Count > 0)
				{
					target.Add(new ToolStripSeparator());
				}
				link.Item.Manager = this;
				target.Add(link.Item.Show(link, kind));
			}
		}

		bool stretching;

		/// <summary>An edit item with AutoFillWidth takes the width its strip has left.</summary>
		void Stretch(ToolStrip strip)
		{
			var box = strip.Items.OfType<ToolStripComboBox>().FirstOrDefault(b => ((BarEditItem)b.Tag).AutoFillWidth);
			if (box == null || stretching)
			{
				return;
			}
			var used = strip.Padding.Horizontal + box.Margin.Horizontal + 4;
			foreach (ToolStripItem t in strip.Items)
			{
				if (t != box && t.Available)
				{
					used += t.Width + t.Margin.Horizontal;
				}
			}
			var width = Math.Max(50, strip.DisplayRectangle.Width - used);
			if (width != box.Width)
			{
				stretching = true;
				box.Width = width;
				stretching = false;
			}
		}

		static DockStyle ToDock(BarDockStyle style)
		{
			switch (style)
			{
				case BarDockStyle.Bottom:
					return DockStyle.Bottom;
				case BarDockStyle.Left:
					return DockStyle.Left;
				case BarDockStyle.Right:
					return DockStyle.Right;
				default:
					return DockStyle.Top;
			}
		}

		BarDockControl DockControlFor(DockStyle dock)
		{
			var holder = dockControls.FirstOrDefault(d => d.Dock == dock);
			if (holder == null)
			{
				holder = new BarDockControl { Dock = dock };
				dockControls.Add(holder);
				form.Controls.Add(holder);
				// Docked before the form's other controls.
				holder.SendToBack();
			}
			return holder;
		}

		static void FitHolder(BarDockControl holder)
		{
			var strips = holder.Controls.OfType<ToolStrip>();
			if (holder.Dock == DockStyle.Top || holder.Dock == DockStyle.Bottom)
			{
				holder.Height = strips.Sum(s => s.Height);
			}
			else
			{
				holder.Width = strips.Sum(s => s.Width);
			}
		}
	}
}
