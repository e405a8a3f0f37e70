/// <summary>
/// Holds the entries, sections, name, count, version and flags of a layout, each with a getter and
/// setter. The arrays are stored as given, and the count is stored on its own rather than taken
/// from either array's length. The three flag checks each test one bit of the flags byte, 0x1, 0x2
/// or 0x4, and return true when that bit is set.
/// </summary>
sealed class LayoutDescriptor
{
    ChunkEntry[] _entries;
    int _count;
    SectionEntry[] _sections;
    int _version;
    byte _flags;
    string _name;

    public LayoutDescriptor()
    {
    }

    public ChunkEntry[] GetEntries()
    {
        return _entries;
    }

    public void SetEntries(ChunkEntry[] entries)
    {
        _entries = entries;
    }

    public SectionEntry[] GetSections()
    {
        return _sections;
    }

    public void SetSections(SectionEntry[] sections)
    {
        _sections = sections;
    }

    public string GetName()
    {
        return _name;
    }

    public void SetName(string name)
    {
        _name = name;
    }

    public int GetCount()
    {
        return _count;
    }

    public void SetCount(int count)
    {
        _count = count;
    }

    public int GetVersion()
    {
        return _version;
    }

    public void SetVersion(int version)
    {
        _version = version;
    }

    public byte GetFlags()
    {
        return _flags;
    }

    public void SetFlags(byte flags)
    {
        _flags = flags;
    }

    public bool IsFlag2Set()
    {
        return ((GetFlags() & 0x2) != 0);
    }
    public bool IsFlag1Set()
    {
        return ((GetFlags() & 0x1) != 0);
    }
    public bool IsFlag4Set()
    {
        return ((GetFlags() & 0x4) != 0);
    }
}
