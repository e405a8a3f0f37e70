/// <summary>
/// Stores optional annotation style settings as plain getter and setter pairs with no checks. The
/// nullable fields stay null until they are set, so null reads as not set.
/// </summary>
internal sealed class AnnotationStyle2
{
    private GalnoRas.Annotation.Models.Rectangle bounds;

    private double? opacity;

    private int? lineWidth;

    private int? zIndex;

    private GalnoRas.Annotation.Models.PenStyle? penStyle;

    private byte? alpha;

    private string label;

    internal GalnoRas.Annotation.Models.Rectangle GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(GalnoRas.Annotation.Models.Rectangle a)
    {
        bounds = a;
    }

    internal double? GetOpacity()
    {
        return opacity;
    }

    /// <summary>
    /// Each SetAlpha overload writes a different field, chosen by argument type: double? goes to
    /// opacity, int? to lineWidth, PenStyle? to penStyle and byte? to alpha.
    /// </summary>
    internal void SetAlpha(double? a)
    {
        opacity = a;
    }

    internal int? GetLineWidth()
    {
        return lineWidth;
    }

    internal void SetAlpha(int? a)
    {
        lineWidth = a;
    }

    internal int? GetZIndex()
    {
        return zIndex;
    }

    internal void SetZIndex(int? a)
    {
        zIndex = a;
    }

    internal GalnoRas.Annotation.Models.PenStyle? GetPenStyle()
    {
        return penStyle;
    }

    internal void SetAlpha(GalnoRas.Annotation.Models.PenStyle? a)
    {
        penStyle = a;
    }

    internal byte? GetAlpha()
    {
        return alpha;
    }

    /// <summary>
    /// Only this byte? overload changes the value that GetAlpha returns.
    /// </summary>
    internal void SetAlpha(byte? a)
    {
        alpha = a;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string a)
    {
        label = a;
    }
}
