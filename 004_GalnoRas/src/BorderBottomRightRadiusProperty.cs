using System;
using System.Diagnostics;

/// <summary>
/// The value of the border-bottom-right-radius is a pair of length or percentage, forming the size of an ellipse.
/// </summary>
internal sealed partial class BorderBottomRightRadiusProperty : CssValue3, IEquatable<BorderBottomRightRadiusProperty>
{
	/// <summary>
	/// Fixed name returned by GetPropertyName for every instance of this type.
	/// </summary>
	public const string Name = "border-bottom-right-radius";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomRightRadiusProperty Variant1 = new BorderBottomRightRadiusProperty(1, LengthPair.altk);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomRightRadiusProperty Variant2 = new BorderBottomRightRadiusProperty(2, LengthPair.altk);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderBottomRightRadiusProperty Variant3 = new BorderBottomRightRadiusProperty(3, LengthPair.altk);

	public override string GetPropertyName()
	{
		return Name;
	}

	/// <summary>
	/// Indicates whether the current <see cref="BorderBottomRightRadiusProperty" /> is equal to another <see cref="BorderBottomRightRadiusProperty" /> object.
	/// </summary>
	/// <param name="other">A <see cref="BorderBottomRightRadiusProperty" /> object to compare with this object.</param>
	/// <returns>
	///   <b>true</b> if the current object is equal to the other parameter; otherwise, <b>false</b>.
	/// </returns>
	public bool Equals(BorderBottomRightRadiusProperty other)
	{
		// Every equality path, including the operators, goes through the same helper, so ==, !=
		// and both Equals overloads always agree.
		return CssValue3.appg(this, other);
	}

	/// <summary>
	/// Determines whether the specified object is equal to the current <see cref="BorderBottomRightRadiusProperty" />.
	/// </summary>
	/// <param name="obj">The object to compare with the current <see cref="BorderBottomRightRadiusProperty" />.</param>
	/// <returns>
	///   <b>true</b> if the specified <see cref="T:System.Object" /> is equal to the current <see cref="BorderBottomRightRadiusProperty" />; otherwise, <b>false</b>.
	/// </returns>
	public override bool Equals(object obj)
	{
		return CssValue3.appg(this, obj);
	}

	protected override bool EqualsCore(CssValue3 other)
	{
		return CssValue3.appg(this, other);
	}

	public override bool Equals(IValueItem other)
	{
		return CssValue3.appg(this, other);
	}

	/// <summary>Serves as a hash function for a particular type.</summary>
	/// <returns>A hash code for the current <see cref="BorderBottomRightRadiusProperty" />.</returns>
	public override int GetHashCode()
	{
		// Equal values must have equal base hashes; multiplying by a constant keeps that. The
		// product can leave the int range, and in the default unchecked context it wraps instead
		// of throwing.
		return 666 * base.GetHashCode();
	}

	public static bool operator ==(BorderBottomRightRadiusProperty a, BorderBottomRightRadiusProperty b)
	{
		return CssValue3.appg(a, b);
	}

	public static bool operator !=(BorderBottomRightRadiusProperty a, BorderBottomRightRadiusProperty b)
	{
		return !CssValue3.appg(a, b);
	}

	public static BorderBottomRightRadiusProperty Create(LengthPair value)
	{
		return new BorderBottomRightRadiusProperty(0, value);
	}
}
