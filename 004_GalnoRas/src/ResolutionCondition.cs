using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents the CSS resolution media feature.
/// </summary>
/// <remarks>
/// The resolution media feature describes the display resolution. Also it allows distinct
/// between definition of the display resolution of the device via min-resolution and
/// max-resolution.
/// </remarks>
[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
internal struct ResolutionCondition : IKeyedValue, IKeyedBase, IEquatable<IKeyedBase>, IEquatable<ResolutionCondition> {

	/// <summary>
	/// The kind of the condition: exact, minimum or maximum.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte kind;

	/// <summary>
	/// The resolution value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CssLength3 resolution;

	/// <summary>
	/// Initializes a new instance of the <see cref="ResolutionCondition"/> struct.
	/// </summary>
	/// <param name="kind">The kind of the condition.</param>
	/// <param name="resolution">The presentation media feature value.</param>
	private ResolutionCondition(byte kind, CssLength3 resolution) {
		// Kind is 0 for exact, 1 for minimum and 2 for maximum. Only the three factories set it,
		// and default(ResolutionCondition) reads as an exact condition.
		this.kind = kind;
		this.resolution = resolution;
	}

	/// <summary>
	/// Gets a value indicating whether this instance has minimum resolution.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance has minimum resolution; otherwise, <c>false</c>.
	/// </returns>
	public bool IsValid() {
		// True only for conditions made by ForMinResolution.
		return kind == 1;
	}

	/// <summary>
	/// Gets a value indicating whether this instance has maximum resolution.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance has maximum resolution; otherwise, <c>false</c>.
	/// </returns>
	public bool IsEmptyValue() {
		// True only for conditions made by ForMaxResolution.
		return kind == 2;
	}

	/// <summary>
	/// Kind 0, and any value other than 1 or 2, falls back to the plain feature name.
	/// </summary>
	private string GetFeatureName() {
		if (kind == 1) {
			return "min-resolution";
		}
		if (kind == 2) {
			return "max-resolution";
		}
		return "resolution";
	}

	/// <summary>
	/// Gets the raw representation of this media feature value.
	/// </summary>
	public string Namespace() {
		return resolution.SerializeDefault();
	}

	/// <summary>
	/// Returns a string that represents the CSS media feature.
	/// </summary>
	/// <returns>
	/// A <see cref="string" /> that represents this instance.
	/// </returns>
	public string Key() {
		// Example: a minimum condition whose value serializes as "2dppx" gives "min-resolution:
		// 2dppx".
		return GetFeatureName() + ": " + Namespace();
	}

	/// <summary>
	/// Determines whether the specified <see cref="IKeyedBase" /> is equal to this instance.
	/// </summary>
	/// <param name="other">Another <see cref="IKeyedBase" /> to compare to.</param>
	/// <returns>
	///   <c>true</c> if the specified <see cref="IKeyedBase" /> is equal to this instance; otherwise, <c>false</c>.
	/// </returns>
	public bool Equals(IKeyedBase other) {
		// Only another ResolutionCondition can be equal. A boxed one is unboxed and compared by
		// value.
		if (other is ResolutionCondition) { return Equals((ResolutionCondition)other); }
		return false;
	}

	/// <summary>
	/// Determines whether the specified <see cref="ResolutionCondition" /> is equal to this instance.
	/// </summary>
	/// <param name="other">Another <see cref="ResolutionCondition" /> to compare to.</param>
	/// <returns>
	///   <c>true</c> if the specified <see cref="ResolutionCondition" /> is equal to this instance; otherwise, <c>false</c>.
	/// </returns>
	public bool Equals(ResolutionCondition other) {
		// Both kind and value must match, so minimum and maximum conditions on the same length are
		// not equal.
		return kind == other.kind && resolution == other.resolution;
	}

	/// <summary>
	/// Determines whether the specified <see cref="object" /> is equal to this instance.
	/// </summary>
	/// <param name="value">The <see cref="object" /> to compare with this instance.</param>
	/// <returns>
	///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
	/// </returns>
	public override bool Equals(object value) {
		if (value is ResolutionCondition) { return Equals((ResolutionCondition)value); }
		return false;
	}

	/// <summary>
	/// Gets the hashCode of this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="int" /> representing the hashCode for this instance.
	/// </returns>
	public override int GetHashCode() {
		// The multiply binds before the XOR, so for one length the three kinds differ only in the
		// low bits: h*397, h*397^1 and h*397^2. Overflow wraps in the default unchecked context.
		return resolution.GetHashCode() * 397 ^ kind.GetHashCode();
	}

	/// <summary>
	/// Creates a new resolution with exact value.
	/// </summary>
	/// <param name="value">The length.</param>
	/// <returns>
	/// A new <see cref="ResolutionCondition" /> instance with an exact value.
	/// </returns>
	public static ResolutionCondition ForResolution(CssLength3 value) {
		// Kind 0 is the exact form, written as "resolution".
		return new ResolutionCondition(0, value);
	}

	/// <summary>
	/// Creates a new resolution with minimum value.
	/// </summary>
	/// <param name="value">The minimum value.</param>
	/// <returns>
	/// A new <see cref="ResolutionCondition" /> instance with <u>minimum</u> value.
	/// </returns>
	public static ResolutionCondition ForMinResolution(CssLength3 value) {
		return new ResolutionCondition(1, value);
	}

	/// <summary>
	/// Creates a new resolution with maximum value.
	/// </summary>
	/// <param name="value">The maximum value.</param>
	/// <returns>
	/// A new <see cref="ResolutionCondition" /> instance with <u>maximum</u> value.
	/// </returns>
	public static ResolutionCondition ForMaxResolution(CssLength3 value) {
		return new ResolutionCondition(2, value);
	}

}
