/*
 * Holds a section's layout settings and writes them as one dictionary through EmitContent. Spacing
 * values start at SpacingValue.Auto and flags at false. EmitContent writes an entry only when a
 * value differs from that start, so an untouched instance writes an empty dictionary. The mode is
 * written only when UseMode is true and the mode is not LayoutMode.None.
 */
using System;

internal sealed class SectionStyle : BlockWriter
{
	/// <summary>
	/// Auto on the four spacing fields means nothing is written for them.
	/// </summary>
	private SpacingValue indent = SpacingValue.Auto;

	private SpacingValue spacing = SpacingValue.Auto;

	private SpacingValue lineSpacing = SpacingValue.Auto;

	private SpacingValue paragraphSpacing = SpacingValue.Auto;

	private LayoutMode mode;

	/// <summary>
	/// Controls whether mode is written; setting Mode alone puts nothing in the output.
	/// </summary>
	private bool useMode;

	private bool hidden;

	private bool bold;

	private bool compact;

	private bool locked;

	private bool reversed;

	private bool suppressed;

	internal SectionStyle(ElementContext context)
		: base(context)
	{
	}

	public bool Suppressed()
	{
		return suppressed;
	}

	public void Suppressed(bool value)
	{
		suppressed = value;
	}

	public bool Reversed()
	{
		return reversed;
	}

	public void Reversed(bool value)
	{
		reversed = value;
	}

	public bool Locked()
	{
		return locked;
	}

	public void Locked(bool value)
	{
		locked = value;
	}

	public bool Compact()
	{
		return compact;
	}

	public void Compact(bool value)
	{
		compact = value;
	}

	public bool Bold()
	{
		return bold;
	}

	public void Bold(bool value)
	{
		bold = value;
	}

	public bool Hidden()
	{
		return hidden;
	}

	public void Hidden(bool value)
	{
		hidden = value;
	}

	public LayoutMode Mode()
	{
		return mode;
	}

	public void Mode(LayoutMode value)
	{
		// Only the five listed modes are accepted. Any other value, such as an integer cast to
		// LayoutMode, throws ArgumentOutOfRangeException and leaves the current mode unchanged.
		switch (value)
		{
		case LayoutMode.None:
		case LayoutMode.Simple:
		case LayoutMode.Standard:
		case LayoutMode.Extended:
		case LayoutMode.Full:
			mode = value;
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076716198));
		}
	}

	internal bool UseMode()
	{
		return useMode;
	}

	internal void UseMode(bool value)
	{
		useMode = value;
	}

	public SpacingValue ParagraphSpacing()
	{
		return paragraphSpacing;
	}

	public void ParagraphSpacing(SpacingValue value)
	{
		paragraphSpacing = value;
	}

	public SpacingValue LineSpacing()
	{
		return lineSpacing;
	}

	public void LineSpacing(SpacingValue value)
	{
		lineSpacing = value;
	}

	public SpacingValue Spacing()
	{
		return spacing;
	}

	public void Spacing(SpacingValue value)
	{
		spacing = value;
	}

	public SpacingValue Indent()
	{
		return indent;
	}

	public void Indent(SpacingValue value)
	{
		indent = value;
	}

	protected override void EmitContent(IBinaryWriter writer)
	{
		writer.BeginDictionary();
		if (indent != SpacingValue.Auto)
		{
			// Spacing values are written as integers through EnumValues.ToInt32.
			writer.WriteIntEntry(StringTable2.Lookup(-2076716188), EnumValues.ToInt32(indent));
		}
		if (spacing != SpacingValue.Auto)
		{
			writer.WriteIntEntry(StringTable2.Lookup(-2076716149), EnumValues.ToInt32(spacing));
		}
		if (lineSpacing != SpacingValue.Auto)
		{
			writer.WriteIntEntry(StringTable2.Lookup(-2076716102), EnumValues.ToInt32(lineSpacing));
		}
		if (paragraphSpacing != SpacingValue.Auto)
		{
			writer.WriteIntEntry(StringTable2.Lookup(-2076716118), EnumValues.ToInt32(paragraphSpacing));
		}
		if (useMode && LayoutMode.None != mode)
		{
			writer.WriteIntEntry(StringTable2.Lookup(-2076716070), EnumValues.ToInt32(mode));
		}
		// Flags are written only when true, so the output never holds a flag entry set to false.
		if (hidden)
		{
			writer.WriteBoolEntry(StringTable2.Lookup(-2076716091), hidden);
		}
		if (bold)
		{
			writer.WriteBoolEntry(StringTable2.Lookup(-2076716050), bold);
		}
		if (compact)
		{
			writer.WriteBoolEntry(StringTable2.Lookup(-2076716526), compact);
		}
		if (locked)
		{
			writer.WriteBoolEntry(StringTable2.Lookup(-2076716543), locked);
		}
		if (reversed)
		{
			writer.WriteBoolEntry(StringTable2.Lookup(-2076716491), reversed);
		}
		if (suppressed)
		{
			writer.WriteBoolEntry(StringTable2.Lookup(-2076716454), suppressed);
		}
		// Entries come out in this fixed order, whatever order the setters were called in.
		writer.EndDictionary();
	}
}
