/// <summary>
/// Defines a four-sided object.
/// </summary>
internal abstract class LayoutMetrics3
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutMetrics3"/> class.
    /// </summary>
    protected LayoutMetrics3(string prefix)
    {
        this.prefix = prefix;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutMetrics3"/> class.
    /// </summary>
    protected LayoutMetrics3(LayoutMetrics3 value)
    {
        // Each presence flag is copied alongside its value, so an edge can hold a value while
        // being marked absent.
        prefix = value.prefix;
        left = value.GetLeft();
        hasLeft = value.HasLeft();
        top = value.GetTop();
        hasTop = value.HasTop();
        right = value.GetRight();
        hasRight = value.HasRight();
        bottom = value.GetBottom();
        hasBottom = value.HasBottom();
    }

    /// <summary>
    /// Creates a deep copy of the object.
    /// </summary>
    public abstract object Clone();

    /// <summary>
    /// Works on a clone and leaves this instance unchanged; kinds other than Block, Normal and
    /// Rotated return the unmodified clone, and Block swaps top and bottom only when flag is set.
    /// </summary>
    protected LayoutMetrics3 RotateEdges(LengthValue2 stack, bool flag)
    {
        LayoutMetrics3 copy = (LayoutMetrics3) this.Clone();

        switch (stack)
        {
            case LengthValue2.Block:
                if (flag)
                {
                    // Each setter marks its edge present, so the SetHas call after it is needed to
                    // carry over the source edge's real flag.
                    copy.SetTop(this.bottom);
                    copy.SetHasTop(this.hasBottom);
                    copy.SetBottom(this.top);
                    copy.SetHasBottom(this.hasTop);
                }
                break;
            case LengthValue2.Normal:
            case LengthValue2.Rotated:
                // Old left becomes top and old right becomes bottom, and flag picks where top and
                // bottom go: with left 1, top 2, right 3, bottom 4, true gives 2, 1, 4, 3 and
                // false gives 4, 1, 2, 3 in left, top, right, bottom order.
                copy.SetLeft(flag ? this.top : this.bottom);
                copy.SetHasLeft(flag ? this.hasTop : this.hasBottom);
                // Values are read from this instance, not the copy, so earlier assignments in this
                // block cannot feed later ones.
                copy.SetTop(this.left);
                copy.SetHasTop(this.hasLeft);
                copy.SetRight(flag ? this.bottom : this.top);
                copy.SetHasRight(flag ? this.hasBottom : this.hasTop);
                copy.SetBottom(this.right);
                copy.SetHasBottom(this.hasRight);
                break;
        }

        return copy;
    }

    /// <summary>
    /// Block behaves as in RotateEdges; for Normal and Rotated, top moves to left and bottom to
    /// right while flag decides where left and right go.
    /// </summary>
    protected LayoutMetrics3 ReflectEdges(LengthValue2 stack, bool flag)
    {
        LayoutMetrics3 copy = (LayoutMetrics3) this.Clone();

        switch (stack)
        {
            case LengthValue2.Block:
                if (flag)
                {
                    copy.SetTop(this.bottom);
                    copy.SetHasTop(this.hasBottom);
                    copy.SetBottom(this.top);
                    copy.SetHasBottom(this.hasTop);
                }
                break;
            case LengthValue2.Normal:
            case LengthValue2.Rotated:
                copy.SetLeft(this.top);
                copy.SetHasLeft(this.hasTop);
                // With left 1, top 2, right 3, bottom 4, true gives 2, 1, 4, 3 and false gives 2,
                // 3, 4, 1 in left, top, right, bottom order.
                copy.SetTop(flag ? this.left : this.right);
                copy.SetHasTop(flag ? this.hasLeft : this.hasRight);
                copy.SetRight(this.bottom);
                copy.SetHasRight(this.hasBottom);
                copy.SetBottom(flag ? this.right : this.left);
                copy.SetHasBottom(flag ? this.hasRight : this.hasLeft);
                break;
        }

        return copy;
    }

    /// <summary>
    /// Only edges marked present are written, each under prefix plus its edge key and in twips;
    /// LoadFrom reads the same keys back.
    /// </summary>
    internal void SaveTo(PropertyBag7 writer)
    {
        if (hasLeft)
            writer.fbpi(prefix + StringTable.cgza(1247104922), left, LengthUnit.Twip);

        if (hasTop)
            writer.fbpi(prefix + StringTable.cgza(1247259727), top, LengthUnit.Twip);

        if (hasRight)
            writer.fbpi(prefix + StringTable.cgza(1247259707), right, LengthUnit.Twip);

        if (hasBottom)
            writer.fbpi(prefix + StringTable.cgza(1247104941), bottom, LengthUnit.Twip);
    }

    protected void LoadFrom(PropertyBag7 reader)
    {
        PropertyBag2 accessor = reader.fbpk();

        // An edge is stored only when MathUtil.adyr returns false for the read value; otherwise it
        // keeps its previous value and flag.
        double left = accessor.byxt(prefix + StringTable.cgza(1247104922));
        if (!MathUtil.adyr(left))
            SetLeft(left);

        double top = accessor.byxt(prefix + StringTable.cgza(1247259727));
        if (!MathUtil.adyr(top))
            SetTop(top);

        double right = accessor.byxt(prefix + StringTable.cgza(1247259707));
        if (!MathUtil.adyr(right))
            SetRight(right);

        double bottom = accessor.byxt(prefix + StringTable.cgza(1247104941));
        if (!MathUtil.adyr(bottom))
            SetBottom(bottom);
    }

    internal double GetLeft()
    {
        return left;
    }

    /// <summary>
    /// Setting a value marks the edge present; call SetHasLeft afterwards to hold a value without
    /// marking it.
    /// </summary>
    internal void SetLeft(double value)
    {
        left = value;
        hasLeft = true;
    }

    internal bool HasLeft()
    {
        return hasLeft;
    }

    internal void SetHasLeft(bool value)
    {
        hasLeft = value;
    }

    internal double GetTop()
    {
        return top;
    }

    internal void SetTop(double value)
    {
        top = value;
        hasTop = true;
    }

    internal bool HasTop()
    {
        return hasTop;
    }

    internal void SetHasTop(bool value)
    {
        hasTop = value;
    }

    internal double GetRight()
    {
        return right;
    }

    internal void SetRight(double value)
    {
        right = value;
        hasRight = true;
    }

    internal bool HasRight()
    {
        return hasRight;
    }

    internal void SetHasRight(bool value)
    {
        hasRight = value;
    }

    internal double GetBottom()
    {
        return bottom;
    }

    internal void SetBottom(double value)
    {
        bottom = value;
        hasBottom = true;
    }

    internal bool HasBottom()
    {
        return hasBottom;
    }

    internal void SetHasBottom(bool value)
    {
        hasBottom = value;
    }

    /// <summary>
    /// True only when all four presence flags are set, whatever the values.
    /// </summary>
    internal bool IsComplete()
    {
        return hasLeft && hasTop && hasRight && hasBottom;
    }

    /// <summary>
    /// Prepended to every edge key in SaveTo and LoadFrom.
    /// </summary>
    private readonly string prefix;

    private double left;

    private bool hasLeft;

    private double top;

    private bool hasTop;

    private double right;

    private bool hasRight;

    private double bottom;

    private bool hasBottom;
}
