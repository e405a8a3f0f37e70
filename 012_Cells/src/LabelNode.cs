/*
 * Holds a label layout node's text, cbz font, bold, alignment, wrap and underline settings, plus
 * float padding, margin, spacing and indent values. Each setter ORs bit 1 and a property bit into
 * setFlags, which lets HasFlag6 report which settings were assigned. CopyFrom copies all of this,
 * flags included, before the base copy.
 */
using System;

internal sealed class LabelNode : LayoutNode
{
	private cbz font;

	private string text;

	private bool bold;

	private LabelMode alignment;

	private bool wrapped;

	private bool underlined;

	internal float PaddingLeft;

	internal float PaddingTop;

	internal float PaddingRight;

	internal float PaddingBottom;

	internal float MarginLeft;

	internal float MarginTop;

	internal float MarginRight;

	internal float MarginBottom;

	internal float LineSpacing;

	internal float ParagraphSpacing;

	internal float CharSpacing;

	internal float IndentLeft;

	internal float IndentRight;

	/// <summary>
	/// Bits record which properties were assigned: 1 for any change, 2 for text or font, 4 for
	/// bold, 8 for alignment, 16 for wrapped and 32 for underlined.
	/// </summary>
	private int setFlags;

	internal LabelNode(Workbook workbook, LayoutNode parent, ConfigSource config)
		: base(workbook, parent, config)
	{
		text = StringPool.Lookup(-187710348);
		bold = false;
		// Because the setter is used here, a new node already has bits 1 and 8 set, so setFlags
		// starts at 9.
		SetAlignment(default(LabelMode));
		wrapped = false;
		underlined = false;
		PaddingLeft = 0f;
		PaddingTop = 0f;
		PaddingRight = 0f;
		PaddingBottom = 0f;
		MarginLeft = 0f;
		MarginTop = 0f;
		MarginRight = 0f;
		MarginBottom = 0f;
		LineSpacing = 0f;
		CharSpacing = 0f;
		ParagraphSpacing = 0f;
		IndentLeft = 0f;
		IndentRight = 0f;
	}

	public bool GetWrapped()
	{
		return wrapped;
	}

	public void SetWrapped(bool value)
	{
		AddFlag4(1);
		AddFlag4(16);
		wrapped = value;
	}

	public bool GetUnderlined()
	{
		return underlined;
	}

	public void SetUnderlined(bool value)
	{
		AddFlag4(1);
		AddFlag4(32);
		underlined = value;
	}

	public LabelMode GetAlignment()
	{
		return alignment;
	}

	public void SetAlignment(LabelMode value)
	{
		AddFlag4(1);
		AddFlag4(8);
		alignment = value;
	}

	public string GetText()
	{
		return text;
	}

	/// <summary>
	/// Null or empty input is ignored and no flags change. Otherwise only the first character is
	/// kept, so "Abc" stores "A", and the font is derived from that character.
	/// </summary>
	public void SetText(string value)
	{
		if (value != null && value.Length > 0)
		{
			AddFlag4(1);
			AddFlag4(2);
			text = value[0].ToString();
			font = jsw.bzxt(text);
		}
	}

	public cbz GetFont()
	{
		return font;
	}

	/// <summary>
	/// Text is recomputed from the font so the two stay paired.
	/// </summary>
	public void SetFont(cbz value)
	{
		AddFlag4(1);
		AddFlag4(2);
		font = value;
		text = jsw.bzxl(value);
	}

	public bool GetBold()
	{
		return bold;
	}

	public void SetBold(bool value)
	{
		AddFlag4(1);
		AddFlag4(4);
		bold = value;
	}

	/// <summary>
	/// Returns true when any bit of the mask is set, so HasFlag6(6) is true if only bold was set.
	/// </summary>
	internal bool HasFlag6(int flag)
	{
		return (setFlags & flag) != 0;
	}

	internal void AddFlag4(int flag)
	{
		setFlags |= flag;
	}

	internal override void CopyFrom(LayoutNode source, CopyContext context)
	{
		LabelNode other = (LabelNode)source;
		setFlags = other.setFlags;
		font = other.font;
		text = other.text;
		bold = other.bold;
		alignment = other.alignment;
		wrapped = other.wrapped;
		underlined = other.underlined;
		PaddingLeft = other.PaddingLeft;
		PaddingTop = other.PaddingTop;
		PaddingRight = other.PaddingRight;
		PaddingBottom = other.PaddingBottom;
		MarginLeft = other.MarginLeft;
		MarginTop = other.MarginTop;
		MarginRight = other.MarginRight;
		MarginBottom = other.MarginBottom;
		LineSpacing = other.LineSpacing;
		CharSpacing = other.CharSpacing;
		ParagraphSpacing = other.ParagraphSpacing;
		IndentLeft = other.IndentLeft;
		IndentRight = other.IndentRight;
		base.CopyFrom(source, context);
	}

	/// <summary>
	/// Padding, margin, spacing and indent values are not compared.
	/// </summary>
	public override bool Equals(object obj)
	{
		LabelNode other = obj as LabelNode;
		if (other == null)
		{
			return false;
		}
		return base.Equals(obj) && setFlags == other.setFlags && font == other.font && text == other.text && bold == other.bold && alignment == other.alignment && wrapped == other.wrapped && underlined == other.underlined;
	}
}
