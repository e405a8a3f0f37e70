/*
 * Loads watermarkable content from a file path or a stream. Both public overloads route to a
 * private GetContent, which wraps the stream and picks a loader, by the file type implied by the
 * load options or, when none is implied, from the stream itself. It then loads the content and
 * reports the stream length to EvaluationLimits.
 */
using System;
using System.IO;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options.Diagram;
using GalnoRas.Watermark.Options.Email;
using GalnoRas.Watermark.Options.Image;
using GalnoRas.Watermark.Options.Pdf;
using GalnoRas.Watermark.Options.Presentation;
using GalnoRas.Watermark.Options.Spreadsheet;
using GalnoRas.Watermark.Options.WordProcessing;

internal sealed class WatermarkLoader2 : IContentLoader2
{
    public Content GetContent(string path, LoadOptions options, WatermarkerSettings settings)
    {
        Content content;

        // The file stream opened here is passed on as owned and is disposed here only if loading
        // fails.
        FileStream stream = File.Open(path, FileMode.Open);
        try
        {
            var result = this.GetContent(stream, true, options, settings);
            content = result;
        }
        catch
        {
            stream.Dispose();
            throw;
        }

        return content;
    }

    public Content GetContent(Stream stream, LoadOptions options, WatermarkerSettings settings)
    {
        // Caller-supplied streams are passed on as not owned.
        var aa = this.GetContent(stream, false, options, settings);
        return aa;
    }

    private ContentFileType? GetFileType(LoadOptions options)
    {
        if (options == null)
        {
            return null;
        }

		// The first matching option type wins, and the Gif and Tiff checks come before the general
		// ImageLoadOptions check; null or unrecognized options yield null, which sends loader
		// choice to the stream contents.
		if (options is DiagramLoadOptions)
		{
			return ContentFileType.Diagram;
		}

		if (options is EmailLoadOptions)
		{
			return ContentFileType.Email;
		}

		if (options is GifImageLoadOptions)
		{
			return ContentFileType.Gif;
		}

		if (options is TiffImageLoadOptions)
		{
			return ContentFileType.Tiff;
		}

		if (options is ImageLoadOptions)
        {
            return ContentFileType.Image;
        }

		if (options is PdfLoadOptions)
		{
			return ContentFileType.Pdf;
		}

		if (options is PresentationLoadOptions)
        {
            return ContentFileType.Presentation;
        }

		if (options is SpreadsheetLoadOptions)
		{
			return ContentFileType.Spreadsheet;
		}

		if (options is WordProcessingLoadOptions)
		{
			return ContentFileType.WordProcessing;
		}

		return null;
    }

    private Content GetContent(Stream stream, bool owned, LoadOptions options, WatermarkerSettings settings)
    {
        StreamSlice ev = new StreamSlice(stream, owned);
        var ftype = this.GetFileType(options);

        IContentLoader contentDescriptor;

        if (!ftype.HasValue)
        {
            contentDescriptor = LoaderFactory.GetInstance().GetLoader(ev);
        }
        else
        {
            contentDescriptor = LoaderFactory.GetInstance().GetLoader(ftype.Value, ev);
        }

        // A missing loader is logged through the settings and then thrown as
        // UnsupportedFileTypeException.
        if (contentDescriptor == null)
        {
            UnsupportedFileTypeException te = new UnsupportedFileTypeException();
            settings.LogError(te, "There is no content descriptor for this file type.", Array.Empty<object>());
            throw te;
        }

        Content content = contentDescriptor.LoadContent(options, settings);
        // The size is reported only after the content loads successfully.
        EvaluationLimits.ReportDataSize(stream.Length);
        return content;
    }
}
