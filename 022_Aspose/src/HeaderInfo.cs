/// <summary>
/// A plain mutable holder for header values: position, size, flags, count, opacity, version and an
/// array of ImageHeader2 entries. Each field has a getter and a setter that store values unchecked.
/// SetEntries keeps the caller's array reference and GetEntries returns that same array, so changes
/// made through either side are shared. Count is stored separately and is not tied to the array's
/// length.
/// </summary>
internal sealed class HeaderInfo
{
    private int x;

    private int y;

    private int width;

    private int height;

    private uint flags;

    private int count;

    private float opacity;

    private ImageHeader2[] entries;

    private uint version;

    public HeaderInfo()
    {
    }

    public int GetX() => this.x;

    public void SetX(int value) => this.x = value;

    public int GetY() => this.y;

    public void SetY(int value) => this.y = value;

    public int GetWidth() => this.width;

    public void SetWidth(int value) => this.width = value;

    public int GetHeight() => this.height;

    public void SetHeight(int value) => this.height = value;

    public uint GetFlags() => this.flags;

    public void SetFlags(uint value) => this.flags = value;

    public int GetCount() => this.count;

    public void SetCount(int value) => this.count = value;

    public float GetOpacity() => this.opacity;

    public void SetOpacity(float value) => this.opacity = value;

    public ImageHeader2[] GetEntries() => this.entries;

    public void SetEntries(ImageHeader2[] value) => this.entries = value;

    public uint GetVersion() => this.version;

    public void SetVersion(uint value) => this.version = value;
}
