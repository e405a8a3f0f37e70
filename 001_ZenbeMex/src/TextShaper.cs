/*
 * Shapes text with ShapingEngine using the injected factory. For bold runs it then widens every
 * cluster by a per-font extra width scaled by the font size.
 */
using ZenbeMex.Shaping;

internal sealed class TextShaper : IShaper
{
    private readonly ITextShaperFactory shaperFactory;

    public TextShaper(ITextShaperFactory shaperFactory)
    {
        this.shaperFactory = shaperFactory;
    }

    public Cluster[] Shape(string text, FontRun font, bool rightToLeft, bool applyFeatures)
    {
        Cluster[] clusters = ShapingEngine.Shape(text, font, rightToLeft, applyFeatures, shaperFactory);
        ApplyBoldSpacing(font, clusters);
        return clusters;
    }

    private static void ApplyBoldSpacing(FontRun font, Cluster[] clusters)
    {
        if (!font.IsBold())
        {
            return;
        }
        float extraWidth = BoldSimulation.GetExtraWidth(font.GetFontName());
        // Non-bold runs, and fonts whose extra width is zero, keep the engine's clusters
        // untouched.
        if (MathUtil.IsZero(extraWidth))
        {
            return;
        }
        for (int i = 0; i < clusters.Length; i++)
        {
            Cluster cluster = clusters[i];
            // New width is the cluster width plus extraWidth times size. For example, extraWidth
            // 0.02 at size 12 adds 0.24 to each cluster.
            float width = cluster.GetWidth(font.GetFont().GetUnitsPerEm(), font.GetSize()) + extraWidth * font.GetSize();
            clusters[i] = GlyphFactory.WithWidth(font, cluster, width);
        }
    }
}
