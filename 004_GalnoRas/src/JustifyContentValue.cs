/*
 * Represents a CSS justify-content value packed into one byte, with equality, hashing and CSS text
 * output built on that byte. Bytes 0 to 3 are the keywords normal, inherit, initial and unset. For
 * other bytes the low three bits are a tag: 4 means a content distribution and 5 means an overflow
 * mode plus a content position, with the enum numbers in the bits above. FromDistribution and
 * FromPosition build the byte, and Value decodes it back to text for ToCssString and WriteCss.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

internal struct JustifyContentValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<JustifyContentValue>
{
    public const string Name = "justify-content";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    private JustifyContentValue(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly JustifyContentValue Normal = new JustifyContentValue(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly JustifyContentValue Inherit = new JustifyContentValue(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly JustifyContentValue Initial = new JustifyContentValue(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly JustifyContentValue Unset = new JustifyContentValue(3);

    public string PropertyName
    {
        get { return Name; }
    }

    public bool IsValid
    {
        get { return false; }
    }

    public CssValueKind Kind
    {
        get { return CssValueKind.Keyword; }
    }

    public bool IsNormal
    {
        get { return value == 0; }
    }

    /// <summary>
    /// Only the whole-byte values 1, 2 and 3 count here, so Normal (0) is excluded.
    /// </summary>
    public bool IsCssWideKeyword
    {
        get { return value >= 1 && value <= 3; }
    }

    private bool IsDistribution()
    {
        // Masking with 7 keeps only the tag bits, so the test matches whatever number is packed
        // above them.
        return (value & 7) == 4;
    }

    private bool IsPosition()
    {
        return (value & 7) == 5;
    }

    public string Value
    {
        get
        {
            switch (value)
            {
                case 0:
                    return "normal";
                case 1:
                    return "inherit";
                case 2:
                    return "initial";
                case 3:
                    return "unset";
            }

            if (IsDistribution())
            {
                // Distribution keeps every bit above the tag, so a byte of 12 (1 << 3 | 4) decodes
                // as FieldSlot number 1.
                switch ((FieldSlot)(value >> 3))
                {
                    case FieldSlot.SpaceBetween:
                        return "space-between";
                    case FieldSlot.SpaceAround:
                        return "space-around";
                    case FieldSlot.SpaceEvenly:
                        return "space-evenly";
                    case FieldSlot.Stretch:
                        return "stretch";
                }
                int distribution = value >> 3;
                // Any FieldSlot number without a case above ends in this exception rather than in
                // an empty string.
                throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of ContentDistribution enum", distribution.ToString()));
            }

            if (IsPosition())
            {
                // Example: overflow number 1 and position number 2 pack as 1 << 6 | 2 << 3 | 5 =
                // 85; here 85 >> 6 gives 1, and (85 & 56) >> 3 gives 2.
                byte overflow = (byte)(value >> 6);
                byte position = (byte)((value & 56) >> 3);
                string text;
                switch ((DrawingMode)overflow)
                {
                    case DrawingMode.Default:
                        // The default overflow mode adds no prefix, so the text is just the
                        // position keyword; safe and unsafe add their word and a space.
                        text = string.Empty;
                        break;
                    case DrawingMode.Safe:
                        text = "safe ";
                        break;
                    case DrawingMode.Unsafe:
                        text = "unsafe ";
                        break;
                    default:
                        throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of OverflowPosition enum", overflow.ToString()));
                }

                switch ((RenderQuality)position)
                {
                    case RenderQuality.Center:
                        text += "center";
                        break;
                    case RenderQuality.Start:
                        text += "start";
                        break;
                    case RenderQuality.End:
                        text += "end";
                        break;
                    case RenderQuality.FlexStart:
                        text += "flex-start";
                        break;
                    case RenderQuality.FlexEnd:
                        text += "flex-end";
                        break;
                    case RenderQuality.Left:
                        text += "left";
                        break;
                    case RenderQuality.Right:
                        text += "right";
                        break;
                    default:
                        throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of ContentPosition enum", position.ToString()));
                }
                return text;
            }

            // Reached for bytes above 3 whose tag is neither 4 nor 5, for example 8, whose low
            // three bits are 0.
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
        }
    }

    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, Value, attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, Value, attributes, writer);
    }

    private static bool AreEqual(JustifyContentValue left, object right)
    {
        // The typed overloads box their argument, so every equality path shares this check; null
        // or an IValueItem of another type is never equal.
        if (right == null || !(right is JustifyContentValue))
        {
            return false;
        }
        return left.value == ((JustifyContentValue)right).value;
    }

    public static bool operator ==(JustifyContentValue left, JustifyContentValue right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(JustifyContentValue left, JustifyContentValue right)
    {
        return !AreEqual(left, right);
    }

    public bool Equals(JustifyContentValue other)
    {
        return AreEqual(this, other);
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj);
    }

    public override int GetHashCode()
    {
        // Hashing the same byte that equality compares keeps equal values hashing alike.
        return value.GetHashCode();
    }

    public static JustifyContentValue FromDistribution(FieldSlot contentDistribution)
    {
        if (!Enum.IsDefined(typeof(FieldSlot), contentDistribution))
        {
            // Enum.IsDefined rejects numbers that are not declared FieldSlot members before they
            // are packed.
            throw new InvalidEnumArgumentException("contentDistribution", (int)contentDistribution, contentDistribution.GetType());
        }
        // Example: FieldSlot number 2 gives 2 << 3 | 4 = 20.
        return new JustifyContentValue((byte)((byte)contentDistribution << 3 | 4));
    }

    public static JustifyContentValue FromPosition(DrawingMode overflowPosition, RenderQuality contentPosition)
    {
        if (!Enum.IsDefined(typeof(DrawingMode), overflowPosition))
        {
            throw new InvalidEnumArgumentException("overflowPosition", (int)overflowPosition, overflowPosition.GetType());
        }
        if (!Enum.IsDefined(typeof(RenderQuality), contentPosition))
        {
            throw new InvalidEnumArgumentException("contentPosition", (int)contentPosition, contentPosition.GetType());
        }
        // Both enums are checked before packing, so only declared members of each enum reach the
        // byte.
        return new JustifyContentValue((byte)((byte)overflowPosition << 6 | (byte)contentPosition << 3 | 5));
    }
}
