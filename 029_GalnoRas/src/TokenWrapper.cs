/*
 * Immutable value wrapper around an OptionalReference that reports CssProperty.Position as its
 * property. Equality, both operators and the hash code all defer to the wrapped reference, and
 * within this struct FromSource is the only way to build a non-default instance, from a
 * CssLength2.
 */
using System;
using System.Drawing.Drawing2D;
using GalnoRas.Viewer;
internal struct TokenWrapper : ICssValue, IEquatable<TokenWrapper>
{
	private readonly OptionalReference reference;
	public static readonly TokenWrapper Default;
	private TokenWrapper(OptionalReference value)
	{
		reference = value;
	}
	public CssProperty Property
	{
		get
		{
			return CssProperty.Position;
		}
	}
	public bool IsEmpty
	{
		get
		{
			return reference.IsEmpty();
		}
	}
	public OptionalReference Unwrap()
	{
		return reference;
	}
	public string Text
	{
		get
		{
			return reference.GetText();
		}
	}
	/// <summary>
	/// Uses the == defined for OptionalReference, so two wrappers are equal exactly when their
	/// references compare equal that way.
	/// </summary>
	public bool Equals(TokenWrapper other)
	{
		return reference == other.reference;
	}
	public override bool Equals(object obj)
	{
		// Null is rejected first; after that, only a boxed TokenWrapper can be equal.
		if (Validation.IsNull(obj))
		{
			return false;
		}
		if (obj is TokenWrapper)
		{
			return Equals((TokenWrapper)obj);
		}
		return false;
	}
	public static bool operator ==(TokenWrapper left, TokenWrapper right)
	{
		return left.Equals(right);
	}
	public static bool operator !=(TokenWrapper left, TokenWrapper right)
	{
		return !left.Equals(right);
	}
	public override int GetHashCode()
	{
		return reference.GetHashCode();
	}
	public static TokenWrapper FromSource(CssLength2 value)
	{
		return new TokenWrapper(OptionalReference.FromReference(value));
	}
}
