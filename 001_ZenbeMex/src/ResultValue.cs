/*
 * Per-page record: the page index and its layout are fixed at construction, while the renderer,
 * flag, size and transform can be set later.
 */
using System.Drawing;

internal sealed class ResultValue
{
    /// <summary>
    /// The layout is looked up once from the session's page setup by page index, so later changes
    /// to that setup are not seen here.
    /// </summary>
    public ResultValue(int page, PrintSession pages)
    {
        this.index = page;
        this.layout = pages.GetPageSetup()[page];
    }

    public PageLayout2 GetRenderer()
    {
        return this.renderer;
    }

    public void SetRenderer(PageLayout2 value)
    {
        this.renderer = value;
    }

    public ImageView GetLayout()
    {
        return this.layout;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public bool IsFlagged()
    {
        return this.flagged;
    }

    public void SetFlagged(bool value)
    {
        this.flagged = value;
    }

    public SizeF GetSize()
    {
        return this.size;
    }

    public void SetSize(SizeF value)
    {
        this.size = value;
    }

    public TransformMatrix GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(TransformMatrix value)
    {
        this.transform = value;
    }

    private PageLayout2 renderer;

    private readonly ImageView layout;

    private readonly int index;

    private bool flagged;

    private SizeF size;

    /// <summary>
    /// Stays null until SetTransform is called.
    /// </summary>
    private TransformMatrix transform;
}
