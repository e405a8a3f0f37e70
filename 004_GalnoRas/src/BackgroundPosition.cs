/*
 * Holds a CSS background position as a direction byte plus a horizontal and a vertical Length
 * offset, and turns it into CSS text. SerializeDefault writes the fixed text "0% 0%" when the
 * parameterless check passes. Otherwise it picks a keyword for each axis and follows it with that
 * axis's offset. Every equality path funnels into the static rat(this, other). The == and !=
 * operators and both Equals overloads therefore agree with each other.
 */
using System;

internal partial struct BackgroundPosition : System.IEquatable<BackgroundPosition>, GalnoRas.Editor.HtmlCss.Css.DataTypes.ICssDataType, 
System.IEquatable<GalnoRas.Editor.HtmlCss.Css.DataTypes.ICssDataType>
{
    /// <summary>
    /// Passed to the constructor as is; rat() and rau() read from it to choose between left/right
    /// and top/bottom.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte directionFlags;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly GalnoRas.Editor.HtmlCss.Css.DataTypes.Length horizontalOffset;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly GalnoRas.Editor.HtmlCss.Css.DataTypes.Length verticalOffset;
    private BackgroundPosition(byte directionFlags, GalnoRas.Editor.HtmlCss.Css.DataTypes.Length horizontalOffset, GalnoRas.Editor.HtmlCss.Css.DataTypes.Length verticalOffset)
    {
        this.directionFlags = directionFlags;
        this.horizontalOffset = horizontalOffset;
        this.verticalOffset = verticalOffset;
    }

    /// <summary>
    /// A zero direction byte with both offsets set to Length.UnitlessZero.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BackgroundPosition Default = new BackgroundPosition(0, GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero, GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero);
    public String SerializeDefault()
    {
        // The "0% 0%" shortcut is taken before any direction or offset is read.
        if (__n9b037eefa6ad24a08c8fa0b7())
        {
            return "0% 0%";
        }

        // Produces four space-separated tokens such as "left <h> top <v>", where each offset is
        // written by its own Length.SerializeDefault.
        String horizontal = this.rat() ? "right" : "left";
        String vertical = this.rau() ? "bottom" : "top";
        return string.Format(
            "{0} {1} {2} {3}",
            horizontal,
            this.horizontalOffset.SerializeDefault(),
            vertical,
            this.verticalOffset.SerializeDefault());
    }

    public override String ToString()
    {
        return this.SerializeDefault();
    }

    public bool Equals(BackgroundPosition other)
    {
        return rat(this, other);
    }

    /// <summary>
    /// Accepts only a boxed BackgroundPosition; null or any other ICssDataType gives false rather
    /// than throwing.
    /// </summary>
    public bool Equals(GalnoRas.Editor.HtmlCss.Css.DataTypes.ICssDataType other)
    {
        if (other == null)
        {
            return false;
        }
        if (other is BackgroundPosition)
        {
            return this.Equals((BackgroundPosition)other);
        }
        return false;
    }

    public override bool Equals(Object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (obj is BackgroundPosition)
        {
            return this.Equals((BackgroundPosition)obj);
        }
        return false;
    }

    public static bool operator ==(BackgroundPosition a, BackgroundPosition b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(BackgroundPosition a, BackgroundPosition b)
    {
        return !a.Equals(b);
    }

    /// <summary>
    /// Because * binds tighter than ^, this evaluates as (((flags*397) ^ h) * 397) ^ v, so swapping
    /// the two offsets usually changes the hash.
    /// </summary>
    public override int GetHashCode()
    {
        return ((this.directionFlags.GetHashCode() * 397) ^ this.horizontalOffset.GetHashCode()) * 397 ^ this.verticalOffset.GetHashCode();
    }

    /// <summary>
    /// Each direction enum has only the values 0 and 1.
    /// </summary>
    internal enum HorizontalDirection : int
    {
        FromLeftToRight = 0,
        FromRightToLeft = 1
    }

    internal enum VerticalDirection : int
    {
        FromTopToBottom = 0,
        FromBottomToTop = 1
    }
}
