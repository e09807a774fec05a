/*
 * Static accessors that hand out fixed labels and small integer codes; each label is looked up in
 * Strings.StringTable by its numeric id on every call, and nothing is cached.
 */
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Security.Permissions;


[ComVisible(false)]
static class AppSettings
{
    /// <summary>
    /// One shared empty array; GetEmptyValues returns this same instance to every caller.
    /// </summary>
    static private string[] sETSFolders = new string[] { };

    static public string GetLabelOne() { return Strings.StringTable.GetString(1497779294); }
    static public string GetLabelTwo() { return Strings.StringTable.GetString(1497779318); }
    static public string GetLabelThree() { return Strings.StringTable.GetString(1497779211); }
    static public int GetCodeFive() { return 5; }
    static public string GetLabelFour() { return Strings.StringTable.GetString(1497791700); }
    static public string GetLabelSix() { return Strings.StringTable.GetString(1497779138); }
    static public string GetLabelSeven() { return Strings.StringTable.GetString(1497779095); }
    static public string GetLabelEight() { return Strings.StringTable.GetString(1497779112); }
    static public int GetCodeFour() { return 4; }
    static public int GetCodeZero() { return 0; }
    static public string[] GetEmptyValues() { return sETSFolders; }
}
