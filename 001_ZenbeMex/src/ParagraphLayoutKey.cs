/// <summary>
/// Immutable key holding an alignment key, indentation, bidi flag, text direction and level, built
/// from a paragraph or a cell's first paragraph. The factories derive alignment and direction from
/// the paragraph format and a right-to-left context flag. Equals and GetHashCode cover all five
/// fields, so equal keys hash alike.
/// </summary>
internal sealed class ParagraphLayoutKey
{
	private readonly crc alignmentKey;

	private readonly kbv indentation;

	private readonly bool isBidi;

	private readonly TextDirection2 textDirection;

	private readonly int level;

	/// <summary>
	/// Uses zero for alignment, indentation and level and ContextDependent direction; like both
	/// factories it sets isBidi to true.
	/// </summary>
	internal static readonly ParagraphLayoutKey Default = new ParagraphLayoutKey((crc)0, (kbv)0, true, TextDirection2.ContextDependent, 0);

	internal ParagraphLayoutKey(crc alignmentKey, kbv indentation, bool isBidi, TextDirection2 textDirection, int level)
	{
		this.alignmentKey = alignmentKey;
		this.indentation = indentation;
		this.isBidi = isBidi;
		this.textDirection = textDirection;
		this.level = level;
	}

	internal static ParagraphLayoutKey CreateFromParagraph(ZenbeMex.Paragraph paragraph, bool rightToLeftContext, int level, kbv indentation)
	{
		crc alignment = ComputeAlignmentKey(paragraph, rightToLeftContext);
		TextDirection2 direction = ComputeTextDirection(paragraph, rightToLeftContext);
		return new ParagraphLayoutKey(alignment, indentation, true, direction, level);
	}

	/// <summary>
	/// Alignment and direction come from the cell's first paragraph only.
	/// </summary>
	internal static ParagraphLayoutKey CreateFromCell(ZenbeMex.Tables.Cell cell, bool rightToLeftContext, int level, kbv indentation)
	{
		crc alignment = ComputeAlignmentKey(cell.FirstParagraph, rightToLeftContext);
		TextDirection2 direction = ComputeTextDirection(cell.FirstParagraph, rightToLeftContext);
		return new ParagraphLayoutKey(alignment, indentation, true, direction, level);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != typeof(ParagraphLayoutKey))
		{
			return false;
		}
		ParagraphLayoutKey other = (ParagraphLayoutKey)obj;
		if (other.GetAlignmentKey() == GetAlignmentKey() && other.GetIndentation() == GetIndentation() && other.GetIsBidi() == GetIsBidi() && other.GetTextDirection() == GetTextDirection())
		{
			return other.GetLevel() == GetLevel();
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Combines the fields in order with the multiplier 397 and XOR, so keys equal under Equals
		// always hash alike.
		return ((((((int)GetAlignmentKey() * 397) ^ (int)GetIndentation()) * 397) ^ GetIsBidi().GetHashCode()) * 397 ^ GetTextDirection().GetHashCode()) * 397 ^ GetLevel();
	}

	private static TextDirection2 ComputeTextDirection(ZenbeMex.Paragraph paragraph, bool rightToLeftContext)
	{
		if (paragraph == null)
		{
			return TextDirection2.ContextDependent;
		}
		if (paragraph.ParagraphFormat.Bidi)
		{
			return TextDirection2.RightToLeft;
		}
		// Bidi wins first. Otherwise a right-to-left context, or a 265 attribute on the paragraph
		// or any style in its chain, gives LeftToRight, and only a paragraph with neither stays
		// ContextDependent.
		if (!rightToLeftContext && !HasDirectionAttribute(paragraph))
		{
			return TextDirection2.ContextDependent;
		}
		return TextDirection2.LeftToRight;
	}

	private static bool HasDirectionAttribute(ZenbeMex.Paragraph paragraph)
	{
		if (paragraph.fhlu().eekw(265) != null)
		{
			return true;
		}
		// Walks from the paragraph's style through each fiva() link until null, so an attribute on
		// any ancestor style counts.
		for (ZenbeMex.Style style = paragraph.fhls(); style != null; style = style.fiva())
		{
			if (style.fiuu().eekw(265) != null)
			{
				return true;
			}
		}
		return false;
	}

	private static crc ComputeAlignmentKey(ZenbeMex.Paragraph paragraph, bool rightToLeftContext)
	{
		// Left and Right swap keys when the context is right-to-left or the paragraph is bidi: a
		// Right paragraph in such a context gets 1, the key a Left paragraph gets otherwise.
		bool flag = rightToLeftContext || paragraph.ParagraphFormat.Bidi;
		switch (paragraph.ParagraphFormat.Alignment)
		{
		case ZenbeMex.ParagraphAlignment.Left:
			if (!flag)
			{
				return (crc)1;
			}
			return (crc)4;
		case ZenbeMex.ParagraphAlignment.Center:
		case ZenbeMex.ParagraphAlignment.MathElementCenterAsGroup:
			return (crc)2;
		case ZenbeMex.ParagraphAlignment.Right:
			if (!flag)
			{
				return (crc)4;
			}
			return (crc)1;
		case ZenbeMex.ParagraphAlignment.Justify:
			return (crc)5;
		case ZenbeMex.ParagraphAlignment.Distributed:
		case ZenbeMex.ParagraphAlignment.ThaiDistributed:
			return (crc)6;
		// Any alignment not listed maps to key 0.
		default:
			return (crc)0;
		}
	}

	internal crc GetAlignmentKey()
	{
		return alignmentKey;
	}

	internal kbv GetIndentation()
	{
		return indentation;
	}

	internal bool GetIsBidi()
	{
		return isBidi;
	}

	internal TextDirection2 GetTextDirection()
	{
		return textDirection;
	}

	internal int GetLevel()
	{
		return level;
	}
}
