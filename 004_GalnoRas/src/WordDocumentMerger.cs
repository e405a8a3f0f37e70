/*
 * Appends a list of Word document sources into one new document and returns it as a stream in the
 * requested format. Each source is appended whole when vkk(pageCount) is true. Otherwise it is
 * appended page by page, using the page list from vkl(pageCount) and a layout-based page
 * extractor. A PageBinding on a source can make its first appended section start continuously. The
 * last binding whose layout is not 100 sets the value passed to the final stream conversion.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;

internal sealed class WordDocumentMerger : DocumentStreamHelper, IStreamProvider3
{
	public Stream MergeWorkbooks(List<SourceItem> sources, DocumentFormat format)
	{
		PageCountLimit val = default(PageCountLimit);
		using (DocumentHolder3 holder = new DocumentHolder3(true))
		{
			val = (PageCountLimit)100;
			((CompositeNode)holder.arfk).RemoveAllChildren();
			// Null sources are skipped.
			for (int i = 0; i < sources.Count; i++)
			{
				SourceItem source = sources[i];
				if (source == null)
				{
					continue;
				}
				WordsDocumentSource newOptions = new WordsDocumentSource(source.vkm(), source.vkn(), false);
				DocumentHolder3 sourceHolder = new DocumentHolder3(source.vkk(), newOptions, false);
				bool flag = false;
				if (source.vkl() is PageBinding binding)
				{
					if (binding != null && binding.GetPage() == (SectionStartType)1)
					{
						flag = true;
					}
					if (binding != null && binding.GetLayout() != (PageCountLimit)100)
					{
						val = binding.GetLayout();
					}
				}
				int pageCount = sourceHolder.arfk.PageCount;
				if (source.vkk(pageCount))
				{
					if (flag && sourceHolder.arfk.FirstSection != null)
					{
						sourceHolder.arfk.FirstSection.PageSetup.SectionStart = SectionStart.Continuous;
					}
					holder.arfk.AppendDocument(sourceHolder.arfk, ImportFormatMode.KeepSourceFormatting);
					((System.IDisposable)sourceHolder).Dispose();
					continue;
				}
				List<int> list = source.vkl(pageCount);
				// The layout collector is created before UpdatePageLayout so that it records the
				// layout the page extractor then uses.
				LayoutCollector layoutCollector = new LayoutCollector(sourceHolder.arfk);
				sourceHolder.arfk.UpdatePageLayout();
				PageExtractor2 extractor = new PageExtractor2(layoutCollector);
				for (int j = 0; j < list.Count; j++)
				{
					Document document = extractor.bpcw(list[j]);
					// Only the first extracted page gets the continuous start; the later pages
					// keep their own section starts.
					if (j == 0 && flag && document.FirstSection != null)
					{
						document.FirstSection.PageSetup.SectionStart = SectionStart.Continuous;
					}
					holder.arfk.AppendDocument(document, ImportFormatMode.KeepSourceFormatting);
				}
				((System.IDisposable)sourceHolder).Dispose();
			}
			holder.arfk = DocumentStreamHelper.ExtractFirstPages(holder.arfk);
			return DocumentStreamHelper.ToStreamWithFormat(format, val, holder.arfk);
		}
	}
}
