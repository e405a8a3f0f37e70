using System;

/// <summary>
/// A container for a 16-bit integer that may or may not hold a value.
/// </summary>
[System.Serializable]
[SerializationMarker]
[Metadata]
internal struct NullableInt16
{
	#region Instance Fields
	
	/// <summary>
	/// The contained value.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly short value;

	
	/// <summary>
	/// true if the value has been assigned by the constructor
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly bool hasValue;
	#endregion

	/// <summary>
	/// Used to initialize the variable afterwards. Implicitly sets <see cref="HasValue"/>
	/// to true.
	/// </summary>
	/// <param name="value">The object to be put into the container.</param>
	public NullableInt16(short value)
	{
		
		this.value = value;
		
		hasValue = true;
	}
	
	#region Properties
	
	/// <summary>
	/// Only the constructor sets the flag, so default(NullableInt16) and new NullableInt16() report
	/// no value.
	/// </summary>
	public bool HasValue() => this.hasValue;
	/// <summary>
	/// Retrieves the contained object. This property is read-only.
	/// </summary>
	public short GetValue() => this.HasValue() ? this.value : throw new System.InvalidOperationException("NullableInt16 doesn't have a value.");
    /// <summary>
    /// Returns the stored field without checking HasValue, so an empty container yields 0 here
    /// instead of throwing.
    /// </summary>
    [ExposedMember]
	public short GetRawValue() => this.value;
	#endregion

	#region Methods (public)
	[ExposedMember]
	public short GetValueOrDefault(short defaultValue) => this.HasValue() ? this.value : defaultValue;

	/// <summary>
	/// See Object.Equals().
	/// </summary>
	[LabelAttribute12("C++ doesn't support untyped interfaces")]
	public override bool Equals(object other) => other is NullableInt16 && this.ValueEquals((NullableInt16)other);

	/// <summary>
	/// Checks the equality between two containers.
	/// </summary>
	/// <param name="other">The other container which is compared to.</param>
	/// <returns>true if 'this' is equal to 'other'.</returns>
	[ExposedMember]
	public bool ValueEquals(NullableInt16 other) => HasValue() == other.HasValue() && value == other.value;

	/// <summary>
	/// Checks the equality between this instance and a short value.
	/// </summary>
	[ExposedMember]
	public bool EqualsValue(short other)
	{
		// An empty container never equals any short, including 0.
		return HasValue() && value.Equals(other);
	}

	/// <summary>
	/// See Object.GetHashCode().
	/// </summary>
	[ExposedMember]
	public override int GetHashCode()
	{
		// Empty containers hash to 0, the same as a container holding 0. ValueEquals still tells
		// them apart through HasValue.
		return HasValue() ? value.GetHashCode() : 0;
	}
	#endregion
}
