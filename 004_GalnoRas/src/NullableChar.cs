/*
 * Holds a char plus a flag telling whether it was set; only the char constructor sets the flag, so
 * a default instance has no value and a raw char of '\0'. Equality and hashing look at both the
 * flag and the char.
 */
using System;

/// <summary>
/// Nullable char
/// </summary>
[Serializable]
[SerializationMarker]
[Metadata]
internal struct NullableChar
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly char _value;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool _isSet;



    public NullableChar(char value)
    {
        this._value = value;
        this._isSet = true;
    }


    public bool HasValue()
    {
        return this._isSet;
    }


    public char GetValue()
    {
        if (this.HasValue() == false)
        {
            throw new System.InvalidOperationException("NullableChar doesn't have a value.");
        }


        return this._value;
    }


    /// <summary>
    /// Skips the flag check, so an unset instance returns '\0' instead of throwing.
    /// </summary>
    [ExposedMember]
    public char GetRawValue()
    {
        return this._value;
    }
    
    
    /// <summary>
    /// Returns defaultValue only when unset.
    /// </summary>
    [ExposedMember]
    public char GetValueOrDefault(char defaultValue)
    {
        if (this.HasValue() == true)
        {
            return this._value;
        }
        else
        {
            return defaultValue;
        }
    }




    [LabelAttribute12("C++ doesn't support untyped interfaces")]
    public override bool Equals(object other)
    {
        if (other is NullableChar)
        {
            return this.EqualsNullable((NullableChar)other);
        }
        else
        {
            return false;
        }
    }




    /// <summary>
    /// Two unset instances are equal because both hold '\0'; a set and an unset instance are never
    /// equal, even when both chars are '\0'.
    /// </summary>
    [ExposedMember]
    public bool EqualsNullable(NullableChar other)
    {
        if (this.HasValue() == other.HasValue())
        {
            return this._value == other._value;
        }
        else
        {
            return false;
        }
    }




    [ExposedMember]
    public bool HasValueEqualTo(char other)
    {
        if (this.HasValue() == false)
        {
            return false;
        }
        else
        {
            return this._value.Equals(other);
        }
    }


    /// <summary>
    /// Unset instances hash to 0, consistent with their equality.
    /// </summary>
    [ExposedMember]
    public override int GetHashCode()
    {
        if (this.HasValue())
        {
            return this._value.GetHashCode();
        }
        else
        {
            return 0;
        }
    }
    
}
