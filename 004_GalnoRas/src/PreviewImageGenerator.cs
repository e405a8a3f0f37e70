/*
 * Renders preview images for each included page of a document whose content is an ISignatureHost.
 * Each page is exported with image options made for the preview format at the requested
 * resolution. The result is copied into a stream that the preview options create and later
 * release.
 */
using System.IO;
using SelneNo;
using GalnoRas.Signature.Options;

internal sealed class PreviewImageGenerator : TypeCache<PreviewImageGenerator>, IVisitor
{
	public void RenderPreviewPages(PreviewProcessor processor)
	{
		ISignatureHost host = processor.GetDocument().GetContent() as ISignatureHost;
		PreviewOptions previewOptions = processor.GetPreviewOptions();
		if (host == null || previewOptions == null)
		{
			return;
		}
		int pageCount = host.GetPages().Count;
		ImageOptionsBase imageOptionsBase = TransparentSignatureRenderer.CreateImageOptionsForFormat(previewOptions.PreviewFormat);
		if (imageOptionsBase == null)
		{
			return;
		}
		for (int i = 0; i < pageCount; i++)
		{
			if (!previewOptions.IsPageIncluded(i))
			{
				continue;
			}
			imageOptionsBase.ResolutionSettings = new ResolutionSetting
			{
				HorizontalResolution = previewOptions.Resolution,
				VerticalResolution = (double)previewOptions.Resolution
			};
			IImageFrame page = host.GetPages()[i];
			PreviewPageData pageData = new PreviewPageData(processor, i);
			Stream stream = previewOptions.CreatePageStream(pageData);
			// A null stream skips the page. Otherwise the finally block hands the stream back even
			// when the export or the copy throws.
			if (stream != null)
			{
				try
				{
					StreamHelper.Copy(page.Export(imageOptionsBase), stream);
				}
				finally
				{
					previewOptions.ReleasePageStream(pageData, stream);
				}
			}
		}
	}
}
