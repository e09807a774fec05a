using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace MessageViewer.Helpers
{
	public static class Folder
	{
		/// <summary>
		/// The product's folder under the user's temp folder; each process keeps a subfolder there.
		/// </summary>
		public static string TempFolder
		{
			get { return Path.Combine(Path.GetTempPath(), LocalizedResources.GetText12()); }
		}

		/// <summary>
		/// The folder of the user's settings file (where the settings are saved), created if missing.
		/// Mono's settings provider keeps that file elsewhere than its ConfigurationManager says, and
		/// knows the path only once the settings have been read.
		/// </summary>
		public static string DataFolder
		{
			get
			{
				string file = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
				Type mono = typeof(SettingsProvider).Assembly.GetType("System.Configuration.CustomizableFileSettingsProvider");
				if (mono != null)
				{
					// reading a setting makes the provider load its file
					object loaded = Context.Settings["NavigateHistoryLength"];
					file = (string)mono.GetProperty("UserLocalFullPath", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, null);
				}
				string folder = Path.GetDirectoryName(file);
				Directory.CreateDirectory(folder);
				return folder;
			}
		}

		/// <summary>
		/// The folder the program runs from.
		/// </summary>
		public static string GetApplicationFolder()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}
	}
}
