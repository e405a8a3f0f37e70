#region Namespaces

using System;
using System.Drawing.Drawing2D;

#endregion

/// <summary>
/// Defines how Pen2 objects draw lines and curves.
/// </summary>
internal sealed class Pen2
{
    #region Local Members
    
    #region Fields

    /// <summary>
    /// These arrays are handed out by reference through DashStyle(...) and DashPattern(). Writing
    /// into one changes the pattern of every pen that selected that style.
    /// </summary>
    private static readonly float[] Dash;
    private static readonly float[] DashDot;
    private static readonly float[] DashDotDot;
    private static readonly float[] Dot;
    private static readonly float[] Solid;

    /// <summary>
    /// Line alignment.
    /// </summary>
    private PenAlignment alignment;
    /// <summary>
    /// Brush.
    /// </summary>
    private Brush2 brush;
    /// <summary>
    /// Dash cap style.
    /// </summary>
    private DashCap dashCap;
    /// <summary>
    /// Dash offset.
    /// </summary>
    private float dashOffset;
    /// <summary>
    /// Dash style.
    /// </summary>
    private DashStyle dashStyle;
    /// <summary>
    /// The end line cap.
    /// </summary>
    private LineCap endCap;
    /// <summary>
    /// Line join style.
    /// </summary>
    private LineJoin lineJoin;
    /// <summary>
    /// The start line cap.
    /// </summary>
    private LineCap startCap;

    /// <summary>
    /// Attachment.
    /// </summary>
    private AttachmentHandle attachment;
    /// <summary>
    /// Compound array.
    /// </summary>
    private float[] dashPattern = Solid;
    /// <summary>
    /// Dash pattern.
    /// </summary>
    private float[] dashPatternInternal = Solid;
    /// <summary>
    /// Miter limit.
    /// </summary>
    private float miterLimit = 10.0f;
    /// <summary>
    /// Pen width.
    /// </summary>
    private float width = 1.0f;

    /// <summary>
    /// Empty transform.
    /// </summary>
    private readonly LayoutState emptyTransform = new LayoutState();
    #endregion

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Pen2"/> class.
    /// </summary>
    public Pen2()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Pen2"/> class.
    /// </summary>
    /// <param name="brush">
    /// The brush.
    /// </param>
    /// <param name="width">
    /// The width.
    /// </param>
    public Pen2(Brush2 brush, float width)
    {
        // Only this constructor rejects a null brush. The parameterless constructor and the
        // Brush(Brush2) setter both leave or put null there.
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }

