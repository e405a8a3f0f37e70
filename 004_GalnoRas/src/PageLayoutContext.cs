using System.Drawing;

/// <summary>
/// Holds the positioned block and the font provider of a page.
/// </summary>
internal sealed class PageLayoutContext : IPackageSet
{
    private readonly PositionedBlock positionedBlock;
    private readonly IFontProvider fontProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="PageLayoutContext"/> class.
    /// </summary>
    /// <param name="pageContentSize">Size of the page content.</param>
    /// <param name="drawableContentArea">The drawable content area.</param>
    /// <param name="annotation">The annotation record.</param>
    /// <param name="fontProvider">The font provider.</param>
    public PageLayoutContext(SizeF pageContentSize, RectangleF drawableContentArea, AnnotationRecord annotation, IFontProvider fontProvider)
    {
        this.fontProvider = fontProvider;
        // The block is built once here, and GetSecond always returns that same instance.
        this.positionedBlock = new PositionedBlock(pageContentSize, drawableContentArea, annotation);
    }

    /// <summary>
    /// Creates the render engine.
    /// </summary>
    /// <returns></returns>
    public IRenderEngine GetFirst()
    {
        // A new wrapper is made on every call. The block and font provider are shared instead.
        return new TextLineWrapper();
    }

    /// <summary>
    /// Gets the positioned block.
    /// </summary>
    /// <returns></returns>
    public IPositionable2 GetSecond()
    {
        return this.positionedBlock;
    }

    /// <summary>
    /// Gets the font provider.
    /// </summary>
    /// <returns></returns>
    public IFontProvider GetThird()
    {
        return this.fontProvider;
    }
}
