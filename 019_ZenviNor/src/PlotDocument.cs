/*
 * Base for plot documents that keeps an ordered list of descriptor objects, an optional title and
 * an initialized flag. Derived types supply the format name, a parser and per-object parsing.
 * Objects enter only through AddObject, which drops null. ApplyTitle sets the title and marks it
 * present together. The constructor starts uninitialized, and SetInitialized is protected, so only
 * derived types change the flag that IsReady reports.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal abstract class PlotDocument : PlotDocumentBase
{
    private readonly List<CacheDescriptorBase> objects = new List<CacheDescriptorBase>();
    private string title;
    private bool hasTitle;
    private bool initialized;
    internal abstract string GetFormatName();
    internal abstract PlotParserBase CreateParser();
    abstract internal void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject);

    protected PlotDocument()
    {
        SetInitialized(false);
    }

    internal int GetObjectCount()
    {
        return objects.Count;
    }
    internal IEnumerable<CacheDescriptorBase> GetObjects()
    {
        // Returns a snapshot array, so enumerating it is unaffected by later AddObject calls.
        return objects.ToArray();
    }
    internal string GetTitle()
    {
        return title;
    }
    void SetTitle(string value)
    {
        title = value;
    }
    internal bool HasTitle() {
        return hasTitle;
    }
    void SetHasTitle(bool value) {
        hasTitle = value;
    }
    internal bool IsReady() {
        return CheckInitialized();
    }
    internal virtual bool IsCustom() {
        return false;
    }
    protected bool CheckInitialized() {
        return initialized;
    }
    protected void SetInitialized(bool value) {
        initialized = value;
    }
    internal void AddObject(CacheDescriptorBase item)
    {
        CacheDescriptorBase command = item;
        if (command == null)
            return;
        objects.Add(item);
    }
    protected void ApplyTitle(string value)
    {
        SetTitle(value);
        SetHasTitle(true);
    }
}
