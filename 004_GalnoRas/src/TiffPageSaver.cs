/*
 * Converts one page of a multi-page TIFF at a time. WriteOutputPage picks the frame and encodes it
 * as a PNG with alpha into memory. It then passes that stream, along with the output stream, to
 * the converter built from the job's output settings.
 */
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

internal sealed class TiffPageSaver : ConversionJob
{
  private readonly ImageToWordConverter converter;

  public TiffPageSaver(ConverterOptions context)
    : base(context)
  {
    this.converter = new ImageToWordConverter(this.GetOutputSettings(), this.GetQuavaLioptions());
  }

  /// <summary>
  /// Combines the types loadable by the four image loaders with the ten presentation types through
  /// PairFileTypes.
  /// </summary>
  public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ImageConverter4.CanLoad.Concat<FileType>(EpsLoader.CanLoad).Concat<FileType>(HeicLoadHandler.CanLoad).Concat<FileType>(IcoFileLoader.CanLoad), new FileType[10]
  {
    PresentationFileType.Ppt,
    PresentationFileType.Pps,
    PresentationFileType.Pptx,
    PresentationFileType.Ppsx,
    PresentationFileType.Odp,
    PresentationFileType.Otp,
    PresentationFileType.Potx,
    PresentationFileType.Potm,
    PresentationFileType.Pptm,
    PresentationFileType.Ppsm
  });

  protected override void WriteOutputPage(
    IConvertibleDocument document,
    Stream stream,
    int pageNumber,
    CancellationToken cancellationToken = default (CancellationToken))
  {
    if (!object.Equals(document.FileType(), ImageFileType.Tiff) && !object.Equals(document.FileType(), ImageFileType.Tif))
      throw new NotSupportedException("Saving by page is only supported when converting multi page Tiff");
    // pageNumber is 1-based, so page 1 reads Frames[0]; the document must be an ImageFrameSource
    // holding a TiffImage, or the casts throw.
    TiffFrame frame = ((TiffImage) ((ImageFrameSource) document).GetImage()).Frames[pageNumber - 1];
    MemoryStream memoryStream = new MemoryStream();
    try
    {
      frame.Save(memoryStream, new PngOptions()
      {
        ColorType = PngColorType.TruecolorWithAlpha
      });
      this.converter.ConvertImagesToWord(stream, memoryStream);
    }
    finally
    {
      memoryStream?.Dispose();
    }
  }
}
