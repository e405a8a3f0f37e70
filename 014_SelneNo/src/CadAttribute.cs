/*
 * Holds one group code with its raw string value and a kind that picks how the string is read. The
 * kind is either passed in or looked up from the code through ColumnFactory.KindForCode. The typed
 * getters parse the stored string each time they are called, and GetTypedValue chooses among them
 * by kind. IsSameAs compares only the code and the raw text.
 */
using System;
using System.Globalization;

[TagAttribute]
internal class CadAttribute
{
    private int code;
    private string value;
    private AttributeKind kind;

    public CadAttribute(AttributeKind kind, int code, string value)
    {
        this.code = code;
        this.value = value;
        this.kind = kind;
    }

    public CadAttribute(int code, string value)
    {
        this.code = code;
        this.value = value;
        // The kind is taken from the code as it is at construction; setting Code later does not
        // update it.
        kind = ColumnFactory.KindForCode(this.code);
    }

    public AttributeKind CadIntegralParameterType
    {
        get
        {
            return kind;
        }
    }

    public CadGroupCode Attribute
    {
        get
        {
            return (CadGroupCode)code;
        }
    }

    public int Code
    {
        get
        {
            return code;
        }
        set
        {
            code = value;
        }
    }

    public string Value
    {
        get
        {
            return value;
        }
        set
        {
            this.value = value;
        }
    }

    public virtual string GetStringValue()
    {
        return value;
    }

    public virtual byte[] GetBytesValue()
    {
        return HexToBytes(value);
    }

    public virtual bool GetBoolValue()
    {
        bool result;
        // Trimmed "1" and "0" are accepted first; any other text goes to bool.Parse, which throws
        // on text other than true or false.
        if (value.Trim() == "1")
        {
            result = true;
        }
        else if (value.Trim() == "0")
        {
            result = false;
        }
        else
        {
            result = bool.Parse(value);
        }

        return result;
    }

    public virtual short GetShortValue()
    {
        short result;
        // A failed parse leaves 0. NumberStyles.Float lets text such as "12.0" or "1e2" parse to
        // 12 or 100, while "12.5" fails and gives 0.
        short.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }

    public virtual int GetIntValue()
    {
        int result;
        // NumberStyles.Integer allows no decimal point, so "12.0" fails here and returns 0.
        int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        return result;
    }

    public virtual long GetLongValue()
    {
        long result;
        long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        return result;
    }

    public virtual double GetDoubleValue()
    {
        double result;
        // AllowThousands with the invariant culture reads "1,234.5" as 1234.5; text that fails to
        // parse gives 0.
        double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
        return result;
    }

    public object GetTypedValue()
    {
        switch (kind)
        {
            // Kinds outside 1 to 7 give null.
            default:
                break;
            case (AttributeKind)1:
                return GetBoolValue();
            case (AttributeKind)2:
                return GetDoubleValue();
            case (AttributeKind)3:
                return GetIntValue();
            case (AttributeKind)4:
                return GetShortValue();
            case (AttributeKind)5:
                return GetStringValue();
            case (AttributeKind)6:
                return GetLongValue();
            case (AttributeKind)7:
                return GetBytesValue();
        }

        return null;
    }

    public virtual bool IsSameAs(CadAttribute other)
    {
        if (code != other.code)
        {
            return false;
        }

        // Values are compared as plain strings, so "1.0" and "1" count as different even when
        // their numbers are equal.
        return value == other.value;
    }

    private static byte[] HexToBytes(string hex)
    {
        if (hex.Length % 2 == 1)
        {
            throw new Exception("Hex string has odd number of characters");
        }

        byte[] bytes = new byte[hex.Length >> 1];
        for (int i = 0; i < bytes.Length; i++)
        {
            // Each output byte takes the first character of a pair as the high nibble; for "3F",
            // '3' gives 3 and 'F' gives 15, so the byte is 3 * 16 + 15 = 63.
            bytes[i] = (byte)((HexDigitValue(hex[i << 1]) << 4) + HexDigitValue(hex[(i << 1) + 1]));
        }

        return bytes;
    }

    private static int HexDigitValue(char digit)
    {
        int code = digit;
        // Characters below ':' have '0' (48) subtracted, those below 'a' have 55 subtracted ('A'
        // becomes 10), and the rest have 87 subtracted ('a' becomes 10).
        return code - ((code < 58) ? 48 : ((code < 97) ? 55 : 87));
    }
}