        this.brush = brush;
        this.width = width;
    }
    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>
    /// The Pen2.
    /// </returns>
    public Pen2 Clone()
    {
        // MemberwiseClone copies references, so the clone shares the dash pattern, compound array,
        // attachment and transform objects with this pen. Only the brush gets its own copy.
        Pen2 lpenClone = this.ShallowCopy();
        // The brush is null when the pen was made with the parameterless constructor or given a
        // null brush through Brush(Brush2), so the copy is skipped then.
        if (this.brush != null)
        {
            lpenClone.brush = this.brush.Clone();
        }
        return lpenClone;
    }

    /// <summary>
    /// Clones the core.
    /// </summary>
    /// <returns>
    /// Pen2.
    /// </returns>
    public Pen2 ShallowCopy()
    {
        // Every reference field, including the brush, is shared with the original. Use Clone()
        // when the copy must not change the source's brush.
        return (Pen2)this.MemberwiseClone();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the transform.
    /// </summary>
    /// <returns>
    /// The layout state.
    /// </returns>
    public LayoutState Transform()
    {
        // The same instance is returned on every call and is shared with shallow copies. Changing
        // it changes the transform for all of them.
        return this.emptyTransform;
    }

    /// <summary>
    /// Gets the pen alignment.
    /// </summary>
    /// <returns>
    /// System.Drawing.Drawing2D.PenAlignment.
    /// </returns>
    public PenAlignment Alignment()
    {
        return this.alignment;
    }

    /// <summary>
    /// Sets the alignment.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void Alignment(PenAlignment value)
    {
        this.alignment = value;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>
    /// System.Single.
    /// </returns>
    public float Width()
    {
        return this.width;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void Width(float value)
    {
        this.width = value;
    }

    /// <summary>
    /// Gets the start cap.
    /// </summary>
    /// <returns>
    /// The start line cap.
    /// </returns>
    public LineCap StartCap()
    {
        return this.startCap;
    }

    /// <summary>
    /// Sets the start cap.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void StartCap(LineCap value)
    {
        this.startCap = value;
    }

    /// <summary>
    /// Gets the end cap.
    /// </summary>
    /// <returns>
    /// The end line cap.
    /// </returns>
    public LineCap EndCap()
    {
        return this.endCap;
    }

    /// <summary>
    /// Sets the end cap.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void EndCap(LineCap value)
    {
        this.endCap = value;
    }

    /// <summary>
    /// Gets the join.
    /// </summary>
    /// <returns>
    /// System.Drawing.Drawing2D.LineJoin.
    /// </returns>
    public LineJoin LineJoin()
    {
        return this.lineJoin;
    }

    /// <summary>
    /// Sets the line join.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void LineJoin(LineJoin value)
    {
        this.lineJoin = value;
    }

    /// <summary>
    /// Gets the brush.
    /// </summary>
    /// <returns>
    /// The brush.
    /// </returns>
    public Brush2 Brush()
    {
        return this.brush;
    }

    /// <summary>
    /// Sets the brush.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void Brush(Brush2 value)
    {
        this.brush = value;
    }

    /// <summary>
    /// Gets the miter limit.
    /// </summary>
    /// <returns>
    /// System.Single.
    /// </returns>
    public float MiterLimit()
    {
        return this.miterLimit;
    }

    /// <summary>
    /// Sets the miter limit.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void MiterLimit(float value)
    {
        this.miterLimit = value;
    }

    /// <summary>
    /// Gets the offset.
    /// </summary>
    /// <returns>
    /// System.Single.
    /// </returns>
    public float DashOffset()
    {
        return this.dashOffset;
    }

    /// <summary>
    /// Sets the dash offset.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void DashOffset(float value)
    {
        this.dashOffset = value;
    }

    /// <summary>
    /// Gets the cap.
    /// </summary>
    /// <returns>
    /// The dash cap.
    /// </returns>
    public DashCap DashCap()
    {
        return this.dashCap;
    }

    /// <summary>
    /// Sets the cap.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void DashCap(DashCap value)
    {
        this.dashCap = value;
    }

    /// <summary>
    /// Gets the style.
    /// </summary>
    /// <returns>
    /// System.Drawing.Drawing2D.DashStyle.
    /// </returns>
    public DashStyle DashStyle()
    {
        return this.dashStyle;
    }

    /// <summary>
    /// Sets the dash style.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void DashStyle(DashStyle value)
    {
        // The style is stored before the switch, so a Custom value keeps whatever pattern is
        // already set.
        this.dashStyle = value;
        switch (this.dashStyle)
        {
            case System.Drawing.Drawing2D.DashStyle.Solid:
                this.dashPatternInternal = Solid;
                break;
            case System.Drawing.Drawing2D.DashStyle.Dash:
                this.dashPatternInternal = Dash;
                break;
            case System.Drawing.Drawing2D.DashStyle.DashDot:
                this.dashPatternInternal = DashDot;
                break;
            case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                this.dashPatternInternal = DashDotDot;
                break;
            case System.Drawing.Drawing2D.DashStyle.Dot:
                this.dashPatternInternal = Dot;
                break;
            // Custom leaves dashPatternInternal untouched. This keeps a pattern set through
            // DashPattern(float[]) when its style is assigned again.
            case System.Drawing.Drawing2D.DashStyle.Custom:
                return;
            default:
                throw new ArgumentException("Unknown dash style.");
        }
    }
    
    /// <summary>
    /// Gets the attachment.
    /// </summary>
    /// <returns>
    /// The attachment.
    /// </returns>
    internal AttachmentHandle Attachment()
    {
        return this.attachment;
    }

    /// <summary>
    /// Sets the attachment.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    internal void Attachment(AttachmentHandle value)
    {
        this.attachment = value;
    }

    /// <summary>
    /// Gets the pattern.
    /// </summary>
    /// <returns>
    /// System.Single.
    /// </returns>
    public float[] DashPattern()
    {
        // This is the stored array itself, not a copy. Callers must not modify it if it is one of
        // the shared predefined patterns.
        return this.dashPatternInternal;
    }

    /// <summary>
    /// Sets the dash pattern.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void DashPattern(float[] value)
    {
        // The array is kept by reference without copying. Assigning it forces the style to Custom,
        // so DashStyle() afterwards reports Custom.
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        this.dashPatternInternal = value;
        this.dashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
    }

    /// <summary>
    /// Gets the compound array.
    /// </summary>
    /// <returns>
    /// System.Single.
    /// </returns>
    public float[] CompoundArray()
    {
        // The compound array lives in the field named dashPattern. The actual dash pattern is held
        // in dashPatternInternal.
        return this.dashPattern;
    }

    /// <summary>
    /// Sets the compound array.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void CompoundArray(float[] value)
    {
        // Null is rejected, but the values are not checked here. IsValidCompoundArray is a
        // separate test that callers must run themselves.
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        this.dashPattern = value;
    }

    /// <summary>
    /// Checks whether the compound array is valid.
    /// </summary>
    /// <param name="pattern">
    /// The pattern.
    /// </param>
    /// <returns>
    /// The System.Boolean.
    /// </returns>
    public static bool IsValidCompoundArray(float[] pattern)
    {
        // A valid array has at least two entries, and every entry must truncate to an int of 1 or
        // more. For example, {0.5f, 2f} fails because (int)0.5f is 0, while {1.9f, 3f} passes.
        if (pattern == null)
        {
            return false;
        }
        if (pattern.Length <= 1)
        {
            return false;
        }
        foreach (float lnValue in pattern)
        {
            if ((int)lnValue <= 0)
            {
                return false;
            }
        }
        return true;
    }
    #endregion
}
