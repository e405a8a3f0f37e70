/*
 * Text layout sink that forwards each run's text, font value (cfvr) and direction to an optional
 * TextOutputSink, ignoring cluster data. It formats text through one TextFormatter2 and creates
 * its GlyphCache on first request.
 */
using ZenbeMex.Shaping;

internal sealed class TextRenderSink : ITextLayout
{
    private GlyphCache glyphCache;

    private readonly TextOutputSink output;

    private readonly TextFormatter2 formatter;

    internal TextRenderSink(TextOutputSink sink)
    {
        output = sink;
        formatter = new TextFormatter2(string.Empty);
    }

    public void EmitRun(string text, FontBase font, bool rightToLeft)
    {
        // With no output sink, runs are dropped without error.
        if (output != null)
        {
            output.ergb(text, font.cfvr(), rightToLeft);
        }
    }

    public void RenderClusters(string text, FontBase font, bool rightToLeft, Cluster[] clusters)
    {
        EmitRun(text, font, rightToLeft);
    }

    public string FormatText(ChoiceSetEight choice, SlotKind2 slot)
    {
        return formatter.fbvk(choice, slot);
    }

    public GlyphCache GetGlyphCache()
    {
        if (glyphCache == null)
        {
            glyphCache = new GlyphCache();
        }
        return glyphCache;
    }
}
