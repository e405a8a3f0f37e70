/*
 * Holds the state one export pass shares: the renderer and settings passed in, an id counter, the
 * names already handed out, a warning collector, a current scale, a layout writer and a mok built
 * on this context. Most members forward to a getter of the renderer or the settings. RegisterWork
 * wraps each block in a new StyleWriterBase bound to this context and hands it to the renderer, so
 * that writer can reach the same shared state.
 */
using System.Collections.Generic;

using ZenbeMex.XAttr;

internal sealed class ExportContext6
{
    private readonly mok mapper;
    /// <summary>
    /// Pre-incremented in NextId, so ids start at 1 and rise by one per call.
    /// </summary>
    private int idCounter;
    [xzi]
    private readonly DocumentRenderer renderer;
    private readonly ShapeProperties properties;
    /// <summary>
    /// Used as a set: keys are the names MakeUniqueName has returned, and values are always null.
    /// </summary>
    private readonly Dictionary<string, object> usedNames;
    private readonly trw warnings = new trw();
    private float currentScale = -float.MaxValue;
    private readonly LayoutWriter layoutWriter = new LayoutWriter();

    public ExportContext6(DocumentRenderer documentRenderer, ShapeProperties settings)
    {
        renderer = documentRenderer;
        properties = settings;
        usedNames = new Dictionary<string, object>();
        // Built after the renderer, settings and name set are assigned, since it receives this
        // context.
        mapper = new mok(this);
    }

    internal int NextId()
    {
        return ++idCounter;
    }

    internal string MakeUniqueName(string name, int curLayer)
    {
        // When StringHelper.dwlf rejects the name, a fixed string-table fallback replaces it and
        // still goes through the duplicate check below.
        if (!StringHelper.dwlf(name))
        {
            name = StringTable.cgza(1247088180);
        }

        // Every returned name is recorded. A duplicate gets the layer-qualified form, qualified
        // again until it is not yet in use, so repeated duplicates stay distinct.
        while (usedNames.ContainsKey(name))
        {
            name = string.Format(StringTable.cgza(1247108812), name, curLayer);
        }

        usedNames.Add(name, null);
        return name;
    }

    internal void RegisterWork(BlockInfo work)
    {
        // A fresh StyleWriterBase is built per call from this context and the block, then given to
        // renderer.Render.
        StyleWriterBase textStrategy = new StyleWriterBase(this, work);
        renderer.Render(textStrategy);
    }

    internal void ReportIssue(LogLevel level, string className)
    {
        properties.evcc().bkak(level, DiagnosticCode.Inline, className);
    }

    internal void ReportIssueWithArg(LogLevel level, string className, string argumentPropertyName)
    {
        properties.evcc().bkak(level, DiagnosticCode.Inline, className, (object)argumentPropertyName);
    }

    public ShapeProperties GetExportOptions()
    {
        return properties;
    }

    internal StyleSheet3 GetSourceStyles()
    {
        return renderer.GetStyleSheet();
    }

    internal AttributeListElement GetSourceLists()
    {
        return renderer.GetLayoutManager();
    }

    internal CanvasSurface GetSourceTables()
    {
        return renderer.GetCanvas();
    }

    internal RevisionTracker GetSourceCells()
    {
        return renderer.GetImages();
    }

    internal LayoutContext3 GetPageSettings()
    {
        return renderer.GetOptions();
    }

    internal ResourceStore GetFootnotes()
    {
        return renderer.GetResources();
    }

    internal CipherBase3 GetComments()
    {
        return renderer.GetPageHandler();
    }

    internal ListLevelInfo GetTheme()
    {
        return properties.GetOptions();
    }

    internal bool IsCompactMode()
    {
        return properties.GetIsOverlapping();
    }

    internal string GetDocumentTitle()
    {
        return renderer.GetTitle();
    }

    /// <summary>
    /// Always the one collector created with the context, so every caller shares it.
    /// </summary>
    internal trw GetWarnings()
    {
        return warnings;
    }

    internal float GetCurrentScale()
    {
        return currentScale;
    }

    internal void SetCurrentScale(float optimalWidth)
    {
        currentScale = optimalWidth;
    }

    public LayoutWriter GetSharedState()
    {
        return layoutWriter;
    }

    internal GraphicsRenderer GetMetadata()
    {
        return renderer.GetOutlineBuilder();
    }

    internal mok GetMapper()
    {
        return mapper;
    }
}
