/*
 * Holds one mutable set of drawing settings (transform, colours, line and text layout values)
 * behind plain get/set pairs with no checks, so any value, including zero or a negative one, is
 * stored as given. Fields with no initializer start at their type defaults: rotation, lineSpacing,
 * baseline, maxLines, tabStop and columnCount are zero, and textStyle is null until SetTextStyle
 * is called. Clone produces a separate instance, so one drawing can change its settings without
 * altering the source.
 */
#nullable enable

internal sealed class DrawOptions
{
    private double rotation;

    private TextStyleBase textStyle;

    private float lineSpacing;

    private int maxLines;

    private float baseline;

    private int tabStop;

    private int columnCount;

    /// <summary>
    /// Clone does not carry this field over as copied; it replaces it with store.ayos().
    /// </summary>
    private Transform2 store = new Transform2();

    /// <summary>
    /// Foreground and background each start from their own call to SortOrder.GetPrimary().
    /// </summary>
    private SortOrder foreground = SortOrder.GetPrimary();

    private SortOrder background = SortOrder.GetPrimary();

    private ArgbColor3 startCap = ArgbColor3.Black;

    private ArgbColor3 endCap = ArgbColor3.Black;

    /// <summary>
    /// Together with the fields below, the defaults are width 1, unit scale on both axes and a
    /// miter limit of 10; both caps start black.
    /// </summary>
    private float lineWidth = 1f;

    private float scaleX = 1f;

    private float scaleY = 1f;

    private float miterLimit = 10f;


    internal DrawOptions()
    {
    }

    
    internal DrawOptions Clone()
    {
        // MemberwiseClone copies every field, so any field of reference type ends up as the same
        // object in both the original and the clone.
        DrawOptions clone = (DrawOptions)MemberwiseClone();
        // store is then replaced with what ayos() returns for the original's store. Every other
        // field keeps the value from the shallow copy.
        clone.store = store.ayos();
        return clone;
    }

    

    internal Transform2 GetStore()
    {
        return store;
    }

    internal void SetStore(Transform2 store)
    {
        // Keeps the reference as passed, with no null check.
        this.store = store;
    }

    internal SortOrder GetForeground()
    {
        return foreground;
    }

    internal void SetForeground(SortOrder foreground)
    {
        this.foreground = foreground;
    }

   
    internal SortOrder GetBackground()
    {
        return background;
    }

    internal void SetBackground(SortOrder background)
    {
        this.background = background;
    }

    internal ArgbColor3 GetStartCap()
    {
        return startCap;
    }

    internal void SetStartCap(ArgbColor3 startCap)
    {
        this.startCap = startCap;
    }

    internal float GetLineWidth()
    {
        return lineWidth;
    }

    internal void SetLineWidth(float lineWidth)
    {
        this.lineWidth = lineWidth;
    }

    internal float GetScaleX()
    {
        return scaleX;
    }

    internal void SetScaleX(float scaleX)
    {
        this.scaleX = scaleX;
    }

    internal ArgbColor3 GetEndCap()
    {
        return endCap;
    }

    internal void SetEndCap(ArgbColor3 endCap)
    {
        this.endCap = endCap;
    }

    internal double GetRotation()
    {
        return rotation;
    }

    internal void SetRotation(double rotation)
    {
        this.rotation = rotation;
    }

    internal TextStyleBase GetTextStyle()
    {
        return textStyle;
    }

    internal void SetTextStyle(TextStyleBase textStyle)
    {
        // Accepts null, because nothing checks the argument even in the nullable context.
        this.textStyle = textStyle;
    }

    internal float GetLineSpacing()
    {
        return lineSpacing;
    }

    internal void SetLineSpacing(float lineSpacing)
    {
        this.lineSpacing = lineSpacing;
    }

    internal int GetMaxLines()
    {
        return maxLines;
    }

    internal void SetMaxLines(int maxLines)
    {
        this.maxLines = maxLines;
    }

    internal float GetBaseline()
    {
        return baseline;
    }

    internal void SetBaseline(float baseline)
    {
        this.baseline = baseline;
    }

    internal float GetScaleY()
    {
        return scaleY;
    }

    internal void SetScaleY(float scaleY)
    {
        this.scaleY = scaleY;
    }

    internal int GetTabStop()
    {
        return tabStop;
    }

    internal void SetTabStop(int tabStop)
    {
        this.tabStop = tabStop;
    }

    internal int GetColumnCount()
    {
        return columnCount;
    }

    internal void SetColumnCount(int columnCount)
    {
        this.columnCount = columnCount;
    }

    internal float GetMiterLimit()
    {
        return miterLimit;
    }

    internal void SetMiterLimit(float miterLimit)
    {
        this.miterLimit = miterLimit;
    }
}
