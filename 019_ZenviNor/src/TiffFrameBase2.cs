/*
 * Base for frames that keep a TIFF stream reader, a data offset and the owning tag set, and that
 * start from the owner's image data. MeasureHeight is the width times the subclass's MeasureArea,
 * and MeasureWidth is the height times that result, so a 4 by 3 rectangle with area 2 gives 8 and
 * 24.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal abstract class TiffFrameBase2 : DisposableObject, IBoundsMeasurable, IBoundsAware, IDataHolder
{
	protected readonly long DataOffset;

	protected readonly TiffStreamReader Reader;

	protected readonly TiffTagSet Owner;
	private CacheNode data;

	public CacheNode GetData()
	{
		return data;
	}

	public void SetData(CacheNode value)
	{
		data = value;
	}

	public abstract void SetBounds(Rectangle rectangle);

	public abstract ulong MeasureArea();

	protected TiffFrameBase2(TiffStreamReader reader, long dataOffset, TiffTagSet owner)
	{
		this.Reader = reader;
		this.DataOffset = dataOffset;
		this.Owner = owner;
		data = owner.GetImageData().GetData();
	}

	public ulong MeasureWidth(Rectangle rectangle)
	{
		return (ulong)((long)rectangle.Height * (long)MeasureHeight(rectangle));
	}

	public ulong MeasureHeight(Rectangle rectangle)
	{
		return (ulong)((long)rectangle.Width * (long)MeasureArea());
	}
}
