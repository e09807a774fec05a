/*
 * Delegate that maps a name and an index to a string.
 */
namespace MessageViewer.Helpers
{
    public delegate string NormalizePathHandler(string name, int index);
}
