/// <summary>
/// Renders preview images of a document's pages, using one image device and one output stream per
/// included page. Each stream is obtained from the preview options and handed back to them.
/// </summary>
internal sealed class PreviewGenerator2 : TypeCache<PreviewGenerator2>, IVisitor
{
    /// <summary>
    /// Renders each included page to an image stream; nothing happens unless the inner document is
    /// an DraneZo document and options are present.
    /// </summary>
    public void RenderPreviewPages(PreviewProcessor processor)
    {
      DraneZo.Document document1 = processor.GetDocument().GetInnerDocument() as DraneZo.Document;
      GalnoRas.Signature.Options.PreviewOptions options = processor.GetPreviewOptions();
      if (document1 == null || options == null)
        return;
      DraneZo.Devices.Resolution resolution = new DraneZo.Devices.Resolution(options.Resolution);
      int count = document1.Pages.Count;
      for (int index = 0; index < count; ++index)
      {
        if (options.IsPageIncluded(index))
        {
          DraneZo.PageSize pageSize = GetPageSize(options, document1, index);
          DraneZo.Devices.ImageDevice imageDevice;
          // PNG and BMP get their own devices; any other format value falls through to the JPEG
          // device.
          switch (options.PreviewFormat)
          {
            case GalnoRas.Signature.Options.PreviewOptions.PreviewFormats.PNG:
              imageDevice = new DraneZo.Devices.PngDevice(pageSize, resolution);
              break;
            case GalnoRas.Signature.Options.PreviewOptions.PreviewFormats.BMP:
              imageDevice = new DraneZo.Devices.BmpDevice(pageSize, resolution);
              break;
            default:
              int num = 100;
              imageDevice = new DraneZo.Devices.JpegDevice(pageSize, resolution, num);
              break;
          }
          GalnoRas.Signature.Options.PreviewPageData pageData = new GalnoRas.Signature.Options.PreviewPageData(processor, index);
          // The stream is created before the try block. A failure in CreatePageStream therefore
          // skips ReleasePageStream, while a failure in Process still releases the stream.
          System.IO.Stream stream = options.CreatePageStream(pageData);
          // DraneZo page collections are 1-based, while the options and page data use a 0-based
          // index.
          try
          {
            imageDevice.Process(document1.Pages[index + 1], stream);
          }
          finally
          {
            options.ReleasePageStream(pageData, stream);
          }
        }
      }
    }

    /// <summary>
    /// Builds the device page size from the page rectangle's width and height, converting the same
    /// 0-based index to the 1-based page collection; index 0 reads Pages[1].
    /// </summary>
    internal DraneZo.PageSize GetPageSize(GalnoRas.Signature.Options.PreviewOptions options, DraneZo.Document document, int pageIndex)
    {
      DraneZo.Page page = document.Pages[pageIndex + 1];
      return new DraneZo.PageSize((float) page.GetPageRect(true).Width, (float) page.GetPageRect(true).Height);
    }
}
