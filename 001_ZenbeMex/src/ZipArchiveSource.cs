internal sealed partial class ZipArchiveSource : NodeBase2
{
    private readonly GeneralName name;
    private readonly ArgumentList list;

    public ZipArchiveSource(GeneralName name, ArgumentList list)
    {
        this.name = name;
        // list is required, but name may be null.
        this.list = list ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077943673));
    }

    public static ZipArchiveSource FromObject(object obj)
    {
        // Null maps to null, an existing instance is returned as is, and anything else goes
        // through ArgumentList.FromObject.
        if (obj == null)
        {
            return null;
        }

        ZipArchiveSource e = obj as ZipArchiveSource;
        if (e != null)
        {
            return e;
        }

        return new ZipArchiveSource(ArgumentList.FromObject(obj));
    }

    public static ZipArchiveSource FromSource(SourceStream source, bool explicitly)
    {
        return new ZipArchiveSource(ArgumentList.FromStream(source, explicitly));
    }

    public static ZipArchiveSource FromSourceWithOptions(SourceStream source, bool explicitly)
    {
        // Differs from FromSource only by using ArgumentList.ReadFromStream.
        return new ZipArchiveSource(ArgumentList.ReadFromStream(source, explicitly));
    }

    public GeneralName GetPrimary()
    {
        return name;
    }

    public override AsnObject ToArchive()
    {
        // With a name, encodes the name and list as a pair; without one, encodes the list alone.
        if (name != null)
        {
            return ValueCollection2.FromPair((NodeBase2)name, (NodeBase2)list);
        }

        return ValueCollection2.FromSingle((NodeBase2)list);
    }
}
