/*
 * Layout node for an image placed at an origin with a size, holding its bytes, optional crop
 * margins and an optional filter list. Incoming bytes pass through Bitmap2.PrepareImageBytes. The
 * image kind is detected lazily from the bytes and cached until new data is set, and visitors
 * reach the node through Accept.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal sealed class ImageNode2 : LayoutNode2
{
	private bool marked;

	private PointF origin = PointF.Empty;

	private SizeF size = SizeF.Empty;

	private byte[] imageData;

	private CropMargins cropMargins;

	private ICollection<ByteFilter> filters;

	private BlockKind3 imageKind;

	public ImageNode2(PointF origin, SizeF size, byte[] imageData)
		: this(origin, size, imageData, null)
	{
	}

	public ImageNode2(PointF origin, SizeF size, byte[] imageData, CropMargins data)
	{
		this.origin = origin;
		this.size = size;
		cropMargins = data;
		this.imageData = Bitmap2.PrepareImageBytes(imageData);
	}

	/// <summary>
	/// MemberwiseClone is shallow, so the copy shares the source's filter collection. Only the
	/// image bytes are replaced, with empty bytes, and the crop margins dropped.
	/// </summary>
	public static ImageNode2 CreateCopy(ImageNode2 source)
	{
		ImageNode2 copy = source.Clone();
		copy.SetImageData(ByteTransform.GetEmptyBytes());
		copy.SetCropMargins(null);
		return copy;
	}

	private ImageNode2 Clone()
	{
		return (ImageNode2)MemberwiseClone();
	}

	public static ImageNode2 FromFile(PointF origin, SizeF size, string fileName)
	{
		// The stream is closed in finally even when reading or construction throws.
		FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
		try
		{
			byte[] imageData = StreamHelper2.ReadAllBytes(fileStream);
			return new ImageNode2(origin, size, imageData);
		}
		finally
		{
			fileStream.Close();
		}
	}

	public override void Accept(NodeVisitor2 visitor)
	{
		visitor.VisitImageNode(this);
	}

	public PointF GetOrigin()
	{
		return origin;
	}

	public void SetOrigin(PointF value)
	{
		origin = value;
	}

	public SizeF GetSize()
	{
		return size;
	}

	public void SetSize(SizeF value)
	{
		size = value;
	}

	public RectangleF GetBounds()
	{
		return new RectangleF(origin, size);
	}

	public byte[] GetImageData()
	{
		return imageData;
	}

	public void SetImageData(byte[] value)
	{
		// Resetting the kind forces GetImageKind to detect it again from the new bytes.
		imageKind = BlockKind3.Unknown;
		imageData = value;
	}

	public BlockKind3 GetImageKind()
	{
		if (imageKind == BlockKind3.Unknown)
		{
			imageKind = ByteTransform.DetectKind(imageData);
		}
		return imageKind;
	}

	public CropMargins GetCropMargins()
	{
		return cropMargins;
	}

	public void SetCropMargins(CropMargins value)
	{
		cropMargins = value;
	}

	/// <summary>
	/// Returns null until EnsureFilters has run, and again after ClearFilters.
	/// </summary>
	public ICollection<ByteFilter> GetFilters()
	{
		return filters;
	}

	public bool IsMarked()
	{
		return marked;
	}

	public void SetMarked(bool value)
	{
		marked = value;
	}

	/// <summary>
	/// The capacity applies only when the list is first created; later calls return the existing
	/// list whatever count is.
	/// </summary>
	public ICollection<ByteFilter> EnsureFilters(int count)
	{
		if (filters == null)
		{
			filters = new List<ByteFilter>(count);
		}
		return filters;
	}

	public ICollection<ByteFilter> EnsureFilters()
	{
		return EnsureFilters(0);
	}

	public void ClearFilters()
	{
		filters = null;
	}
}
