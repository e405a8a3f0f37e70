/// <summary>
/// Writes preview pages for an SelneNo image document. For each included page, it asks the preview
/// options for an output stream, renders the page with TransparentSignatureRenderer, copies the
/// result into that stream and hands the stream back through ReleasePageStream.
/// </summary>
internal sealed class PreviewPagesRenderer : TypeCache<PreviewPagesRenderer>, IVisitor
{
    public void RenderPreviewPages(PreviewProcessor processor)
    {
      SelneNo.Image image = processor.GetDocument().GetContent() as SelneNo.Image;
      GalnoRas.Signature.Options.PreviewOptions previewOptions = processor.GetPreviewOptions();
      // Returns silently when the content is not an SelneNo image or no preview options are
      // given.
      if (image == null || previewOptions == null)
      {
        return;
      }
      // The page count is fixed at one, so only page index 0 is checked and rendered.
      int pageCount = 1;
      for (int i = 0; i < pageCount; i++)
      {
        if (previewOptions.IsPageIncluded(i))
        {
          GalnoRas.Signature.Options.PreviewPageData previewPageData = new GalnoRas.Signature.Options.PreviewPageData(processor, i);
          System.IO.Stream stream = previewOptions.CreatePageStream(previewPageData);
          // A null stream from the options skips the page without rendering it.
          if (stream != null)
          {
            try
            {
              using (var renderedStream = TransparentSignatureRenderer.RenderPreviewPage(image, i, previewOptions))
              {
                StreamHelper.Copy(renderedStream, stream);
              }
            }
            finally
            {
              // The stream is released in finally, so this happens even when rendering or copying
              // throws; the rendered stream has already been disposed by the using block.
              previewOptions.ReleasePageStream(previewPageData, stream);
            }
          }
        }
      }
    }
}
