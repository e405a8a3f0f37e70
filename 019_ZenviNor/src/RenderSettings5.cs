/*
 * Holds settings for one page: a number taken from the page index argument, width, height and
 * depth, a title, padding margins and a scale, each with a getter and setter. The tuple
 * constructor forwards the size's width, height and depth to the plain constructor, then sets the
 * margins and scale from the tuple.
 */
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class RenderSettings5
{
	private int resolution;

	private float pageWidth;

	private float pageHeight;

	private float pageDepth;

	private Margins padding;

	private float scale;

	private string title;

	public RenderSettings5(int pageIndex, float width, float height, float depth, string pageName)
	{
		// The page index argument is stored as the resolution value.
		resolution = pageIndex;
		pageWidth = width;
		pageHeight = height;
		pageDepth = depth;
		// A null page name becomes an empty title. SetTitle does no such replacement, so a title
		// set later can still be null.
		title = pageName ?? string.Empty;
	}

	/// <summary>
	/// Only this constructor sets padding and scale. Settings built with the plain constructor
	/// leave both at their default values, so scale is 0.
	/// </summary>
	public RenderSettings5(int pageIndex, (SizeF, Margins, float) pageSizeInfo, string pageName)
		: this(pageIndex, pageSizeInfo.Item1.Width, pageSizeInfo.Item1.Height, pageSizeInfo.Item1.Depth, pageName)
	{
		padding = pageSizeInfo.Item2;
		scale = pageSizeInfo.Item3;
	}

	public int GetResolution()
	{
		return resolution;
	}

	public void SetResolution(int value)
	{
		resolution = value;
	}

	public float GetPageWidth()
	{
		return pageWidth;
	}

	public void SetPageWidth(float value)
	{
		pageWidth = value;
	}

	public float GetPageHeight()
	{
		return pageHeight;
	}

	public void SetPageHeight(float value)
	{
		pageHeight = value;
	}

	public float GetPageDepth()
	{
		return pageDepth;
	}

	public void SetPageDepth(float value)
	{
		pageDepth = value;
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string value)
	{
		title = value;
	}

	public Margins GetPadding()
	{
		return padding;
	}

	public void SetPadding(Margins value)
	{
		padding = value;
	}

	internal float GetScale()
	{
		return scale;
	}

	internal void SetScale(float value)
	{
		scale = value;
	}
}
