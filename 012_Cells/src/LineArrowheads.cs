using System;
using System.ComponentModel;

/// <summary>
/// Passes each arrowhead setting straight through to the line from GetLine, so no state is kept
/// here.
/// </summary>
internal sealed class LineArrowheads : CellData
{
    /// <summary>
    /// Gets or sets the begin arrowhead style of the line format.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use Shape.Line.BeginArrowheadStyle property instead.")]
    [InternalUse]
    public MsoArrowheadStyle BeginArrowheadStyle
    {
        get
        {
            return GetLine().GetBeginArrowheadStyle();
        }
        set
        {
            // One overloaded setter serves style, width and length; the argument's enum type picks
            // which begin setting changes.
            GetLine().SetBeginArrowhead(value);
        }
    }

    /// <summary>
    /// Gets or sets the begin arrowhead width of the line format.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use Shape.Line.BeginArrowheadWidth property instead.")]
    [Browsable(false)]
    [InternalUse]
    public MsoArrowheadWidth BeginArrowheadWidth
    {
        get
        {
            return GetLine().GetBeginArrowheadWidth();
        }
        set
        {
            // Same setter as the style property; the width enum type routes it to the begin width.
            GetLine().SetBeginArrowhead(value);
        }
    }

    /// <summary>
    /// Gets or sets the begin arrowhead length of the line format.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use Shape.Line.BeginArrowheadLength property instead.")]
    [Browsable(false)]
    [InternalUse]
    public MsoArrowheadLength BeginArrowheadLength
    {
        get
        {
            return GetLine().GetBeginArrowheadLength();
        }
        set
        {
            // The length enum type routes this to the begin length while the other begin settings
            // stay as they are.
            GetLine().SetBeginArrowhead(value);
        }
    }

    /// <summary>
    /// Gets or sets the end arrowhead style of the line format.
    /// </summary>
    [Browsable(false)]
    [Obsolete("Use Shape.Line.EndArrowheadStyle property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InternalUse]
    public MsoArrowheadStyle EndArrowheadStyle
    {
        get
        {
            return GetLine().GetEndArrowheadStyle();
        }
        set
        {
            // The end side mirrors the begin side: the enum type of the value picks style, width
            // or length.
            GetLine().SetEndArrowhead(value);
        }
    }

    /// <summary>
    /// Gets or sets the end arrowhead width of the line format.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [Obsolete("Use Shape.Line.EndArrowheadWidth property instead.")]
    [InternalUse]
    public MsoArrowheadWidth EndArrowheadWidth
    {
        get
        {
            return GetLine().GetEndArrowheadWidth();
        }
        set
        {
            GetLine().SetEndArrowhead(value);
        }
    }

    /// <summary>
    /// Gets or sets the end arrowhead length of the line format.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use Shape.Line.EndArrowheadLength property instead.")]
    [Browsable(false)]
    [InternalUse]
    public MsoArrowheadLength EndArrowheadLength
    {
        get
        {
            return GetLine().GetEndArrowheadLength();
        }
        set
        {
            // The length enum type picks the end length; changing the length does not reset the
            // end style or width.
            GetLine().SetEndArrowhead(value);
        }
    }
}
