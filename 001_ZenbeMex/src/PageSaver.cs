/*
 * Saves each page in the options' page set separately. For every page, a callback chooses a file
 * name or a stream, and a per-page context limited to that page is saved. The per-page context
 * shares the caller's options object, so its PageSet is overwritten on each pass and restored in
 * finally.
 */
using System;
using System.IO;
using ZenbeMex.Saving;

/// <summary>
/// Saves a document page by page, letting a callback choose where each page goes.
/// </summary>
internal static class PageSaver
{
	internal static SaveOutputParameters SavePages(IPageSavingCallback callback, SaveContext context, ISaveOptionsResolver saver)
	{
		SaveOutputParameters result = null;
		// The original set is kept so the shared options are restored even when a save throws.
		PageSet originalPageSet = ((FixedPageSaveOptions)context.saveOptions).PageSet;
		try
		{
		foreach (int pageIndex in ((FixedPageSaveOptions)context.saveOptions).PageSet.GetPageRange().GetPageIndices(context.SourceDocument.PageCount))
		{
			PageSavingArgs args = new PageSavingArgs();
			args.SetPageIndex(pageIndex);
			args.PageFileName = BuildPageFileName(context.GetFileName(), pageIndex);
			callback.PageSaving(args);

			// The callback must leave either a valid file name or a stream.
			if (!StringHelper.IsValid(args.PageFileName) && !args.IsStreamSet())
				throw new InvalidOperationException(StringTable2.Lookup(-2076674657));

			SaveContext pageContext = new SaveContext(context.SourceDocument, context.outputStream, args.PageFileName, context.saveOptions);
			((FixedPageSaveOptions)pageContext.saveOptions).PageSet = new PageSet(pageIndex);

			if (args.IsStreamSet())
			{
				StreamWrapper2 wrapper = args.GetPageStream();
				Stream stream = wrapper.GetStream();
				pageContext.outputStream = stream;
				try
				{
					result = saver.SaveHtml(pageContext);
				}
				finally
				{
					// The wrapper closes the stream only if it owns it.
					wrapper.CloseIfOwned();
				}
			}
			else
			{
				using (Stream stream = File.Open(args.PageFileName, FileMode.Create))
				{
					pageContext.outputStream = stream;
					result = saver.SaveHtml(pageContext);
				}
			}
		}
		}
		finally
		{
			((FixedPageSaveOptions)context.saveOptions).PageSet = originalPageSet;
		}

		// Only the last page's result is returned, and the result is null when the set has no
		// pages.
		return result;
	}

	internal static IPageSavingCallback GetPageSavingCallback(SaveOptions options)
	{
		FixedPageSaveOptions fixedOptions = options as FixedPageSaveOptions;
		if (fixedOptions != null)
			return fixedOptions.GetPageSavingCallback();

		return null;
	}

	private static string BuildPageFileName(string fileName, int pageIndex)
	{
		// With no base file name, the default page name is empty, so the callback must supply one
		// or a stream.
		if (!StringHelper.IsValid(fileName))
			return string.Empty;

		string directory = Path.GetDirectoryName(fileName);
		string name = string.Format(StringTable2.Lookup(-2076260167), Path.GetFileNameWithoutExtension(fileName), pageIndex, Path.GetExtension(fileName));
		return Path.Combine(directory, name);
	}
}
