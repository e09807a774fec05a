// Stand-in for the DevExpress look-and-feel, skins, utilities (tool tips, layout upgrade), dock
// manager and tab namespaces. Over plain WinForms these only configure looks, so they keep the
// values they are given and draw nothing.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
	public class UserLookAndFeel
	{
		public string SkinName { get; set; }
	}

	public class DefaultLookAndFeel : Component
	{
		readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();

		public DefaultLookAndFeel(IContainer container)
		{
			container.Add(this);
		}

		public UserLookAndFeel LookAndFeel
		{
			get { return lookAndFeel; }
		}
	}

	public static class LookAndFeelHelper
	{
		/// <summary>No skins are drawn, so there is nothing to refresh.</summary>
		public static void ForceDefaultLookAndFeelChanged()
		{
		}
	}
}

namespace DevExpress.Skins
{
	public static class SkinManager
	{
		/// <summary>Forms keep the system frame.</summary>
		public static void EnableFormSkins()
		{
		}
	}
}

namespace DevExpress.Utils
{
	public class ToolTipItem
	{
		public string Text { get; set; }
	}

	public class SuperToolTipSetupArgs
	{
		readonly ToolTipItem title = new ToolTipItem();
		readonly ToolTipItem contents = new ToolTipItem();

		public ToolTipItem Title
		{
			get { return title; }
		}

		public ToolTipItem Contents
		{
			get { return contents; }
		}
	}

	/// <summary>A tool tip kept as its title and contents.</summary>
	public class SuperToolTip
	{
		public string Title { get; private set; }

		public string Contents { get; private set; }

		public void Setup(SuperToolTipSetupArgs args)
		{
			Title = args.Title.Text;
			Contents = args.Contents.Text;
		}
	}

	public class ToolTipController : Component
	{
		public ToolTipController(IContainer container)
		{
			container.Add(this);
		}
	}

	public class LayoutUpgradeEventArgs : EventArgs
	{
	}

	public delegate void LayoutUpgradeEventHandler(object sender, LayoutUpgradeEventArgs e);
}

namespace DevExpress.XtraBars.Docking
{
	public class DockPanelEventArgs : EventArgs
	{
	}

	public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);

	/// <summary>Holds no dock panels, so ClosedPanel is never raised.</summary>
	public class DockManager : Component, ISupportInitialize
	{
		readonly StringCollection topZIndexControls = new StringCollection();

		public DockManager(IContainer container)
		{
			container.Add(this);
		}

		public ContainerControl Form { get; set; }

		public StringCollection TopZIndexControls
		{
			get { return topZIndexControls; }
		}

		public event DockPanelEventHandler ClosedPanel;

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

namespace DevExpress.XtraTab
{
	/// <summary>A plain TabControl (MainForm imports this namespace).</summary>
	public class XtraTabControl : TabControl
	{
	}
}
