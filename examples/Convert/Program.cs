// Converts a file by the extensions of its two arguments through the SmartFormats Factory:
//   mono Convert.exe in.txt out.pdf
using System;
using System.IO;

using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;

internal static class Program
{
	private static int Main(string[] args)
	{
		// Exit codes: 2 for wrong usage, 1 when there is no converter or no output, and 0 on
		// success.
		if (args.Length != 2)
		{
			Console.Error.WriteLine("usage: Convert <in.ext> <out.ext>");
			return 2;
		}

		Factory.Activate(string.Empty);
		Factory factory = new Factory(false);
		// Formats are the extensions without the dot, so "in.txt" and "out.pdf" give "txt" and
		// "pdf". A path without an extension gives an empty format name.
		using (IConverter converter = factory.GetConverter(Path.GetExtension(args[0]).TrimStart('.'), Path.GetExtension(args[1]).TrimStart('.')))
		{
			// A using statement accepts null and skips Dispose for it, so this null check still
			// runs.
			if (converter == null)
			{
				Console.Error.WriteLine("no conversion between these formats");
				return 1;
			}

			using (IConvData input = ConvData.CreateFromFile(args[0]))
			using (IConvData output = converter.Convert(input))
			{
				if (output == null)
				{
					Console.Error.WriteLine("the conversion gave no output");
					return 1;
				}

				output.Save(args[1]);
			}
		}

		return 0;
	}
}
