/*
 * Loads a DjvuImage from the source stream through ImageLoader3 and answers page queries from its
 * Pages array: the count is zero when that array is null, and page numbers are one-based.
 */
using SelneNo;
using SelneNo.FileFormats.Djvu;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;

internal sealed class DjvuImageHandler : ImageHandlerBase<DjvuImage>
{
	public DjvuImageHandler(ILogger logger)
		: base(logger)
	{
	}

	protected override int GetPageCount()
	{
		return Payload().Pages?.Length ?? 0;
	}

	protected override DjvuImage LoadImage(BaseViewOptions options)
	{
		return ImageLoader3.Load(SourceStream(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice()) as DjvuImage;
	}

	protected override GridDimensions GetPageSize(int pageNumber)
	{
		Image image = Payload().Pages[pageNumber - 1];
		return new GridDimensions(image.Width, image.Height);
	}
}
