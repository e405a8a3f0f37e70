/*
 * Exposes begin and end arrowhead style, width and length as hidden, obsolete public properties
 * that forward to the line object returned by GetLine(). Each begin setter calls aovh and each end
 * setter calls aovf, and C# overload resolution picks the overload from the value's type. Each
 * getter uses its own accessor. CopyShapeFrom hands the whole copy to the base CopyFrom.
 */
using System;
using System.ComponentModel;

internal sealed class LineArrowheads2 : CellData
{
    internal void CopyShapeFrom(LineArrowheads2 source, CopyContext context)
    {
        base.CopyFrom(source, context);
    }

    /// <summary>
    /// These attributes keep the property out of designers and IntelliSense while it still compiles
    /// for callers, who get a warning naming the Shape.Line replacement. The other five properties
    /// follow the same pattern.
    /// </summary>
    [Obsolete("Use Shape.Line.BeginArrowheadStyle property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public LineStyle3 BeginArrowStyle
    {
        get
        {
            return this.GetLine().aovl();
        }
        set
        {
            this.GetLine().aovh(value);
        }
    }

    [Obsolete("Use Shape.Line.BeginArrowheadWidth property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public ArrowKind2 BeginArrowWidth
    {
        get
        {
            return this.GetLine().aovm();
        }
        set
        {
            this.GetLine().aovh(value);
        }
    }

    [Obsolete("Use Shape.Line.BeginArrowheadLength property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public BrushKind2 BeginArrowLength
    {
        get
        {
            return this.GetLine().aovn();
        }
        set
        {
            this.GetLine().aovh(value);
        }
    }

    [Obsolete("Use Shape.Line.EndArrowheadStyle property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public LineStyle3 EndArrowStyle
    {
        get
        {
            return this.GetLine().aovo();
        }
        set
        {
            this.GetLine().aovf(value);
        }
    }

    [Obsolete("Use Shape.Line.EndArrowheadWidth property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public ArrowKind2 EndArrowWidth
    {
        get
        {
            return this.GetLine().aovp();
        }
        set
        {
            this.GetLine().aovf(value);
        }
    }

    [Obsolete("Use Shape.Line.EndArrowheadLength property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public BrushKind2 EndArrowLength
    {
        get
        {
            return this.GetLine().aovq();
        }
        set
        {
            this.GetLine().aovf(value);
        }
    }
}
