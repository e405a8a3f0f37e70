/*
 * Holds page setup values: margins, gutter, mirror and book-fold flags, multiple-pages mode,
 * orientation, header visibility and a different first page. Each is read and written through a
 * pair of same-named overloaded methods, and the setters store values as given, without range
 * checks.
 */
using ZenbeMex;
using ZenbeMex.Settings;

internal sealed class PageSetupSettings
{
	/// <summary>
	/// Parsed by name for each new instance; Enum.Parse throws ArgumentException if Orientation has
	/// no member with that name.
	/// </summary>
	private Orientation orientation = (Orientation)System.Enum.Parse(typeof(Orientation), "Portrait");

	private int marginLeft;

	private int marginTop;

	private int marginRight;

	private int marginBottom;

	private int gutter;

	private bool mirrorMargins;

	private bool bookFold;

	private MultiplePagesType multiplePages;

	/// <summary>
	/// Starts true; the other flags start false, and the margins and gutter start at zero.
	/// </summary>
	private bool showHeaders = true;

	private bool firstPageDifferent;

	internal int MarginLeft()
	{
		return marginLeft;
	}

	/// <summary>
	/// Nothing is checked here, so a negative or oversized margin is kept as passed.
	/// </summary>
	internal void MarginLeft(int value)
	{
		marginLeft = value;
	}

	internal int MarginTop()
	{
		return marginTop;
	}

	internal void MarginTop(int value)
	{
		marginTop = value;
	}

	internal int MarginRight()
	{
		return marginRight;
	}

	internal void MarginRight(int value)
	{
		marginRight = value;
	}

	internal int MarginBottom()
	{
		return marginBottom;
	}

	internal void MarginBottom(int value)
	{
		marginBottom = value;
	}

	internal int Gutter()
	{
		return gutter;
	}

	internal void Gutter(int value)
	{
		gutter = value;
	}

	internal bool MirrorMargins()
	{
		return mirrorMargins;
	}

	internal void MirrorMargins(bool value)
	{
		mirrorMargins = value;
	}

	internal bool BookFold()
	{
		return bookFold;
	}

	internal void BookFold(bool setting)
	{
		bookFold = setting;
	}

	internal MultiplePagesType MultiplePages()
	{
		return multiplePages;
	}

	internal void MultiplePages(MultiplePagesType value)
	{
		multiplePages = value;
	}

	internal Orientation Orientation()
	{
		return orientation;
	}

	internal void Orientation(Orientation value)
	{
		orientation = value;
	}

	internal bool ShowHeaders()
	{
		return showHeaders;
	}

	internal void ShowHeaders(bool value)
	{
		showHeaders = value;
	}

	internal bool FirstPageDifferent()
	{
		return firstPageDifferent;
	}

	internal void FirstPageDifferent(bool setting)
	{
		firstPageDifferent = setting;
	}
}
