/*
 * Base for border-radius values that are either an explicit pair of lengths or one of the keywords
 * inherit, initial or unset, chosen by valueKind 0 to 3. Revision turns the stored state into CSS
 * text, and both Serialize overloads pass it with the subclass's Version to CssWriter.vqd.
 * Equality and hashing use valueKind and radius, and AreEqual also requires the same runtime type.
 */
using System;
using System.Diagnostics;
using System.IO;

internal abstract class BorderRadiusValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly byte valueKind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly LengthPair2 radius;

	public abstract string Version();

	protected BorderRadiusValue()
	{
		valueKind = 0;
		radius = LengthPair2.Default;
	}

	protected BorderRadiusValue(byte valueKind, LengthPair2 radius)
	{
		this.valueKind = valueKind;
		this.radius = radius;
	}

	public bool IsDeprecated()
	{
		return false;
	}

	public ValueKind Origin()
	{
		return ValueKind.border_radius;
	}

	/// <summary>
	/// True only for an explicit value whose radius IsZero; every keyword value returns false.
	/// </summary>
	public bool HashKey()
	{
		if (valueKind == 0)
		{
			return radius.IsZero();
		}
		return false;
	}

	public bool IsStable()
	{
		return valueKind > 0;
	}

	public bool IsExplicitValue()
	{
		return valueKind == 0;
	}

	/// <summary>
	/// Keyword values carry no usable radius, so reading it throws unless valueKind is 0.
	/// </summary>
	public LengthPair2 GetRadius()
	{
		if (!IsExplicitValue())
		{
			throw new InvalidOperationException("Current value is Global, but not the border-redius-defined");
		}
		return radius;
	}

	protected abstract bool EqualsCore(BorderRadiusValue other);

	public abstract bool Equals(IVersionedItem other);

	public string Revision()
	{
		switch (valueKind)
		{
		case 0:
			return radius.ToCssString();
		case 1:
			return "inherit";
		case 2:
			return "initial";
		case 3:
			return "unset";
		}
		throw new InvalidOperationException($"Unexpected value '{valueKind}' has occurred");
	}

	public string Serialize(FormatOptions options)
	{
		return CssWriter.vqd(Version(), Revision(), options);
	}

	public void Serialize(FormatOptions options, TextWriter writer)
	{
		CssWriter.vqd(Version(), Revision(), options, writer);
	}

	public override int GetHashCode()
	{
		return (valueKind.GetHashCode() * 397) ^ radius.GetHashCode();
	}

	protected static bool AreEqual(BorderRadiusValue first, object second)
	{
		if (!(second is BorderRadiusValue))
		{
			return false;
		}
		return AreEqual(first, (BorderRadiusValue)second);
	}

	/// <summary>
	/// Reference equality first covers the both-null case; then a null on one side or a different
	/// subclass gives false before the fields are compared.
	/// </summary>
	protected static bool AreEqual(BorderRadiusValue first, BorderRadiusValue second)
	{
		if ((object)first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		if (first.GetType() != second.GetType())
		{
			return false;
		}
		if (first.valueKind == second.valueKind)
		{
			return first.radius.Equals(second.radius);
		}
		return false;
	}
}
