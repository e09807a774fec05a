namespace Strings
{
	/// <summary>
	/// The code keeps its strings behind numbers. Nothing is decoded here: each number answers a
	/// token made from the number alone ("S" followed by the number), and resources the program
	/// needs are stored under those tokens.
	/// </summary>
	internal static class StringTable
	{
		public static string GetString(int id)
		{
			return "S" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
