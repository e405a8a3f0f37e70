/*
 * Immutable value for the CSS page-break-inside property. It holds one of five byte codes through
 * the static instances Auto (0), Avoid (1), Inherit (2), Initial (3) and Unset (4). Revision maps
 * the code to its keyword, which both serializer overloads pass to CssWriter together with the
 * property name. Equality and hashing go by the code alone.
 */
using System;
using System.IO;

internal struct PageBreakInside2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<PageBreakInside2>
{
	public const string Name = "page-break-inside";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PageBreakInside2 Auto = new PageBreakInside2(0);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PageBreakInside2 Avoid = new PageBreakInside2(1);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PageBreakInside2 Inherit = new PageBreakInside2(2);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PageBreakInside2 Initial = new PageBreakInside2(3);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly PageBreakInside2 Unset = new PageBreakInside2(4);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte value;

	private PageBreakInside2(byte value)
	{
		this.value = value;
	}

	public string Version()
	{
		return "page-break-inside";
	}

	public bool IsDeprecated()
	{
		return false;
	}

	public ValueKind Origin()
	{
		return default(ValueKind);
	}

	/// <summary>
	/// True only for Auto, the code 0.
	/// </summary>
	public bool HashKey()
	{
		return value == 0;
	}

	public bool IsStable()
	{
		// Codes 2 to 4, the keywords inherit, initial and unset, give true; auto and avoid give
		// false.
		if (value >= 2)
		{
			return value <= 4;
		}
		return false;
	}

	public string Revision()
	{
		switch (value)
		{
		case 0:
			return "auto";
		case 1:
			return "avoid";
		case 2:
			return "inherit";
		case 3:
			return "initial";
		case 4:
			return "unset";
		default:
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
		}
	}

	public string __n8d0bb5cffad157a9be152011(FormatOptions options)
	{
		return CssWriter.vqd("page-break-inside", Revision(), options);
	}

	public void __n8d0bb5cffad157a9be152011(FormatOptions options, TextWriter writer)
	{
		CssWriter.vqd("page-break-inside", Revision(), options, writer);
	}

	public bool Equals(PageBreakInside2 other)
	{
		return value == other.value;
	}

	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		// Boxes other and defers to Equals(object), so null or an IVersionedItem of any other type
		// compares unequal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is PageBreakInside2)
		{
			return Equals((PageBreakInside2)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Matches Equals: equal codes give equal hashes.
		return value.GetHashCode();
	}

	public static bool operator ==(PageBreakInside2 left, PageBreakInside2 right)
	{
		// The operators use the typed Equals, so Avoid == Avoid is true and Auto != Avoid is true.
		return left.Equals(right);
	}

	public static bool operator !=(PageBreakInside2 left, PageBreakInside2 right)
	{
		return !left.Equals(right);
	}
}
