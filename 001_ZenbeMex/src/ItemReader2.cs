/*
 * Reads a print session's pages as layouts on demand. LoadFrom stores the input stream on the
 * session and runs the document, structure and resource read steps. GetRange then selects pages
 * and builds each missing layout through a per-page step chain. It caches each layout in the
 * session's page map and reports progress per page. The other accessors read zoom, view settings,
 * layout engine and page count straight from the session.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

internal sealed class ItemReader2 : IContentSource
{
	private readonly ProgressReporter progress;
	private readonly PrintSession session;

	public ItemReader2(PrintSession rfe, ProgressReporter image)
	{
		progress = image;
		session = rfe;
	}

	public string GetText()
	{
		// The invariant culture keeps the decimal separator independent of the current thread's
		// culture.
		return session.GetZoomFactor().ToString(CultureInfo.InvariantCulture);
	}

	public DocumentLoader GetMetadata()
	{
		return session.GetViewSettings();
	}

	public DocumentProperties3 GetEncoding()
	{
		return session.GetLayoutEngine();
	}

	public int GetLength()
	{
		return session.GetPageSetup().GetCount();
	}

	public void LoadFrom(Stream stream)
	{
		session.SetInputStream(stream);

		new Pipeline<PrintSession>().Start(session).Then<DocumentReadStep>().Then<StructureReadStep>().Then<ResourceReadStep>();
	}

	public IReadOnlyList<PageLayout2> GetRange(int? begin = null, int? count = null)
	{
		try
		{
			session.SetPageRange(begin, count);

			// The markup model is loaded before any pages are built and is unloaded after all of
			// them. The unload also runs when an exception is thrown.
			LoadSaxMarkupModel();
			try
			{
				IEnumerable<int> localrIds = session.GetPageNumbers();
				List<PageLayout2> output;
				// Count enumerates the page numbers once and the loop enumerates them again, so
				// the sequence must yield the same items both times.
				int num = Enumerable.Count(localrIds);
				output = new List<PageLayout2>(num);

				progress.SetTotal(num);

				int index = 0;

				foreach (int rid in localrIds)
				{
					// Layouts already in the page map are reused, so later calls for the same
					// pages skip the build chain.
					if (session.GetPageMap().ContainsKey(rid))
					{
						output.Add(session.GetPageMap()[rid]);
					}
					else
					{
						PageLayout2 markupInlineElement = LoadMarkupInlineElement(rid);
						session.GetPageMap()[rid] = markupInlineElement;
						output.Add(markupInlineElement);
					}

					// Reports the zero-based position within this range, not the page number, for
					// cached and built pages alike.
					progress.Report(index, ProgressState.Done);

					index++;
				}

				return output;
			}
			finally
			{
				UnloadMarkupModel();
			}
		}
		catch (Exception ex) when (ex.GetType() != typeof(FileLoadException) &&
								   ex.GetType() != typeof(DocumentLoadException) &&
								   ex.GetType() != typeof(FormatMismatchException) &&
								   ex.GetType() != typeof(ProcessingException3))
		{
			throw new FileLoadException(StringTable2.Lookup(-2077000064), ex);
		}
	}

	private void LoadSaxMarkupModel()
	{
		new Pipeline<PrintSession>().Start(session).Then<NakCollection>();
	}

	private PageLayout2 LoadMarkupInlineElement(int rid)
	{
		// The ResultValue carries the page number and the session through the chained steps; its
		// layout is read only after the last step.
		ResultValue output = new ResultValue(rid, session);

		new Pipeline<Pair3<PrintSession, ResultValue>>().Start(new Pair3<PrintSession, ResultValue>(session, output))
			.Then<TransformApplier>().Then<PageBuildStep>().Then<PageLayoutStep>().Then<ItemListLoader>().Then<RegionLocator>()
			.Then<PageFinishStep>();

		return output.GetLayout();
	}

	private void UnloadMarkupModel()
	{
		new Pipeline<PrintSession>().Start(session).Then<SessionCloseStep>();
	}
}
