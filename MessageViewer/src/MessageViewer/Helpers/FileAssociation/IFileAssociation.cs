/*
 * Declares a check and a setter for linking a program identifier to a file extension.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Principal;

namespace MessageViewer.Helpers.FileAssociation
{
	internal interface IFileAssociation {
        bool IsAssociated(string progid, string extension);
        void SetAssociation(string progid, string extension);
    }
}
