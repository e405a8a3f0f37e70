/// <summary>
/// Resolves the fill for a level number from the theme of the render context.
/// </summary>
internal sealed class ImageService : ImageServiceBase
{
    /// <summary>
    /// Stays zero until SetLevel is called, and zero selects the default fill.
    /// </summary>
    private int mLevel;

    internal FillStyle3 CreateBlock(RenderContext6 context)
    {
        FillStyle3 fill = ResolveFill(context);
        fill.WriteEntry(GetEntry());
        return fill;
    }

    private FillStyle3 ResolveFill(RenderContext6 context)
    {
        FillStyle3 fill = null;
        // Levels 1–999 map to ResolveAlternate(Level−1), and levels from 1001 up map to
        // ResolveIndex(Level−1001). For example, level 5 gives index 4 and level 1003 gives index
        // 2, while 0, negatives and 1000 skip both branches.
        if (1 <= Level() && Level() <= 999)
            fill = ResolveIndexed(context.GetThemeResolver());
        else if (Level() >= 1001)
            fill = ResolveThemed(context.GetThemeResolver());

        // Also covers a missing resolver or a null result, so CreateBlock always gets a fill to
        // write its entry into.
        if (fill == null)
            fill = new DefaultFillFormat2();

        return fill;
    }

    private FillStyle3 ResolveThemed(IThemeResolver resolver)
    {
        if (resolver == null)
            return null;

        int index = Level() - 1001;
        return resolver.ResolveIndex(index);
    }

    private FillStyle3 ResolveIndexed(IThemeResolver resolver)
    {
        if (resolver == null)
            return null;

        int index = Level() - 1;
        return resolver.ResolveAlternate(index);
    }

    internal int Level()
    {
        return mLevel;
    }

    internal void SetLevel(int value)
    {
        mLevel = value;
    }
}
