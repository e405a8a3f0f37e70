/*
 * A text run that holds a string plus its own style and paragraph objects. The constructors copy
 * formatting into these objects through CopyFrom, and every assignment to Text goes through the
 * setter's checks.
 */
using System;

[TagAttribute]
internal sealed class PlainTextSegment : ITextRun
{
	private string text = string.Empty;

	private ParagraphProperties paragraph = new ParagraphProperties();

	private TextStyle4 style = new TextStyle4();

	public PlainTextSegment()
	{
	}

	public PlainTextSegment(string text, ITextStyle style, IParagraphFormat paragraph)
	{
		if (style == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312901271));
		}
		if (paragraph == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312901290));
		}
		Style.CopyFrom(style);
		Paragraph.CopyFrom(paragraph);
		Text = text;
	}

	public PlainTextSegment(ITextRun so, string text)
	{
		if (so == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312901281));
		}
		Paragraph.CopyFrom(so.Paragraph);
		Style.CopyFrom(so.Style);
		Text = text;
	}

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			// A value may contain the tested string only at its end.
			if (value.Contains(StringDecoder.DecodeString(312691213)) && !value.EndsWith(StringDecoder.DecodeString(312691213)))
			{
				throw new ResourceException2(StringDecoder.DecodeString(312901300));
			}
			// More than one carriage return is rejected: "a\rb" splits into 2 parts and passes,
			// while "a\rb\r" splits into 3 and throws.
			if (value.Split('\r').Length > 2)
			{
				throw new ResourceException2(StringDecoder.DecodeString(312901239));
			}
			text = value;
		}
	}

	public ITextStyle Style
	{
		get
		{
			return style;
		}
	}

	public IParagraphFormat Paragraph
	{
		get
		{
			return paragraph;
		}
	}
}
