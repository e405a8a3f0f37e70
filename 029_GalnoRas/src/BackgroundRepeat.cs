/*
 * Represents a background repeat setting as a single byte code. A few prebuilt values are exposed
 * as static fields. Equals, GetHashCode and both operators look only at that byte, so they always
 * agree with one another.
 */
using System;

internal partial struct BackgroundRepeat : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BackgroundRepeat>
{
    public enum RepeatStyle : byte
    {
        Repeat = 0x00,
        Space = 0x01,
        Round = 0x02,
        NoRepeat = 0x03
    }
    public const String Name = "background-repeat";
    /// <summary>
    /// Two instances are equal exactly when these bytes match, however each one was built.
    /// </summary>
    private readonly byte code;
    private BackgroundRepeat(byte value)
    {
        code = value;
    }
    public static readonly BackgroundRepeat RepeatRepeat = new BackgroundRepeat(0x00);
    public static readonly BackgroundRepeat RepeatNoRepeat = gxs(RepeatStyle.Repeat, RepeatStyle.NoRepeat);
    public static readonly BackgroundRepeat NoRepeatRepeat = gxs(RepeatStyle.NoRepeat, RepeatStyle.Repeat);
    public static readonly BackgroundRepeat NoRepeatNoRepeat = gxs(RepeatStyle.NoRepeat, RepeatStyle.NoRepeat);
    /// <summary>
    /// The three X values put RepeatStyle 1, 2 and 3 in the high nibble and leave the low nibble
    /// zero. For example, SpaceX is 0x10 and RoundX is 0x20, while RepeatRepeat is 0x00.
    /// </summary>
    public static readonly BackgroundRepeat SpaceX = new BackgroundRepeat(0x10);
    public static readonly BackgroundRepeat RoundX = new BackgroundRepeat(0x20);
    public static readonly BackgroundRepeat NoRepeatX = new BackgroundRepeat(0x30);
    public bool Equals(BackgroundRepeat other)
    {
        return code == other.code;
    }
    public override bool Equals(object obj)
    {
        // Null, and any object that is not a boxed BackgroundRepeat, compares unequal.
        if (Validation.IsNull(obj))
        {
            return false;
        }
        return obj is BackgroundRepeat && Equals((BackgroundRepeat)obj);
    }
    public override int GetHashCode()
    {
        return code.GetHashCode();
    }
    public static bool operator ==(BackgroundRepeat left, BackgroundRepeat right)
    {
        return left.Equals(right);
    }
    public static bool operator !=(BackgroundRepeat left, BackgroundRepeat right)
    {
        return !left.Equals(right);
    }
}
