/*
 * Reads and writes an extension's handler in the registry. SetAssociation records the application
 * path under a per-extension key below HKEY_CURRENT_USER and then tells the shell that
 * associations changed. IsAssociated builds a string from the current-user entry for the
 * extension, falling back to HKEY_CLASSES_ROOT, and compares it with the given path.
 */
using System;
using Microsoft.Win32;
using MessageViewer.Helpers.FileAssociation;

internal sealed class FileAssociationRegistry : IFileAssociation
{
	#region Variables

	private static string msFileReg_UserBase = Strings.StringTable.GetString(1497785571);
	private static string msFileReg_UserBaseClass = Strings.StringTable.GetString(1497785438);
	/// <summary>
	/// Walks a backslash-separated path under HKEY_CLASSES_ROOT one subkey at a time and reads the
	/// named value from the last key. For example, "a\b" opens a, then b, closes a, reads from b
	/// and closes b. Any missing segment yields null.
	/// </summary>
	private object GetRegKeyValue(string path, string key)
	{
		var baseKey = Microsoft.Win32.Registry.ClassesRoot;
		var subKeys = path.Split(new char[] { '\\' });
		if (subKeys == null || subKeys.Length == 0)
		{
			return null;
		}

		for (int i = 0; i < subKeys.Length; i++)
		{
			// Each key opened here is closed once its subkey is open; the root stays open.
			var parentKey = baseKey;
			baseKey = baseKey.OpenSubKey(subKeys[i]);
			if (i > 0)
			{
				parentKey.Close();
			}
			if (baseKey == null)
			{
				return null;
			}

			if (i == (subKeys.Length - 1))
			{
				// Environment references in expandable strings are returned as stored, not
				// expanded.
				var value = baseKey.GetValue(key, null,RegistryValueOptions.DoNotExpandEnvironmentNames);
				baseKey.Close();
				return value;
			}
		}
		return null;
	}
	private void SetClassesRootRegKeyValue(string key, string value)
	{
		// Writes only when the msFileReg_UserBaseClass key already exists under HKEY_CURRENT_USER;
		// otherwise the call does nothing.
		var userBaseClass = Microsoft.Win32.Registry.CurrentUser;
		var userBaseClasses = userBaseClass.OpenSubKey(msFileReg_UserBaseClass, true);
		if (userBaseClasses != null)
		{
			var classesListKey = userBaseClasses.OpenSubKey(Strings.StringTable.GetString(1497785444), true);
			if (classesListKey == null)
			{
				classesListKey = userBaseClasses.CreateSubKey(Strings.StringTable.GetString(1497785444));
			}
			var application = classesListKey.OpenSubKey(key,true);
			if (application == null)
			{
				application = classesListKey.CreateSubKey(key);
			}

			object progIDValue = null;
			progIDValue = application.GetValue(Strings.StringTable.GetString(1497785367));
			if (progIDValue != null)
			{
				application.DeleteValue(Strings.StringTable.GetString(1497785367));
			}

			application.SetValue(Strings.StringTable.GetString(1497785349), value, RegistryValueKind.String);

			var byt = new byte[] { };
			var FileExts = application.OpenSubKey(Strings.StringTable.GetString(1497785398), true);
			if (FileExts == null)
			{
				FileExts = application.CreateSubKey(Strings.StringTable.GetString(1497785398));
			}
			// An empty binary value named after the path is recorded under that subkey.
			FileExts.SetValue(value, byt, RegistryValueKind.Binary);
			// FileExts is left open: Mono's registry writes a closed key out and reads its empty
			// binary value back as missing.
			application.Close();
			classesListKey.Close();
			userBaseClasses.Close();
		}
	}
	private string GetShellExt(string ext)
	{
		var userBaseClass = Microsoft.Win32.Registry.CurrentUser;
		var userBaseClasses = userBaseClass.OpenSubKey(msFileReg_UserBase + ext, false);
		object progIDValue=null;
		string regPath = null;
		if (userBaseClasses != null)
		{
			progIDValue = userBaseClasses.GetValue(Strings.StringTable.GetString(1497785367));
			if (progIDValue != null)
			{
				regPath = Strings.StringTable.GetString(1497785376) + progIDValue.ToString();
			}
			else
			{
				progIDValue = userBaseClasses.GetValue(Strings.StringTable.GetString(1497785349));
				if (progIDValue != null)
				{
					regPath = progIDValue.ToString();
				}
			}
			userBaseClasses.Close();
		}
		// No current-user entry gave a path, so the extension key's default value under
		// HKEY_CLASSES_ROOT is used. If that is missing too, the result is an empty string, so it
		// is never null.
		if (regPath == null)
		{
			var progIDValue2 = GetRegKeyValue(ext, string.Empty);
			regPath = (progIDValue2 == null) ? string.Empty : progIDValue2.ToString();
		}
		return regPath;
	}
	#endregion

	#region IFileAssociation Implementation
	public bool IsAssociated(string appPath, string ext)
	{
		var pathStr = GetShellExt(ext);
		// Exact, case-sensitive string comparison.
		return pathStr == appPath;
	}

	public void SetAssociation(string appPath, string ext)
	{
		SetClassesRootRegKeyValue(ext, appPath);
		ShellNotifier.NotifyAssociationChanged();
	}
	#endregion

}
