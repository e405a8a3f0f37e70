/*
 * Holds an ASN.1 date-time value as its raw text and parses it into a DateTime on demand.
 * ParseValue chooses an exact-format pattern from the shape of the text: a fraction whose dot sits
 * at index 14, a trailing plus or minus offset, or neither. For offset texts it first calls
 * NormalizeTimeZone to rewrite the offset. Then ParseWithFormat parses with the invariant culture
 * and converts to UTC where needed. Equality, hashing and encoding all work on the stored text,
 * which is written with tag 24.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class IsoDateTimeValue : Asn1Object
{
    private readonly string text;

    /// <summary>
    /// Parsing happens at construction, so a malformed string fails here. The FormatException is
    /// rethrown as an ArgumentException whose message ends with the original message.
    /// </summary>
    public IsoDateTimeValue(string value)
    {
        this.text = value;
        try
        {
            this.ParseValue();
        }
        catch (FormatException ex)
        {
            throw new ArgumentException(StringPool.Lookup(-188235709) + ex.Message);
        }
    }

    /// <summary>
    /// The text is formatted from the DateTime with a fixed pattern and is not parsed again here.
    /// </summary>
    public IsoDateTimeValue(DateTime value)
    {
        this.text = value.ToString(StringPool.Lookup(-188341966));
    }

    internal IsoDateTimeValue(byte[] bytes)
    {
        this.text = Base64Codec.aeeq(bytes);
    }

    /// <summary>
    /// A null input returns null. Any object that is not an IsoDateTimeValue throws an
    /// ArgumentException that names the object's type.
    /// </summary>
    public static IsoDateTimeValue FromObject(object obj)
    {
        if (obj == null || obj is IsoDateTimeValue)
        {
            return (IsoDateTimeValue)obj;
        }
        throw new ArgumentException(StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188342005));
    }

    /// <summary>
    /// When the value is explicit or already this type, it goes through FromObject. Otherwise the
    /// inner object must be a BlobValue, whose bytes are turned into text by the byte-array
    /// constructor.
    /// </summary>
    public static IsoDateTimeValue FromValue(Source source, bool isExplicit)
    {
        Asn1Object inner = source.GetInner();
        if (isExplicit || inner is IsoDateTimeValue)
        {
            return IsoDateTimeValue.FromObject(inner);
        }
        return new IsoDateTimeValue(((BlobValue)inner).bjvb());
    }

    public string ToText()
    {
        return this.text;
    }

    /// <summary>
    /// A trailing Z is swapped for a fixed suffix. A 5-character offset such as +0530 is split
    /// after the sign and two digits, giving prefix + separator + "+05" + separator + "30". A
    /// 3-character offset such as -05 gets a suffix appended. Text with no offset gets the local
    /// offset.
    /// </summary>
    public string NormalizeTimeZone()
    {
        if (this.text[this.text.Length - 1] == 'Z')
        {
            return this.text.Substring(0, this.text.Length - 1) + StringPool.Lookup(-188341988);
        }
        int num = this.text.Length - 5;
        char c = this.text[num];
        if (c == '-' || c == '+')
        {
            return this.text.Substring(0, num) + StringPool.Lookup(-188341780) + this.text.Substring(num, 3) + StringPool.Lookup(-187745934) + this.text.Substring(num + 3);
        }
        num = this.text.Length - 3;
        c = this.text[num];
        if (c == '-' || c == '+')
        {
            return this.text.Substring(0, num) + StringPool.Lookup(-188341780) + this.text.Substring(num) + StringPool.Lookup(-188341770);
        }
        return this.text + this.GetLocalOffsetSuffix();
    }

    /// <summary>
    /// The offset is the local zone's offset at the parsed instant. A negative offset is turned
    /// into its magnitude with a minus sign, so -5:30 yields the parts '-', 05 and 30.
    /// </summary>
    private string GetLocalOffsetSuffix()
    {
        char c = '+';
        DateTime value = this.ParseValue();
        TimeSpan utcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(value);
        if (utcOffset.CompareTo(TimeSpan.Zero) < 0)
        {
            c = '-';
            utcOffset = utcOffset.Duration();
        }
        int hours = utcOffset.Hours;
        int minutes = utcOffset.Minutes;
        return string.Concat(new string[]
        {
            StringPool.Lookup(-188341780),
            c.ToString(),
            IsoDateTimeValue.TwoDigits(hours),
            StringPool.Lookup(-187745934),
            IsoDateTimeValue.TwoDigits(minutes)
        });
    }

    /// <summary>
    /// Only values below 10 get the pooled prefix, so 7 becomes prefix + "7" and 12 stays "12".
    /// </summary>
    private static string TwoDigits(int value)
    {
        if (value < 10)
        {
            return StringPool.Lookup(-187721598) + value.ToString();
        }
        return value.ToString();
    }

    public DateTime ParseValue()
    {
        string text = this.text;
        bool toUniversal = false;
        string text2;
        // In this branch the fraction digits exclude the last character, so a dot at 14 in a
        // 19-character text gives 19 - 14 - 2 = 3 'f' characters.
        if (StreamUtil.ayle(text, StringPool.Lookup(-188025316)))
        {
            if (this.HasFraction())
            {
                int num = text.Length - text.IndexOf('.') - 2;
                text2 = StringPool.Lookup(-188341768) + this.FractionPattern(num) + StringPool.Lookup(-188341802);
            }
            else
            {
                text2 = StringPool.Lookup(-188341966);
            }
        }
        else if (this.text.IndexOf('-') > 0 || this.text.IndexOf('+') > 0)
        {
            text = this.NormalizeTimeZone();
            toUniversal = true;
            if (this.HasFraction())
            {
                int num2 = StreamUtil.aylc(text, StringPool.Lookup(-188341780)) - 1 - text.IndexOf('.');
                text2 = StringPool.Lookup(-188341768) + this.FractionPattern(num2) + StringPool.Lookup(-188341799);
            }
            else
            {
                text2 = StringPool.Lookup(-188341842);
            }
        }
        else if (this.HasFraction())
        {
            // With no offset, every character after the dot is a fraction digit, so length 18 with
            // the dot at 14 gives 3.
            int num3 = text.Length - 1 - text.IndexOf('.');
            text2 = StringPool.Lookup(-188341768) + this.FractionPattern(num3);
        }
        else
        {
            text2 = StringPool.Lookup(-188235677);
        }
        return this.ParseWithFormat(text, text2, toUniversal);
    }

    private string FractionPattern(int digits)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < digits; i++)
        {
            stringBuilder.Append('f');
        }
        return stringBuilder.ToString();
    }

    private DateTime ParseWithFormat(string value, string format, bool toUniversal)
    {
        DateTimeStyles none = DateTimeStyles.None;
        // For patterns that pass the ayle check, the style flags are parsed from a pooled name. A
        // parse failure is swallowed, which leaves None, and AdjustToUniversal is added in every
        // case.
        if (StreamUtil.ayle(format, StringPool.Lookup(-188025316)))
        {
            try
            {
                none = (DateTimeStyles)EnumParser.azhv(typeof(DateTimeStyles), StringPool.Lookup(-188341875));
            }
            catch (Exception)
            {
            }
            none |= DateTimeStyles.AdjustToUniversal;
        }
        DateTime result = DateTime.ParseExact(value, format, DateTimeFormatInfo.InvariantInfo, none);
        if (toUniversal)
        {
            return result.ToUniversalTime();
        }
        return result;
    }

    /// <summary>
    /// Only a dot at index 14 counts as a fraction, so a dot anywhere else is treated as no
    /// fraction.
    /// </summary>
    private bool HasFraction()
    {
        return this.text.IndexOf('.') == 14;
    }

    private byte[] GetBytes()
    {
        return Base64Codec.aeer(this.text);
    }

    internal override void WriteContent(TaggedWriter writer)
    {
        writer.WriteTaggedBytes(24, this.GetBytes());
    }

    /// <summary>
    /// Comparison is on the raw text, so the same instant written in two ways is unequal. This
    /// matches ComputeHashCode.
    /// </summary>
    protected override bool IsEqualTo(Asn1Object other)
    {
        IsoDateTimeValue value = other as IsoDateTimeValue;
        return value != null && this.text.Equals(value.text);
    }

    protected override int ComputeHashCode()
    {
        return this.text.GetHashCode();
    }
}
