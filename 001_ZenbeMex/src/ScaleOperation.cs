/// <summary>
/// Picks an arithmetic operation for an ordered pair of layout opcodes on one axis and runs it with
/// its operands in a fixed order. CreateFor maps each unordered pair drawn from start edge, end
/// edge, size and center to one of six concrete classes. Horizontal and vertical pairs use the same
/// class, and the reversed flag is set when the pair arrives in the opposite order. The four
/// Directed methods swap their arguments when that flag is set, so each subclass sees operands in
/// the order of the unreversed pair.
/// </summary>
abstract class ScaleOperation
{
    #region Static Methods
    /// <summary>
    /// For example, Left with Width returns MulScaleOp(false), and Width with Left returns
    /// MulScaleOp(true).
    /// </summary>
    public static ScaleOperation CreateFor(OpCode3 first, OpCode3 second)
    {
        if (first == OpCode3.Left)
        {
            if (second == OpCode3.Right)
                return new BoundaryInterpolator(false);

            if (second == OpCode3.Width)
                return new MulScaleOp(false);

            if (second == OpCode3.HorizontalCenter)
                return new GradientBlender(false);
        }

        if (first == OpCode3.Right)
        {
            if (second == OpCode3.Left)
                return new BoundaryInterpolator(true);

            if (second == OpCode3.Width)
                return new AddShiftOp(false);

            if (second == OpCode3.HorizontalCenter)
                return new CenteredLayout(false);
        }

        if (first == OpCode3.Width)
        {
            if (second == OpCode3.Left)
                return new MulScaleOp(true);

            if (second == OpCode3.Right)
                return new AddShiftOp(true);

            if (second == OpCode3.HorizontalCenter)
                return new SubtractBlend(false);
        }

        if (first == OpCode3.HorizontalCenter)
        {
            if (second == OpCode3.Left)
                return new GradientBlender(true);

            if (second == OpCode3.Right)
                return new CenteredLayout(true);

            if (second == OpCode3.Width)
                return new SubtractBlend(true);
        }

        if (first == OpCode3.Top)
        {
            if (second == OpCode3.Bottom)
                return new BoundaryInterpolator(false);

            if (second == OpCode3.Height)
                return new MulScaleOp(false);

            if (second == OpCode3.VerticalCenter)
                return new GradientBlender(false);
        }

        if (first == OpCode3.Bottom)
        {
            if (second == OpCode3.Height)
                return new AddShiftOp(false);

            if (second == OpCode3.VerticalCenter)
                return new CenteredLayout(false);

            if (second == OpCode3.Top)
                return new BoundaryInterpolator(true);
        }

        if (first == OpCode3.Height)
        {
            if (second == OpCode3.Bottom)
                return new AddShiftOp(true);

            if (second == OpCode3.VerticalCenter)
                return new SubtractBlend(false);

            if (second == OpCode3.Top)
                return new MulScaleOp(true);
        }

        if (first == OpCode3.VerticalCenter)
        {
            if (second == OpCode3.Bottom)
                return new CenteredLayout(true);

            if (second == OpCode3.Height)
                return new SubtractBlend(true);

            if (second == OpCode3.Top)
                return new GradientBlender(true);
        }

        // Pairs not matched above, such as the same opcode twice or opcodes from different axes,
        // get GradientBlender(false).
        return new GradientBlender(false);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Worked case: an operation built from Width then Left has reversed true, so FoldDirected(w,
    /// l) calls Fold(l, w), the same call a Left-then-Width operation makes for FoldDirected(l, w).
    /// </summary>
    public float FoldDirected(float first, float second)
    {
        return !reversed ? Fold(first, second) : Fold(second, first);
    }

    public float SpreadDirected(float first, float second)
    {
        return !reversed ? Spread(first, second) : Spread(second, first);
    }

    public float ShiftDirected(float first, float second)
    {
        return !reversed ? Shift(first, second) : Shift(second, first);
    }

    public float StretchDirected(float first, float second)
    {
        return !reversed ? Stretch(first, second) : Stretch(second, first);
    }
    #endregion

    #region Abstract methods

    /// <summary>
    /// Subclasses implement these four with operands in unreversed order.
    /// </summary>
    protected abstract float Fold(float first, float second);

    protected abstract float Spread(float first, float second);

    protected abstract float Shift(float first, float second);

    protected abstract float Stretch(float first, float second);
    #endregion

    #region Constructors
    protected ScaleOperation(bool swap)
    {
        reversed = swap;
    }
    #endregion
    #region Private fields
    /// <summary>
    /// Set once at construction; true means the Directed methods pass their arguments to the
    /// subclass swapped.
    /// </summary>
    readonly bool reversed;
    #endregion
}
