/*
 * Turns an image document into a single data URI for HTML output. PNG sources are copied byte for
 * byte, and other types are saved through options chosen by file type. The bytes are re-encoded at
 * a new size unless ImageUtils.IsSizeMatch accepts the payload's size for the HTML options. The
 * same file type picks both the save options and the resize encoding: JPG, GIF, or PNG for
 * anything else.
 */
using SelneNo;
using SelneNo.ImageOptions;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Drawing;
using System.IO;
using FileType = GalnoRas.Viewer.FileType;

internal sealed class ImageRenderer : HtmlViewerBase2
{
  private readonly ImageDocumentHandler document;

  private ImageDocumentHandler Document() => this.document;

  /// <summary>
  /// pageNumber is not read, so every page number yields the same image; the MemoryStream is
  /// disposed in finally even when saving or resizing throws.
  /// </summary>
  protected override string GetPageContent(int pageNumber)
  {
    MemoryStream memoryStream = new MemoryStream();
    try
    {
      if (this.Document().GetFileType() == FileType.PNG)
      {
        StreamExtensions.RewindIfSeekable(this.Document().OpenStream());
        StreamExtensions.CopyTo(this.Document().OpenStream(), (Stream) memoryStream);
      }
      else
      {
        ImageOptionsBase options = ImageRenderer.CreateImageOptions(this.Document().GetFileType2());
        this.Document().SaveTo((Stream) memoryStream, options);
      }
      // Rewinds so that Resize decodes from the first byte; ToArray itself ignores Position.
      memoryStream.Position = 0L;
      byte[] buffer = this.IsOriginalSize() ? memoryStream.ToArray() : this.Resize(memoryStream);
      return ImageUtils.ToDataUri(buffer, this.Document().GetFileType2().Extension);
    }
    finally
    {
      memoryStream.Dispose();
    }
  }

  /// <summary>
  /// True when IsSizeMatch accepts the payload's width and height for the requested width, height
  /// and max limits, which lets GetPageContent skip re-encoding.
  /// </summary>
  private bool IsOriginalSize()
  {
    return ImageUtils.IsSizeMatch(this.HtmlOptions.ImageWidth, this.HtmlOptions.ImageHeight, this.HtmlOptions.ImageMaxWidth, this.HtmlOptions.ImageMaxHeight, this.Document().Payload().Width, this.Document().Payload().Height);
  }

  private byte[] Resize(MemoryStream source)
  {
    using (BitmapEncoder sourceImage = BitmapEncoder.mph((Stream) source))
    {
      using (BitmapEncoder resizedImage = sourceImage.ivh(this.HtmlOptions.ImageWidth, this.HtmlOptions.ImageHeight, this.HtmlOptions.ImageMaxWidth, this.HtmlOptions.ImageMaxHeight))
      {
        using (MemoryStream stream = new MemoryStream())
        {
          resizedImage.ivi((Stream) stream, ImageRenderer.ToImageFormat(this.Document().GetFileType2()));
          stream.Position = 0L;
          return stream.ToArray();
        }
      }
    }
  }

  private static Image2DFormat ToImageFormat(FileType fileType)
  {
    if (fileType == FileType.JPG)
      return Image2DFormat.Jpeg;
    return fileType == FileType.GIF ? Image2DFormat.Gif : Image2DFormat.Png;
  }

  private static ImageOptionsBase CreateImageOptions(FileType fileType)
  {
    if (fileType == FileType.JPG)
      return (ImageOptionsBase) new JpegOptions();
    return fileType == FileType.GIF ? (ImageOptionsBase) new GifOptions() : (ImageOptionsBase) new PngOptions();
  }

  protected override PageOrientation GetPageState(int pageNumber)
  {
    return this.Document().GetPageOrientation();
  }
}
