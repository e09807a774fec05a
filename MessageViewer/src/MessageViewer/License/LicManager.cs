/*
 * Static front to one lazily created QLM5LicProtector. Each query or activation first calls
 * _ConstPolish, which builds and initialises the protector on first use, and then forwards the
 * call to it. Activation and deactivation errors arrive as ErrorDialogException and are shown to
 * the user instead of being rethrown. Deactivate2 also records log messages in memory while
 * deactivating and appends them to a log file under the user's application data folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MessageViewer.Helpers;

namespace MessageViewer.License
{
	public static class LicManager
	{
		private static QLM5LicProtector _qlm = null;
		
		public static LicType License 
		{
			get 
			{
				_ConstPolish();
				LicType lic = _qlm.License();
				return lic;
			}
		}

		/// <summary>
		/// Nothing here calls _ConstPolish, so if the protector was never created, the resulting
		/// null reference exception is swallowed.
		/// </summary>
		public static void Cleanup()
		{
			try
			{
				_qlm.Dispose();
			}
			catch(Exception)
			{
			}
		}

		public static int DaysLeft 
		{
			get 
			{
				_ConstPolish();
				return _qlm.DaysLeft();
			}
		}

		public static string PcKey 
		{
			get 
			{
				_ConstPolish();
				return _qlm.PcKey();
			}
		}

		public static string LinkId(string activationKey)
		{
			_ConstPolish();
			return _qlm.LicenseLinkId(activationKey);
		}

		public static string PcId 
		{
			get 
			{
				_ConstPolish();
				return _qlm.PcId();
			}
		}

		public static string SerialKey 
		{
			get 
			{
				_ConstPolish();
				return _qlm.SerialKey();
			}
		}

		public static void Deactivate() 
		{
			try
			{
				_ConstPolish();
				_qlm.Deactivate();
			}
			catch(ErrorDialogException ce) 
			{
				ce.ShowError();
			}

		}

		public static void OpenBuyNowURL()
		{
			try
			{
				string buyLink = Context.Settings.BuyURL;
				if (!string.IsNullOrEmpty(buyLink))
					Process.Start(buyLink);
			}
			catch
			{ }
		}

		/// <summary>
		/// Holds at most 1024 timestamped lines. Once the count reaches the initial capacity, the
		/// oldest line is dropped before the new one is added, so the list never grows.
		/// </summary>
		private static List<string> _infos = new List<string>(1024);
		private static void OnLogInfo(string message)
		{
			if (_infos.Count == _infos.Capacity) {
				_infos.RemoveAt(0);
			}
			_infos.Add(DateTime.Now + ":" + message);
		}
		public static void Deactivate2()
		{
			Log log = new Log("Deactivate2");
			try
			{
				Log.LogErrorEvent += OnLogInfo;
				Log.LogWarningEvent += OnLogInfo;
				Log.LogInformationEvent += OnLogInfo;
				Application.DoEvents();
				Deactivate();
				try
				{
					// Any failure while building the path or writing the file is swallowed, so the
					// log is best effort and never makes Deactivate2 throw.
					string appDataFolder = System.Environment.GetFolderPath(
						System.Environment.SpecialFolder.ApplicationData);
					string logFolder = Path.Combine(appDataFolder,
						@"Zaltenor LLC\" + LocalizedResources.GetText12() + @"\QlmLog");
					if (!Directory.Exists(logFolder))
					{
						Directory.CreateDirectory(logFolder);
					}
					string strFileName = Path.Combine(logFolder, "QlmLog.txt");
					using (FileStream fileStream = System.IO.File.Open(strFileName,
						FileMode.Append, FileAccess.Write))
					{
						using (StreamWriter writer = new StreamWriter(fileStream,
							Encoding.UTF8))
						{
							foreach (string info in _infos)
							{
								writer.WriteLine(info);
							}
						}
					}
				}
				catch
				{ }
			}
			finally
			{
				log.Dispose();
			}
		}

		public static bool Activate()
		{
			MessageViewer.Helpers.Debug.WriteLine();

			MessageViewer.GUI.RegistrationForm form;
			form = new MessageViewer.GUI.RegistrationForm();
			form.ShowDialog();
			return true;
		}

		public static bool Activate(string key)
		{
			_ConstPolish();
			bool regSnNotPoint = true;
			try
			{
				// If the validator accepts the key and clears regSnNotPoint, activation takes the
				// two-argument path with an empty computer key. If the validator throws, or
				// accepts the key but leaves the flag set, the single-argument activation below
				// runs instead.
				if (_qlm.Validator.ValidateLicenseKey(key, string.Empty, ref regSnNotPoint))
				{
					if (!regSnNotPoint)
					{
						return Activate(key, string.Empty);
					}
				}
			}
			catch
			{}
			bool ret = false;
			try
			{
				ret = _qlm.Activate(key);
			}
			catch (ErrorDialogException ce)
			{
				ce.ShowError();
			}		
	
			// The success message appears only when activation returned true and the resulting
			// license type is not Expired.
			if (ret && LicType.Expired != _qlm.License())
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(Localizer.TextRegSuccess);
			}
			return ret;
		}

		public static bool Activate(string key, string pckey)
		{
			_ConstPolish();
			bool ret = false;
			try
			{
				ret = _qlm.Activate(key, pckey);
			}
			catch (ErrorDialogException ce)
			{
				ce.ShowError();
			}

			if (ret && LicType.Expired != License)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(Localizer.TextRegSuccess);
			}
			return ret;
		}

		static void _ConstPolish()
		{
			if (_qlm == null)
			{
				_Polish();
			}
		}

		static void _Polish()
		{
			_qlm = new QLM5LicProtector();
			_qlm.Init();
		}
	}
}
