using System;

using SelneNo.CoreExceptions;

    /// <summary>
    /// Represents a value made of two 16-bit parts that can be packed into four binary-coded decimal bytes.
    /// </summary>
internal sealed class BcdFraction : ICloneable
{
    /// <summary>
    /// The integral part; packed as four decimal digits in the first two bytes.
    /// </summary>
    private ushort numerator;

    /// <summary>
    /// The fractional digits; packed as four decimal digits in the last two bytes, padded on the
    /// right.
    /// </summary>
    private ushort denominator;

    /// <summary>
    /// Cached packed form; cleared by either setter so ToBytes rebuilds it, and kept as given by
    /// FromBytes.
    /// </summary>
    private byte[] bytes;

    public BcdFraction()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BcdFraction"/> class.
    /// </summary>
    /// <param name="numerator">The integral part.</param>
    /// <param name="denominator">The digits of the fractional part.</param>
    public BcdFraction(ushort numerator, ushort denominator)
    {
        this.numerator = numerator;
        this.denominator = denominator;
    }

    /// <summary>
    /// Gets the integral part.
    /// </summary>
    /// <returns>The integral part.</returns>
    public ushort GetNumerator()
    {
        return numerator;
    }

    /// <summary>
    /// Sets the integral part.
    /// </summary>
    /// <param name="value">The integral part.</param>
    public void SetNumerator(ushort value)
    {
        numerator = value;
        bytes = null;
    }

    /// <summary>
    /// Gets the digits of the fractional part.
    /// </summary>
    /// <returns>The digits of the fractional part.</returns>
    public ushort GetDenominator()
    {
        return denominator;
    }

    /// <summary>
    /// Sets the digits of the fractional part.
    /// </summary>
    /// <param name="value">The digits of the fractional part.</param>
    public void SetDenominator(ushort value)
    {
        denominator = value;
        bytes = null;
    }

    /// <summary>Returns the value packed into 4 bytes.</summary>
    /// <returns>The packed bytes.</returns>
    public byte[] ToBytes()
    {
        // Build lazily, so a setter call only costs the rebuild when bytes are next asked for.
        if (bytes == null)
	   	{
			BuildBytes();
	   	}
        
        return bytes;
    }

    internal void FromBytes(byte[] value)
    {
        // Expects at least four bytes; the array is kept as is, so a later change to it by the
        // caller shows in ToBytes.
        bytes = value;
        // Reads the first two bytes as one big-endian 16-bit number, for example 0x01 0x20 gives
        // 0x0120, which is 288.
        numerator = (ushort)((bytes[0] << 8) + bytes[1]);
        denominator = (ushort)((bytes[2] << 8) + bytes[3]);
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="BcdFraction"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="BcdFraction"/>.</returns>
    public override string ToString()
    {
        if (denominator == 0)
        {
            return numerator.ToString(StringTable.GetString(1523047358)) + StringTable.GetString(1522883101);
        }

        // Trailing zeros of the fractional digits are dropped before joining the two parts.
        return numerator.ToString(StringTable.GetString(1523047358)) + StringTable.GetString(1522932884) + denominator.ToString(StringTable.GetString(1523047358)).TrimEnd('0');
    }

    internal float ToFloat()
    {
        switch (numerator)
        {
            case 0:
                {
                    if (denominator == 0)
                    {
                        return 0f;
                    }

                    // Checks the raw value 0x5000 (20480) here, but ToFraction on the same value
                    // gives 0.2048, so this case gives a different result.
                    if (denominator == 0x5000)
                    {
                        return 0.5f;
                    }

                    // A fraction of n digits is scaled by 10 to the power n, for example 25 gives
                    // 0.25 and 5 gives 0.5.
                    return ToFraction(denominator);
                }

            case 1:
                {
                    if (denominator == 0)
                    {
                        return 1;
                    }

                    return 1 + (ToFraction(denominator));
                }

            case 2:
                {
                    if (denominator == 0)
                    {
                        return 2;
                    }

                    if (denominator == 0x5000)
                    {
                        return 2.5f;
                    }

                    return 2 + (ToFraction(denominator));
                }

            case 3:
                {
                    if (denominator == 0)
                    {
                        return 3;
                    }

                    return 3 + (ToFraction(denominator));
                }

            default:
                {
                    if (denominator == 0)
                    {
                        // Formats the number and parses it back, which keeps the same value for
                        // any ushort.
                        return Convert.ToUInt16(numerator.ToString(StringTable.GetString(1523047358)));
                    }

                    return Convert.ToUInt16(numerator.ToString(StringTable.GetString(1523047358))) + ToFraction(denominator);
                }
        }
    }

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    public object Clone()
    {
        var copy = new BcdFraction(numerator, denominator);

        // The cache is copied into a new array so changes to the clone's bytes never reach this
        // instance.
        if (bytes != null)
        {
            copy.bytes = new byte[bytes.Length];
            Array.Copy(bytes, copy.bytes, bytes.Length);
        }

        return copy;
    }

    /// <summary>
    /// Packs the value into four binary-coded decimal bytes.
    /// </summary>
    void BuildBytes()
    {
        bytes = new byte[4];
        string integral = numerator.ToString(StringTable.GetString(1523047358));
        // Left-pads the integral part to four digits so it fills exactly the first two bytes, for
        // example 7 becomes 0007.
        if (integral.Length < 4)
        {
            int padding = 4 - integral.Length;
            string zeros = new string('0' ,padding);
            integral = zeros + integral;
        }

        string fraction = denominator.ToString(StringTable.GetString(1523047358));
        // Right-pads the fraction so 5 becomes 5000, making the same fraction sort the same way
        // regardless of length.
        PadRight(ref fraction);
        string digits = integral + fraction;

        int byteIndex = 0;
        byte highNibble = 0;
        // Digits pair up from the left: an even index gives the high nibble, the next odd index
        // the low nibble, so 0001 5000 gives 00 01 50 00.
        for (int i = 0; i < digits.Length; i++)
        {
            // A number of five digits gives more than eight digits in total, and writing past the
            // fourth byte then throws.
            var digit = (sbyte)(digits[i] - '0');
            if (i % 2 == 0)
            {
                highNibble = (byte)digit;
            }
            else
            {
                var lowNibble = (byte)digit;
                int packed = (highNibble << 4) | lowNibble;
                bytes[byteIndex] = (byte)packed;
                byteIndex++;
            }
        }
    }

    void PadRight(ref string value)
    {
        if (value.Length < 4)
        {
            int padding = 4 - value.Length;
            string zeros = new string('0', padding);
            value = value + zeros;
        }
    }

    float ToFraction(ushort value)
    {
        string digits = value.ToString(StringTable.GetString(1523047358));

        // Scale is 10 to the number of digits, so 125 becomes 125 / 1000 = 0.125.
        double scale = Math.Pow(10, digits.Length);

        return (float)(Convert.ToUInt16(digits) / scale);
    }
}
