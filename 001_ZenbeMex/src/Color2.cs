/*
 * Splits a non-negative integer into four byte-sized parts (BoldValue, ItalicValue,
 * UnderlineValue, StrikeValue) plus an IsSpecialCase flag, and keeps the integer itself as AsInt.
 * The int constructor, also reached by the implicit conversion, takes a few listed values from a
 * fixed table and divides any other value by four. The four-part constructor goes the other way
 * and sums its parts into AsInt. Ordering compares AsInt, then the flag, then StrikeValue, while
 * equality and hashing look only at the four parts.
 */
#pragma warning disable 1591

using System.Diagnostics;

internal struct Color2 : System.IComparable<Color2>, System.IEquatable<Color2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly Color2 Zero = new Color2(0x0);

    /// <summary>
    /// Negative input throws ArgumentOutOfRangeException before any field is set; zero falls to the
    /// default branch and gives all-zero parts, as Zero has.
    /// </summary>
    public Color2(int value)
    {
        if (value < 0) throw new System.ArgumentOutOfRangeException("value", StringTable.GetString(1247505059));

        m_BoldValueProxy = 0x0;
        m_ItalicValueProxy = 0x0;
        m_UnderlineValueProxy = 0x0;
        m_StrikeValueProxy = 0x0;
        m_AsInt = value;
        m_IsSpecialCase = false;

        // Listed values get fixed part patterns and return early; only 8, 4 and 1 set
        // IsSpecialCase, and 1 leaves all four parts at zero.
        switch (value)
        {
            case 0x20:
                m_StrikeValueProxy = (byte)(0x8);
                m_UnderlineValueProxy = (byte)(0x8);
                m_ItalicValueProxy = (byte)(0x8);
                m_BoldValueProxy = (byte)(0x8);
                return;
            case 0x18:
                m_UnderlineValueProxy = (byte)(0x8);
                m_ItalicValueProxy = (byte)(0x8);
                m_BoldValueProxy = (byte)(0x8);
                return;
            case 0x10:
                m_UnderlineValueProxy = (byte)(0x5);
                m_BoldValueProxy = (byte)(0x5);
                m_ItalicValueProxy = (byte)(0x6);
                return;
            case 0xF:
                m_UnderlineValueProxy = (byte)(0x5);
                m_ItalicValueProxy = (byte)(0x5);
                m_BoldValueProxy = (byte)(0x5);
                return;
            case 0x8:
                m_ItalicValueProxy = (byte)(0x3);
                m_BoldValueProxy = (byte)(0x3);
                m_UnderlineValueProxy = (byte)(0x2);
                m_IsSpecialCase = true;
                return;
            case 0x4:
                m_ItalicValueProxy = (byte)(0x2);
                m_BoldValueProxy = (byte)(0x2);
                m_UnderlineValueProxy = (byte)(0x1);
                m_IsSpecialCase = true;
                return;
            case 0x1:
                m_IsSpecialCase = true;
                return;
            default:
                {
                    // Three parts get value / 4 and italic also takes the remainder, so the parts
                    // sum back to value while each fits in a byte; for 10 the quotient is 2, so
                    // bold, underline and strike are 2 and italic is 2 + 2 = 4.
                    byte quotient = (byte)(value / 4);

                    m_StrikeValueProxy = quotient;
                    m_UnderlineValueProxy = quotient;
                    m_BoldValueProxy = quotient;
                    m_ItalicValueProxy = (byte)(value / 4 + value % 4);
                    return;
                }
        }
    }

    /// <summary>
    /// Each part is cast to byte, so a part above 255 keeps only its low 8 bits while AsInt sums
    /// the uncast arguments; any negative argument throws.
    /// </summary>
    public Color2(int bold, int italic, int underline, int deleted)
    {
        if (bold < 0 || italic < 0 || underline < 0 || deleted < 0)
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1247505019));

        m_BoldValueProxy = (byte)bold;
        m_ItalicValueProxy = (byte)italic;
        m_UnderlineValueProxy = (byte)underline;
        m_StrikeValueProxy = (byte)deleted;

        m_AsInt = bold + italic + underline + deleted;
        m_IsSpecialCase = false;

        // A nonzero sum below 15 marks the special case; parts 3, 3, 2, 0 sum to 8 and set the
        // flag, while an all-zero sum does not.
        if (m_AsInt < 15 && m_AsInt != 0)
            m_IsSpecialCase = true;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte m_BoldValueProxy;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte m_ItalicValueProxy;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte m_UnderlineValueProxy;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte m_StrikeValueProxy;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_IsSpecialCase;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int m_AsInt;

    public int BoldValue
    {
        get { return m_BoldValueProxy; }
        private set { m_BoldValueProxy = (byte) value; }
    }

    public int ItalicValue
    {
        get { return m_ItalicValueProxy; }
        private set { m_ItalicValueProxy = (byte) value; }
    }

    public int UnderlineValue
    {
        get { return m_UnderlineValueProxy; }
        private set { m_UnderlineValueProxy = (byte) value; }
    }

    public int StrikeValue
    {
        get { return m_StrikeValueProxy; }
        private set { m_StrikeValueProxy = (byte) value; }
    }

    public bool IsSpecialCase
    {
        get { return m_IsSpecialCase; }
        private set { m_IsSpecialCase = value; }
    }

    public int AsInt
    {
        get { return m_AsInt; }
        private set { m_AsInt = value; }
    }

    public static implicit operator Color2(int flags)
    {
        return new Color2(flags);
    }

    /// <summary>
    /// Ties on AsInt fall to IsSpecialCase, with false before true, and then to StrikeValue; bold,
    /// italic and underline take no part, so two values can compare as zero while Equals reports
    /// them different.
    /// </summary>
    public int CompareTo(Color2 other)
    {
        int result = AsInt.CompareTo(other.AsInt);
        if (result != 0)
            return result;

        result = IsSpecialCase.CompareTo(other.IsSpecialCase);
        if (result != 0)
            return result;

        result = StrikeValue.CompareTo(other.StrikeValue);
        return result;
    }

    /// <summary>
    /// Neither AsInt nor IsSpecialCase is compared, so Color2(1), whose parts are all zero, equals
    /// Zero.
    /// </summary>
    public bool Equals(Color2 other)
    {
        return BoldValue == other.BoldValue &&
               ItalicValue == other.ItalicValue &&
               UnderlineValue == other.UnderlineValue &&
               StrikeValue == other.StrikeValue;
    }

    public override bool Equals(object other)
    {
        if (!(other is Color2)) return false;
        return Equals((Color2) other);
    }

    public static bool operator ==(Color2 left, Color2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Color2 left, Color2 right)
    {
        return !(left == right);
    }

    public static bool operator >(Color2 left, Color2 right)
    {
        return left.CompareTo(right) > 0;
    }

    public static bool operator >=(Color2 left, Color2 right)
    {
        return left.CompareTo(right) >= 0;
    }

    public static bool operator <(Color2 left, Color2 right)
    {
        return left.CompareTo(right) < 0;
    }

    public static bool operator <=(Color2 left, Color2 right)
    {
        return left.CompareTo(right) <= 0;
    }

    /// <summary>
    /// Equal parts give equal hashes, matching Equals; the XOR ignores order, so parts 1, 2, 0, 0
    /// and 2, 1, 0, 0 hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return BoldValue ^ ItalicValue ^ UnderlineValue ^ StrikeValue;
    }

    /// <summary>
    /// Special values print True for Case; others print the parts as digits run together in bold,
    /// italic, underline, strike order, so 10 gives Value: 10; Case: 2422.
    /// </summary>
    public override string ToString()
    {
        return string.Format("Value: {0}; Case: {1}", AsInt,
            IsSpecialCase ? "True" : BoldValue.ToString() + ItalicValue.ToString() + UnderlineValue.ToString() + StrikeValue.ToString());
    }
}

#pragma warning restore 1591
