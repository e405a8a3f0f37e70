/*
 * Converts between text and AnchorPosition values for the enum registry base. Parsing upper-cases
 * the input and compares it with five resource strings. Formatting maps each of the five values to
 * its own resource string. The two directions look up separate string ids, so formatting a parsed
 * value need not give back the original text.
 */
using System;

internal sealed class AlignmentConverter : EnumRegistry
{
	protected override Enum __ndfe75d9d31ca262d172ccc8b(string value)
	{
		// Upper-casing makes the match ignore the input's case. A null value throws here, before
		// any comparison.
		string upper = value.ToUpper();
		if (upper == ResourceStrings2.GetString(-922774250))
		{
			return AnchorPosition.Center;
		}
		if (upper == ResourceStrings2.GetString(-922774247))
		{
			return AnchorPosition.Inset;
		}
		if (upper == ResourceStrings2.GetString(-922773779))
		{
			return AnchorPosition.Outset;
		}
		if (upper == ResourceStrings2.GetString(-922773776))
		{
			return AnchorPosition.Left;
		}
		if (upper == ResourceStrings2.GetString(-922773819))
		{
			return AnchorPosition.Right;
		}
		// Text matching none of the five names throws, so an unknown name never falls back to a
		// default position.
		throw new ArgumentException();
	}

	protected override string FormatName(Enum value)
	{
		switch ((AnchorPosition)value)
		{
		case AnchorPosition.Center:
			return ResourceStrings2.GetString(-922773815);
		case AnchorPosition.Inset:
			return ResourceStrings2.GetString(-922773796);
		case AnchorPosition.Outset:
			return ResourceStrings2.GetString(-922773856);
		case AnchorPosition.Left:
			return ResourceStrings2.GetString(-923674901);
		case AnchorPosition.Right:
			return ResourceStrings2.GetString(-923787450);
		default:
			// Only the five listed positions format; any other value cast to AnchorPosition
			// throws.
			throw new ArgumentException();
		}
	}
}
