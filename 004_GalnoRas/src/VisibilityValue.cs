/*
 * Represents the CSS visibility property as one of six keywords stored by ordinal, with a shared
 * instance for each. It serializes through HtmlSerializer under the property name, compares by
 * ordinal, ranks keywords for merging, and parses keyword text back into a value.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct VisibilityValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<VisibilityValue>
{
	// Fields
	public const string Name = "visibility";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte ordinal;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly VisibilityValue Visible = new VisibilityValue(0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly VisibilityValue Hidden = new VisibilityValue(1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly VisibilityValue Collapse = new VisibilityValue(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly VisibilityValue Inherit = new VisibilityValue(3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly VisibilityValue Initial = new VisibilityValue(4);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly VisibilityValue Unset = new VisibilityValue(5);

	// Methods
	private VisibilityValue(byte value)
	{
		ordinal = value;
	}

	public string PropertyName()
	{
		return Name;
	}

	public bool IsValid()
	{
		return true;
	}

	public CssValueKind InitialValueCategory()
	{
		// The category is the same for every value.
		return CssValueKind.Inherited;
	}

	public bool HasLowerPriorityForMerging()
	{
		// Only Visible yields to other values when merging.
		return ordinal == 0;
	}

	public bool HasHigherPriorityForMerging()
	{
		// The global keywords inherit, initial and unset (3 to 5) outrank others when merging;
		// hidden and collapse are neither higher nor lower.
		return ordinal >= 3 && ordinal <= 5;
	}

	public string ToLowerCaseStandardKeyword()
	{
		switch (ordinal)
		{
			case 0:
				return "visible";
			case 1:
				return "hidden";
			case 2:
				return "collapse";
			case 3:
				return "inherit";
			case 4:
				return "initial";
			case 5:
				return "unset";
		}
		// Unreachable through the shared instances, since the private constructor is only called
		// with 0 to 5.
		throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", ordinal));
	}

	public string ToCssString(IStringAttributes attributes)
	{
		return HtmlSerializer.FormatCssDeclaration(Name, ToLowerCaseStandardKeyword(), attributes);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, ToLowerCaseStandardKeyword(), attributes, writer);
	}

	public bool Equals(VisibilityValue other)
	{
		return ordinal == other.ordinal;
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Routes through Equals(object), so only another VisibilityValue with the same ordinal is
		// equal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return (obj is VisibilityValue) && Equals((VisibilityValue)obj);
	}

	public override int GetHashCode()
	{
		return ordinal.GetHashCode();
	}

	public static bool operator ==(VisibilityValue left, VisibilityValue right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(VisibilityValue left, VisibilityValue right)
	{
		return !left.Equals(right);
	}

	public static VisibilityValue? TryFromKeyword(string keyword)
	{
		if (string.Equals("visible", keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Visible;
		}
		if (string.Equals("hidden", keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Hidden;
		}
		if (string.Equals("collapse", keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Collapse;
		}
		// Only the three value keywords parse, case-insensitively; inherit, initial, unset and
		// unknown text all give null.
		return null;
	}
}
