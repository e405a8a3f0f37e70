/*
 * A text form annotation that holds its value, an optional separate plain-text copy for rich text,
 * and its font, color, size and line settings. It reports itself to a visitor only while
 * displayed. The main constructor widens the given area by 1.75 units on each side. PlainText uses
 * its own string only while IsRichText is true; otherwise it reads and writes Value.
 */
using System;
using System.Drawing;

#region Classes

[Serializable]
internal sealed class TextField : Annotation
{
	#region TextField Field
	private bool isRichText;
	private int maxLength;
	private static readonly FontSpec StandardFont;
	private bool isMultiline;
	private float lineHeight;
	private string text = string.Empty;
	private string plainText = string.Empty;
	private SizeF size = SizeF.Empty;
	private ArgbColor fontColor = ArgbColor.Black;
	private FontSpec defaultFont = StandardFont;
	#endregion

	#region Constructors
	public TextField(PointF location, string name, SizeF fieldSize, bool richText)
		: base(new PointF(location.X - 1.75f, location.Y), name)
	{
		// Example: location (100, 50) with width 200 gives origin (98.25, 50) and width 203.5.
		size = new SizeF(fieldSize.Width + 3.5f, fieldSize.Height);
		isRichText = richText;
	}

	/// <summary>
	/// Skips the widening, so the fields keep their initial values: empty strings, empty size,
	/// black and StandardFont.
	/// </summary>
	public TextField()
	{
	}

	static TextField()
	{
		// Runs once before first use, so every instance starts with this shared font as its
		// DefaultFont.
		StandardFont = FontRegistry2.GetDefaultInstance().CreateFont(StringDecoder.DecodeString(312485419), 12f, FontStyle.Regular);
	}
	#endregion

	#region Methods
	public override void Accept(ElementVisitor visitor)
	{
		if (IsDisplayed())
		{
			visitor.VisitCag(this);
		}
	}
	#endregion

	#region Properties
	public bool IsRichText
	{
		get
		{
			return isRichText;
		}
		set
		{
			isRichText = value;
		}
	}

	public int MaxLength
	{
		get
		{
			return maxLength;
		}
		set
		{
			maxLength = value;
		}
	}

	public string Value
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

	public string PlainText
	{
		get
		{
			if (isRichText)
			{
				return plainText;
			}
			return text;
		}
		set
		{
			if (isRichText)
			{
				// Toggling IsRichText later switches which string PlainText exposes; the other
				// string is kept.
				plainText = value;
				return;
			}
			text = value;
		}
	}

	public FontSpec DefaultFont
	{
		get
		{
			return defaultFont;
		}
		set
		{
			defaultFont = value;
		}
	}

	public SizeF Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}

	public ArgbColor FontColor
	{
		get
		{
			return fontColor;
		}
		set
		{
			fontColor = value;
		}
	}

	/// <summary>
	/// Rebuilt from Origin and Size on every read, so it follows later changes to either.
	/// </summary>
	public override RectangleF BoundingBox
	{
		get
		{
			var origin = Origin;
			return new RectangleF(origin, Size);
		}
	}

	public float LineHeight
	{
		get
		{
			return lineHeight;
		}
		set
		{
			lineHeight = value;
		}
	}

	public bool IsMultiline
	{
		get
		{
			return isMultiline;
		}
		set
		{
			isMultiline = value;
		}
	}
	#endregion
}
#endregion
