/// <summary>
/// Plain mutable record of fifteen values beyond its inherited context, each kept in a private
/// field and reached only through a matching getter and setter. Setters assign the argument
/// directly with no range check, copy or notification, and getters return the stored field
/// unchanged. Until they are set, the float and int fields read as zero, so opacity, line width and
/// both scale factors start at 0 rather than 1, and the other fields hold their type's default
/// value. Calls may come in any order, because nothing here ties one value to another or checks
/// them together.
/// </summary>
internal sealed class DrawingState4 : ContextHolder7
{
	private oae borderBrush;

	private fnn font;

	private float lineWidth;

	private aax textFormat;

	private oae fillBrush;

	private float opacity;

	private zvi outlinePen;

	private int layerIndex;

	private zvi fillPen;

	private GradientData clipRegion;

	private RecordFlag transform;

	private int zOrder;

	private float scaleX;

	private float scaleY;

	private jmt mask;

	public oae GetBorderBrush()
	{
		return borderBrush;
	}

	public void SetBorderBrush(oae value)
	{
		borderBrush = value;
	}

	public fnn GetFont()
	{
		return font;
	}

	public void SetFont(fnn value)
	{
		font = value;
	}

	public float GetLineWidth()
	{
		return lineWidth;
	}

	public void SetLineWidth(float value)
	{
		lineWidth = value;
	}

	public aax GetTextFormat()
	{
		return textFormat;
	}

	public void SetTextFormat(aax value)
	{
		textFormat = value;
	}

	public oae GetFillBrush()
	{
		return fillBrush;
	}

	public void SetFillBrush(oae value)
	{
		fillBrush = value;
	}

	public float GetOpacity()
	{
		return opacity;
	}

	public void SetOpacity(float value)
	{
		opacity = value;
	}

	public zvi GetOutlinePen()
	{
		return outlinePen;
	}

	public void SetOutlinePen(zvi value)
	{
		outlinePen = value;
	}

	public int GetLayerIndex()
	{
		return layerIndex;
	}

	public void SetLayerIndex(int value)
	{
		layerIndex = value;
	}

	public zvi GetFillPen()
	{
		return fillPen;
	}

	public void SetFillPen(zvi value)
	{
		fillPen = value;
	}

	public GradientData GetClipRegion()
	{
		return clipRegion;
	}

	public void SetClipRegion(GradientData value)
	{
		clipRegion = value;
	}

	public RecordFlag GetTransform()
	{
		return transform;
	}

	public void SetTransform(RecordFlag value)
	{
		transform = value;
	}

	public int GetZOrder()
	{
		return zOrder;
	}

	public void SetZOrder(int value)
	{
		zOrder = value;
	}

	public float GetScaleX()
	{
		return scaleX;
	}

	public void SetScaleX(float value)
	{
		scaleX = value;
	}

	public float GetScaleY()
	{
		return scaleY;
	}

	public void SetScaleY(float value)
	{
		scaleY = value;
	}

	public jmt GetMask()
	{
		return mask;
	}

	public void SetMask(jmt value)
	{
		mask = value;
	}
}
