/*
 * Brush base that adds a transform and a wrap mode. Brush() creates an AffineMatrix2 on read
 * whenever none is stored, even after Brush(null), so it never returns null. The wrap mode starts
 * at WrapMode.Tile, the enum's zero value.
 */
using System.Drawing.Drawing2D;

internal abstract class TextureBrushBase : BrushBase
{
	private AffineMatrix2 brush;

	private WrapMode wrapMode;

	protected TextureBrushBase(BrushKind brushType) : base(brushType)
	{
	}

	protected TextureBrushBase(WrapMode aWrapMode, BrushKind brushType) : this(brushType)
	{
		WrapModeSetting(aWrapMode);
	}

	public AffineMatrix2 Brush()
	{
		if (brush == null)
		{
			brush = new AffineMatrix2();
		}
		return brush;
	}

	public void Brush(AffineMatrix2 aBrush)
	{
		brush = aBrush;
	}

	public WrapMode WrapModeSetting()
	{
		return wrapMode;
	}

	public void WrapModeSetting(WrapMode aValue)
	{
		wrapMode = aValue;
	}
}
