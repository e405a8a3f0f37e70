/*
 * Writes a single page of a multi-page TIFF as its own output. The chosen frame is saved into a
 * memory stream as LZW RGBA TIFF, then passed with its width and height to bjgx for the output
 * stream. CanSaveTo passes the load types of four loaders, together with the Psb type, to
 * PairFileTypes.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

sealed partial class TiffPageSaver2 : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(Enumerable.Concat<FileType>(Enumerable.Concat<FileType>(Enumerable.Concat<FileType>(ImageConverter4.CanLoad, EpsLoader.CanLoad), HeicLoadHandler.CanLoad), IcoFileLoader.CanLoad), new FileType[] {ImageFileType.Psb});

    protected override void WriteOutputPage(IConvertibleDocument targetData, Stream outputStream, int page, CancellationToken commonContext = default(CancellationToken))
    {
        // Only Tiff and Tif inputs are handled. Any other type throws NotSupportedException.
        if (Object.Equals(targetData.FileType(), ImageFileType.Tiff) ||
                Object.Equals(targetData.FileType(), ImageFileType.Tif))
        {
            // page is 1-based, so page 1 reads Frames[0].
            TiffFrame frame = ((TiffImage) ((ImageFrameSource) targetData).brsy()).Frames[page - 1];

            Stream memoryStream = new MemoryStream();

            try
            {
                frame.Save(memoryStream, new TiffOptions(TiffExpectedFormat.TiffLzwRgba));

                this.bjgx(memoryStream, outputStream, frame.Width, frame.Height);
            }
            finally
            {
                memoryStream.Dispose();
            }
        }
        else
            throw new System.NotSupportedException("Saving by page is only supported when converting multi page Tiff");
    }
}
