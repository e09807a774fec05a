/*
 * Starts the external update launcher with a command-line switch after reconciling the
 * update-check preference in the registry. It also offers static helpers for error, info and
 * question boxes, crash reports and an opt-in log file. Before each launch, _RunUpdater reads an
 * integer option from a per-install options key, which it locates through the InstallGUID value.
 * When that yields nothing, it falls back to the CheckForUpdates text under the company/product
 * key and copies the result into the per-install key. Registry failures are swallowed so the
 * launcher is still started. Watcher keeps the log path, a cached log header and a tick counter as
 * static state for the life of the process.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;
 
using MessageViewer.Helpers;

namespace MessageViewer
{
  /// <summary>
  /// This class provides access to Update launcher.
  /// </summary>
  public static class Updater
  {
    /// <summary>
    /// When true, a failure to start the launcher is dropped silently instead of being shown
    /// through Watcher.ShowError.
    /// </summary>
    static bool _no_errors;

    /// <summary>
    /// Full path of the launcher: the application folder joined with the localized updater file
    /// name.
    /// </summary>
    public static string UpdateLauncher
    {
      get
      { return Path.Combine(Folder.GetApplicationFolder(), LocalizedResources.GetUpdaterFileName()); }
    }

    public static bool NoErrors
    {
      get { return _no_errors; }
      set { _no_errors = value; }
    }

    /// <summary>
    /// Run updater app in CheckNow mode
    /// </summary>
    public static void CheckNow()
    {
      _RunUpdater("/checknow");
    }

    /// <summary>
    /// Run updater app.
    /// Check registry option first
    /// if no info or info=ask then show check dialog
    /// </summary>
    public static void Run()
    {
      _RunUpdater("/quiet");
    }

    public static void Configure()
    {
      // The main window handle follows the switch as a decimal number. This line runs outside any
      // try, so a missing main form makes Configure throw.
      _RunUpdater("/configure "+Context.MainForm.Handle.ToString());
    }

    private static void _RunUpdater(string command)
    {
      try
      {
        // The per-install option is consulted first. The install-time option is only read, and
        // then persisted, when the per-install lookup gives -1.
        int opt_upd = _CheckCalvirexUpdaterOption();
        if (-1 == opt_upd)
        {
          opt_upd = _CheckInstallUpdaterOption();
          // Copying the value lets the next run find it in the per-install key and skip this
          // fallback; -1, meaning no info anywhere, is never written.
          if(-1 != opt_upd) 
            _SaveCalvirexUpdaterOption(opt_upd);
        }
      }
      catch { }

      // Registry problems were swallowed above, so the launcher is started whether or not the
      // option could be read or saved.
      try
      {
        Process.Start(UpdateLauncher, command);
      }
      catch (Exception caught)
      {
        if (!NoErrors)
          Watcher.ShowError(caught.ToString());
      }
    }

    /// <summary>
    /// return -1 - no info
    ///         0 - ask
    ///         1 - no
    ///         2 - yes
    /// </summary>
    static int _CheckInstallUpdaterOption()
    {
      // Searches the current user's key, then the local machine's, and the first non-empty
      // CheckForUpdates value decides, compared in lower case: "ask" gives 0, "yes" gives 2, any
      // other text gives 1. For example, "Yes" under HKCU yields 2 without looking at HKLM, while
      // an absent or empty value in both leaves -1.
      int res = -1;

      try
      {
        RegistryKey rk = null;
        int i;
        string key = @"Software\" + Path.Combine(Application.CompanyName, Application.ProductName);

        for (i = 0; i < 2; i++)
        {
          if (0 == i)
            rk = Registry.CurrentUser.OpenSubKey(key);
          else
            rk = Registry.LocalMachine.OpenSubKey(key);

          if (null != rk)
          {
            string value = (rk.GetValue("CheckForUpdates") ?? string.Empty).ToString().ToLower();
            rk.Close();
            if (!string.IsNullOrEmpty(value))
            {
              if (value == "ask")
              {
                res = 0;
                break;
              }
              else if (value == "yes")
              {
                res = 2;
                break;
              }
              else
              {
                res = 1;
                break;
              }
            }
          }
        }
      }
      catch { }

      return res;
    }

    /// <summary>
    /// Returns the HKCU value when it is non-empty, otherwise the HKLM value. The result is null
    /// only when both keys are missing, and an empty string when a key exists but its value is
    /// absent or empty.
    /// </summary>
    private static string _ExtractValueFromRegistry(string param)
    {
      string res = null;
      RegistryKey rk = null;
      string key = @"Software\" + Path.Combine(Application.CompanyName, Application.ProductName);

      rk = Registry.CurrentUser.OpenSubKey(key);
      if (null != rk)
      {
        res = (rk.GetValue(param) ?? string.Empty).ToString();
        if (string.IsNullOrEmpty(res))
        {
          rk.Close();
          rk = null;
        }
      }

      // rk is still open here only when HKCU held a non-empty value; that value is then read again
      // from the same key before the key is closed.
      if (null == rk)
        rk = Registry.LocalMachine.OpenSubKey(key);

      if (null != rk)
      {
        res = (rk.GetValue(param) ?? string.Empty).ToString();
        rk.Close();
      }

      return res;
    }

    /// <summary>
    /// Builds a relative HKCU path ending in &lt;InstallGUID&gt;\Update\Options. It returns null
    /// when no InstallGUID is found, and both callers then do nothing.
    /// </summary>
    private static string _CalvirexUpdaterKeyString()
    {
      string res = null;

      string install_guid = _ExtractValueFromRegistry("InstallGUID");
      if(!string.IsNullOrEmpty(install_guid))
      {
        string keystring = Path.Combine(@"CALVIREX\Products", install_guid);
        keystring = Path.Combine(keystring, @"Update\Options");
        res = keystring;
      }

      return res;
    }

    private static int _CheckCalvirexUpdaterOption()
    {
      int res = -1;

      try
      {
        string keystring = _CalvirexUpdaterKeyString();
        if (!string.IsNullOrEmpty(keystring))
        {
          RegistryKey rk = null;
          rk = Registry.CurrentUser.OpenSubKey(keystring);
          if (null != rk)
          {
            object option = rk.GetValue("CheckPeriodically");
            rk.Close();
            // Only integer data counts, since a DWORD value comes back as an int. A string or any
            // other type leaves the result at -1, as does a missing key or a thrown exception.
            if (null != option && option is int)
            {
              res = (int)option;
            }
          }
        }
      }
      catch { }

      return res;
    }

    private static void _SaveCalvirexUpdaterOption(int opt)
    {
      try
      {
        string keystring = _CalvirexUpdaterKeyString();
        if (!string.IsNullOrEmpty(keystring))
        {
          RegistryKey rk = null;
          // The key is opened writable and, when absent, created with read/write access, so the
          // first save builds the whole path.
          rk = Registry.CurrentUser.OpenSubKey(keystring, true);
          if (null == rk)
            rk = Registry.CurrentUser.CreateSubKey(keystring, RegistryKeyPermissionCheck.ReadWriteSubTree);

          if (null != rk)
          {
            // Stored as a DWORD so that _CheckCalvirexUpdaterOption, which accepts only an int, can
            // read it back.
            rk.SetValue("CheckPeriodically", opt, RegistryValueKind.DWord);
            rk.Close();
          }
        }
      }
      catch { }
    }
  }

  /// <summary>
  /// This class implements system helper debug functions such as log 
  /// writing and error reporting.
  /// </summary>
  public static class Watcher
  {
    /// <summary>
    /// Null until StartLogging completes; LogStarted and OpenLogFile depend on it.
    /// </summary>
    static string _log_file;
    static int _tick_num = 0;
    static string _header;  // header for log file

    static Watcher() { }

    /// <summary>
    /// log file name relative to client's app directory
    /// </summary>
    public static string LogFile
    {
      get { return _log_file; }
    }

    public static bool LogStarted
    {
      get { return (null != _log_file); }
    }

    public static string SystemInfo
    {
      // Rebuilt on every read, unlike Header, so its time stamps are current.
      get { return _GenerateSystemInfo(); }
    }

    #region Tracing
    /// <summary>
    /// Show message box wiith click couner.
    /// </summary>
    public static void TickShow()
    {
      // The counter lasts for the whole process: the first call shows "tick 1", the next "tick 2".
      _tick_num++;
      System.Windows.Forms.MessageBox.Show("tick " + _tick_num);
    }
    #endregion

    #region Crash handling

    /// <summary>
    /// Start to write log into file.
    /// Ask zou to point a file to store the log.
    /// </summary>
    public static void StartLogging()
    {
      // After a path is recorded, further calls do nothing. A cancelled dialog leaves logging off,
      // so the user can try again.
      if (!LogStarted)
      {
        System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
        ofd.Filter = "Log file (*.txt)|*.txt";
        ofd.FileName = "MessageViewerLog.txt";
        ofd.Multiselect = false;
        ofd.CheckFileExists = false;

        if (System.Windows.Forms.DialogResult.OK == ofd.ShowDialog(Context.MainForm))
        {
          // The header and Context.LogInfo are appended in UTF-8, and the stream is disposed
          // before LogStart is called, so the library's logging begins after the header is on
          // disk.
          using (FileStream s = File.Open(ofd.FileName, FileMode.Append, FileAccess.Write))
          {
            StreamWriter wr = new StreamWriter(s, System.Text.Encoding.UTF8);
            wr.WriteLine(Header);
            wr.WriteLine(Context.LogInfo);
            wr.Close();
          }
          Context.MVLibrary.LogStart(ofd.FileName);
          // The path is recorded only after LogStart returns; if that call throws, LogStarted
          // stays false.
          _log_file = ofd.FileName;
        }
      }
    }

    static string Header
    {
      get
      {
        // Built once and cached, so every later header repeats the time and system details taken
        // at the first call.
        if (null == _header)
          _header = _InitHeader();
        return _header;
      }
    }

    static string _InitHeader()
    {
      return
      "===========" + Environment.NewLine +
      System.Windows.Forms.Application.ProductName +
      " v." + System.Windows.Forms.Application.ProductVersion + Environment.NewLine +
      "===========" + Environment.NewLine + Environment.NewLine +
      _GenerateSystemInfo() + Environment.NewLine + Environment.NewLine +
      "===========" + Environment.NewLine + Environment.NewLine;
    }

    static string _GenerateSystemInfo()
    {
      StringBuilder res = new StringBuilder();
      res.Append(_GetTimeInfo());
      res.Append(_GetCultureInfo());
      res.Append(Environment.NewLine);
      res.Append(_GenerateClassPropInfo(typeof(System.Windows.Forms.Application)));
      res.Append(Environment.NewLine);
      res.Append(_GenerateClassPropInfo(typeof(System.Windows.Forms.SystemInformation)));
      res.Append(Environment.NewLine);
      res.Append(_GenerateClassPropInfo(typeof(Environment)));
      res.Append(Environment.NewLine);

      return res.ToString();
    }

    static string _GetTimeInfo()
    {
      StringBuilder tmi = new StringBuilder("current time: ");
      tmi.Append(DateTime.Now.ToLongDateString());
      tmi.Append("  ");
      tmi.Append(DateTime.Now.ToLongTimeString());
      tmi.Append(Environment.NewLine);
      tmi.Append("current time UTC: ");
      tmi.Append(DateTime.UtcNow.ToShortDateString());
      tmi.Append("  ");
      tmi.Append(DateTime.UtcNow.ToShortTimeString());
      tmi.Append(Environment.NewLine);

      return tmi.ToString();
    }

    static string _GetCultureInfo()
    {
      StringBuilder cli = new StringBuilder();
      System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
      cli.Append("Culture: ");
      cli.Append(culture.Name);
      cli.Append("  ");
      cli.Append(culture.EnglishName);
      cli.Append("  ");
      cli.Append(culture.DisplayName);
      cli.Append("  ");
      cli.Append(culture.NativeName);
      cli.Append(Environment.NewLine);

      return cli.ToString();
    }

    /// <summary>
    /// Lists each public property of the type as "name = value" lines under a class line. A getter
    /// that throws ends the listing at that point but keeps the lines gathered before it.
    /// </summary>
    static string _GenerateClassPropInfo(Type ts)
    {
      string res = string.Empty;
      try
      {
        res += "class: " + ts.FullName + Environment.NewLine;
        System.Reflection.PropertyInfo[] pps = ts.GetProperties();
        for (int i = 0; i < pps.Length; i++)
        {
          object v = pps[i].GetValue(System.Windows.Forms.SystemInformation.PowerStatus, null);
          res += pps[i].Name + " = " + v + Environment.NewLine;
        }
      }
      catch { }
      return res;
    }

    public static void OpenLogFile()
    {
      if (LogStarted)
      {
        try
        {
          Exec.Open(_log_file);
        }
        catch (Exception caught)
        {
          ShowError(Localizer.ErrCantOpenFile, caught.Message);
        }
      }
    }

    /// <summary>
    /// Show error message.
    /// </summary>
    public static void ShowError(string err)
    {
      ShowError(Localizer.DefaultErrorCaption, err);
    }

    /// <summary>
    /// The caption argument ends up in the message body, followed by a blank line and the text. The
    /// window title is always DevExpress's localized error caption.
    /// </summary>
    public static void ShowError(string caption, string err)
    {
      // Every message box helper here hides the splash screen first, except ShowAsk.
      GUI.SplashScreen.HideIt();

      string msg = string.Empty;
      msg += caption + ": ";
      msg += Environment.NewLine;

      msg += Environment.NewLine;
      msg += err;
      DevExpress.XtraEditors.XtraMessageBox.Show(msg, DevExpress.XtraEditors.Controls.Localizer.Active.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.CaptionError),
        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Show exception description in message box.
    /// </summary>
    public static void ShowError(Exception ex)
    {
      // Only the exception message is shown; ShowCrash is the path that includes the full
      // exception text.
      ShowError(Localizer.DefaultErrorCaption, ex.Message);
    }

    public static void ShowInfo(string msg)
    {
      GUI.SplashScreen.HideIt();
      DevExpress.XtraEditors.XtraMessageBox.Show(msg,Localizer.FormCaptionInfo,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
    }

    public static void ShowInfo(string caption, string msg)
    {
      GUI.SplashScreen.HideIt();
      DevExpress.XtraEditors.XtraMessageBox.Show(msg, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
    }

    public static void ShowCrash(Exception e)
    {
      GUI.SplashScreen.HideIt();
      // The report joins the full exception text, the product name and version, fixed notice lines
      // and SystemInfo.
      System.Text.StringBuilder output = new System.Text.StringBuilder();
      output.Append(e.ToString());
      output.Append(Environment.NewLine);
      output.Append(Environment.NewLine);
      output.Append("product: ");
      output.Append(System.Windows.Forms.Application.ProductName + " v." + System.Windows.Forms.Application.ProductVersion);
      output.Append(Environment.NewLine);
      output.Append(Environment.NewLine);
      output.Append("This report was generated automatically.");
      output.Append(Environment.NewLine);
      output.Append("Caution! You are viewing this message because you have ran the MessageViewer program in dbeugging mode. Thanks for reporting this to us, this message  will only be displayed in DEBug mode.");
      output.Append(Environment.NewLine);
      output.Append(Environment.NewLine);
      output.Append(SystemInfo);

      MessageViewer.GUI.CrashForm crashForm = new MessageViewer.GUI.CrashForm();
      crashForm.Text = output.ToString();      
      // Shown modeless, so ShowCrash returns as soon as the form is open.
      crashForm.Show();
    }

    /// <summary>
    /// Show a Question dialog and return the user's input
    /// </summary>    
    public static System.Windows.Forms.DialogResult  ShowAsk(string caption, string msg, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
    {      
      // Owned by the main form; unlike the other helpers, it does not hide the splash screen.
      return DevExpress.XtraEditors.XtraMessageBox.Show(Context.MainForm, msg,caption,buttons,icon);
    }
    #endregion
  }
}
