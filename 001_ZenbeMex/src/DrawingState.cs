/*
 * Holds a drawing's state as plain fields: visibility and lock flags, fill paths, strokes, a
 * shape, fill and line formats, and alternative text. Each field has a get and set pair that
 * stores or returns the value with no checks, copying or defaults beyond the C# field defaults
 * (false for the flags, null for the rest). Callers therefore decide the order in which values are
 * filled.
 */
using ZenbeMex.Drawing;

internal sealed class DrawingState : BaseEntity
{
    private bool isVisible;

    private bool isLocked;

    private ChildItem[] fillPaths;

    private StrokeData[] strokes;

    private ShapeBase shape;

    private FillFormatData fillFormat;

    private LineFormatData lineFormat;

    private string altText;

    public DrawingState()
    {
    }

    /// <summary>
    /// Returns the stored array itself, so changes made to its elements are seen by every holder of
    /// this state; the same holds for GetStrokes.
    /// </summary>
    internal ChildItem[] GetFillPaths()
    {
        return fillPaths;
    }

    internal void SetFillPaths(ChildItem[] value)
    {
        fillPaths = value;
    }

    internal StrokeData[] GetStrokes()
    {
        return strokes;
    }

    internal void SetStrokes(StrokeData[] value)
    {
        strokes = value;
    }

    internal ShapeBase GetShape()
    {
        return shape;
    }

    internal void SetShape(ShapeBase value)
    {
        shape = value;
    }

    internal bool GetIsVisible()
    {
        return isVisible;
    }

    internal void SetIsVisible(bool value)
    {
        isVisible = value;
    }

    internal FillFormatData GetFillFormat()
    {
        return fillFormat;
    }

    internal void SetFillFormat(FillFormatData value)
    {
        fillFormat = value;
    }

    internal LineFormatData GetLineFormat()
    {
        return lineFormat;
    }

    internal void SetLineFormat(LineFormatData value)
    {
        lineFormat = value;
    }

    internal bool GetIsLocked()
    {
        return isLocked;
    }

    internal void SetIsLocked(bool value)
    {
        isLocked = value;
    }

    internal string GetAltText()
    {
        return altText;
    }

    internal void SetAltText(string value)
    {
        altText = value;
    }
}
