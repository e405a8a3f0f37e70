/// <summary>
/// Mutable set of layout settings: four margins, zoom, spacing and padding as ints, plus header and
/// footer ScanReaderState objects. Setters store values as given with no range checks, so zero or
/// negative numbers pass through, and unset fields read as 0 or null.
/// </summary>
internal sealed class LayoutMetrics
{
	private int marginLeft;

	private int marginTop;

	private int marginRight;

	private int marginBottom;

	/// <summary>
	/// Kept as a raw int; nothing in this class clamps or scales it.
	/// </summary>
	private int zoom;

	private int spacing;

	private int padding;

	private ScanReaderState header;

	private ScanReaderState footer;

	public int GetMarginLeft()
	{
		return marginLeft;
	}

	public void SetMarginLeft(int marginLeft_)
	{
		marginLeft = marginLeft_;
	}

	public int GetMarginTop()
	{
		return marginTop;
	}

	public void SetMarginTop(int marginTop_)
	{
		marginTop = marginTop_;
	}

	public int GetMarginRight()
	{
		return marginRight;
	}

	public void SetMarginRight(int marginRight_)
	{
		marginRight = marginRight_;
	}

	public int GetMarginBottom()
	{
		return marginBottom;
	}

	public void SetMarginBottom(int marginBottom_)
	{
		marginBottom = marginBottom_;
	}

	public int GetZoom()
	{
		return zoom;
	}

	public void SetZoom(int zoom_)
	{
		zoom = zoom_;
	}

	public int GetSpacing()
	{
		return spacing;
	}

	public void SetSpacing(int spacing_)
	{
		spacing = spacing_;
	}

	public int GetPadding()
	{
		return padding;
	}

	public void SetPadding(int padding_)
	{
		padding = padding_;
	}

	public ScanReaderState GetHeader()
	{
		return header;
	}

	public void SetHeader(ScanReaderState header_)
	{
		header = header_;
	}

	public ScanReaderState GetFooter()
	{
		return footer;
	}

	public void SetFooter(ScanReaderState footer_)
	{
		footer = footer_;
	}
}
