/*
 * Writes a markup document whose root carries four namespace-style attributes, two of them taken
 * from the build options. Under two nested wrappers it writes one element per section that has a
 * link, each produced by a LinkWriter. The writer is ended and closed at the end of WriteTo, so
 * nothing can be written to it afterwards.
 */
namespace Aspose.Cells.GridDesktop;

using System.Diagnostics;

internal sealed class ElementWriter3 : WriterBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DocumentModel2 document;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private BuildContext context;

	internal ElementWriter3(DocumentModel2 document, BuildContext context)
	{
		this.document = document;
		this.context = context;
	}

	internal override void WriteTo(MarkupWriter writer)
	{
		// Nothing is written if this throws: a null Owner fails here before the document is
		// started.
		_ = document.Owner.Workbook;
		writer.WriteStartDocument(true);
		writer.WriteStartElement(StringPool.Lookup(-188022133));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188022267), null, StringPool.Lookup(-188021403));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188021414), null, StringPool.Lookup(-188021460));
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187829861), null, context.Options.MainNamespace());
		writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187705481), null, context.Options.RelationshipNamespace());
		writer.WriteStartElement(StringPool.Lookup(-188021267));
		writer.WriteStartChild(StringPool.Lookup(-188021252));
		WriteSections(writer);
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndDocument();
		writer.Close();
	}

	private void WriteSections(MarkupWriter writer)
	{
		// A null or empty section array produces only the empty wrappers, and sections without a
		// Link are skipped.
		if (document.Sections != null && document.Sections.Length != 0)
		{
			Section2[] array = document.Sections;
			foreach (Section2 item in array)
			{
				if (item.Link != null)
				{
					WriteSection(item, writer);
				}
			}
		}
	}

	private void WriteSection(Section2 section, MarkupWriter writer)
	{
		LinkWriter linkWriter = new LinkWriter(section);
		// The prefix is the same pooled string used as the local name of the root's second
		// attribute.
		linkWriter.NamespacePrefix = StringPool.Lookup(-188021414);
		linkWriter.WriteElement(writer);
	}
}
