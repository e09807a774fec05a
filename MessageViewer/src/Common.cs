using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text;

using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Security.AccessControl;

using MessageViewer.Helpers;

// Common licensing support for identifying application and ids etc.

#region LicenseData
/// <summary>
/// Holds the data of a license.
/// </summary>
[ComVisible(false)]
internal sealed class LicenseData
{
	/// <summary>
	/// Values are set once here and only read afterwards.
	/// </summary>
	public LicenseData(string licenseKey, string productCode, string activationToken, QlmLicenseLib.ILicenseInfo licenseInfo, bool licensed)
	{
		_licenseKey = licenseKey;
		_productCode = productCode;
		_activationToken = activationToken;
		_licenseInfo = licenseInfo;
		_licensed = licensed;
	}
	public string GetLicenseKey()
	{
		return _licenseKey;
	}
	public string GetProductCode()
	{
		return _productCode;
	}
	public string GetActivationToken()
	{
		return _activationToken;
	}
	public QlmLicenseLib.ILicenseInfo GetLicenseInfo()
	{
		return _licenseInfo;
	}
	public bool IsLicensed()
	{
		return _licensed;
	}
	string _licenseKey;
	string _productCode;
	string _activationToken;
	QlmLicenseLib.ILicenseInfo _licenseInfo;
	bool _licensed;
}
#endregion LicenseData

#region SystemInfo
/// <summary>
/// This class deals in stable, reliable or derived
/// information from the host computer.
/// </summary>
[ComVisible(false)]
internal static class SystemInfo
{
	#region Fields
	static string _location = null;
	#endregion Fields

	#region Location
	/// <summary>
	/// Returns the location as the string as a directory.
	/// </summary>
	/// <returns></returns>
	public static string GetAssemblyDirectory()
	{
		// Computed on the first call and cached; later calls return the stored value.
		if ( String.IsNullOrEmpty(_location) )
		{
			Assembly thisAssembly = Assembly.GetAssembly(typeof(SystemInfo));
			Uri assemblyUri = new Uri(thisAssembly.CodeBase);
			_location = Path.GetDirectoryName(assemblyUri.LocalPath);
			if ( !Directory.Exists(_location) )
				throw new InvalidOperationException(
					String.Format("AppLocation directory {0} cannot be found.",
					_location));
		}
		return _location;
	}

	internal static Version GetAssemblyVersion(string assembly)
	{
		return GetAssemblyVersionHidden(assembly);
	}
	static Version GetAssemblyVersionHidden(string assemblyName)
	{
		// assemblyName is resolved relative to this assembly's directory. LoadFrom keeps the
		// loaded assembly in the process.
		string filePathName = Path.Combine(GetAssemblyDirectory(), assemblyName);
		// load THE assembly
		Assembly assembly = Assembly.LoadFrom(filePathName);
		AssemblyName thisAssemblyName = assembly.GetName();
		return thisAssemblyName.Version;
	}
	#endregion Location

	#region GetMachineAndUser
	internal static string GetMachineAndUser()
	{
		return GetMachineAndUserFromWindows();
	}

	/// <summary>
	/// Returns the workstation's name combined with the current user name.
	/// </summary>
	/// <returns></returns>
	static string GetMachineAndUserFromWindows()
	{
		using ( Log log = new Log(global::Strings.StringTable.GetString(1497773479)) )
		{
			string machineAndUser = String.Empty;
			try
			{
				string machine = GetMachineName();
				// If the user lookup throws, the result is the machine name alone; if the machine
				// lookup throws, it is empty.
				machineAndUser = machine;
				string user = GetCurrentUserName();
				machineAndUser = String.Format(global::Strings.StringTable.GetString(1497773432), machine, user);
			}
			catch ( Exception ex )
			{
				log.Warning(ex.ToString());
			}
			return machineAndUser;
		}
	}
	#endregion GetMachineAndUser

