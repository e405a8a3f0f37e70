/// <summary>
/// Holds an optional byte as a stored value plus a presence flag, and both the default instance and
/// Empty have no value. GetValue throws when the value is absent, while GetRawValue returns the
/// stored byte unchecked, which is 0 for an empty instance. Equality needs matching presence and
/// bytes, and every empty instance hashes to 0.
/// </summary>
[System.Serializable]
internal struct NullableByte
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool hasValue;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NullableByte Empty;

    public NullableByte(byte value)
    {
        this.value = value;
        this.hasValue = true;
    }

    public bool HasValue() => this.hasValue;

    public byte GetValue()
    {
        if (!this.HasValue())
            throw new System.InvalidOperationException(StringTable.cgza(1247031529));
        return this.value;
    }

    public byte GetRawValue() => this.value;

    /// <summary>
    /// Returns the argument only for empty instances.
    /// </summary>
    public byte GetValueOrDefault(byte defaultValue) => !this.HasValue() ? defaultValue : this.value;

    public override bool Equals(object obj)
    {
        return obj is NullableByte other && this.EqualsValue(other);
    }

    public bool EqualsValue(NullableByte other) => this.HasValue() == other.HasValue() && this.value == other.value;

    public bool ContainsValue(byte other) => this.HasValue() && this.value.Equals(other);

    public override int GetHashCode() => !this.HasValue() ? 0 : this.value.GetHashCode();
}
