/// <summary>
/// Holds text box settings: a paragraph-format anchor, font layout, width, orientation and a locked
/// flag, each behind a getter and setter. A new instance starts with a fresh ParagraphFormatData2
/// anchor and width 0.0, while layout is null, orientation has its default and locked is false.
/// </summary>
internal class TextBoxSettings : NamedStyle
{
	internal TextBoxSettings()
	{
		SetAnchor(new ParagraphFormatData2());
		SetWidth(0.0);
	}

	internal FontProperties GetLayout()
	{
		return layout;
	}

	internal void SetLayout(FontProperties value)
	{
		layout = value;
		return;
	}

	internal ParagraphFormatData2 GetAnchor()
	{
		return anchor;
	}

	internal void SetAnchor(ParagraphFormatData2 value)
	{
		anchor = value;
		return;
	}

	internal double GetWidth()
	{
		return width;
	}

	internal void SetWidth(double value)
	{
		width = value;
		return;
	}

	internal ZenbeMex.TextOrientation GetOrientation()
	{
		return orientation;
	}

	internal void SetOrientation(ZenbeMex.TextOrientation value)
	{
		orientation = value;
		return;
	}

	internal bool GetLocked()
	{
		return locked;
	}

	internal void SetLocked(bool value)
	{
		locked = value;
		return;
	}

	private ParagraphFormatData2 anchor;

	private FontProperties layout;

	private double width;

	private ZenbeMex.TextOrientation orientation;

	private bool locked;
}
