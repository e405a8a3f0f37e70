/*
 * Pairs a border style and color with a drawable and a precedence flag, and decides whether one
 * entry is compatible with another.
 */
using System.Drawing;

internal sealed class BorderEntry : BorderStyleInfo
{
    private IDrawable drawable;

    private bool takesPrecedence;

    internal BorderEntry(IDrawable drawable, BorderStyle2 style, Color color)
        : base(style, color)
    {
        this.drawable = drawable;
        takesPrecedence = false;
    }

    internal BorderEntry(IDrawable drawable, BorderStyle2 style, Color color, bool takesPrecedence)
        : base(style, color)
    {
        this.drawable = drawable;
        this.takesPrecedence = takesPrecedence;
    }

    internal IDrawable GetStyle2()
    {
        return drawable;
    }

    /// <summary>
    /// When only one side has takesPrecedence, that side wins: the result is true if only this
    /// entry has it and false if only other has it. Otherwise the base CompareWith decides.
    /// </summary>
    internal bool IsCompatibleWith(BorderEntry other)
    {
        if (!other.takesPrecedence && takesPrecedence)
        {
            return true;
        }
        if (other.takesPrecedence && !takesPrecedence)
        {
            return false;
        }
        return CompareWith(other);
    }
}
