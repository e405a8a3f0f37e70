/*
 * A bounded element holding text and a tag, whose renderer kind is always Link. Text that
 * UriPathHelper.IsFragmentOnly accepts loses its first character, goes through
 * BookmarkAnchor.SanitizeName and is flagged as escaped.
 */
using System.Drawing;

internal sealed class EscapedTextElement : BoundedElement
{
	private readonly bool isEscaped;

	private readonly string text;

	private readonly string tag;

	public EscapedTextElement(RectangleF bounds, string text, string tag)
		: base(bounds)
	{
		if (UriPathHelper.IsFragmentOnly(text))
		{
			isEscaped = true;
			this.text = BookmarkAnchor.SanitizeName(text.Substring(1));
		}
		else
		{
			isEscaped = false;
			this.text = text;
		}
		this.tag = tag;
	}

	/// <summary>
	/// CreateCopy uses this constructor so the copy keeps the stored text as it is, rather than
	/// stripping and sanitizing it a second time.
	/// </summary>
	private EscapedTextElement(RectangleF bounds, bool isEscaped, string text, string tag)
		: base(bounds)
	{
		this.isEscaped = isEscaped;
		this.text = text;
		this.tag = tag;
	}

	public override BoundedElement CreateCopy()
	{
		EscapedTextElement copy = new EscapedTextElement(GetBounds(), isEscaped, text, tag);
		copy.SetOrder(GetOrder());
		return copy;
	}

	public bool IsEscaped()
	{
		return isEscaped;
	}

	public string GetText()
	{
		return text;
	}

	public string GetTag()
	{
		return tag;
	}

	public override ElementKind5 CreateRenderer()
	{
		return ElementKind5.Link;
	}
}
