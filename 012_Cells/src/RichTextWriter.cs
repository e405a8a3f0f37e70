/*
 * Writes styled text as markup inside an outer element, splitting it into runs with their own font
 * indexes. Text that falls outside any run uses the text's default font index. WriteRun splits on
 * newlines and writes each non-empty line as an inner element with a font attribute. At each
 * newline it closes the current outer element and opens a new one with the same style. A text with
 * N newlines therefore ends up in N+1 outer elements, and WriteParagraph's final WriteEndElement
 * closes the last one.
 */
using System;
using System.Collections;

internal sealed class RichTextWriter
{
	internal static void WriteParagraph(MarkupWriter writer, StyledText text, string style)
	{
		// Null or empty text writes nothing at all, not even the outer element.
		if (text == null || text.GetText() == null || text.GetText() == string.Empty)
			return;
		LayoutCell run;
		string value = text.GetText();
		writer.WriteStartElement(StringPool.Lookup(-187928601));
		if (!string.IsNullOrEmpty(style))
			writer.WriteAttribute(StringPool.Lookup(-187815716), StringPool.Lookup(-187950673), null, style);
		int last;
		string part;
		// For each run, GetRow() is used as the start index and GetColumn() as the length.
		ArrayList runs = text.GetRuns(false, false);
		if (runs.Count == 0)
		{
			WriteRun(writer, value, text.GetFontIndex(), style);
		}
		else
		{
			// last holds the index of the last character written; -1 means none yet.
			last = -1;
			part = null;
			for (int i = 0; i < runs.Count; i++)
			{
				run = (LayoutCell)runs[i];
				if (run.GetRow() >= value.Length)
					break;
				// A gap before the run is written with the default font. Example: last 4 and a run
				// starting at 8 give Substring(5, 3).
				if (run.GetRow() - last != 1)
				{
					part = value.Substring(last + 1, run.GetRow() - last - 1);
					WriteRun(writer, part, text.GetFontIndex(), style);
				}
				// A run that reaches past the end of the text is cut off at the end.
				if (run.GetRow() + run.GetColumn() >= value.Length)
					part = value.Substring(run.GetRow());
				else
					part = value.Substring(run.GetRow(), run.GetColumn());
				WriteRun(writer, part, run.GetPresenter() == null ? text.GetFontIndex() : run.GetPresenter().GetFontIndex(), style);
				last = run.GetRow() + run.GetColumn() - 1;
				if (last >= value.Length)
					break;
			}
			// Any text after the last run is written with the default font.
			if (last + 1 < value.Length)
				WriteRun(writer, value.Substring(last + 1), text.GetFontIndex(), style);
		}
		writer.WriteEndElement();
	}

	[Toggle(true)]
	private static void WriteRun(MarkupWriter writer, string text, int fontIndex, string style)
	{
		string[] lines = text.Split(new char[] { '\n' });
		for (int i = 0; i < lines.Length; i++)
		{
			if (!string.IsNullOrEmpty(lines[i]))
			{
				writer.WriteStartElement(StringPool.Lookup(-187937766));
				writer.WriteAttribute(StringPool.Lookup(-187815716), StringPool.Lookup(-187950673), null, StringPool.Lookup(-187808454) + FormatConverter.FormatInt(fontIndex));
				writer.WriteString(lines[i]);
				writer.WriteEndElement();
			}
			if (i != lines.Length - 1)
			{
				writer.WriteEndElement();
				writer.WriteStartElement(StringPool.Lookup(-187928601));
				writer.WriteAttribute(StringPool.Lookup(-187815716), StringPool.Lookup(-187950673), null, style);
			}
		}
	}
}
