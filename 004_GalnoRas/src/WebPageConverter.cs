/*
 * Converts between the HTML and MHTML web page formats. When the source extension matches the
 * target format's extension, the content is copied unchanged from its start. Otherwise the page is
 * loaded with HTML load options derived from the web load options and saved with save options made
 * for the loaded document. Page-by-page output throws NotSupportedException.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System.Threading;
using ZenbeMex.Loading;
using ZenbeMex;
using ZenbeMex.Saving;
using System.Collections.Generic;

internal sealed partial class WebPageConverter : ConversionJob
{
	/// <summary>
	/// The same four web types are given both as sources and as targets.
	/// </summary>
	public new static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(new FileType[] { WebFileType.Htm, WebFileType.Html, WebFileType.Mht, WebFileType.Mhtml }, new FileType[] { WebFileType.Htm, WebFileType.Html, WebFileType.Mht, WebFileType.Mhtml });

	protected override void WriteOutput(IConvertibleDocument document, Stream outStream, CancellationToken token = default)
	{
		WebDocumentStream source = (WebDocumentStream)document;
		if (source.FileType().Extension == GetQuavaLioptions().Format.Extension)
		{
			byte[] buffer = new byte[16384];
			// Seeking to the start makes the copy cover the whole content whatever the stream's
			// current position. The copy then runs in 16 KB chunks until Read returns 0.
			source.Content().Seek(0L, SeekOrigin.Begin);
			int read;
			while ((read = source.Content().Read(buffer, 0, buffer.Length)) > 0)
			{
				outStream.Write(buffer, 0, read);
			}
		}
		else
		{
			// Missing load options, or options of another type, fall back to defaults.
			GalnoRas.Conversion.Options.Load.WebLoadOptions loadOptions = source.LoadOptions() as GalnoRas.Conversion.Options.Load.WebLoadOptions ?? new GalnoRas.Conversion.Options.Load.WebLoadOptions();
			// Mht and Mhtml sources load as MHTML, and Htm and Html sources load as plain HTML.
			LoadFormat loadFormat = ((Enumeration)source.FileType() == (Enumeration)WebFileType.Mhtml || (Enumeration)source.FileType() == (Enumeration)WebFileType.Mht) ? LoadFormat.Mhtml : LoadFormat.Html;
			// The resource timeout is passed as whole milliseconds, and the int cast drops any
			// fraction.
			HtmlLoadOptions htmlLoadOptions = new HtmlLoadOptions
			{
				LoadFormat = loadFormat,
				BaseUri = loadOptions.BasePath,
				WebRequestTimeout = (int)loadOptions.ResourceLoadingTimeout.TotalMilliseconds
			};
			// With SkipExternalResources set, a callback built from the same load options handles
			// resource loading.
			if (loadOptions.SkipExternalResources)
			{
				htmlLoadOptions.ResourceLoadingCallback = new WhitelistResourceLoadingCallback(loadOptions);
			}
			Document wordDocument = LoaderFactory2.LoadCadWithOptions(source.Content(), htmlLoadOptions);
			// Save options are derived from the loaded document before it is written to the output
			// stream.
			SaveOptions saveOptions = CreateSaveOptions(wordDocument);
			wordDocument.Save(outStream, saveOptions);
		}
	}

	protected override void WriteOutputPage(IConvertibleDocument document, Stream outStream, int pageNumber, CancellationToken token = default)
	{
		throw new NotSupportedException("Saving to web page by page is not supported");
	}
}