	#region GetSystemFingerprint
	/// <summary>
	/// This method generates a finger print from key information in
	/// the environment.
	/// </summary>
	/// <returns></returns>
	internal static string GetSystemFingerprint()
	{
		using ( Log log = new Log("MachineId.GenerateFingerPrint") )
		{
			// Any change in OS major or minor version, machine, user or processor identifier
			// changes the fingerprint. Empty pieces are left out of the text.
			int count;
			string os = String.Empty;
			try
			{
				StringBuilder fp = new StringBuilder();
				string osVersion = GetOperatingSystemVersion();
				if ( !String.IsNullOrEmpty(osVersion) )
				{
					fp.Append("OS: " + osVersion);
					fp.Append(", ");
				}
				string hostID = GetMachineAndUser();
				if ( !String.IsNullOrEmpty(hostID) )
				{
					fp.Append("HostID: " + hostID);
					fp.Append(", ");
				}
				string processor = GetRegistryValue();
				if ( !String.IsNullOrEmpty(processor) )
				{
					fp.Append("User: " + processor);
				}
				// If building the text throws, os stays empty and is still hashed below.
				os = fp.ToString();
			}
			catch ( Exception ex )
			{
				log.Warning(ex.ToString());
			}
			try
			{
				// create sha256 hash - 32 bytes
				byte[] bytes = System.Text.Encoding.Unicode.GetBytes(os);
				byte[] oldBytes = CRC.GetSHA256Hash(bytes);
				// truncate
				StringBuilder builder = new StringBuilder();
				count = 0;
				// Keeps the first 16 of the 32 hash bytes and puts a dash before every second byte
				// after the first. For example 0A 1B 2C 3D gives "0A1B-2C3D"; the full result is 8
				// groups of 4 hex digits, 39 characters.
				foreach ( byte b in oldBytes )
				{
					if ( count >= 2 && count % 2 == 0 )
					{
						builder.Append('-');
					}
					builder.Append(b.ToString("X2"));
					count ++;
					if ( count >= 16 )
					{
						break ;
					}
				}
				os = builder.ToString();
			}
			catch ( Exception ex )
			{
				// If hashing throws, the plain descriptive text is returned instead of the hash.
				log.Warning(ex.ToString());
			}
			return os;
		}
	}
	#endregion GetSystemFingerprint

	#region GetCurrentUserName
	internal static string GetCurrentUserName()
	{
		return GetCaseSensitiveUserName();
	}

	/// <summary>
	/// Gets the current user name if possible
	/// </summary>
	/// <returns></returns>
	static string GetCaseSensitiveUserName()
	{
		using ( Log log = new Log("MachineId.GetCaseSensitiveUserName") )
		{
			string userName = null;
			try
			{
				// The round trip through the SID yields the account as Windows stores it, as
				// "DOMAIN\name" in its stored case. If the lookup throws, the plain
				// Environment.UserName is kept.
				userName = System.Environment.UserName;
				SecurityIdentifier userSid = GetUserSid(userName);
				NTAccount user = AccountSidToUsername(userSid.Value);
				userName = user.Value;
			}
			catch ( Exception ex )
			{
				log.Warning(ex.ToString());
			}
			return userName;
		}
	}
	#endregion GetCurrentUserName

	#region GetUserSid
	internal static string GetUserSid()
	{
		return GetUsersSidReally();
	}

	/// <summary>
	/// Returns the SID of the currently logged in user.
	/// </summary>
	/// <returns></returns>
	static string GetUsersSidReally()
	{
		using ( Log log = new Log("MachineId.GetUsersSidReally") )
		{
			string sid = null;

			try
			{
				// Returns null when the name cannot be mapped to a SID.
				SecurityIdentifier userSid = GetUserSid(System.Environment.UserName);
				sid = userSid.Value;
			}
			catch ( Exception ex )
			{
				log.Warning(ex.ToString());
			}
			return sid;
		}
	}
	#endregion GetUserSid

	#region GetMachineName
	internal static string GetMachineName()
	{
		return GetHostIdFromWindows();
	}

	/// <summary>
	/// Returns the current workstation's name.
	/// </summary>
	/// <returns></returns>
	static string GetHostIdFromWindows()
	{
		using ( Log log = new Log("MachineId.GetHostIdFromWindows") )
		{
			string hostId = null;
			try
			{
				hostId = System.Environment.MachineName;
			}
			catch ( Exception ex )
			{
				log.Warning(ex.ToString());
			}
			return hostId;
		}
	}
	#endregion GetMachineName

	#region GetUserDomainName
	internal static string GetUserDomainName()
	{
		return GetDomainNameFromWindows();
	}

	/// <summary>
	/// Returns the current user domain's name.
	/// </summary>
	/// <returns></returns>
	static string GetDomainNameFromWindows()
	{
		using ( Log log = new Log("MachineId.GetDomainNameFromWindows") )
		{
			string domain = null;
			try
			{
				domain = System.Environment.UserDomainName;
			}
			catch ( Exception ex )
			{
				log.Warning(ex.ToString());
			}
			return domain;
		}
	}
	#endregion GetUserDomainName

	#region GetOperatingSystemVersion
	internal static string GetOperatingSystemVersion()
	{
		return GetOSVersionNumberString();
	}

	/// <summary>
	/// Gets the current OS Version Number
	/// </summary>
	/// <returns></returns>
	static string GetOSVersionNumberString()
	{
		using ( Log log = new Log("MachineId.GetOSVersionNumberString") )
		{
			string osString = null;
			try
			{
				osString = System.Environment.OSVersion.ToString();
				// Only major and minor are kept, so build and revision changes leave the
				// fingerprint unchanged. For example Win32NT 6.1 gives "OSId=WIN32NT, 6.1.X.X".
				osString = String.Format("OSId={0}, {1}.{2}.X.X", (System.Environment.OSVersion.Platform).ToString().ToUpper(),
					System.Environment.OSVersion.Version.Major, System.Environment.OSVersion.Version.Minor);
			}
			catch ( Exception ex )
			{
				log.Warning(ex.ToString());
			}
			return osString;
		}
	}
	#endregion GetOperatingSystemVersion

