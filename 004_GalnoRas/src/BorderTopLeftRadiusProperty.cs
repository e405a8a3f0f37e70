using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// Defines the <b>border-top-left-radius</b> shorthand property.
/// </summary>
[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
internal sealed partial class BorderTopLeftRadiusProperty : BorderRadiusValue, IEquatable<BorderTopLeftRadiusProperty> {

	/// <summary>
	/// The name.
	/// </summary>
	public const string Name = "border-top-left-radius";

	/// <summary>
	/// A predefined value of the kind 1.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderTopLeftRadiusProperty Plain = new BorderTopLeftRadiusProperty(1, LengthPair2.Default);

	/// <summary>
	/// A predefined value of the kind 2.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderTopLeftRadiusProperty Rounded = new BorderTopLeftRadiusProperty(2, LengthPair2.Default);

	/// <summary>
	/// A predefined value of the kind 3.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly BorderTopLeftRadiusProperty Beveled = new BorderTopLeftRadiusProperty(3, LengthPair2.Default);

	/// <summary>
	/// Gets the name of this property.
	/// </summary>
	/// <returns>
	/// The name of this property.
	/// </returns>
	public override string Version() { return Name; }

	/// <summary>
	/// Determines whether the specified <see cref="BorderTopLeftRadiusProperty" /> is equal to this instance.
	/// </summary>
	/// <param name="other">Another <see cref="BorderTopLeftRadiusProperty" /> to compare to.</param>
	/// <returns>
	///   <c>true</c> if the specified <see cref="BorderTopLeftRadiusProperty" /> is equal to this instance; otherwise, <c>false</c>.
	/// </returns>
	public bool Equals(BorderTopLeftRadiusProperty other) {
		// All equality paths go through BorderRadiusValue.AreEqual so that Equals, the operators
		// and the base-typed override agree. Keep them in step when changing one.
		return BorderRadiusValue.AreEqual(this, other);
	}

	/// <summary>
	/// Determines whether the specified <see cref="Object" /> is equal to this instance.
	/// </summary>
	/// <param name="obj">The <see cref="Object" /> to compare with this instance.</param>
	/// <returns>
	///   <c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.
	/// </returns>
	public override bool Equals(object obj) {
		// Uses the object overload of AreEqual, which also receives arguments that are not
		// border-radius values.
		return BorderRadiusValue.AreEqual(this, obj);
	}

	/// <summary>
	/// Determines whether the specified <see cref="BorderRadiusValue" /> is equal to this instance.
	/// </summary>
	/// <param name="other">Another <see cref="BorderRadiusValue" /> to compare to.</param>
	/// <returns>
	///   <c>true</c> if the specified <see cref="BorderRadiusValue" /> is equal to this instance; otherwise, <c>false</c>.
	/// </returns>
	protected override bool __neaf9ccc5d1a0d36e5a7efb50(BorderRadiusValue other) {
		// Uses the same AreEqual path as the public overloads, so comparisons made through the
		// base type agree with them.
		return BorderRadiusValue.AreEqual(this, other);
	}

	/// <summary>
	/// Determines whether the specified <see cref="IVersionedItem" /> is equal to this instance.
	/// </summary>
	/// <param name="other">The other <see cref="IVersionedItem" />.</param>
	/// <returns>
	///   <c>true</c> if this instance is equal to specified item; otherwise, <c>false</c>.
	/// </returns>
	public override bool Equals(IVersionedItem other) {
		// The cast to object selects the same AreEqual overload as Equals(object), so an
		// IVersionedItem compares just as it would through that method.
		return BorderRadiusValue.AreEqual(this, (object)other);
	}

	/// <summary>
	/// Returns a hash code for this instance.
	/// </summary>
	/// <returns>
	/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
	/// </returns>
	public override int GetHashCode() {
		// Equal instances still hash alike because the factor is fixed. Overflow wraps in the
		// default unchecked context.
		return 333 * base.GetHashCode();
	}

	/// <summary>
	/// Determines whether the two specified instances are equal.
	/// </summary>
	/// <param name="a">The first instance.</param>
	/// <param name="b">The second instance.</param>
	/// <returns>
	/// <b>true</b> if <paramref name="a" /> is equal to <paramref name="b" />; otherwise, <b>false</b>.
	/// </returns>
	public static bool operator ==(BorderTopLeftRadiusProperty a, BorderTopLeftRadiusProperty b) {
		// The casts select the BorderRadiusValue overload of AreEqual; null operands are handed to
		// it unchanged.
		return BorderRadiusValue.AreEqual((BorderRadiusValue)a, (BorderRadiusValue)b);
	}

	/// <summary>
	/// Determines whether the two specified instances are not equal.
	/// </summary>
	/// <param name="a">The first instance.</param>
	/// <param name="b">The second instance.</param>
	/// <returns>
	/// <b>true</b> if <paramref name="a" /> is not equal to <paramref name="b" />; otherwise, <b>false</b>.
	/// </returns>
	public static bool operator !=(BorderTopLeftRadiusProperty a, BorderTopLeftRadiusProperty b) {
		// Defined as the exact negation of ==, so the two operators cannot disagree.
		return !BorderRadiusValue.AreEqual((BorderRadiusValue)a, (BorderRadiusValue)b);
	}

	/// <summary>
	/// Creates the property from the specified value.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>The property instance of the kind 0 holding the value.</returns>
	public static BorderTopLeftRadiusProperty Create(LengthPair2 value) { return new BorderTopLeftRadiusProperty(0, value); }
}
