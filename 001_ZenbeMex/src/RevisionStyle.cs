/// <summary>
/// Pairs a revision color with an effect code, both fixed at construction, and offers preset
/// combinations as static instances. A style counts as highlighted only when its color is not
/// NoHighlight and its code is non-zero, so NoHighlightStyle fails on both counts.
/// </summary>
internal sealed class RevisionStyle
{
    public static readonly RevisionStyle LightBlueStyle = new RevisionStyle(ZenbeMex.Layout.RevisionColor.LightBlue, (RevisionEffectCode) 1);
    public static readonly RevisionStyle LightPinkStyle = new RevisionStyle(ZenbeMex.Layout.RevisionColor.LightPink, (RevisionEffectCode) 1);
    public static readonly RevisionStyle ByAuthorStyle4 = new RevisionStyle(ZenbeMex.Layout.RevisionColor.ByAuthor, (RevisionEffectCode) 4);
    public static readonly RevisionStyle ByAuthorStyle6 = new RevisionStyle(ZenbeMex.Layout.RevisionColor.ByAuthor, (RevisionEffectCode) 6);
    public static readonly RevisionStyle ByAuthorStyle7 = new RevisionStyle(ZenbeMex.Layout.RevisionColor.ByAuthor, (RevisionEffectCode) 7);
    public static readonly RevisionStyle ByAuthorStyle5 = new RevisionStyle(ZenbeMex.Layout.RevisionColor.ByAuthor, (RevisionEffectCode) 5);
    public static readonly RevisionStyle NoHighlightStyle = new RevisionStyle(ZenbeMex.Layout.RevisionColor.NoHighlight, (RevisionEffectCode) 0);
    private readonly ZenbeMex.Layout.RevisionColor color;

    private readonly RevisionEffectCode priorityLevel;

    public RevisionStyle(ZenbeMex.Layout.RevisionColor color, RevisionEffectCode priorityLevel)
    {
        this.color = color;
        this.priorityLevel = priorityLevel;
    }

    public RevisionStyle(System.Drawing.Color color, RevisionEffectCode priorityLevel) : this(ConvertColorToRevisionColor(color), priorityLevel)
    {
    }

    public ZenbeMex.Layout.RevisionColor GetColor()
    {
        return color;
    }

    public RevisionEffectCode GetPriorityLevel()
    {
        return priorityLevel;
    }

    public bool IsHighlighted()
    {
        return this.GetColor() != ZenbeMex.Layout.RevisionColor.NoHighlight && (int) GetPriorityLevel() != 0;
    }

    /// <summary>
    /// A color with alpha 0 is made opaque before its ARGB value is cast to the enum, so
    /// FromArgb(0, 255, 0, 0) maps to the same value as opaque red; partial alpha is kept as it is.
    /// </summary>
    private static ZenbeMex.Layout.RevisionColor ConvertColorToRevisionColor(System.Drawing.Color color)
    {
        if (color.A == 0)
        {
            color = System.Drawing.Color.FromArgb(255, color);
        }

        return (ZenbeMex.Layout.RevisionColor) color.ToArgb();
    }
}