	#region GetEnvironmentVariable
	internal static string GetEnvironmentVariable()
	{
		return GetAppDataLocalPathFromWindows();
	}

	/// <summary>
	/// Gets the current APPDATA path
	/// </summary>
	/// <returns></returns>
	static string GetAppDataLocalPathFromWindows()
	{
		using ( Log log = new Log("MachineId.GetAppDataLocalPathFromWindows") )
		{
			string path = null;
			try
			{
				// Null when APPDATA is not defined.
				path = System.Environment.GetEnvironmentVariable("APPDATA");
			}
			catch ( Exception ex )
			{
				log.Warning(ex.ToString());
			}
			return path;
		}
	}
	#endregion GetEnvironmentVariable

	#region GetRegistryValue
	internal static string GetRegistryValue()
	{
		// Reads the Identifier of the first processor only.
		string cpuID = GetKeyFromRegistry(
			"HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0");
		return cpuID;
	}

	/// <summary>
	/// Reads the identifier value of a key below HKEY_LOCAL_MACHINE.
	/// </summary>
	/// <param name="path">String representing the path of the target key.</param>
	/// <returns>The value, or an empty string</returns>
	private static string GetKeyFromRegistry(string path)
	{
		using ( Log log = new Log("MachineId.GetKeyFromRegistry") )
		{
			string routingLabel = string.Empty;
			RegistryKey key = null;
			try
			{
				// open the registry key (HKLM = LocalMachine)
				key = Registry.LocalMachine.OpenSubKey(
					path,
					RegistryKeyPermissionCheck.Default,
					RegistryRights.ExecuteKey);
				// if the key is found then read it
				if ( key != null )
				{
					// get the value of Identifier
					object hardware = key.GetValue(@"Identifier");
					if ( hardware != null )
					{
						routingLabel = hardware.ToString();
					}
				}
			}
			catch ( Exception ex )
			{
				log.Warning(ex.ToString());
			}
			finally
			{
				// The key is closed on every path, including after an exception.
				if ( key != null )
				{
					key.Close();
					key = null;
				}
			}
			return routingLabel;
		}
	}
	#endregion GetRegistryValue

	#region Permissions
	/// <summary>
	/// Convert AccountName to SID
	/// </summary>
	/// <param name="sAccountName"></param>
	/// <returns></returns>
	private static SecurityIdentifier GetUserSid(string sAccountName)
	{
		NTAccount acc = new NTAccount(sAccountName);
		return UsernameToAccountSid(acc);
	}

	/// <summary>
	/// Convert a SID to an Account NtAccount object
	/// </summary>
	/// <param name="SID"></param>
	/// <returns></returns>
	private static NTAccount AccountSidToUsername(string SID)
	{
		SecurityIdentifier si = new SecurityIdentifier(SID);
		return AccountSidToUsername(si);
	}

	/// <summary>
	/// Convert a SID to an Account NtAccount object
	/// </summary>
	/// <param name="sid"></param>
	/// <returns></returns>
	static NTAccount AccountSidToUsername(SecurityIdentifier sid)
	{
		NTAccount acc;
		// Translate throws when the SID cannot be mapped; the callers catch and log this.
		acc = (NTAccount)sid.Translate(typeof(NTAccount));
		return acc;
	}

	/// <summary>
	/// Gets the SID of the account
	/// </summary>
	/// <param name="acc"></param>
	/// <returns></returns>
	static SecurityIdentifier UsernameToAccountSid(NTAccount acc)
	{
		SecurityIdentifier sid;
		sid = (SecurityIdentifier)
			acc.Translate(typeof(SecurityIdentifier));
		return sid;
	}
	#endregion Permissions

}
#endregion SystemInfo

#region ReportPathBuilder
/// <summary>
/// Builds a time-stamped file path inside a given folder.
/// </summary>
[ComVisible(false)]
internal static class ReportPathBuilder
{
	internal static string BuildReportPath(string dataPath)
	{
		return Calculate(dataPath);
	}

	static string Calculate(string dataPath)
	{
		// The process id separates names from different processes created in the same second.
		string name = String.Format("{0:yyyy-MM-dd HH-mm-ss} -- {1}.txt", DateTime.Now, System.Diagnostics.Process.GetCurrentProcess().Id);
		return Path.Combine(dataPath, name);
	}
}
#endregion ReportPathBuilder
