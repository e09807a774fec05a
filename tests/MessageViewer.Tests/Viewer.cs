using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using MessageViewer;
using MessageViewer.GUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The viewer behind its licence check: Context.Init as a silent start runs it (no splash, no
/// updater), then the main form is built and handed to Context as Context.Run does, all on one UI
/// thread with its own message loop. The licence check itself is left to its own test.
/// </summary>
internal static class Viewer
{
	private static Control _ui;

	private static MainForm _form;

	public static MainForm Form
	{
		get { Start(); return _form; }
	}

	public static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

	private static void Start()
	{
		if (_ui != null)
		{
			return;
		}
		ManualResetEvent ready = new ManualResetEvent(false);
		Thread thread = new Thread(() =>
		{
			_ui = new Control();
			_ui.CreateControl();
			ready.Set();
			Application.Run();
		});
		thread.SetApartmentState(ApartmentState.STA);
		thread.IsBackground = true;
		thread.Start();
		ready.WaitOne();
		Run(() =>
		{
			Context.Silent = true;
			Context.Init();
			Context.Silent = false;
			_form = new MainForm();
			typeof(Context).GetField("_main_form", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, _form);
			_form.Show();
		});
	}

	/// <summary>Runs the action on the UI thread and passes its exception on.</summary>
	public static void Run(Action action)
	{
		Start();
		Exception error = null;
		_ui.Invoke((MethodInvoker)(() =>
		{
			try { action(); }
			catch (Exception e) { error = e; }
		}));
		if (error != null)
		{
			throw new Exception("on the UI thread: " + error.Message, error);
		}
	}

	/// <summary>
	/// Runs the action on the UI thread, closing every window it opens besides the main form (a
	/// message box, a dialog); gives "type: caption: message" for each.
	/// </summary>
	public static List<string> Windows(Action action)
	{
		return Windows(action, f => false);
	}

	/// <summary>
	/// As Windows(action), one window a pass, the newest, each first offered once to
	/// answer: a window it takes (true) is left open for what answer started (typing, a click
	/// through BeginInvoke); the windows that opens are newer, so they go first, and the taken
	/// window is reported and closed once it is the newest again.
	/// </summary>
	public static List<string> Windows(Action action, Func<Form, bool> answer)
	{
		List<string> seen = new List<string>();
		HashSet<Form> offered = new HashSet<Form>();
		Run(() =>
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				Form f = System.Linq.Enumerable.LastOrDefault(System.Linq.Enumerable.Cast<Form>(Application.OpenForms), o => o != _form && o.Visible);
				if (f == null || (offered.Add(f) && answer(f)))
				{
					return;
				}
				FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				seen.Add(f.GetType().Name + ": " + f.Text + ": " + (text == null ? "" : text.GetValue(f)));
				f.Close();
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
		});
		return seen;
	}
}
