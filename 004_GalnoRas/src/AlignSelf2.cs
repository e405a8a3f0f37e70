using System;
using System.ComponentModel;
using System.Diagnostics;
using GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions;

#pragma warning disable 1591

/// <summary>
/// Packs an align-self value into one byte. Values 0 to 3 are plain keywords. Otherwise the low
/// three bits are a tag: 4 means a baseline position in the bits above, and 5 means an overflow
/// position in bits 6 and 7 with a self position in bits 3 to 5. The default instance holds 0 and
/// so equals Auto.
/// </summary>
internal struct AlignSelf2 : IStatusSource, IEquatable<AlignSelf2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    private AlignSelf2(byte value)
    {
        this.value = value;
    }

    /// <summary>
    /// Auto.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly AlignSelf2 Auto = new AlignSelf2(0);

    /// <summary>
    /// Normal.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly AlignSelf2 Normal = new AlignSelf2(1);

    /// <summary>
    /// Stretch.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly AlignSelf2 Stretch = new AlignSelf2(2);

    /// <summary>
    /// Anchor-center.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly AlignSelf2 AnchorCenter = new AlignSelf2(3);

    public CssProperty Progress()
    {
        return CssProperty.AlignSelf;
    }

    public bool IsBusy()
    {
        // Only the auto keyword matches. Every other form returns false.
        return this.value == Auto.value;
    }

    /// <summary>
    /// Masking the low three bits keeps the tag check independent of the stored position.
    /// </summary>
    public bool HasBaseline()
    {
        return (this.value & 0b00000111) == 0b00000100;
    }

    public bool HasOverflowAndSelf()
    {
        return (this.value & 0b00000111) == 0b00000101;
    }

    public BaselinePosition GetBaselinePosition()
    {
        if (!this.HasBaseline())
            throw new InvalidOperationException("Current align-self instance has no baseline-position value");

        // Every bit above the tag belongs to the baseline position.
        return (BaselinePosition)(byte)(this.value >> 3);
    }

    public OverflowPosition GetOverflowPosition()
    {
        if (!this.HasOverflowAndSelf())
            throw new InvalidOperationException("Current align-self instance has no overflow-position value");

        // Only the top two bits are left after the shift, so no mask is needed.
        return (OverflowPosition)(byte)(this.value >> 6);
    }

    public SelfPosition GetSelfPosition()
    {
        if (!this.HasOverflowAndSelf())
            throw new InvalidOperationException("Current align-self instance has no self-position value");

        // Masks bits 3 to 5 so the overflow bits do not leak into the self position.
        return (SelfPosition)(byte)((this.value & 0b00111000) >> 3);
    }

    public string Status()
    {
        // Keywords are checked first. Their values 0 to 3 never carry tag 4 or 5, so they cannot
        // be taken for a tagged form.
        if (value == Auto.value)
            return "auto";
        if (value == Normal.value)
            return "normal";
        if (value == Stretch.value)
            return "stretch";
        if (value == AnchorCenter.value)
            return "anchor-center";

        if (HasBaseline())
        {
            switch (GetBaselinePosition())
            {
                case BaselinePosition.Baseline:
                    return "baseline";
                case BaselinePosition.FirstBaseline:
                    return "first baseline";
                case BaselinePosition.LastBaseline:
                    return "last baseline";
                default:
                    throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of BaselinePosition enum", (byte)(value >> 3)));
            }
        }

        if (HasOverflowAndSelf())
        {
            string result;

            // Decodes the same way as the getters, but without their tag checks. The
            // HasOverflowAndSelf test above already covers those.
            byte overflowNumber = (byte)(value >> 6);
            OverflowPosition overflowPosition = (OverflowPosition)overflowNumber;
            byte selfNumber = (byte)((value & 0b00111000) >> 3);

            SelfPosition selfPosition = (SelfPosition)selfNumber;

            switch (overflowPosition)
            {
                case OverflowPosition.None:
                    // With no overflow keyword the result is a plain "center". The other cases
                    // yield values such as "safe center".
                    result = string.Empty;
                    break;
                case OverflowPosition.Safe:
                    result = "safe ";
                    break;
                case OverflowPosition.Unsafe:
                    result = "unsafe ";
                    break;
                default:
                    throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of OverflowPosition enum", overflowNumber));
            }

            switch (selfPosition)
            {
                case SelfPosition.Center:
                    result += "center";
                    break;
                case SelfPosition.Start:
                    result += "start";
                    break;
                case SelfPosition.End:
                    result += "end";
                    break;
                case SelfPosition.SelfStart:
                    result += "self-start";
                    break;
                case SelfPosition.SelfEnd:
                    result += "self-end";
                    break;
                case SelfPosition.FlexStart:
                    result += "flex-start";
                    break;
                case SelfPosition.FlexEnd:
                    result += "flex-end";
                    break;
                default:
                    throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of SelfPosition enum", selfNumber));
            }

            return result;
        }

        // Reached when the low three bits are 6 or 7, or when a value with a tag of 0 to 3 has any
        // upper bits set.
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
    }

    /// <summary>
    /// Determines whether the specified other is equal to current instance.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns>
    ///   <c>true</c> if the specified other is equal; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(AlignSelf2 other)
    {
        return this.value == other.value;
    }

    /// <summary>
    /// Determines whether two specified instance are equals.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    ///   <c>true</c> if two objects are equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool operator ==(AlignSelf2 left, AlignSelf2 right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Determines whether two specified instance are not equals.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    ///   <c>true</c> if two objects are not equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool operator !=(AlignSelf2 left, AlignSelf2 right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Indicates whether this instance and a specified object are equal.
    /// </summary>
    /// <param name="obj">Another object to compare to. </param>
    /// <returns>
    /// true if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, false.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj) || !(obj is AlignSelf2))
            return false;
        return this.Equals((AlignSelf2)obj);
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>
    /// A 32-bit signed integer that is the hash code for this instance.
    /// </returns>
    public override int GetHashCode()
    {
        // Hashes the single byte, which stays consistent with Equals comparing only that byte.
        return this.value.GetHashCode();
    }

    /// <summary>
    /// Creates the instance of <see cref="AlignSelf2" />.
    /// </summary>
    /// <param name="baselinePosition">The position indicating how the element should be aligned in relation to baseline.</param>
    /// <exception cref="System.ComponentModel.InvalidEnumArgumentException"><paramref name="baselinePosition" /> specifies an undefined value.</exception>
    public static AlignSelf2 FromBaselinePosition(BaselinePosition baselinePosition)
    {
        // IsDefined rejects undefined values only. It does not check that a value fits its bit
        // field.
        if (!Enum.IsDefined(typeof(BaselinePosition), baselinePosition))
            throw new InvalidEnumArgumentException("baselinePosition", (int)(byte)baselinePosition, baselinePosition.GetType());

        // Tag 4 goes in the low bits, and the position must stay below 32 to fit the five bits
        // left. A position numbered 2 gives 2 << 3 | 4 = 20.
        return new AlignSelf2((byte)((byte)baselinePosition << 3 | 0b00000100));
    }

    /// <summary>
    /// Creates the instance of <see cref="AlignSelf2" />.
    /// </summary>
    /// <param name="overflowPosition">The overflow alignment mode.</param>
    /// <param name="selfPosition">The self-position.</param>
    /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">
    /// <paramref name="overflowPosition" /> specifies an undefined value.
    /// - or -
    /// <paramref name="selfPosition" /> specifies an undefined value.
    /// </exception>
    public static AlignSelf2 FromOverflowAndSelf(OverflowPosition overflowPosition, SelfPosition selfPosition)
    {
        if (!Enum.IsDefined(typeof(OverflowPosition), overflowPosition))
            throw new InvalidEnumArgumentException("overflowPosition", (int)(byte)overflowPosition, overflowPosition.GetType());
        if (!Enum.IsDefined(typeof(SelfPosition), selfPosition))
            throw new InvalidEnumArgumentException("selfPosition", (int)(byte)selfPosition, selfPosition.GetType());

        // The self position must stay below 8 and the overflow position below 4. Otherwise the
        // fields collide or are cut off by the byte cast. An overflow of 1 with a self position of
        // 2 gives 64 + 16 + 5 = 85.
        return new AlignSelf2((byte)((byte)overflowPosition << 6 | (byte)selfPosition << 3 | 0b00000101));
    }
}
