/*
 * Renders a single node to an HTML string. It builds a save context over an in-memory stream, runs
 * a DocumentSaveVisitor over the node's document, and writes the node with jeg. It then decodes
 * the stream back into text. The parameterless constructor takes its options from
 * HtmlSaveOptions.fhus().
 */
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Saving;

internal sealed class NodeHtmlExporter : INodeNamer
{
	private readonly HtmlSaveOptions saveOptions;

	internal NodeHtmlExporter()
	{
		this.saveOptions = HtmlSaveOptions.fhus();
	}

	internal NodeHtmlExporter(HtmlSaveOptions opts)
	{
		this.saveOptions = opts;
	}

	public string ToHtml(Node nodeToExport)
	{
		// Glossary documents, and any node inside one, are rejected before any stream or context
		// is created.
		if (nodeToExport.NodeType == NodeType.GlossaryDocument)
		{
			throw new System.InvalidOperationException(StringTable2.Lookup(-2076258053));
		}
		if (nodeToExport.Document.NodeType == NodeType.GlossaryDocument)
		{
			throw new System.InvalidOperationException(StringTable2.Lookup(-2076256697));
		}
		using (Stream stream = new MemoryStream())
		{
			Document document = (Document)nodeToExport.Document;
			// The document's warning callback is kept here and put back after writing.
			IWarningCallback warningCallback = document.WarningCallback;
			SaveContext exportContext = new SaveContext(document, stream, null, saveOptions);
			document.fcym().dylc(SectionOptionsId.HtmlExport);
			DocumentSaveVisitor saveVisitor = new DocumentSaveVisitor();
			saveVisitor.bblq(exportContext);
			// When the visitor's map holds a replacement for an OfficeMath node, that replacement
			// is written instead of the original.
			OfficeMath officeMath = nodeToExport as OfficeMath;
			if (officeMath != null && saveVisitor.bblv().ContainsKey(officeMath))
			{
				nodeToExport = saveVisitor.bblv()[officeMath];
			}
			jeg writer = new jeg(document, stream, null, saveOptions, exportContext, null, null);
			writer.cfdo(nodeToExport);
			saveVisitor.bblr();
			document.WarningCallback = warningCallback;
			// Rewinds before reading; without this, ReadToEnd would start at the end of the stream
			// and return an empty string.
			stream.Position = 0L;
			// Decoding uses the options' encoding, or UTF-8 when the options are null.
			Encoding encoding = ((saveOptions != null) ? saveOptions.Encoding : Encoding.UTF8);
			using (StreamReader streamReader = new StreamReader(stream, encoding))
			{
				return streamReader.ReadToEnd();
			}
		}
	}
}
