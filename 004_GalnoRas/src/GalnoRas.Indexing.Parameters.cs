/// <summary>
/// Represents a null-able value type
/// </summary>
[System.Serializable]
[SerializationMarker]
[Metadata]
internal struct NullableByte
{
    /// <summary>
    /// Writes or Retrieves the Actual Perceived Value of 'BYTE'.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Byte value;

    /// <summary>
    /// Writes or Retrieves if the Value Exists or Not.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Boolean hasValue;

    /// <summary>
    /// Initializes a new instance holding the specified value.
    /// </summary>
    public NullableByte(System.Byte value)
    {
        this.value = value;
        // Only this constructor sets hasValue, so default(NullableByte) has no value and a stored
        // 0.
        this.hasValue = true;
    }

    /// <summary>
    /// Reads the HasValue Place-Holder.
    /// </summary>
    public System.Boolean HasValue()
    {
        return this.hasValue;
    }

    /// <summary>
    /// Reads the Value that would be Non-NULL or NULL, depending upon the instance requested.
    /// </summary>
    public System.Byte GetValue()
    {
        if (!this.HasValue()) {
            throw new System.InvalidOperationException("NullableByte doesn't have a value.");
        }
        return this.value;
    }

    /// <summary>
    /// Reads the Value if Available, i.e. Non-NULL.
    /// </summary>
    [ExposedMember]
    public System.Byte RawValue()
    {
        // Skips the HasValue check, so an empty instance returns 0.
        return this.value;
    }
    /// <summary>
    /// Reads the Value if Available, i.e. Non-NULL, if it is not, otherwise; returns a pre-defined
    ///   Default VAlue.
    /// </summary>
    /// <param name="defaultValue">
    /// The Value to be returned, in case no explicit value can be read back from variable concerned.
    /// </param>
    /// <returns>
    /// The Value read back from variable, if any and non-NULL, OR >
    ///   the default value that is sent as parameter
    /// </returns>
    [ExposedMember]
    public System.Byte GetValueOrDefault(System.Byte defaultValue)
    {
        return !this.HasValue() ? defaultValue : this.value;
    }

    /// <summary>
    /// Compares two variables and returns a boolean result back.
    /// </summary>
    /// <param name="obj">
    /// The variable to be checked with!
    /// </param>
    [LabelAttribute12("C++ doesn't support untyped interfaces")]
    public override System.Boolean Equals(System.Object obj)
    {
        if (!(obj is NullableByte)) {
            return false;
        }
        return this.IsEqualTo((NullableByte)obj);
    }

    /// <summary>
    /// Compares both variables.
    /// </summary>
    /// <param name="other">
    /// Variable to be compared against!
    /// </param>
    [ExposedMember]
    public System.Boolean IsEqualTo(NullableByte other)
    {
        // Two empty instances compare equal because both hold 0. An empty instance never equals
        // one that holds 0.
        if (this.HasValue() != other.HasValue()) {
            return false;
        }
        return this.value == other.value;
    }

    /// <summary>
    /// Compares the RAW Value associated with this STRUCT for EQUALITY
    /// </summary>
    /// <param name="other">
    /// Variable to be compared against!
    /// </param>
    [ExposedMember]
    public System.Boolean EqualsValue(System.Byte other)
    {
        // An empty instance never equals any byte, 0 included.
        if (!this.HasValue()) {
            return false;
        }
        return this.value.Equals(other);
    }

    /// <summary>
    /// returns a pre-defined HashCode, per se.
    /// </summary>
    [ExposedMember]
    public override System.Int32 GetHashCode()
    {
        // An empty instance hashes to 0, the same as a held 0, because a byte's hash is its value.
        // Equals still tells the two apart.
        if (this.HasValue()) {
            return this.value.GetHashCode();
        }
        return 0;
    }
}

/// <summary>
/// Parameter set that includes the names of the option set and the option.
/// </summary>
internal sealed class StringPair2
{
    private System.String first;
    private System.String second;

    /// <summary>
    /// Initializes a new instance of the <see cref="StringPair2"/> class.
    /// </summary>
    ///
    /// <param name="optionSetName">
    /// The name of the option set.
    /// </param>
    /// <param name="optionName">
    /// The name of the option.
    /// </param>
    public StringPair2(System.String optionSetName, System.String optionName)
    {
        this.first = optionSetName;
        this.second = optionName;
    }

    /// <summary>
    /// Gets the name of the option set.
    /// </summary>
    ///
    /// <returns>
    /// The name of the option set.
    /// </returns>
    public System.String First()
    {
        return this.first;
    }

    /// <summary>
    /// Gets the name of the option.
    /// </summary>
    ///
    /// <returns>
    /// The name of the option.
    /// </returns>
    public System.String Second()
    {
        return this.second;
    }

    /// <summary>
    /// Gets the hash code.
    /// </summary>
    ///
    /// <returns>
    /// Hash code of the object.
    /// </returns>
    public override System.Int32 GetHashCode()
    {
        // Order matters: hash(first) + 31 * hash(second), so swapping the two names usually
        // changes the hash. With both null the result is 1 + 31 * 1 = 32. Overflow wraps in the
        // default unchecked context.
        global::System.Int32 hash = this.GetStringHash(this.first);
        hash = hash + 31 * this.GetStringHash(this.second);
        return hash;
    }

    /// <summary>
    /// Gets whether the object is equal to the specified one.
    /// </summary>
    ///
    /// <returns>
    /// True if the object is equal to the specified one and false if it is not.
    /// </returns>
    ///
    /// <param name="obj">
    /// Other object.
    /// </param>
    public override System.Boolean Equals(System.Object obj)
    {
        // The same reference returns true before the type test.
        if (obj == this) {
            return true;
        }
        if (!(obj is global::StringPair2)) {
            return false;
        }
        global::StringPair2 other = (global::StringPair2)obj;
        // object.Equals makes two nulls equal and a null unequal to any string. String comparison
        // is ordinal and case-sensitive.
        return object.Equals(this.first, other.first) && object.Equals(this.second, other.second);
    }

    private System.Int32 GetStringHash(System.String text)
    {
        if (text == null) {
            // Null maps to 1, so a null part still adds to the sum.
            return 1;
        }
        return text.GetHashCode();
    }
}
