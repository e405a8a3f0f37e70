using System;
using System.ComponentModel;
using System.Diagnostics;
using GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions;

/// <summary>
/// Packs one align-self value into a byte. The low three bits are a tag: 0 is normal, 1 is stretch,
/// 2 is anchor-center, 3 is baseline and 4 is overflow plus self. The bits above the tag hold the
/// position numbers.
/// </summary>
internal struct AlignSelf : IStatusSource, IEquatable<AlignSelf>
{
    /// <summary>
    /// Specifies the 'normal' value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly AlignSelf Normal = new AlignSelf(0);
    /// <summary>
    /// Specifies the 'stretch' value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly AlignSelf Stretch = new AlignSelf(1);
    /// <summary>
    /// Specifies the 'anchor-center' value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly AlignSelf AnchorCenter = new AlignSelf(2);

    /// <summary>
    /// default(AlignSelf) has byte 0, so it equals Normal and IsBusy is true for it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte byteValue;

    private AlignSelf(byte byteValue)
    {
        this.byteValue = byteValue;
    }

    #region Members

    /// <summary>
    /// Gets the CSS property that this value belongs to.
    /// </summary>
    public CssProperty Progress
    {
        get { return CssProperty.AlignSelf; }
    }

    /// <summary>
    /// Gets a value that indicates whether current instance is set to 'normal' special keyword.
    /// </summary>
    public bool IsBusy
    {
        // Only the 'normal' keyword stores 0, so this is true just for Normal and for default
        // instances.
        get { return this.byteValue == 0; }
    }

    /// <summary>
    /// Checks whether current <see cref="AlignSelf"/> instance has a baseline position value
    /// </summary>
    public bool IsBaseline()
    {
        // Keywords 0 to 2 never have tag 3, so they never count as baseline.
        return (this.byteValue & 0x7) == 0x3;
    }

    /// <summary>
    /// Checks whether current <see cref="AlignSelf"/> instance has an overflow and self position values
    /// </summary>
    public bool IsOverflowAndSelf()
    {
        return (this.byteValue & 0x7) == 0x4;
    }

    /// <summary>
    /// Gets the <see cref="BaselinePosition"/> value
    /// </summary>
    /// <exception cref="InvalidOperationException">When this instance doesn't contain valid <see cref="BaselinePosition"/> value</exception>
    public BaselinePosition GetBaselinePosition()
    {
        if (!this.IsBaseline())
        {
            throw new InvalidOperationException("Current align-self instance has no baseline-position value");
        }

        // For tag 3, every bit above the tag is the baseline number.
        return (BaselinePosition)(this.byteValue >> 3);
    }

    /// <summary>
    /// Gets the <see cref="OverflowPosition"/> value
    /// </summary>
    /// <exception cref="InvalidOperationException">When this instance doesn't contain valid <see cref="OverflowPosition"/> value</exception>
    public OverflowPosition GetOverflowPosition()
    {
        if (!this.IsOverflowAndSelf())
        {
            throw new InvalidOperationException("Current align-self instance has no overflow-position value");
        }

        // Overflow sits in the top two bits, so its number can only be 0 to 3.
        return (OverflowPosition)(this.byteValue >> 6);
    }

    /// <summary>
    /// Gets the <see cref="SelfPosition"/> value
    /// </summary>
    /// <exception cref="InvalidOperationException">When this instance doesn't contain valid <see cref="SelfPosition"/> value</exception>
    public SelfPosition GetSelfPosition()
    {
        if (!this.IsOverflowAndSelf())
        {
            throw new InvalidOperationException("Current align-self instance has no self-position value");
        }

        // Bits 3 to 5 hold the self number (0 to 7). The mask keeps the overflow bits out of it.
        return (SelfPosition)((this.byteValue & 0x38) >> 3);
    }

