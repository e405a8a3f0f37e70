/*
 * Reads an XML stream and writes its text into a Document through a DocumentBuilder as indented
 * paragraphs, not markup. ska1RIa drives the loop: elements and end elements place paragraph
 * breaks, text is normalized and written, and each handled node calls SetIndent to match the
 * reader's depth.
 */
using ZenbeMex;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;

internal sealed class U9a : ska
{
	private readonly XmlTextReader reader;

	private readonly DocumentBuilder builder;

	internal U9a(Stream stream, Document doc)
	{
		this.reader = Leb.d(stream);
		this.builder = new DocumentBuilder(doc);
		doc.Styles[StyleIdentifier.Normal].Ja().Df1RIo(190);
		doc.Styles[StyleIdentifier.Normal].Ja().Df1RIo(350);
	}

	[SpecialName]
	public bool ska1RIb()
	{
		return false;
	}

	public Stream ska1RIc()
	{
		return null;
	}

	/// <summary>Reads the xml and creates nodes.</summary>
	public void ska1RIa()
	{
		XmlNodeType previousNodeType = this.reader.NodeType;
		// The first element writes into the builder's existing paragraph and gets the warning
		// check; every later element starts a new paragraph.
		bool parseText = true;
		while (this.reader.Read())
		{
			XmlNodeType nodeType = this.reader.NodeType;
			switch (nodeType)
			{
			case XmlNodeType.Element:
				if (parseText)
				{
					parseText = false;
					this.WarnIfUnsupportedMessage();
				}
				else
				{
					this.builder.InsertParagraph();
				}
				this.SetIndent();
				break;
			case XmlNodeType.EndElement:
				// Only an end element right after another end element breaks the paragraph, so in
				// <a><b>x</b></a>y the y goes to a new paragraph but nothing breaks right after x.
				if (previousNodeType == XmlNodeType.EndElement)
				{
					this.builder.InsertParagraph();
				}
				this.SetIndent();
				break;
			case XmlNodeType.Text:
			case XmlNodeType.SignificantWhitespace:
				this.SetIndent();
				bool preserveWhitespaces = this.reader.XmlSpace == XmlSpace.Preserve;
				this.builder.Write(U9a.NormalizeText(this.reader.Value, preserveWhitespaces));
				break;
			}
			// SignificantWhitespace and unhandled node types leave previousNodeType unchanged, so
			// whitespace between two end tags does not block the break.
			if (this.reader.NodeType == XmlNodeType.Element || this.reader.NodeType == XmlNodeType.EndElement || this.reader.NodeType == XmlNodeType.Text)
			{
				previousNodeType = this.reader.NodeType;
			}
		}
	}

	/// <summary>
	///             Calculates indentation value according to XML node depth and sets before text in paragraph
	///             </summary>
	private void SetIndent()
	{
		int depth = this.reader.Depth;
		if (depth > 0)
		{
			// Indent is 360 per depth level, capped at depth 12; depth 3 gives 1080, depth 12
			// gives 4320.
			int indentValue = (depth <= 12) ? (depth * 360) : 4320;
			this.builder.CurrentParagraph.K().H(indentValue);
			return;
		}
		if (this.builder.CurrentParagraph.K().m() > 0)
		{
			this.builder.CurrentParagraph.K().Df1RIo(1160);
		}
	}

	private void WarnIfUnsupportedMessage()
	{
		if (this.builder.Document.WarningCallback == null)
		{
			return;
		}
		if (this.reader.Name == iEb.i(-612513874) && this.reader.NamespaceURI == iEb.i(-612513904))
		{
			WarningInfo warningInfo = new WarningInfo(WarningType.MajorFormattingLoss, WarningSource.Xml, iEb.i(-612513821));
			this.builder.Document.WarningCallback.Warning(warningInfo);
		}
	}

	/// <summary>Replaces newline characters by one space</summary>
	private static string NormalizeText(string text, bool preserveWhitespace)
	{
		// Each remaining CR and LF becomes a single space; without preserve, tabs also become
		// spaces and leading and trailing whitespace is trimmed.
		string value = text.Replace(iEb.i(-612898382), iEb.i(-612928693)).Replace('\r', ' ').Replace('\n', ' ');
		if (!preserveWhitespace)
		{
			value = value.Replace('\t', ' ').Trim();
		}
		return value;
	}
}
