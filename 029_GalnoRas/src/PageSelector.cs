/*
 * Represents a page selector value: variant 0 is the universal selector, 1 a validated name, and 2
 * to 4 the First, Left and Right pseudo selectors, each mapped to fixed text by CssText. Equality
 * compares variant and name ordinally, so default(PageSelector) equals All.
 */
using System;
using System.IO;

internal struct PageSelector : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<PageSelector>
{
	public const string Name = "page";
	private readonly byte variant;
	private readonly string name;

	private PageSelector(byte kind, string value)
	{
		variant = kind;
		name = value;
	}

	public static readonly PageSelector All = new PageSelector(0, null);
	public static readonly PageSelector First = new PageSelector(2, null);
	public static readonly PageSelector Left = new PageSelector(3, null);
	public static readonly PageSelector Right = new PageSelector(4, null);

	
	public string GetPropertyName()
	{
		return StringTable.Lookup(678461656);
	}

	
	public bool HasContent()
	{
		return true;
	}

	
	public ValueKind2 ValueCategory()
	{
		return ValueKind2.Page;
	}

	
	public bool IsUniversal()
	{
		return variant == 0;
	}

	
	/// <summary>
	/// Only the named selector, variant 1, lies between universal and pseudo, so this is true for
	/// First, Left and Right.
	/// </summary>
	public bool IsPseudo()
	{
		return variant >= 2;
	}

	
	public string CssText()
	{
		switch (variant)
		{
			case 0:
				return StringTable.Lookup(678474246);
			case 1:
				return name;
			case 2:
				return StringTable.Lookup(678468093);
			case 3:
				return StringTable.Lookup(678468047);
			case 4:
				return StringTable.Lookup(678467897);
			default:
				throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), variant));
		}
	}

	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678461656),
			CssText(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678461656), CssText(), state, writer);
	}

	public bool Equals(PageSelector other)
	{
		return variant == other.variant && string.Equals(name, other.name, StringComparison.Ordinal);
	}
	bool IEquatable<ITextNode>.Equals(ITextNode o)
	{
		return Equals(o);
	}
	public override bool Equals(object o)
	{
		if (o == null)
		{
			return false;
		}

		return o is PageSelector && Equals((PageSelector)o);
	}

	public override int GetHashCode()
	{
		// Multiplies variant by 397 before the XOR with the name hash; All (0, null) hashes to 0.
		return (int)variant * 397 ^ (name != null ? name.GetHashCode() : 0);
	}

	public static bool operator ==(PageSelector a, PageSelector b)
	{
		return a.Equals(b);
	}

	public static bool operator !=(PageSelector a, PageSelector b)
	{
		return !a.Equals(b);
	}

	/// <summary>
	/// A name is refused when IdentifierRules.ValidateOptionName returns a location, whose display
	/// name goes into the message, or when it matches the universal selector's text ignoring case,
	/// so a named selector never prints the same as All.
	/// </summary>
	public static PageSelector FromName(string value)
	{
		FileLocation location;
		if ((location = IdentifierRules.ValidateOptionName(value)) != null)
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678583524), value, location.GetDisplayName()), StringTable.Lookup(678583504));
		}

		if (String.Equals(StringTable.Lookup(678474246), value, StringComparison.OrdinalIgnoreCase))
		{
			throw new ArgumentException(StringTable.Lookup(678583341), StringTable.Lookup(678583315));
		}

		return new PageSelector(1, value);
	}
}
