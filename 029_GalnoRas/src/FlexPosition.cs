/// <summary>
/// Packs a flex alignment value into a single byte and turns it back into CSS text. The low three
/// bits hold a kind tag: 4 for a content distribution and 5 for a position, while a byte of zero
/// means the default. FromDistribution and FromPosition check their enum arguments and build the
/// byte, and CssText decodes it by kind. The equality operators, both Equals overloads and
/// GetHashCode compare only that byte, so two values are equal exactly when their packed bytes
/// match.
/// </summary>
internal struct FlexPosition : ICssValue, System.IEquatable<FlexPosition> {
    private const byte DistributionKind = 4;
    private const byte PositionKind = 5;

    /// <summary>
    /// Packed state: bits 0-2 hold the kind tag. For a distribution, bits 3 and up hold the
    /// distribution; for a position, bits 3-5 hold the content position and bits 6-7 the overflow.
    /// Zero is the only default value, and default(FlexPosition) also has it.
    /// </summary>
    private readonly byte value;

    private FlexPosition(byte value) {
        this.value = value;
    }

    public static readonly FlexPosition Default = new FlexPosition(0);

    public bool IsDefault
    {
        get {
            return value == 0;
        }
    }

    public CssProperty Property
    {
        get {
            return CssProperty.Bottom;
        }
    }

    /// <summary>
    /// Masking with 7 keeps only the kind tag, so the payload in the higher bits does not affect
    /// the test.
    /// </summary>
    private bool IsDistribution() {
        return (value & 7) == DistributionKind;
    }

    private bool IsPosition() {
        return (value & 7) == PositionKind;
    }

    public string CssText
    {
        get {
            // Checked first because zero has kind bits 0, which match neither tag, so zero would
            // otherwise reach the final throw.
            if (IsDefault) {
                return StringTable.Lookup(678474472);
            }

            if (IsDistribution()) {
                // Shifting right by 3 drops the kind tag. For example, a distribution enum value
                // of 2 is stored as (2 << 3) | 4 = 20, and 20 >> 3 gives 2 back.
                switch ((GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentDistribution) (byte) (value >> 3)) {
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentDistribution.SpaceBetween: return StringTable.Lookup(678559982);
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentDistribution.SpaceAround: return StringTable.Lookup(678559986);
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentDistribution.SpaceEvenly: return StringTable.Lookup(678559943);
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentDistribution.Stretch: return StringTable.Lookup(678560565);
                    default:
                        throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678559956), (value >> 3).ToString()));
                }
            }

            if (IsPosition()) {
                string text;
                // Example: overflow 1 with position 3 is stored as (1 << 6) | (3 << 3) | 5 = 93.
                // Here 93 >> 6 = 1, and (93 & 56) >> 3 = 3, where 56 masks bits 3-5.
                byte overflowValue = (byte) (value >> 6);
                GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.OverflowPosition overflow = (GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.OverflowPosition) overflowValue;
                byte positionValue = (byte) ((value & 56) >> 3);
                GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition position = (GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition) positionValue;
                // The overflow text comes first and may be empty for None; the position text is
                // then appended, so the result joins both lookups.
                switch (overflow) {
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.OverflowPosition.None:
                        text = string.Empty;
                        break;
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.OverflowPosition.Safe:
                        text = StringTable.Lookup(678560459);
                        break;
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.OverflowPosition.Unsafe:
                        text = StringTable.Lookup(678560455);
                        break;
                    default:
                        throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560465), overflowValue.ToString()));
                }

                switch (position) {
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition.Center:
                        text += StringTable.Lookup(678487947);
                        break;
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition.Start:
                        text += StringTable.Lookup(678560329);
                        break;
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition.End:
                        text += StringTable.Lookup(678560325);
                        break;
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition.FlexStart:
                        text += StringTable.Lookup(678560179);
                        break;
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition.FlexEnd:
                        text += StringTable.Lookup(678560130);
                        break;
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition.Left:
                        text += StringTable.Lookup(678464290);
                        break;
                    case GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition.Right:
                        text += StringTable.Lookup(678464462);
                        break;
                    default:
                        throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678559809), positionValue.ToString()));
                }

                return text;
            }

            // Reached only when the value is not zero and its kind tag is neither 4 nor 5.
            throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560055), value));
        }
    }

    private static bool AreEqual(FlexPosition left, object right) {
        // The type test rejects null and boxed values of any other type, so Equals(object) returns
        // false for them instead of throwing.
        if (right == null || !(right is FlexPosition)) {
            return false;
        }

        return left.value == ((FlexPosition) right).value;
    }

    public static bool operator ==(FlexPosition left, FlexPosition right) {
        return AreEqual(left, right);
    }

    public static bool operator !=(FlexPosition left, FlexPosition right) {
        return !AreEqual(left, right);
    }

    public bool Equals(FlexPosition other) {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj) {
        return AreEqual(this, obj);
    }

    /// <summary>
    /// Hashes the same byte that equality compares, so equal values always hash alike.
    /// </summary>
    public override int GetHashCode() {
        return value.GetHashCode();
    }

    public static FlexPosition FromDistribution(GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentDistribution distribution) {
        // Rejects numeric casts outside the declared enum members before they are packed into the
        // byte.
        if (!System.Enum.IsDefined(typeof(GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentDistribution), distribution)) {
            throw new System.ComponentModel.InvalidEnumArgumentException(StringTable.Lookup(678561786), (int) (byte) distribution, distribution.GetType());
        }

        return new FlexPosition((byte) ((((byte) distribution << 3)) | DistributionKind));
    }

    public static FlexPosition FromPosition(GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.OverflowPosition overflow, GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition position) {
        if (!System.Enum.IsDefined(typeof(GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.OverflowPosition), overflow)) {
            throw new System.ComponentModel.InvalidEnumArgumentException(StringTable.Lookup(678560118), (int) (byte) overflow, overflow.GetType());
        }

        if (!System.Enum.IsDefined(typeof(GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition), position)) {
            throw new System.ComponentModel.InvalidEnumArgumentException(StringTable.Lookup(678561728), (int) (byte) position, position.GetType());
        }

        // Overflow goes to bits 6-7, position to bits 3-5 and the tag 5 to bits 0-2; CssText
        // reverses these same shifts.
        return new FlexPosition((byte) (((((byte) overflow << 6)) | (((byte) position << 3)) | PositionKind)));
    }
}
