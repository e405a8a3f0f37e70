/*
 * Builds a new document from selected pages of a source document. It opens the source with
 * settings taken from the layout and updates its page layout. It then extracts each page listed by
 * GetShardIds in order and merges it into a fresh holder. Finally it post-processes the merged
 * result and writes it to a stream, converting that stream once more when the merger is not
 * licensed.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Layout;

internal sealed class DocumentMerger3 : DocumentStreamHelper, IStreamTransform
{
	public Stream Transform(Stream source, ShardLayout layout)
	{
		WordsDocumentSource documentSource = new WordsDocumentSource(layout.ayxm(), layout.ayxn(), false);
		using (DocumentHolder3 openedDocument = new DocumentHolder3(source, documentSource, true))
		{
			using (DocumentHolder3 openedDocument2 = new DocumentHolder3(true))
			{
				LayoutCollector layoutCollector = new LayoutCollector(openedDocument.arfk);
				openedDocument.arfk.UpdatePageLayout();
				PageExtractor2 pageExtractor = new PageExtractor2(layoutCollector);
				foreach (int pageIndex in layout.GetShardIds())
				{
					Document document = pageExtractor.bpcw(pageIndex);
					openedDocument2.arfk = DocumentStreamHelper.MergeDocuments(openedDocument2.arfk, document);
				}
				layoutCollector.Document = null;
				openedDocument2.arfk = DocumentStreamHelper.ExtractFirstPages(openedDocument2.arfk);
				Stream stream = DocumentStreamHelper.aybi(layout.ayxm(), openedDocument2.arfk);
				if (!GalnoRas.Merger.License.IsLicensed)
				{
					stream = DocumentStreamHelper.ConvertStream(stream, layout.ayxm(), null);
				}
				return stream;
			}
		}
	}
}
