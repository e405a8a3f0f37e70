/*
 * Holds shared per-document state for element layout. It hands out sequential ids and unique
 * names, forwards log messages to the host's logger under the layout category, and exposes the
 * renderer's and host's collaborators through plain getters. It also owns a pending
 * ObjectRegistry, a link table, a float threshold that callers read and write through it, and a
 * NoticeCollector built around this instance.
 */
using System.Collections.Generic;
using ZenbeMex.XAttr;

internal sealed class ElementContext
{
    private readonly NoticeCollector elementHandler;
    private int idCounter;
    [LinkAttribute]
    private readonly DocumentRenderer renderer;
    private readonly Host host;
    private readonly Dictionary<string, object> usedKeys;
    private readonly ObjectRegistry pendingQueue = new ObjectRegistry();
    /// <summary>
    /// Stays at float.MinValue until SetThreshold is called.
    /// </summary>
    private float threshold = float.MinValue;
    private readonly EntryTable2 linkTable = new EntryTable2();

    public ElementContext(DocumentRenderer tree, Host document)
    {
        renderer = tree;
        host = document;
        usedKeys = new Dictionary<string, object>();
        // Created last, after renderer, host and usedKeys are assigned, because it receives this
        // context while the constructor is still running.
        elementHandler = new NoticeCollector(this);
    }

    internal int NextId()
    {
        // Pre-increment, so the first id returned is 1 and the counter always holds the last id
        // handed out.
        return ++idCounter;
    }

    internal string UniqueName(string key, int runPos)
    {
        if (!StringHelper.IsValid(key))
            key = StringTable2.Lookup(-2076955376);

        //If key seen before then append position of run as a tag.
        if (usedKeys.ContainsKey(key))
            return string.Format(StringTable2.Lookup(-2076934775), key, runPos);

        // The dictionary serves as a set that stores only keys. Only the first occurrence of a key
        // is recorded; the formatted variant returned above is not added.
        usedKeys.Add(key, null);
        return key;
    }

    internal void QueueAction(ImageShape shd)
    {
        ElementWriter4 el = new ElementWriter4(this, shd);
        // Nothing is held back here: the shape is wrapped in an ElementWriter4 bound to this
        // context and passed straight to the renderer.
        renderer.AddShape(el);
    }


    internal void SetProperty(LogLevel level, string data)
    {
        host.GetLogger().Log(level, LogCategory.Layout, data);
    }

    internal void SetPropertyWithValue(LogLevel level, string data, string version)
    {
        host.GetLogger().Log(level, LogCategory.Layout, data, version);
    }

    public Host GetHost()
    {
        return host;
    }

    internal DrawingCache GetPrimaryCollection()
    {
        return renderer.GetPainter();
    }

    internal StringAttributeNode GetSecondaryCollection()
    {
        return renderer.GetPageCounter();
    }

    internal CounterSet GetCounters()
    {
        return renderer.GetShapes();
    }

    internal SectionSet GetSectionSet()
    {
        return renderer.GetRunSource();
    }
    
    internal SaveArgs GetThemeSet()
    {
        return renderer.GetSettings();
    }

    internal RangeSet GetRangeSet()
    {
        return renderer.GetDocumentSink();
    }

    internal ContentFactory GetFrameSet()
    {
        return renderer.GetEngine();
    }

    internal ElementState GetHostInfo()
    {
        return host.GetElementState();
    }

    internal bool IsHostEnabled()
    {
        return host.IsEnabled();
    }

    internal string GetDocumentName()
    {
        return renderer.GetTitle();
    }

    internal ObjectRegistry GetPendingQueue()
    {
        return pendingQueue;
    }

    internal float GetThreshold()
    {
        return threshold;
    }

    internal void SetThreshold(float value)
    {
        threshold = value;
    }

    public EntryTable2 GetLinkTable()
    {
        return linkTable;
    }

    internal Options GetOptions()
    {
        return renderer.GetFieldRange();
    }

    internal NoticeCollector GetElementHandler()
    {
        return elementHandler;
    }
}
