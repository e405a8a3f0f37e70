internal sealed partial class GraphicObject : ResultEventArgs
{
    private int zOrder;
    /// <summary>
    /// isTor picks the kind passed to the base, ContentKind.Tor when true and
    /// ContentKind.Executable when false; code and entry are stored through the base setters.
    /// </summary>
    internal GraphicObject(string name, bool isTor, int code, int zOrder, ArchiveEntry entry)
        : base(name, isTor ? ContentKind.Tor : ContentKind.Executable)
    {
        base.SetCode(code);
        base.SetPayload(entry);
        this.zOrder = zOrder;
    }

    /// <summary>
    /// Builds a Folder-kind object labelled with its own name, attaching the entry and storing
    /// start and end as given, with no range check.
    /// </summary>
    internal static GraphicObject CreateAt(string name, ArchiveEntry entry, long start, long end)
    {
        GraphicObject created = new GraphicObject(name, ContentKind.Folder);
        created.SetLabel(name);
        created.SetPayload(entry);
        created.SetStarted(start);
        created.SetEnded(end);
        return created;
    }

    internal static GraphicObject CreateBasic(string name)
    {
        return new GraphicObject(name, ContentKind.BootImg);
    }

    internal static GraphicObject CreateExtended(string name)
    {
        return new GraphicObject(name, ContentKind.Layout);
    }

    public int GetZOrder()
    {
        return zOrder;
    }
}
