namespace Zaltenor.SmartFormats
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.IO;

    using Winnovative.PdfCreator;

    using Zaltenor.SmartFormats.Agents;
    using Zaltenor.SmartFormats.Constants.Converters;
    using Zaltenor.SmartFormats.Converters;
    using Zaltenor.SmartFormats.Mergers;
    using Zaltenor.Toys;

    /// <summary>
    /// Entry point of the library: finds converters by their formats and mergers by their names.
    /// </summary>
    public class Factory
    {
        private static string _key;

        private List<IAgent> _agents = new List<IAgent>();

        /// <summary>
        /// Proxy for the HTML to PDF engine; used only when the host is set and the port is valid.
        /// </summary>
        public static string PdfProxyHost { get; set; }

        public static int PdfProxyPort { get; set; }

        public static string PdfProxyUser { get; set; }

        public static string PdfProxyPassword { get; set; }

        /// <summary>
        /// Keeps the key; nothing in the library checks it.
        /// </summary>
        public static void Activate(string key)
        {
            _key = key;
        }

        /// <summary>
        /// Registers the agents. The flag is taken as callers pass it; the library gives it no use.
        /// </summary>
        public Factory(bool flag)
        {
            foreach (ImageFormat to in RasterAgent.Formats)
            {
                foreach (ImageFormat from in RasterAgent.Formats)
                {
                    if (!from.Equals(to))
                    {
                        _agents.Add(new RasterAgent(from, to));
                    }
                }

                _agents.Add(new Ico2RasterAgent(to));
                _agents.Add(new Emf2RasterAgent(to));
                _agents.Add(new Image2PdfAgent(RasterAgent.Name(to)));
            }

            _agents.Add(new Txt2PdfAgent());
            _agents.Add(new Html2PdfAgent());
            _agents.Add(new Html2TxtAgent());
            _agents.Add(new Mht2PdfAgent());
            _agents.Add(new GzipAgent());
            _agents.Add(new GUnzipAgent());
            _agents.Add(new Emf2WmfAgent());
            _agents.Add(new Wmf2EmfAgent());
            _agents.Add(new Rtf2EmfAgent());
            _agents.Add(new Highlight2FormatMailAgent());
        }

        /// <summary>
        /// The converter of the lightest direct agent ("*" in an agent stands for any format), else
        /// a chain over the agents of least total Weight, else null.
        /// </summary>
        public IConverter GetConverter(string from, string to)
        {
            from = from.ToLower();
            to = to.ToLower();

            IAgent direct = null;
            foreach (IAgent a in _agents)
            {
                if ((a.From == from || a.From == Format.Any) && (a.To == to || a.To == Format.Any) &&
                    (direct == null || a.Weight < direct.Weight))
                {
                    direct = a;
                }
            }

            if (direct != null)
            {
                return direct.Create();
            }

            // Shortest path by Weight over the agents of named formats.
            Dictionary<string, int> dist = new Dictionary<string, int> { { from, 0 } };
            Dictionary<string, IAgent> step = new Dictionary<string, IAgent>();
            HashSet<string> done = new HashSet<string>();
            while (true)
            {
                string u = null;
                foreach (var d in dist)
                {
                    if (!done.Contains(d.Key) && (u == null || d.Value < dist[u]))
                    {
                        u = d.Key;
                    }
                }

                if (u == null || u == to)
                {
                    break;
                }

                done.Add(u);
                foreach (IAgent a in _agents)
                {
                    if (a.From == u && a.To != Format.Any && (!dist.ContainsKey(a.To) || dist[u] + a.Weight < dist[a.To]))
                    {
                        dist[a.To] = dist[u] + a.Weight;
                        step[a.To] = a;
                    }
                }
            }

            if (!step.ContainsKey(to))
            {
                return null;
            }

            List<IAgent> path = new List<IAgent>();
            for (string f = to; f != from; f = step[f].From)
            {
                path.Insert(0, step[f]);
            }

            ConverterChain chain = new ConverterChain();
            foreach (IAgent a in path)
            {
                chain.AddConverter(a.Create());
            }

            return chain;
        }

        /// <summary>
        /// txt, pdf, emf, and formatmail (a header page and a body page joined); else null.
        /// </summary>
        public IMerger GetMerger(string name)
        {
            switch (name.ToLower())
            {
                case "txt":
                    return new MergerTxt();
                case "pdf":
                    return new MergerPdf();
                case "emf":
                    return new MergerEmf();
                case Format.FormatMail:
                    return new MergerFormatMail();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts text and reads the result as text; null when nothing converts or no output.
        /// </summary>
        public string ConvertString(string text, string from, string to)
        {
            using (IConverter converter = GetConverter(from, to))
            using (IConvData data = ConvData.CreateFromString(text))
            using (IConvData result = converter == null ? null : converter.Convert(data))
            {
                if (result == null)
                {
                    return null;
                }

                using (StreamReader reader = new StreamReader(result.Stream, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// The default properties of the converters to format (a raster format name, as
        /// ImageFormat.ToString gives it); empty for other formats.
        /// </summary>
        public static PropertyStorage DefaultProperties(string format)
        {
            PropertyStorage properties = new PropertyStorage();
            foreach (ImageFormat f in RasterAgent.Formats)
            {
                if (String.Equals(f.ToString(), format, StringComparison.OrdinalIgnoreCase))
                {
                    RasterConverter.FillDefaultProperties(properties, f);
                }
            }

            return properties;
        }

        /// <summary>
        /// A new document with the margins of the library's pages and the PDF properties; it gets
        /// its first page here when PageSize or Orientation is set.
        /// </summary>
        public static Document CreateNewDocumentPDF(PropertyStorage properties)
        {
            Document document = new Document();
            document.Margins = new Margins(0, 14.400001f, 14.400001f, 14.400001f);
            PDFConverter.HandleProperties(properties, ref document);
            if (!String.IsNullOrEmpty(properties["PageSize"].Value) || !String.IsNullOrEmpty(properties["Orientation"].Value))
            {
                document.Pages.AddNewPage();
            }

            return document;
        }

        public static Document CreateNewDocumentPDF(Stream stream)
        {
            return new Document(stream);
        }

        public static Document CreateNewDocumentPDF(string path)
        {
            return new Document(path);
        }
    }
}
