/*
 * Runs the SmartFormats converters, mergers and conversion properties through a single Factory and
 * checks what comes out. Each test builds its input in memory through the helpers at the top.
 * Results are read back in one of several ways: as raw bytes, as decoded text, as a System.Drawing
 * image, as a PDF opened with PdfSharpCore, or as the text an external pdftotext process pulls
 * from the PDF. Every test makes its own input, so the tests share no state beyond the factory
 * instance.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Xunit;
using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;
using Zaltenor.Toys;

/// <summary>
/// The SmartFormats jobs through Factory (JOBS.md 16-18), then the rules they rest on.
/// </summary>
public class FactoryTests
{
	private const string Html = "<html><head><title>T</title></head><body><h1>Heading</h1><p>Some <b>bold</b> words</p></body></html>";

	private readonly Factory factory = new Factory(false);

	/// <summary>
	/// Properties come as name/value pairs, so the array must have an even count. For example,
	/// "Height", "5" sets the Height property to "5" before the conversion runs.
	/// </summary>
	private IConvData Convert(string from, string to, IConvData data, params string[] properties)
	{
		IConverter converter = factory.GetConverter(from, to);
		for (int i = 0; i < properties.Length; i += 2)
		{
			converter.Properties[properties[i]].Value = properties[i + 1];
		}
		return converter.Convert(data);
	}

	private static IConvData Text(string text) => ConvData.CreateFromString(text);

	private static byte[] Bytes(IConvData data)
	{
		MemoryStream mem = new MemoryStream();
		// The stream is rewound before the copy and again after it. An earlier read therefore
		// cannot cut the copy short, and later readers of the same data see the whole stream.
		data.Stream.Position = 0;
		data.Stream.CopyTo(mem);
		data.Stream.Position = 0;
		return mem.ToArray();
	}

	/// <summary>
	/// Passing true lets the reader detect the encoding from a byte order mark.
	/// </summary>
	private static string String(IConvData data) => new StreamReader(new MemoryStream(Bytes(data)), true).ReadToEnd();

	private static Image Picture(IConvData data) => Image.FromStream(new MemoryStream(Bytes(data)));

	private static PdfDocument Pdf(IConvData data) => PdfReader.Open(new MemoryStream(Bytes(data)), PdfDocumentOpenMode.Import);

	/// <summary>The text of a PDF as poppler's pdftotext reads it.</summary>
	private static string PdfText(IConvData data)
	{
		string file = Path.GetTempFileName();
		// The PDF is written to a temp file because the external tool reads a file path, and the
		// "-" argument sends the extracted text to standard output.
		data.Save(file);
		Process p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + file + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
		// Standard output is read to its end before WaitForExit. A full output pipe would
		// otherwise block the child while this thread waits on it.
		string text = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		File.Delete(file);
		return text;
	}

	private static IConvData Png(int width, int height)
	{
		Bitmap bitmap = new Bitmap(width, height);
		// Each pixel gets a different colour so that encoders have real content to work on. For
		// example, x=10, y=3 gives red 60, green 33, blue 30.
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
				bitmap.SetPixel(x, y, Color.FromArgb(255, x * 6 % 256, y * 11 % 256, (x * y) % 256));
		MemoryStream mem = new MemoryStream();
		bitmap.Save(mem, ImageFormat.Png);
		return ConvData.CreateFromStream(mem);
	}

	/// <summary>A 40x20 EMF written record by record: a red brush filling the whole picture.</summary>
	private static IConvData Emf()
	{
		MemoryStream mem = new MemoryStream();
		BinaryWriter w = new BinaryWriter(mem);
		Action<int[]> put = values => { foreach (int v in values) w.Write(v); };
		// The header's total byte count is the sum of the five record sizes, 88 + 24 + 12 + 60 +
		// 20 = 204. Its record count of 5 matches the five records written here.
		put(new[] { 1, 88, 0, 0, 39, 19, 0, 0, 1058, 529, 0x464D4520, 0x10000, 88 + 24 + 12 + 60 + 20, 5, 2, 0, 0, 0, 1024, 768, 320, 240 });
		put(new[] { 39, 24, 1, 0, 0x0000FF, 0 });                     // EMR_CREATEBRUSHINDIRECT, solid red
		put(new[] { 37, 12, 1 });                                     // EMR_SELECTOBJECT
		put(new[] { 3, 60, 0, 0, 40, 20, 4, 0, 0, 40, 0, 40, 20, 0, 20 }); // EMR_POLYGON
		put(new[] { 14, 20, 0, 16, 20 });                             // EMR_EOF
		return ConvData.CreateFromStream(mem);
	}

	// Job 16: conversions

	[Fact]
	public void TxtToPdf_LaysOutTheText()
	{
		string text = PdfText(Convert("txt", "pdf", Text("first line\nsecond line")));
		// The line break in the input must survive into the laid-out page text.
		Assert.Contains("first line\nsecond line", text);
	}

	[Fact]
	public void ImageToPdf_PlacesThePicture()
	{
		PdfDocument pdf = Pdf(Convert("png", "pdf", Png(40, 20)));
		// Exactly one image XObject on the first page shows that the picture was placed once.
		Assert.Single(pdf.Pages[0].Resources.Elements.GetDictionary("/XObject").Elements);
	}

	[Fact]
	public void ImageToPdf_GivesEachFrameOfAnAnimatedGifAPage()
	{
		// an 8x8 GIF of three frames: red, blue, green
		byte[] gif = System.Convert.FromBase64String("R0lGODlhCAAIAJEAAP8AAAAA/wD/AP///yH/C05FVFNDQVBFMi4wAwEAAAAh+QQACgAAACwAAAAACAAIAAACMQRBEARBEARBEARBEARBEARBEARBEARBEARBEARBEARBEARBEARBEARBEARBEARBEAUAIfkEAAoAAAAsAAAAAAgACAAAAjEMwzAMwzAMwzAMwzAMwzAMwzAMwzAMwzAMwzAMwzAMwzAMwzAMwzAMwzAMwzAMwzAFACH5BAAKAAAALAAAAAAIAAgAAAIxFEVRFEVRFEVRFEVRFEVRFEVRFEVRFEVRFEVRFEVRFEVRFEVRFEVRFEVRFEVRFEVRBQA7");
		// The GIF goes in as bytes, and the page count is taken from its frame count.
		Assert.Equal(3, Pdf(Convert("gif", "pdf", ConvData.CreateFromStream(new MemoryStream(gif)))).PageCount);
	}

	[Fact]
	public void HtmlToPdf_TakesTheEvoPdfPath()
	{
		IConvData pdf = Convert("html", "pdf", Text(Html));
		// The result type tells which HTML path produced the PDF.
		Assert.IsType<PDFConvData>(pdf);
		Assert.Matches("Heading\\s+Some bold words", PdfText(pdf));
	}

	[Fact]
	public void HtmlToPdf_FallsBackToTheLegacyPath_WhenEvoPdfFails()
	{
		// A Path that does not exist makes the EvoPdf path throw while saving its input.
		IConvData pdf = Convert("html", "pdf", Text(Html), "Path", "/nonexistent/folder");
		// The fallback path is recognised by two things: its result is not a PDFConvData, and its
		// page is 612 points wide, which differs from the 595 of the text path's default size.
		Assert.IsNotType<PDFConvData>(pdf);
		Assert.Equal(612, Pdf(pdf).Pages[0].Width.Point);
		Assert.Contains("Some bold words", PdfText(pdf));
	}

	[Fact]
	public void HtmlToPdf_PassesOnTheLegacyPathsReadError()
	{
		string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
		// A file name made from a fresh GUID cannot exist. Converting it must raise the read error
		// rather than answer null or an empty PDF.
		Assert.Throws<FileNotFoundException>(() => Convert("html", "pdf", ConvData.CreateFromFile(missing)));
	}

	[Fact]
	public void HtmlToTxt_GivesTheTextOfTheMarkup()
	{
		string text = String(Convert("html", "txt", Text(Html)));
		Assert.Matches("Heading\\s+Some bold words", text);
		Assert.DoesNotContain("<b>", text);
	}

	[Theory]
	[InlineData("bmp", "Bmp")]
	[InlineData("jpeg", "Jpeg")]
	[InlineData("gif", "Gif")]
	[InlineData("tiff", "Tiff")]
	public void RasterToRaster_WritesTheTargetFormat(string to, string format)
	{
		Image image = Picture(Convert("png", to, Png(40, 20)));
		// Reflection turns the format name into the static ImageFormat property, for example
		// "Jpeg" into ImageFormat.Jpeg. That value is then compared with the format decoded from
		// the output.
		Assert.Equal(typeof(ImageFormat).GetProperty(format).GetValue(null), image.RawFormat);
		Assert.Equal(new Size(40, 20), image.Size);
	}

	[Fact]
	public void IcoToPng_ReadsTheIcon()
	{
		MemoryStream ico = new MemoryStream();
		// A blank 16x16 bitmap is turned into an icon and saved in icon format to give the input.
		Icon.FromHandle(new Bitmap(16, 16).GetHicon()).Save(ico);
		Image image = Picture(Convert("ico", "png", ConvData.CreateFromStream(ico)));
		Assert.Equal(ImageFormat.Png, image.RawFormat);
		Assert.Equal(new Size(16, 16), image.Size);
	}

	[Fact]
	public void EmfToPng_DrawsTheMetafile()
	{
		Bitmap image = (Bitmap)Picture(Convert("emf", "png", Emf()));
		Assert.Equal(ImageFormat.Png, image.RawFormat);
		// The pixel at the centre must carry the brush colour, which shows that the metafile was
		// actually played onto the bitmap.
		Assert.Equal(Color.FromArgb(255, 255, 0, 0), image.GetPixel(image.Width / 2, image.Height / 2));
	}

	[Fact]
	public void GzipAndGunzip_GiveBackTheInput()
	{
		IConvData packed = Convert("txt", "gz", Text("some text to pack"));
		// The first two bytes must be the gzip magic number, 0x1f 0x8b.
		Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { Bytes(packed)[0], Bytes(packed)[1] });
		Assert.Equal("some text to pack", String(Convert("gz", "txt", packed)));
	}

	[Fact]
	public void MhtToPdf_AnswersNull()
	{
		Assert.Null(Convert("mht", "pdf", Text("MIME-Version: 1.0")));
	}

	[Fact]
	public void IcoToPdf_RunsAsAChain()
	{
		MemoryStream ico = new MemoryStream();
		Icon.FromHandle(new Bitmap(16, 16).GetHicon()).Save(ico);
		IConverter chain = factory.GetConverter("ico", "pdf");
		// No direct ico-to-pdf converter is expected here, so the factory must compose one from
		// steps.
		Assert.IsType<ConverterChain>(chain);
		PdfDocument pdf = Pdf(chain.Convert(ConvData.CreateFromStream(ico)));
		Assert.Single(pdf.Pages[0].Resources.Elements.GetDictionary("/XObject").Elements);
	}

	[Fact]
	public void Chain_EndsWithNull_WhenAStepAnswersNull()
	{
		ConverterChain chain = new ConverterChain();
		chain.AddConverter(new Mht2Pdf());
		chain.AddConverter(new Gzip());
		// The first step answers null for this input, and the chain's result is null even though a
		// Gzip step follows.
		Assert.Null(chain.Convert(Text("x")));
	}

	// Job 17: mergers

	[Fact]
	public void TxtMerger_JoinsTheTexts_DroppingEmptyLines()
	{
		string text = String(factory.GetMerger("txt").Merge(Text("a\n\nb"), Text("c")));
		// Splitting on an optional carriage return keeps the check line-ending neutral. The
		// expected "a|b||c||" means the blank line inside the first input is gone, while the
		// merged text keeps an empty line after b and a trailing blank line after c.
		Assert.Equal("a|b||c||", string.Join("|", Regex.Split(text, "\r?\n")));
		// a stream an earlier step read to its end is read from its start
		IConvData read = Text("d");
		// The position is parked at the end, so the merger must rewind the stream itself to see
		// "d".
		read.Stream.Position = read.Stream.Length;
		Assert.StartsWith("d", String(factory.GetMerger("txt").Merge(read, Text("e"))));
	}

	[Fact]
	public void PdfMerger_AppendsThePagesOfTheSecond()
	{
		IConvData merged = factory.GetMerger("pdf").Merge(Convert("txt", "pdf", Text("from text")), Convert("html", "pdf", Text(Html)));
		Assert.Equal(2, Pdf(merged).PageCount);
		// The pattern [\s\S]* crosses line breaks, so the check only asserts that the text page
		// comes before the HTML page.
		Assert.Matches("from text[\\s\\S]*Heading", PdfText(merged));
	}

	[Fact]
	public void HighlightToFormatMail_EncodesTheTextKeepingLines()
	{
		string html = factory.ConvertString("a < b\nnext", "highlight", "formatmail");
		Assert.StartsWith("<pre", html);
		// The less-than sign is encoded, and the newline stays literal inside the pre block.
		Assert.Contains("a &lt; b\nnext</pre>", html);
	}

	[Fact]
	public void FormatMailMerger_PutsTheBodyPageIntoTheHeaderPage()
	{
		string body = Path.GetTempFileName();
		File.WriteAllText(body, "<html><head><style>p{color:red}</style></head><body class='x'><p>Body text</p></body></html>");
		IConvData header = Text("<html><head><title>H</title></head><body><table><tr><td>Subject</td></tr></table></body></html>");
		string page = String(factory.GetMerger("formatmail").Merge(header, ConvData.CreateFromFile(body)));
		// The body page's style moves into the header's head, and the body element's own
		// attributes are dropped. The body content follows the header's table.
		Assert.Equal("<html><head><title>H</title><style>p{color:red}</style></head><body><table><tr><td>Subject</td></tr></table><p>Body text</p></body></html>", page);
	}

	// Job 18: PDF properties

	[Fact]
	public void HtmlToPdf_AppliesThePdfProperties()
	{
		PdfDocument pdf = Pdf(Convert("html", "pdf", Text(Html), "PageSize", "A3", "Orientation", "Landscape",
			"Author", "Ann", "Subject", "Sub", "Title", "Tit", "Keywords", "k1 k2"));
		// A3 in landscape rounds to 1191 by 842 points, so width and height are swapped from
		// portrait.
		Assert.Equal(new[] { 1191.0, 842.0 }, new[] { Math.Round(pdf.Pages[0].Width.Point), Math.Round(pdf.Pages[0].Height.Point) });
		Assert.Equal("Ann|Sub|Tit|k1 k2", string.Join("|", pdf.Info.Author, pdf.Info.Subject, pdf.Info.Title, pdf.Info.Keywords));
	}

	[Theory]
	[InlineData("", "", 595, 842)]
	[InlineData("Letter", "", 612, 792)]
	[InlineData("A5", "landscape", 595, 420)]
	[InlineData("NoSuchSize", "portrait", 595, 842)]
	public void TxtToPdf_PageSizeAndOrientation(string size, string orientation, int width, int height)
	{
		PdfDocument pdf = Pdf(Convert("txt", "pdf", Text("x"), "PageSize", size, "Orientation", orientation));
		// An empty size and an unknown size both give A4, 595 by 842 points. A5 in landscape gives
		// 595 by 420.
		Assert.Equal(new[] { (double)width, height }, new[] { Math.Round(pdf.Pages[0].Width.Point), Math.Round(pdf.Pages[0].Height.Point) });
	}

	[Theory]
	[InlineData("PDF/A", "", true)]
	[InlineData("PDF/A", "false", false)]
	[InlineData("", "true", true)]
	[InlineData("", "", false)]
	public void TxtToPdf_PdfA_TheBooleanPropertyDecidesLast(string subset, string iso, bool pdfA)
	{
		PdfDocument pdf = Pdf(Convert("txt", "pdf", Text("x"), "StandardSubset", subset, "ISO 19005-1 (PDF/A)", iso));
		// A /Metadata entry in the catalog is taken as the sign of PDF/A output. The rows show
		// that a non-empty boolean property overrides the subset in either direction.
		Assert.Equal(pdfA, pdf.Internals.Catalog.Elements.ContainsKey("/Metadata"));
	}

	// Raster properties

	[Theory]
	[InlineData("50", 20, 10)]
	[InlineData("250", 100, 50)]
	[InlineData("0", 40, 20)]
	[InlineData("x", 40, 20)]
	public void Raster_Scale(string scale, int width, int height)
	{
		// With a valid Scale, the size is a percentage of 40x20, for example 50 giving 20x10. The
		// Height of 5 is not applied in any row. A Scale of 0 or a non-number leaves 40x20.
		Assert.Equal(new Size(width, height), Picture(Convert("png", "bmp", Png(40, 20), "Scale", scale, "Height", "5")).Size);
	}

	[Theory]
	[InlineData("10", "", 20, 10)]
	[InlineData("10", "10", 10, 5)]
	public void Raster_LockAspectRatio_FitsBothLimits(string height, string width, int w, int h)
	{
		// With the lock set, the picture shrinks until both limits fit. A height of 10 alone gives
		// 20x10. A height and width of 10 each give 10x5, because the width then bounds it.
		Assert.Equal(new Size(w, h), Picture(Convert("png", "bmp", Png(40, 20), "LockAspectRatio", "true", "Height", height, "Width", width)).Size);
	}

	[Theory]
	[InlineData("30", "", 40, 30)]
	[InlineData("", "10", 10, 20)]
	[InlineData("-3", "0", 40, 20)]
	public void Raster_HeightAndWidth_StretchWithoutLock(string height, string width, int w, int h)
	{
		// Without the lock, each given dimension is set on its own. A height of -3 and a width of
		// 0 are both ignored, leaving 40x20.
		Assert.Equal(new Size(w, h), Picture(Convert("png", "bmp", Png(40, 20), "Height", height, "Width", width)).Size);
	}

	[Fact]
	public void Raster_Quality_SetsTheJpegQuality()
	{
		int low = Bytes(Convert("png", "jpeg", Png(80, 80), "Quality", "5")).Length;
		int high = Bytes(Convert("png", "jpeg", Png(80, 80), "Quality", "95")).Length;
		// Quality 5 must at least halve the size of quality 95. The message shows both byte
		// counts.
		Assert.True(low * 2 < high, low + " vs " + high);
	}

	[Fact]
	public void HoldFile_KeepsTheFileUntilDisposed()
	{
		string file = Path.GetTempFileName();
		IConvData held = ConvData.HoldFile(file);
		Assert.True(File.Exists(file));
		held.Dispose();
		// Disposing the held data deletes the file it holds.
		Assert.False(File.Exists(file));
	}
}
