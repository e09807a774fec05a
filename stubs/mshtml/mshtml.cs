// Stand-in for the mshtml interop assembly (the Internet Explorer HTML document): the markup is
// parsed with HtmlAgilityPack and its text taken as a browser lays it out.
namespace mshtml
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    using HtmlAgilityPack;

    public interface IHTMLElement
    {
        string outerText { get; }
    }

    public interface IHTMLDocument2
    {
        IHTMLElement body { get; }
    }

    public class HTMLDocumentClass : IHTMLDocument2
    {
        private readonly StringBuilder markup = new StringBuilder();
        private HtmlDocument parsed;

        /// <summary>Adds markup to the document, as document.write does.</summary>
        public void write(params object[] psarray)
        {
            foreach (object part in psarray)
            {
                this.markup.Append(part);
            }
            this.parsed = null;
        }

        /// <summary>The root html element, head included.</summary>
        public IHTMLElement documentElement
        {
            get
            {
                HtmlNode root = this.Parsed.DocumentNode.SelectSingleNode("/html");
                return new HTMLElement(root ?? this.Parsed.DocumentNode);
            }
        }

        public IHTMLElement body
        {
            get
            {
                // Markup without a body tag is all body, as the browser takes it.
                HtmlNode node = this.Parsed.DocumentNode.SelectSingleNode("//body");
                return new HTMLElement(node ?? this.Parsed.DocumentNode);
            }
        }

        private HtmlDocument Parsed
        {
            get
            {
                if (this.parsed == null)
                {
                    this.parsed = new HtmlDocument();
                    this.parsed.LoadHtml(this.markup.ToString());
                }
                return this.parsed;
            }
        }
    }

    public class HTMLElement : IHTMLElement
    {
        private static readonly HashSet<string> Blocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "tr", "table", "ul", "ol", "pre", "blockquote",
            "hr", "dl", "dt", "dd", "form", "address", "section", "article", "header", "footer", "title", "body"
        };

        private readonly HtmlNode node;

        public HTMLElement(HtmlNode node)
        {
            this.node = node;
        }

        /// <summary>Text with block elements on their own lines and runs of white space made one.</summary>
        public string outerText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                Walk(this.node, sb, false);
                StringBuilder result = new StringBuilder();
                bool blank = true;
                foreach (string l in sb.ToString().Split('\n'))
                {
                    string line = l.Trim(' ');
                    if (line.Length > 0 || !blank)
                    {
                        result.Append(line).Append("\r\n");
                    }
                    blank = line.Length == 0;
                }
                return result.ToString().TrimEnd('\r', '\n');
            }
        }

        private static void Walk(HtmlNode node, StringBuilder sb, bool pre)
        {
            if (node.NodeType == HtmlNodeType.Comment)
            {
                return;
            }
            if (node.NodeType == HtmlNodeType.Text)
            {
                // A browser reads a numeric reference without its ';' too ("&#060").
                string text = HtmlEntity.DeEntitize(Regex.Replace(node.InnerText, @"&#(\d+)(?![\d;])", "&#$1;"));
                if (!pre)
                {
                    text = Regex.Replace(text, @"\s+", " ");
                    if (text == " " && (sb.Length == 0 || sb[sb.Length - 1] == '\n' || sb[sb.Length - 1] == ' '))
                    {
                        return;
                    }
                }
                sb.Append(text);
                return;
            }
            if (node.Name == "br")
            {
                sb.Append('\n');
                return;
            }
            bool block = Blocks.Contains(node.Name);
            if (block)
            {
                sb.Append('\n');
            }
            foreach (HtmlNode child in node.ChildNodes)
            {
                Walk(child, sb, pre || node.Name == "pre");
            }
            if (block)
            {
                sb.Append('\n');
            }
            else if (node.Name == "td" || node.Name == "th")
            {
                sb.Append(' ');
            }
        }
    }
}

namespace SHDocVw
{
    /// <summary>Stand-in for the SHDocVw interop assembly (the Internet Explorer browser control):
    /// Html2Txt only imports the namespace, so this type only holds it.</summary>
    public class WebBrowser
    {
    }
}
