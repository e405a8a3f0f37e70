/*
 * Base for drawing records: every WriteRecord overload ends by building fresh ExportSettings
 * through CreateSettings and handing them, with a canvas and the context captured at construction,
 * to the subclass's Render. WriteRecordWithFlags calls RenderDeferred instead. Overloads without a
 * canvas look one up by key through the writer, and do nothing when none is found for that key.
 */
using Aspose.PSD;

#pragma warning disable CS1591

internal abstract class DrawCommand : IRecordWriter
{
    /// <summary>
    /// Set once by the constructor and passed unchanged to each Render and RenderDeferred call.
    /// </summary>
    private fay context;

    internal abstract void Render(ExportSettings settings, Canvas canvas, fay renderContext);

    internal abstract void RenderDeferred(ExportSettings settings, Canvas canvas, fay renderContext);

    internal DrawCommand(fay a)
    {
        context = a;
    }

    public void WriteRecord(IElementWriter a, uint b)
    {
        WriteRecord(a, b, new ExportSettings());
    }

    /// <summary>
    /// A numeric key is wrapped as an OffsetValue so that both key forms share the EquatableKey
    /// path.
    /// </summary>
    public void WriteRecord(IElementWriter a, uint b, ExportSettings c)
    {
        WriteRecord(a, (EquatableKey)new OffsetValue(b), c);
    }

    public void WriteRecord(IElementWriter a, EquatableKey b)
    {
        WriteRecord(a, b, new ExportSettings());
    }

    public void WriteRecord(IElementWriter a, EquatableKey b, ExportSettings c)
    {
        ExportSettings g = CreateSettings(a, b, c);
        Canvas k = GetCanvas(a, b, g);
        if (k == null)
        {
            return;
        }
        Render(g, k, context);
    }

    /// <summary>
    /// Settings are built before the null check, so CreateSettings and its writer calls still run
    /// when c is null.
    /// </summary>
    public void WriteRecord(IElementWriter a, EquatableKey b, Canvas c, ExportSettings g)
    {
        ExportSettings k = CreateSettings(a, b, g);
        if (c == null)
        {
            return;
        }
        Render(k, c, context);
    }

    public void WriteRecordWithFlags(IElementWriter a, EquatableKey b, Canvas c, ExportSettings g)
    {
        ExportSettings k = CreateSettings(a, b, g);
        if (c == null)
        {
            return;
        }
        RenderDeferred(k, c, context);
    }

    /// <summary>
    /// Copies six values from c into a new ExportSettings, then replaces that object with what adpp
    /// returns on either the font resolved for key b or the writer's default fill. A null c throws
    /// on the first copy.
    /// </summary>
    private ExportSettings CreateSettings(IElementWriter a, EquatableKey b, ExportSettings c)
    {
        ExportSettings g = new ExportSettings();
        g.adpp(c.adpp());
        g.adpq(c.adpq());
        g.adpr(c.adpr());
        g.adps(c.adps());
        g.adpt(c.adpt());
        g.adpu(c.adpu());
        if (a.mhi() is GlyphMetricsCache)
        {
            g = ((GlyphMetricsCache)a.mhi()).ResolveFont(b).adpp(g);
        }
        else
        {
            g = a.mhi().GetDefaultFill().adpp(g);
        }
        return g;
    }

    private static Canvas GetCanvas(IElementWriter a, EquatableKey b, ExportSettings c)
    {
        return a.mhi().hpm(b);
    }
}
