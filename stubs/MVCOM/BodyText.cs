// Stand-in for the COM message library MVCOM: the text of an HTML body (through HtmlAgilityPack)
// and of an RTF body (control words dropped), used for the plain body and by the viewer control.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace MVCOM
{
	internal static class BodyText
	{
		private static readonly HashSet<string> _skipped = new HashSet<string> { "script", "style", "head", "title" };
		private static readonly HashSet<string> _blocks = new HashSet<string> { "p", "div", "tr", "li", "table", "h1", "h2", "h3", "h4", "h5", "h6", "blockquote", "pre", "hr" };
		private static readonly HashSet<string> _rtfSkipped = new HashSet<string> { "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "header", "footer", "themedata", "datastore", "latentstyles", "listtable", "listoverridetable" };

		internal static string FromHtml(string html)
		{
			if (string.IsNullOrEmpty(html)) { return string.Empty; }
			HtmlDocument doc = new HtmlDocument();
			doc.LoadHtml(html);
			StringBuilder sb = new StringBuilder();
			Walk(doc.DocumentNode, sb);
			return Tidy(sb.ToString());
		}

		private static void Walk(HtmlNode node, StringBuilder sb)
		{
			foreach (HtmlNode c in node.ChildNodes)
			{
				if (c.NodeType == HtmlNodeType.Text)
				{
					sb.Append(HtmlEntity.DeEntitize(Regex.Replace(((HtmlTextNode)c).Text, @"\s+", " ")));
				}
				else if (c.NodeType == HtmlNodeType.Element && !_skipped.Contains(c.Name))
				{
					if (c.Name == "br") { sb.Append('\n'); continue; }
					Walk(c, sb);
					if (_blocks.Contains(c.Name)) { sb.Append('\n'); }
					else if (c.Name == "td" || c.Name == "th") { sb.Append('\t'); }
				}
			}
		}

		internal static string FromRtf(string rtf)
		{
			if (string.IsNullOrEmpty(rtf)) { return string.Empty; }
			StringBuilder sb = new StringBuilder();
			Stack<bool> groups = new Stack<bool>();
			bool skipping = false;
			int fallback = 0; // characters after \uN that stand in for it
			Encoding ansi = Encoding.GetEncoding(1252);
			for (int i = 0; i < rtf.Length; i++)
			{
				char c = rtf[i];
				if (c == '{') { groups.Push(skipping); continue; }
				if (c == '}') { skipping = groups.Count > 0 && groups.Pop(); continue; }
				if (c == '\r' || c == '\n') { continue; }
				if (c != '\\')
				{
					if (fallback > 0) { fallback--; }
					else if (!skipping) { sb.Append(c); }
					continue;
				}
				if (i + 1 >= rtf.Length) { break; }
				char n = rtf[++i];
				if (n == '\'' && i + 2 < rtf.Length)
				{
					string hex = rtf.Substring(i + 1, 2);
					i += 2;
					if (fallback > 0) { fallback--; }
					else if (!skipping) { sb.Append(ansi.GetString(new byte[] { System.Convert.ToByte(hex, 16) })); }
					continue;
				}
				if (n == '*') { skipping = true; continue; }
				if (!char.IsLetter(n))
				{
					if (!skipping && (n == '\\' || n == '{' || n == '}')) { sb.Append(n); }
					else if (!skipping && n == '~') { sb.Append(' '); }
					else if (!skipping && (n == '\r' || n == '\n')) { sb.Append('\n'); }
					continue;
				}
				int j = i;
				while (j < rtf.Length && char.IsLetter(rtf[j])) { j++; }
				string word = rtf.Substring(i, j - i);
				int k = j;
				if (k < rtf.Length && (rtf[k] == '-' || char.IsDigit(rtf[k]))) { k++; while (k < rtf.Length && char.IsDigit(rtf[k])) { k++; } }
				string arg = rtf.Substring(j, k - j);
				if (k < rtf.Length && rtf[k] == ' ') { k++; }
				i = k - 1;
				if (_rtfSkipped.Contains(word)) { skipping = true; }
				else if (skipping) { }
				else if (word == "par" || word == "line" || word == "row") { sb.Append('\n'); }
				else if (word == "tab" || word == "cell") { sb.Append('\t'); }
				else if (word == "u" && arg.Length > 0)
				{
					int v = int.Parse(arg);
					sb.Append((char)(v < 0 ? v + 65536 : v));
					fallback = 1;
				}
			}
			return Tidy(sb.ToString());
		}

		// Trims line ends and keeps at most one empty line in a row.
		private static string Tidy(string text)
		{
			text = Regex.Replace(text, @"[ \t]+\n", "\n");
			text = Regex.Replace(text, @"\n{3,}", "\n\n");
			return text.Trim().Replace("\n", "\r\n");
		}
	}
}
