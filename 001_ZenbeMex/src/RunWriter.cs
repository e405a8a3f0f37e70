/*
 * Writes a run with a character chosen from the element's name and attribute, visits the element's
 * content, then closes with a U+202C run.
 */
using ZenbeMex;

internal static class RunWriter
{
	internal static void AppendRunsUntilMarker(DocumentWriter3 writer, TokenVisitor visitor)
	{
		ReaderBase2 reader = writer.akhr();
		string text = reader.GetLocalName();
		string content = reader.ReadAttribute(StringTable2.Lookup(-2076849716));
		char ch = TextUtility.bngu(text, content);
		Run child = new Run(writer.akhs(), ch.ToString(), new FontProperties());
		writer.dzar(child);
		reader.MoveToElement();
		while (reader.bcub(text))
		{
			visitor.duhm(writer);
		}
		child = new Run(writer.akhs(), '\u202c'.ToString(), new FontProperties());
		writer.dzar(child);
	}
}
