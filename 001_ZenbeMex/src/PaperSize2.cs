/// <summary>
/// An immutable width and height pair with a height-to-width ratio computed once; for example 8.25
/// by 11 gives 11 / 8.25 ≈ 1.333. The landscape presets swap the two values of their portrait
/// counterparts. A width of zero makes the float ratio infinite, or NaN when the height is also
/// zero.
/// </summary>
internal sealed class PaperSize2
{
    private readonly float width;
    private readonly float height;
    private readonly float aspectRatio;

    public PaperSize2(float width, float height)
    {
        this.width = width;
        this.height = height;
        aspectRatio = height / width;
    }

    public static readonly PaperSize2 Letter = new PaperSize2(8.25f, 11f);
    public static readonly PaperSize2 LetterLandscape = new PaperSize2(11f, 8.25f);
    public static readonly PaperSize2 Tall8x11Point75 = new PaperSize2(8.25f, 11.75f);
    public static readonly PaperSize2 Wide11Point75x8 = new PaperSize2(11.75f, 8.25f);
    public static readonly PaperSize2 Legal = new PaperSize2(8.5f, 14f);
    public static readonly PaperSize2 LegalLandscape = new PaperSize2(14f, 8.5f);
    public static readonly PaperSize2 TabloidLandscape = new PaperSize2(17f, 11f);
    public static readonly PaperSize2 Tabloid = new PaperSize2(11f, 17f);

    public float GetWidth()
    {
        return width;
    }

    public float GetHeight()
    {
        return height;
    }

    public float GetAspectRatio()
    {
        return aspectRatio;
    }
}
