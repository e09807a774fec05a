/*
 * Joins two text sources into one, reading each with the system default encoding and writing the
 * result to memory in the same encoding.
 */
namespace Zaltenor.SmartFormats.Mergers
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Класс, выполняющий склейку текстовых документов.
    /// </summary>
    internal class MergerTxt : MergerBase
    {
        #region Overrides
        /// <inheritdoc />
        public override IConvData Merge(IConvData doc1, IConvData doc2)
        {
            MemoryStream mem = new MemoryStream();
            StreamWriter writer = new StreamWriter(mem, Encoding.Default);

            IConvData[] objs = { doc1, doc2 };

            foreach (IConvData o in objs)
            {
                StreamReader reader = null;

                if ((o.Status & ConvDataState.Stream) != 0)
                {
                    // A stream is read from its start, wherever an earlier step left it.
                    o.Stream.Position = 0;
                    reader = new StreamReader(o.Stream, Encoding.Default);
                }
                else
                {
                    reader = new StreamReader(o.FileName, Encoding.Default);
                }

                using (reader)
                {
                    string str = null;

                    // Blank lines are dropped, so the output keeps only non-empty lines; for
                    // example, "a", "", "b" becomes "a", "b".
                    while ((str = reader.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(str))
                        {
                            writer.WriteLine(str);
                        }
                    }

                    reader.Close();
                }

                // One empty line closes each source, so it separates the two parts and also ends
                // the output.
                writer.WriteLine();
            }

            // Flushing pushes the buffered text into the memory stream; the writer is left
            // undisposed, so the stream remains open.
            writer.Flush();
            return ConvData.CreateFromStream(mem);
        }
        #endregion
    }
}
