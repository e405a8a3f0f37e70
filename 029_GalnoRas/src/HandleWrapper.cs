/*
 * Wraps an OptionalReference as a CSS value that reports the TextAlign property. Equality, both
 * operators and the hash code all defer to the wrapped reference, and FromRaw builds an instance
 * from a CSS length.
 */
using System;

internal struct HandleWrapper : ICssValue, IEquatable<HandleWrapper>
{
	private readonly OptionalReference value;

	/// <summary>
	/// Left unassigned, so it holds the struct's zero value, whose wrapped reference is
	/// default(OptionalReference).
	/// </summary>
	public static readonly HandleWrapper Default;

	private HandleWrapper(OptionalReference value)
	{
		this.value = value;
	}

	public CssProperty Property => CssProperty.TextAlign;

	public bool IsActive => value.IsEmpty();

	public OptionalReference GetHandle()
	{
		return value;
	}

	public string Text => value.GetText();

	public bool Equals(HandleWrapper other) => value == other.value;

	public override bool Equals(object obj)
	{
		if (Validation.IsNull(obj))
		{
			return false;
		}
		return obj is HandleWrapper && Equals((HandleWrapper)obj);
	}

	public static bool operator ==(HandleWrapper left, HandleWrapper right) => left.Equals(right);

	public static bool operator !=(HandleWrapper left, HandleWrapper right) => !left.Equals(right);

	public override int GetHashCode() => value.GetHashCode();

	public static HandleWrapper FromRaw(CssLength2 length)
	{
		return new HandleWrapper(OptionalReference.FromReference(length));
	}
}
