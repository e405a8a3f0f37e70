/// <summary>
/// Holds an immutable width and height with the height-to-width ratio computed once in the
/// constructor, plus eight preset instances in portrait and landscape pairs. For Letter the ratio
/// is 11 / 8.25 ≈ 1.333, and swapping the pair gives LetterLandscape 8.25 / 11 = 0.75. A zero width
/// makes the float ratio infinite, or NaN when both are zero.
/// </summary>
internal sealed class PaperSize
{
    private readonly float width;
    private readonly float height;
    private readonly float aspectRatio;

    public PaperSize(float width, float height)
    {
	    this.width = width;
	    this.height = height;
	    aspectRatio = height/width;
    }

    public static readonly PaperSize Letter = new PaperSize(8.25f, 11);
    public static readonly PaperSize LetterLandscape = new PaperSize(11, 8.25f);
    public static readonly PaperSize A4 = new PaperSize(8.25f, 11.75f);
    public static readonly PaperSize A4Landscape = new PaperSize(11.75f, 8.25f);
    public static readonly PaperSize Legal = new PaperSize(8.5f, 14);
    public static readonly PaperSize LegalLandscape = new PaperSize(14, 8.5f);
    public static readonly PaperSize TabloidLandscape = new PaperSize(17, 11);
    public static readonly PaperSize Tabloid = new PaperSize(11, 17);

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
