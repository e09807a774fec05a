/*
 * Holds application-wide static state and drives the startup, run and shutdown sequence of a
 * Windows Forms mail viewer. Init must run before Run: it wires global exception and idle
 * handlers, may show a splash screen and run the updater, creates the MVCOM library and checks its
 * version, then loads navigation history under a single-instance guard. Run creates the main form
 * and enters the message loop. The first Shown event, or Load in silent mode, triggers a one-time
 * post-init step that checks activation and raises EventPostInit. Done raises EventAppExit, then
 * saves history and settings and cleans up temp files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MessageViewer.GUI;
using MessageViewer.Properties;
using MessageViewer.Helpers;
namespace MessageViewer
{
	public static class Context
	{
		public static event EventHandler EventPostInit;
		public static event EventHandler EventAppExit;
		/// <summary>
		/// Assigned only in Run, so MainForm returns null until Run has started.
		/// </summary>
		private static MainForm _main_form = null;
		/// <summary>
		/// Created in Init; MVLibrary returns null before Init gets this far, or when
		/// ReleaseLicense cut Init short.
		/// </summary>
		private static MVCOM.Library _mvcom_lib = null;
		/// <summary>
		/// Both the Load and Shown handlers check this flag, so _OnPostEvent runs at most once.
		/// </summary>
		private static bool _post_event_fired = false;
		private static MVCOM.Broker _broker = null;
		private static MessageViewer.Properties.Settings _settings = null;
		/// <summary>
		/// Set by Terminate and polled and reset in _Application_Idle, so a termination request is
		/// handed to the UI thread.
		/// </summary>
		private static System.Threading.ManualResetEvent _terminateEvent = new System.Threading.ManualResetEvent(false);
		private static Exception _terminateException = null;
		private static bool _silent = false;
		private static string _lastFile = string.Empty;
		private static bool _plainText = false;
		private static bool _transportHeader = false;
		private static bool _plainTextDefined = false;
		private static bool _printing = false;
		private static bool _startLogOnStartup = false;
		private static bool _releaseLicense = false;
		private static List<string> _infos = new List<string>(1024);
		public static bool PlainTextBody
		{
			get
			{
				return Context._plainText;
			}

			set
			{
				Context._plainText = value;
			}
		}
		public static bool TransportHeader
		{
			get
			{
				return Context._transportHeader;
			}

			set
			{
				Context._transportHeader = value;
			}
		}
		public static bool PlainTextFormatDefined
		{
			get
			{
				return Context._plainTextDefined;
			}

			set
			{
				Context._plainTextDefined = value;
			}
		}
		public static bool Silent
		{
			get
			{
				return Context._silent;
			}

			set
			{
				Context._silent = value;
			}
		}
		public static bool Printing
		{
			get
			{
				return Context._printing;
			}

			set
			{
				Context._printing = value;
			}
		}
		public static bool ReleaseLicense
		{
			get
			{
				return Context._releaseLicense;
			}

			set
			{
				Context._releaseLicense = value;
			}
		}
		public static bool StartLogOnStartup
		{
			get
			{
				return Context._startLogOnStartup;
			}

			set
			{
				Context._startLogOnStartup = value;
			}
		}
		internal static MessageViewer.Properties.Settings Settings
		{
			get
			{
				// Lazily created on first access, with no locking.
				if (Context._settings == null) { Context._settings = new MessageViewer.Properties.Settings(); }
				return Context._settings;
			}
		}
		public static MVCOM.Library MVLibrary
		{
			get { return Context._mvcom_lib; }
		}
		public static MVCOM.Broker Broker
		{
			get
			{
				// Lazily created on first access; Clear and Done also go through this getter, so
				// they create a broker if none exists.
				if (Context._broker == null) { Context._broker = new MVCOM.BrokerClass(); }
				return Context._broker;
			}
		}
		public static MainForm MainForm
		{
			get { return Context._main_form; }
		}
		public static string LastFolderToSave
		{
			get
			{
				// When the saved path is empty or no longer exists, the user's Personal folder is
				// written back into settings, so the getter returns that fallback from then on.
				if ((string.IsNullOrEmpty(Context.Settings.LastDirectorySaveAsFile)) ||
					(System.IO.Directory.Exists(Context.Settings.LastDirectorySaveAsFile) == false))
				{
					LastFolderToSave = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}

				return Context.Settings.LastDirectorySaveAsFile;
			}
			set
			{
				Context.Settings.LastDirectorySaveAsFile = value;
			}
		}
		public static void Init()
		{
			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(_Application_ThreadException);
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(_AppDomain_UnhandledException);
				Application.Idle += new EventHandler(_Application_Idle);
				// Handlers are already wired, but the splash screen, updater and library setup are
				// skipped; Run then deactivates and returns without creating a form.
				if (Context.ReleaseLicense)
				{
					// Release license (for uninstall)
					return;
				}
				if (Context.Silent == false) { SplashScreen.ShowIt(); }
				if (Context.Silent == false)
				{
					// NoErrors is true only for this startup update check and is reset right after
					// it.
					Updater.NoErrors = true;
					Updater.Run();
					Updater.NoErrors = false;
				}
				DevExpress.Skins.SkinManager.EnableFormSkins();
				DevExpress.LookAndFeel.LookAndFeelHelper.ForceDefaultLookAndFeelChanged();

				_mvcom_lib = new MVCOM.LibraryClass();
				_mvcom_lib.UseMAPIIfPossible = false;
				System.Version libVer = new System.Version(_mvcom_lib.Version);
				System.Version appVer = new System.Version(LocalizedResources.GetMinimumLibraryVersion());
				if (libVer < appVer)
				{
					throw new ErrorDialogException(MessageViewer.Localizer.ErrMVCOMWrongVersion);
				}

				_mvcom_lib.SetLicenseInfo(LocalizedResources.GetText10(), LocalizedResources.GetText11());

				// Dates and times shown by the library follow the current culture's long date and
				// short time patterns.
				System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
				_mvcom_lib.DateFormat = ci.DateTimeFormat.LongDatePattern;
				_mvcom_lib.TimeFormat = ci.DateTimeFormat.ShortTimePattern;
				// The guard is disposed in the finally block even if loading the history throws.
				SingleInstanceGuard m = new SingleInstanceGuard();
				try
				{
					NavigateHistory.Load();
				}
				finally
				{
					m.Dispose();
				}
			}

			catch (ErrorDialogException e)
			{
				// The error is shown here and then rethrown, so the caller can stop before calling
				// Run.
				e.ShowError();
				throw;
			}
			catch (System.Exception e)
			{
				Watcher.ShowCrash(e);
				throw;
			}
		}
		public static void Run()
		{
			try
			{
				if (Context.ReleaseLicense)
				{
					License.LicManager.Deactivate2();
					return;
				}
				_main_form = new MainForm();
				if (Context.Silent == false)
				{
					_main_form.Shown += new System.EventHandler(_MainForm_Shown);
				}
				else
				{
					// Silent mode starts minimized to a tray icon, and the post-init step is
					// hooked to Load instead of Shown.
					_main_form.WindowState = FormWindowState.Minimized;
					_main_form.ShowInTaskbar = false;
					_main_form.NotifyIconShown = true;
					_main_form.Load += new EventHandler(_main_form_Load);
				}
				// Blocks until the main form closes.
				Application.Run(_main_form);
			}
			catch (System.Exception e)
			{
				// The crash is reported but not rethrown, so the caller goes on to Done.
				Watcher.ShowCrash(e);
			}
		}
		public static void Done()
		{
			try
			{
				// Exceptions from subscribers are swallowed, so saving and cleanup still take
				// place.
				if (Context.EventAppExit != null) { Context.EventAppExit(null, new EventArgs()); }
			}
			catch { }
			try
			{
				try
				{
					Broker.Clear();
					// Save navigate history
					using (SingleInstanceGuard m = new SingleInstanceGuard())
					{
						// A single catch covers all three steps, so if saving history fails, the
						// settings save and temp cleanup are skipped silently.
						try
						{
							NavigateHistory.Save();
							MessageViewer.Context.Settings.Save();
							TempFolder.CleanUp();
						}
						catch
						{ }
					}
				} // try
				catch (System.Exception e)
				{
					Watcher.ShowCrash(e);
				} // catch
			} // try
			finally
			{
				// Hide Splash Screen
				SplashScreen.HideIt();
			} // finally
		}
		public static void Terminate(Exception e)
		{
			_terminateException = e;
			_terminateEvent.Set();
		}
		public static void OpenMailFile(string file)
		{
			// Recorded before the format check, so ReopenLastFile retries this file even if it was
			// rejected.
			_lastFile = file;
			Clear();

			if (MailFileType.mfPST == Mail.GetFileType(file))
			{
				Watcher.ShowInfo(MessageViewer.Localizer.ErrNotSupFormat);
				return;

			}

			MainForm.AddToNavigateHistory(file);

			MVCOM.MailItem mail = null;
			try
			{
				// Any error, including a null read result, is shown here; the form is only filled
				// when a mail item was actually read.
				Broker.AddFile(file, true);
				mail = Broker.Read();
				if (mail == null) { throw new ErrorDialogException(MessageViewer.Localizer.ErrCantReadMessage); }
			}
			catch (Exception e)
			{
				Watcher.ShowError(e);

			}
			if (mail != null)
			{
				MainForm.Deploy(mail);
			}
		}
		public static void ReopenLastFile()
		{
			if (string.IsNullOrEmpty(_lastFile) == false)
			{
				Context.OpenMailFile(_lastFile);
			}
		}
		public static void Clear()
		{
			MainForm.Clear();
			Broker.Clear();
		}
		public static void Close()
		{
			MainForm.Close();
		}
		internal static bool CheckActivation()
		{
			// If EvaluationForm.Run throws ErrorDialogException, result keeps its value at that
			// point: false in the expired branch, true in the evaluation branch. A false result
			// closes the main form. An expired license passes only if it is no longer expired
			// after the evaluation form closes. An evaluation license passes, and it shows the
			// form only when not silent.
			bool result = false;
			try
			{
				if (License.LicType.Expired == License.LicManager.License)
				{
					EvaluationForm.Run();
					result = (License.LicType.Expired == License.LicManager.License) ? false : true;
				}
				else
				{
					result = true;
					if ((Context.Silent == false) && (License.LicType.Evaluation == License.LicManager.License))
					{
						EvaluationForm.Run();
					}
				}
			}
			catch (ErrorDialogException) { }
			if (result == false) { Context.Close(); }
			return result;
		}
		private static void _main_form_Load(object sender, EventArgs e)
		{
			if (!_post_event_fired) { _OnPostEvent(); _post_event_fired = true; }
		}
		private static void _MainForm_Shown(object sender, EventArgs e)
		{
			if (!_post_event_fired) { _OnPostEvent(); _post_event_fired = true; }
		}
		public static string LogInfo
		{
			get
			{
				string result = string.Empty;
				foreach (string s in _infos)
				{
					// Each entry is followed by a newline; an empty list yields an empty string.
					result = result + s + Environment.NewLine;
				}
				return result;
			}
		}
		private static void OnLogInfo(string message)
		{
			// No file when the log file dialog was cancelled: the lines are then dropped.
			if (Watcher.LogStarted) { System.IO.File.AppendAllText(Watcher.LogFile, message + Environment.NewLine); }
		}
		private static void _OnPostEvent()
		{
			SplashScreen.HideIt();

			if (StartLogOnStartup)
			{
				// Log events are forwarded to the log file only while the post-init step runs, and
				// the handlers are detached again below.
				Log.LogErrorEvent += OnLogInfo;
				Log.LogWarningEvent += OnLogInfo;
				Log.LogInformationEvent += OnLogInfo;
			}

			if (CheckActivation())
			{
				try
				{
					if (Context.Silent == false)
					{
						// Check for show notice "File Associations"
						if (FileAssociationsForm.IsNeedToShow) { FileAssociationsForm.Run(); }
					}
					// Raised only when activation passed and no ErrorDialogException came from the
					// file-associations step.
					if (Context.EventPostInit != null) { Context.EventPostInit(null, new EventArgs()); }
				}
				catch (ErrorDialogException e) { e.ShowError(); }
			}

			if (StartLogOnStartup)
			{
				Log.LogErrorEvent -= OnLogInfo;
				Log.LogWarningEvent -= OnLogInfo;
				Log.LogInformationEvent -= OnLogInfo;
			}

			// Runs whether or not activation passed.
			MainForm.CheckViewMenuFlags();
		}
		private static void _AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				Exception ex = e.ExceptionObject as Exception;
				Watcher.ShowCrash(ex);
			}
			catch 
			{
				// Fallback when ShowCrash throws: the raw exception object is shown as text, and
				// any failure there is ignored.
				try { Watcher.ShowError(e.ExceptionObject.ToString()); }
				catch { }
			}
		}
		private static void _Application_Idle(object sender, EventArgs e)
		{
			// A 1 ms wait acts as a poll; Reset makes each Terminate call report only once.
			if (_terminateEvent.WaitOne(1, false))
			{
				_terminateEvent.Reset();
				Watcher.ShowError(global::Strings.StringTable.GetString(1497790214) + _terminateException);
				Application.Exit();
			}
		}

		private static void _Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			try
			{
				// Any exception reaching the UI thread is reported and ends the application.
				Watcher.ShowError(global::Strings.StringTable.GetString(1497790250) + e.Exception);
				Application.Exit();
			}
			catch { }
		}
	}
}
