namespace MessageViewer.Helpers
{
	public static class Debug
	{
		/// <summary>
		/// Writes the name of the calling method to the debug output (debug builds only).
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void WriteLine()
		{
			System.Reflection.MethodBase caller = new System.Diagnostics.StackFrame(1).GetMethod();
			System.Diagnostics.Debug.WriteLine(caller.DeclaringType.FullName + "." + caller.Name);
		}
	}
}
