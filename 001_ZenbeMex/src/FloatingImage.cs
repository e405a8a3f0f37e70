/*
 * Wraps an ImageFrame as a layout element and adds placement settings: position mode, wrap side,
 * horizontal and vertical offsets, alt text and a behind-text flag. Each constructor ends up with
 * a frame, element bounds, a position at the top-left corner of those bounds and a level. The
 * placement settings are plain fields set afterwards through their setters. Accept hands the
 * element to a visitor's VisitShape.
 */
using System.Drawing;

internal sealed class FloatingImage : LayoutElement2
{
	private ItemState2 positionMode;

	private ZenbeMex.Drawing.WrapSide wrapSide;

	private float horizontalOffset;

	private float verticalOffset;

	private string altText;

	private readonly ImageFrame shapeData;

	private bool isBehindText;

	public FloatingImage(byte[] imageData, RectangleF bounds, int level, int horizontalResolution = 360, int verticalResolution = 360)
	{
		// Images built from raw bytes start unrotated and unflipped, with 360 used for either
		// resolution that is not supplied.
		ImageFrame frame = new ImageFrame(bounds, bounds.Size, imageData, horizontalResolution, verticalResolution);
		frame.SetRotation(0f);
		frame.SetFlip(ZenbeMex.Drawing.FlipOrientation.None);
		this.shapeData = frame;
		this.Bounds(bounds);
		this.Position(bounds.Location);
		this.SetLevel(level);
	}

	public FloatingImage(ImageFrame frame, int level)
	{
		this.shapeData = frame;
		this.Bounds(frame.GetBounds());
		this.Position(frame.GetBounds().Location);
		this.SetLevel(level);
	}

	public FloatingImage(Shape2 shape)
	{
		this.SetLevel(shape.GetLevel());
		// A zero resolution is replaced by 1 so the frame never receives zero. The frame's
		// rectangle comes from the shape's location and size, while the element bounds come from
		// GetBounds.
		ImageFrame frame = new ImageFrame(new RectangleF(shape.GetLocation(), shape.GetSize()), shape.GetImageSize(), shape.GetImageData(), (shape.GetResolutionX() == 0) ? 1 : shape.GetResolutionX(), (shape.GetResolutionY() == 0) ? 1 : shape.GetResolutionY());
		frame.SetRotation(shape.GetRotation());
		frame.SetFlip(shape.GetFlip());
		this.shapeData = frame;
		this.Position(shape.GetBounds().Location);
		this.Bounds(shape.GetBounds());
	}

	public bool IsInline()
	{
		return this.GetPositionMode() == ItemState2.Inline;
	}

	public ItemState2 GetPositionMode()
	{
		return this.positionMode;
	}

	public void SetPositionMode(ItemState2 mode)
	{
		this.positionMode = mode;
	}

	public ZenbeMex.Drawing.WrapSide GetWrapSide()
	{
		return this.wrapSide;
	}

	public void SetWrapSide(ZenbeMex.Drawing.WrapSide side)
	{
		this.wrapSide = side;
	}

	public float GetHorizontalOffset()
	{
		return this.horizontalOffset;
	}

	public void SetHorizontalOffset(float offset)
	{
		this.horizontalOffset = offset;
	}

	public float GetVerticalOffset()
	{
		return this.verticalOffset;
	}

	public void SetVerticalOffset(float offset)
	{
		this.verticalOffset = offset;
	}

	public string GetAltText()
	{
		return this.altText;
	}

	public void SetAltText(string text)
	{
		this.altText = text;
	}

	public ImageFrame GetShapeData()
	{
		return this.shapeData;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool HasContent()
	{
		return this.GetShapeData() == null;
	}

	public bool IsBehindTextValue()
	{
		return this.isBehindText;
	}

	public void SetBehindText(bool behindText)
	{
		this.isBehindText = behindText;
	}

	public override void Accept(NodeVisitor visitor)
	{
		visitor.VisitShape(this);
	}

	public override string ToString()
	{
		// Width and height are truncated to whole numbers before formatting.
		return string.Format(StringTable2.Lookup(-2077003521), (int)this.Bounds().Width, (int)this.Bounds().Height);
	}
}
