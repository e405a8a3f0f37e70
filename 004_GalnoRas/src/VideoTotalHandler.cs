/*
 * Converts a video document into a video or audio file by delegating the work to the connector
 * held in the document's VideoLoadOptions, then copies the connector's result into the output
 * stream. CanSaveTo pairs every loadable video type with each video and audio file type. Only
 * whole-document output is supported, and per-page output throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

/// <summary>
/// VideoTotalHandler handler.
/// </summary>
internal sealed class VideoTotalHandler : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>>
    CanSaveTo = ConversionJob.PairFileTypes(VideoLoader.CanLoad, FileType.GetAll<VideoFileType>().Concat(FileType.GetAll<AudioFileType>()));

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        // The document is cast directly, so any other document type throws InvalidCastException.
        var videoDocument = (VideoDocumentHandler)document;
        var loadOptions = document.LoadOptions as VideoLoadOptions;
        if (loadOptions == null)
            throw new InvalidConverterSettingsException("VideoLoadOptions not set.");
        if (loadOptions.GetVideoConnector() == null)
            throw new InvalidConverterSettingsException("VideoConnector provider class is not set in VideoLoadOptions");

        // The converted stream is rewound before it is copied, so it must be seekable. It is
        // disposed once the copy has finished.
        using (Stream converted = loadOptions.GetVideoConnector().ConvertVideo(videoDocument.GetStream(), GetQuavaLioptions() as VideoQuavaLioptions))
        {
            var buffer = new byte[16384];
            converted.Seek(0, SeekOrigin.Begin);
            int read;
            while ((read = converted.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        throw new NotSupportedException("Saving to video page by page is not supported");
    }
}
