/*
 * Represents one of four CSS pseudo-elements as a byte code from 0 to 3, exposed through static
 * instances. ToCssName maps the code to its CSS name, and ToString prefixes it with "::". Parse
 * trims the text, strips leading colons and matches the name case-insensitively. It returns null
 * for blank or unknown text. Equality with another PseudoElement compares codes, and equality with
 * any IEquatableLink goes through SelectorEqualityComparer.
 */
using System;

internal struct PseudoElement : IEquatableLink, IEquatable<IEquatableLink>, IEquatable<PseudoElement>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte value;

	private PseudoElement(byte value)
	{
		this.value = value;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PseudoElement FirstLine = new PseudoElement(0);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PseudoElement FirstLetter = new PseudoElement(1);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PseudoElement Before = new PseudoElement(2);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PseudoElement After = new PseudoElement(3);

	public string ToCssName()
	{
		switch (value)
		{
			case 0:
				return "first-line";
			case 1:
				return "first-letter";
			case 2:
				return "before";
			case 3:
				return "after";
			default:
				throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
		}
	}

	public bool Equals(PseudoElement other)
	{
		return value == other.value;
	}

	public override string ToString()
	{
		return "::" + ToCssName();
	}

	public bool Equals(IEquatableLink other)
	{
		return new SelectorEqualityComparer().Equals(this, other);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public PackedQuad Link()
	{
		return PackedQuad.LowUnit;
	}

	public static PseudoElement? Parse(string text)
	{
		if (TextDirectionAlt.IsNullOrWhiteSpace(text))
		{
			return null;
		}
		// TrimStart removes any number of leading colons. For example, "  ::Before " becomes
		// "Before" and matches Before, and ":after" matches After.
		string candidate = text.Trim().TrimStart(':');
		if ("first-line".Equals(candidate, StringComparison.OrdinalIgnoreCase))
		{
			return FirstLine;
		}
		else if ("first-letter".Equals(candidate, StringComparison.OrdinalIgnoreCase))
		{
			return FirstLetter;
		}
		else if ("before".Equals(candidate, StringComparison.OrdinalIgnoreCase))
		{
			return Before;
		}
		else if ("after".Equals(candidate, StringComparison.OrdinalIgnoreCase))
		{
			return After;
		}
		return null;
	}
}
