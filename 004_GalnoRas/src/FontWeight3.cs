using System;
using System.Diagnostics;
using System.Globalization;

/// <summary>
/// Represents a <strong>font-weight</strong> CSS property.
/// </summary>
internal struct FontWeight3 : IStatusSource, IEquatable<FontWeight3>
{
    /// <summary>
    /// Bits 4-5 hold the relative kind: 0 is absolute, 1 is lighter, 2 is bolder. Bits 6-15 hold
    /// the weight number. For example, Bold is 700 &lt;&lt; 6 = 44800.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort bits;

    private FontWeight3(ushort bits)
    {
        this.bits = bits;
    }

    /// <summary>
    /// Specifies a lighter font-weight than the font's inherited value, corresponding to CSS <strong>lighter</strong> keyword.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontWeight3 Lighter = new FontWeight3(1 << 4);

    /// <summary>
    /// Specifies a bolder font-weight than the font's inherited value, corresponding to CSS <strong>bolder</strong> keyword.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontWeight3 Bolder = new FontWeight3(2 << 4);

    /// <summary>
    /// Returns a font-weight corresponds to CSS <strong>normal</strong> keyword (400).
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontWeight3 Normal = new FontWeight3(400 << 6);

    /// <summary>
    /// Returns a font-weight corresponds to CSS <strong>bold</strong> keyword (700).
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly FontWeight3 Bold = new FontWeight3(700 << 6);

    /// <summary>
    /// Gets a value, which represents value stored in bits 4 and 5 of <see cref="bits"/>.
    /// </summary>
    private byte GetRelativeKind()
    {
        // The mask gives 0-3. No shown constructor produces kind 3, and kind 3 makes Status throw.
        return (byte)((this.bits >> 4) & 0x3);
    }

    private ushort GetNumber()
    {
        // This is 0 for lighter, bolder and the default struct.
        return (ushort)(this.bits >> 6);
    }

    public CssProperty Progress()
    { return CssProperty.FontWeight; }

    /// <summary>
    /// Returns <see cref="bool"/> value indicating whether this instance is uninitialized or holds the <strong>normal</strong> value.
    /// </summary>
    public bool IsBusy()
    {
        // 25600 is 400 << 6, the bits of Normal. The default value 0 also counts as normal.
        return this.bits == 0 || this.bits == 25600;
    }

    public ushort GetAbsoluteWeight()
    {
        if (this.IsAbsolute())
        {
            // The number is 0 only for the default instance, which reports 400.
            if (this.GetNumber() <= 0)
            {
                return (ushort)400;
            }
            else
            {
                return this.GetNumber();
            }
        }
        else
        {
            // Lighter and bolder depend on the inherited weight, so they have no absolute number.
            throw new InvalidOperationException(string.Format("Instance of this Font-weight property has a relative value '{0}', which is not an absolute", this.Status()));
        }
    }

    public bool IsAbsolute()
    {
        return this.GetRelativeKind() == 0;
    }

    public bool IsRelative()
    {
        return this.GetRelativeKind() > 0;
    }

    /// <summary>
    /// Gets a CSS <strong>font-weight</strong> property value.
    /// <para/>Zero value indicates an invalid (uninitialized state).
    /// </summary>
    public string Status()
    {
        if (this.GetRelativeKind() == 1)
            return "lighter";

        if (this.GetRelativeKind() == 2)
            return "bolder";

        if (this.GetRelativeKind() == 0)
        {
            // Zero maps to "normal" to match IsBusy.
            if (this.GetNumber() == 400 || this.GetNumber() == 0)
                return "normal";
            if (this.GetNumber() == 700)
                return "bold";
            return this.GetNumber().ToString();
        }

        // Reached only when the relative kind is 3.
        throw new InvalidOperationException("Internal error - Invalid state of the 'RelativeValue' section in the '_value' bitfield");
    }

    /// <summary>
    /// Determines whether the current instance is equal to the specified instance.
    /// </summary>
    public bool Equals(FontWeight3 other)
    {
        // The default value and Normal have different bits but compare equal.
        return this.bits == other.bits || (this.IsBusy() && other.IsBusy());
    }

    /// <summary>
    /// Determines whether the current instance is equal to the specified instance or object.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj is FontWeight3)
        {
            return this.Equals((FontWeight3)obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Both normal states hash like Normal, so equal instances always get equal hashes.
        return this.IsBusy() ? Normal.bits.GetHashCode() : this.bits.GetHashCode();
    }

    public static bool operator ==(FontWeight3 a, FontWeight3 b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(FontWeight3 a, FontWeight3 b)
    {
        return !a.Equals(b);
    }

    /// <summary>
    /// Returns a new instance, initialized with an absolute value.
    /// </summary>
    public static FontWeight3 FromNumber(ushort number)
    {
        // The upper bound keeps the shift in range: 1000 << 6 = 64000, which is below the ushort
        // maximum of 65535.
        if (number < 1 || number > 1000)
        {
            throw new ArgumentOutOfRangeException(nameof(number), number,
                string.Format("Number, that represent a font boldness, must be within [1..1000] range, while actually is '{0}'", number));
        }

        return new FontWeight3((ushort)(number << 6));
    }

    /// <summary>
    /// Returns a new instance, initialized with an absolute or relative value.
    /// <para/> Must be a corresponding to CSS <strong>font-weight</strong> property  value:
    /// <list type="bullet">
    /// <item>A numeric value within [1..1000] range (inclusively).</item>
    /// <item>"<strong>normal</strong>" (corresponds to 400).</item>
    /// <item>"<strong>bold</strong>" (corresponds to 700).</item>
    /// <item>"<strong>bolder</strong>".</item>
    /// <item>"<strong>lighter</strong>".</item>
    /// </list>
    /// </summary>
    public static bool TryParse(string value, out FontWeight3 result)
    {
        // Blank input still yields Normal, so callers get a usable value even though the result is
        // false.
        if (string.IsNullOrWhiteSpace(value))
        {
            result = FontWeight3.Normal;
            return false;
        }

        // Keywords are matched after trimming and without regard to case, so " BOLD " matches.
        value = value.Trim();

        if (string.Equals(value, "normal", StringComparison.OrdinalIgnoreCase))
        {
            result = FontWeight3.Normal;
            return true;
        }

        if (string.Equals(value, "bold", StringComparison.OrdinalIgnoreCase))
        {
            result = FontWeight3.Bold;
            return true;
        }

        if (string.Equals(value, "bolder", StringComparison.OrdinalIgnoreCase))
        {
            result = FontWeight3.Bolder;
            return true;
        }

        if (string.Equals(value, "lighter", StringComparison.OrdinalIgnoreCase))
        {
            result = FontWeight3.Lighter;
            return true;
        }

        // The sign and thousands styles accept "+700" and "1,000". The range check then rejects 0
        // and anything above 1000.
        if (ushort.TryParse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
            NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ushort number)
            && number >= 1 && number <= 1000)
        {
            result = FromNumber(number);
            return true;
        }

        // Anything else, such as "1001" or an unknown word, gives Normal and false.
        result = FontWeight3.Normal;
        return false;
    }
}