    /// <summary>
    /// Gets the CSS text of the current value.
    /// </summary>
    public string Status
    {
        get
        {
            // The keywords are matched on the whole byte first, because their tag bits are neither
            // 3 nor 4.
            switch (this.byteValue)
            {
                case 0:
                    return "normal";
                case 1:
                    return "stretch";
                case 2:
                    return "anchor-center";
            }

            if (this.IsBaseline())
            {
                var baselinePosition = (BaselinePosition)(this.byteValue >> 3);

                switch (baselinePosition)
                {
                    case BaselinePosition.Baseline:
                        return "baseline";
                    case BaselinePosition.FirstBaseline:
                        return "first baseline";
                    case BaselinePosition.LastBaseline:
                        return "last baseline";
                }

                // Only reached when the byte holds a baseline number the enum does not define.
                throw new InvalidOperationException($"Internal error - Cannot properly convert number '{baselinePosition.ToString()}' to the valid value of BaselinePosition enum");
            }

            if (this.IsOverflowAndSelf())
            {
                // These decode the same bits as GetOverflowPosition and GetSelfPosition. The tag
                // check above has already passed, so they are read directly and not through the
                // throwing getters.
                var overflowPositionNumber = (byte)(this.byteValue >> 6);
                var overflowPosition = (OverflowPosition)overflowPositionNumber;

                var selfPositionNumber = (byte)((this.byteValue & 0x38) >> 3);
                var selfPosition = (SelfPosition)selfPositionNumber;

                string overflowPositionStringValue;
                switch (overflowPosition)
                {
                    case OverflowPosition.None:
                        // No overflow keyword gives a bare self keyword, such as "center". Safe
                        // and Unsafe add a trailing space so the concatenation below reads "safe
                        // center".
                        overflowPositionStringValue = string.Empty;
                        break;
                    case OverflowPosition.Safe:
                        overflowPositionStringValue = "safe ";
                        break;
                    case OverflowPosition.Unsafe:
                        overflowPositionStringValue = "unsafe ";
                        break;
                    default:
                        throw new InvalidOperationException($"Internal error - Cannot properly convert number '{overflowPositionNumber.ToString()}' to the valid value of OverflowPosition enum");
                }

                string selfPositionStringValue;
                switch (selfPosition)
                {
                    case SelfPosition.Center:
                        selfPositionStringValue = "center";
                        break;
                    case SelfPosition.Start:
                        selfPositionStringValue = "start";
                        break;
                    case SelfPosition.End:
                        selfPositionStringValue = "end";
                        break;
                    case SelfPosition.SelfStart:
                        selfPositionStringValue = "self-start";
                        break;
                    case SelfPosition.SelfEnd:
                        selfPositionStringValue = "self-end";
                        break;
                    case SelfPosition.FlexStart:
                        selfPositionStringValue = "flex-start";
                        break;
                    case SelfPosition.FlexEnd:
                        selfPositionStringValue = "flex-end";
                        break;
                    default:
                        throw new InvalidOperationException($"Internal error - Cannot properly convert number '{selfPositionNumber.ToString()}' to the valid value of SelfPosition enum");
                }

                return overflowPositionStringValue + selfPositionStringValue;
            }

            // Reached only for tags 5 to 7, which no factory method produces.
            throw new InvalidOperationException($"Unexpected value '{this.byteValue}' has occurred");
        }
    }

    #endregion

    #region IEquatable interface

    /// <inheritdoc/>
    public bool Equals(AlignSelf other)
    {
        // Equality and the hash both use only the packed byte, so equal values always hash alike.
        return this.byteValue == other.byteValue;
    }

    /// <summary>
    /// Determines whether the specified objects are equal.
    /// </summary>
    /// <param name="a">First <see cref="AlignSelf"/> object to compare.</param>
    /// <param name="b">Second <see cref="AlignSelf"/> object to compare.</param>
    /// <returns><c>True</c> if the objects are equal; otherwise, <c>false</c></returns>
    public static bool operator ==(AlignSelf a, AlignSelf b)
    {
        return a.Equals(b);
    }

    /// <summary>
    /// Determines whether the specified objects not equal.
    /// </summary>
    /// <param name="a">First <see cref="AlignSelf"/> object to compare.</param>
    /// <param name="b">Second <see cref="AlignSelf"/> object to compare.</param>
    /// <returns><c>False</c> if the objects are equal; otherwise, <c>true</c></returns>
    public static bool operator !=(AlignSelf a, AlignSelf b)
    {
        return !a.Equals(b);
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj) || !(obj is AlignSelf))
        {
            return false;
        }

        return this.Equals((AlignSelf)obj);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        return this.byteValue.GetHashCode();
    }

    #endregion

    #region Static methods

    /// <summary>
    /// Initializes a new instance of the <see cref="AlignSelf"/> struct with &lt;baseline-position&gt; flex position value.
    /// </summary>
    /// <param name="baselinePosition">Instance of the <see cref="BaselinePosition"/> enum.</param>
    /// <exception cref="InvalidEnumArgumentException">When the provided value is not valid.</exception>
    public static AlignSelf FromBaselinePosition(BaselinePosition baselinePosition)
    {
        // The check rejects numbers outside the enum before they are shifted into the byte.
        if (!Enum.IsDefined(typeof(BaselinePosition), baselinePosition))
        {
            throw new InvalidEnumArgumentException(nameof(baselinePosition), (byte)baselinePosition, baselinePosition.GetType());
        }

        // The baseline number must fit in the five bits above the tag. Any higher bits are lost in
        // the byte cast.
        return new AlignSelf((byte)((byte)baselinePosition << 3 | (byte)0x3));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AlignSelf"/> struct with &lt;overflow-position&gt; and &lt;self-position&gt; values.
    /// </summary>
    /// <param name="overflowPosition">Instance of the <see cref="OverflowPosition"/> enum.</param>
    /// <param name="selfPosition">Instance of the <see cref="SelfPosition"/> enum.</param>
    /// <exception cref="InvalidEnumArgumentException">When one or both provided enum value(s) are not valid.</exception>
    public static AlignSelf FromOverflowAndSelf(OverflowPosition overflowPosition, SelfPosition selfPosition)
    {
        if (!Enum.IsDefined(typeof(OverflowPosition), overflowPosition))
        {
            throw new InvalidEnumArgumentException(nameof(overflowPosition), (byte)overflowPosition, overflowPosition.GetType());
        }

        if (!Enum.IsDefined(typeof(SelfPosition), selfPosition))
        {
            throw new InvalidEnumArgumentException(nameof(selfPosition), (byte)selfPosition, selfPosition.GetType());
        }

        // For example, overflow number 1 and self number 2 pack to 64 | 16 | 4 = 84. Reading back
        // gives 84 >> 6 = 1 and (84 & 0x38) >> 3 = 2.
        return new AlignSelf((byte)((byte)overflowPosition << 6 | (byte)selfPosition << 3 | (byte)0x4));
    }

    #endregion
}
