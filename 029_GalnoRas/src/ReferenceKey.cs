/*
 * An immutable font reference keyed by a kind byte and an aspect ratio. FromNode, FromLeft and
 * FromRight create kinds 0, 1 and 2; kind 1 reports bold, kind 2 italic, kind 0 neither. The
 * family name joins a kind prefix, a separator and the ratio's text, and equality and hashing use
 * both fields.
 */
using System;

internal struct ReferenceKey : IFontStyle, IFontReference, IEquatable<IFontReference>, IEquatable<ReferenceKey>
{
	private readonly byte kind;

	private readonly AspectRatio ratio;

	private ReferenceKey(byte kind, AspectRatio ratio)
	{
		this.kind = kind;
		this.ratio = ratio;
	}

	public bool IsBold()
	{
		return this.kind == 1;
	}

	public bool IsItalic()
	{
		return this.kind == 2;
	}

	private string GetKindPrefix()
	{
		if (this.kind == 1)
		{
			return StringTable.Lookup(678502876);
		}
		if (this.kind == 2)
		{
			return StringTable.Lookup(678502693);
		}
		return StringTable.Lookup(678502670);
	}

	public string GetStyleName()
	{
		return this.ratio.ToString();
	}

	public string GetFamilyName()
	{
		// Example: FromLeft(r) gives the kind-1 prefix, then the separator, then r.ToString().
		return this.GetKindPrefix() + StringTable.Lookup(678474366) + this.GetStyleName();
	}

	public bool Equals(IFontReference other)
	{
		return other is ReferenceKey && this.Equals((ReferenceKey)other);
	}

	public bool Equals(ReferenceKey other)
	{
		return this.kind == other.kind && this.ratio == other.ratio;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return obj is ReferenceKey && this.Equals((ReferenceKey)obj);
	}

	public override int GetHashCode()
	{
		// Multiplication binds before XOR, so this is (ratio hash * 397) ^ kind hash; keys with
		// the same ratio but kinds 0, 1 and 2 get different hashes.
		return this.ratio.GetHashCode() * 397 ^ this.kind.GetHashCode();
	}

	public static ReferenceKey FromNode(AspectRatio ratio)
	{
		return new ReferenceKey(0, ratio);
	}

	public static ReferenceKey FromLeft(AspectRatio ratio)
	{
		return new ReferenceKey(1, ratio);
	}

	public static ReferenceKey FromRight(AspectRatio ratio)
	{
		return new ReferenceKey(2, ratio);
	}
}
