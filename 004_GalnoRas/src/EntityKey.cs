/*
 * Value-type wrapper around a LengthOrNormal, created from a CSS length through FromSource and
 * reporting the letter-spacing property. Equality and hashing delegate to the wrapped value.
 */
using System;
using System.Diagnostics;

internal struct EntityKey : IStatusSource, IEquatable<EntityKey>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly LengthOrNormal value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly EntityKey Default;

    private EntityKey(LengthOrNormal value)
    {
        this.value = value;
    }

    static EntityKey()
    {
    }

    public CssProperty Progress() => CssProperty.LetterSpacing;

	/// <summary>
	/// True exactly when the wrapped value reports itself as normal.
	/// </summary>
	public bool IsBusy() => this.value.IsNormal();

	public LengthOrNormal GetValue()
	{
		return value;
	}

	public string Status() => value.Describe();

	public bool Equals(EntityKey other)
	{
		return value == other.value;
	}

	public override bool Equals(object obj)
	{
		// Null and objects of any other type compare unequal, while a boxed EntityKey is unboxed
		// and compared by value.
		if (ValueValidator.IsNull(obj))
		{
			return false;
		}
		if (obj is EntityKey)
		{
			return this.Equals((EntityKey)obj);
		}
		return false;
	}

	public static bool operator ==(EntityKey left, EntityKey right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(EntityKey left, EntityKey right)
	{
		return !left.Equals(right);
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public static EntityKey FromSource(CssLength2 source)
	{
		return new EntityKey(LengthOrNormal.Create(source));
	}
}
