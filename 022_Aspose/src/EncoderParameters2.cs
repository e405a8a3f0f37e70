/*
 * Holds a flat set of encoder settings in private fields, each exposed as a pair of same-named
 * methods: a parameterless getter and a one-argument setter. No member reads or adjusts another
 * field, so values are stored exactly as given, and setter order matters only when a field is set
 * twice. A bare constructor leaves everything at type defaults, while CreateDefault sizes five
 * arrays and seeds a handful of scalars. Array getters hand back the stored array, so callers can
 * edit it in place, as CreateDefault does with Steps()[0].
 */
#pragma warning disable CS1591


internal sealed class EncoderParameters2
{
    private byte depth;
    private bool useSop;
    private bool useEph;
    private bool usePrecincts;
    private int tileWidth;
    private ushort tileIndex;
    private bool isReversible;
    private int layers;
    private int levels;
    private int xOffset;
    private int yOffset;
    private int codeBlockWidthExp;
    private int codeBlockHeightExp;
    private int tileCount;
    /// <summary>
    /// Neither the constructor nor CreateDefault sets this, so it is null until Lengths(int[])
    /// runs. The same holds for comments, title and author.
    /// </summary>
    private int[] lengths;
    private string[] comments;
    private int quality;
    /// <summary>
    /// Typed as ColorPalette; CreateDefault stores ColorPalette.LRCP here.
    /// </summary>
    private ColorPalette progressionOrder;
    /// <summary>
    /// CreateDefault gives this 32 slots, each at its type default until assigned.
    /// </summary>
    private ImageHeader3[] packets;
    private uint offset;
    private int marker;
    /// <summary>
    /// Steps and Gains each get 100 elements from CreateDefault; Sizes and Offsets get 33.
    /// </summary>
    private float[] steps;
    private float[] gains;
    private int tileX;
    private int tileY;
    private int imageWidth;
    private int imageHeight;
    private bool hasAlpha;
    private int precinct;
    private int stride;
    private int pitch;
    private int[] offsets;
    private int[] sizes;
    private string title;
    private string author;
    private int rows;
    private int columns;
    private int regionX;
    private int regionY;
    private int regionWidth;
    private int regionHeight;
    private bool isEnabled;
    private Aspose.PSD.ResolutionSetting resolution;

    /// <summary>
    /// Leaves every field at its type default: zero numbers, false flags, and null arrays and
    /// strings. Use CreateDefault to get preallocated arrays and seeded values.
    /// </summary>
    public EncoderParameters2()
    {
    }

    /// <summary>
    /// Every getter/setter pair here only reads or overwrites its field, with no range or sign
    /// checks.
    /// </summary>
    public byte Depth()
    {
        return depth;
    }

    public void Depth(byte a)
    {
        depth = a;
    }

    public bool UseSop()
    {
        return useSop;
    }

    public void UseSop(bool a)
    {
        useSop = a;
    }

    public bool UseEph()
    {
        return useEph;
    }

    public void UseEph(bool a)
    {
        useEph = a;
    }

    public bool UsePrecincts()
    {
        return usePrecincts;
    }

    public void UsePrecincts(bool a)
    {
        usePrecincts = a;
    }

    public int TileWidth()
    {
        return tileWidth;
    }

    public void TileWidth(int a)
    {
        tileWidth = a;
    }

    public ushort TileIndex()
    {
        return tileIndex;
    }

    public void TileIndex(ushort a)
    {
        tileIndex = a;
    }

    public bool IsReversible()
    {
        return isReversible;
    }

    public void IsReversible(bool a)
    {
        isReversible = a;
    }

    public int Layers()
    {
        return layers;
    }

    public void Layers(int a)
    {
        layers = a;
    }

    public int Levels()
    {
        return levels;
    }

    public void Levels(int a)
    {
        levels = a;
    }

    public int XOffset()
    {
        return xOffset;
    }

    public void XOffset(int a)
    {
        xOffset = a;
    }

    public int YOffset()
    {
        return yOffset;
    }

    public void YOffset(int a)
    {
        yOffset = a;
    }

    public int CodeBlockWidthExp()
    {
        return codeBlockWidthExp;
    }

    public void CodeBlockWidthExp(int a)
    {
        codeBlockWidthExp = a;
    }

    public int CodeBlockHeightExp()
    {
        return codeBlockHeightExp;
    }

    public void CodeBlockHeightExp(int a)
    {
        codeBlockHeightExp = a;
    }

    public int TileCount()
    {
        return tileCount;
    }

    public void TileCount(int a)
    {
        tileCount = a;
    }

    /// <summary>
    /// Returns the stored array itself, so element changes made by a caller are seen by every later
    /// reader.
    /// </summary>
    public int[] Lengths()
    {
        return lengths;
    }

    public void Lengths(int[] a)
    {
        lengths = a;
    }

    public string[] Comments()
    {
        return comments;
    }

    public void Comments(string[] a)
    {
        comments = a;
    }

    public int Quality()
    {
        return quality;
    }

    public void Quality(int a)
    {
        quality = a;
    }

    public ColorPalette ProgressionOrder()
    {
        return progressionOrder;
    }

    public void ProgressionOrder(ColorPalette a)
    {
        progressionOrder = a;
    }

    public ImageHeader3[] Packets()
    {
        return packets;
    }

    public void Packets(ImageHeader3[] a)
    {
        packets = a;
    }

    public uint Offset()
    {
        return offset;
    }

    public void Offset(uint a)
    {
        offset = a;
    }

    public int Marker()
    {
        return marker;
    }

    public void Marker(int a)
    {
        marker = a;
    }

    public float[] Steps()
    {
        return steps;
    }

    public void Steps(float[] a)
    {
        steps = a;
    }

    public float[] Gains()
    {
        return gains;
    }

    public void Gains(float[] a)
    {
        gains = a;
    }

    public int TileX()
    {
        return tileX;
    }

    public void TileX(int a)
    {
        tileX = a;
    }

    public int TileY()
    {
        return tileY;
    }

    public void TileY(int a)
    {
        tileY = a;
    }

    public int ImageWidth()
    {
        return imageWidth;
    }

    public void ImageWidth(int a)
    {
        imageWidth = a;
    }

    public int ImageHeight()
    {
        return imageHeight;
    }

    public void ImageHeight(int a)
    {
        imageHeight = a;
    }

    public bool HasAlpha()
    {
        return hasAlpha;
    }

    public void HasAlpha(bool a)
    {
        hasAlpha = a;
    }

    public int Precinct()
    {
        return precinct;
    }

    public void Precinct(int a)
    {
        precinct = a;
    }

    public int Stride()
    {
        return stride;
    }

    public void Stride(int a)
    {
        stride = a;
    }

    public int Pitch()
    {
        return pitch;
    }

    public void Pitch(int a)
    {
        pitch = a;
    }

    public int[] Offsets()
    {
        return offsets;
    }

    public void Offsets(int[] a)
    {
        offsets = a;
    }

    public int[] Sizes()
    {
        return sizes;
    }

    public void Sizes(int[] a)
    {
        sizes = a;
    }

    public string Title()
    {
        return title;
    }

    public void Title(string a)
    {
        title = a;
    }

    public string Author()
    {
        return author;
    }

    public void Author(string a)
    {
        author = a;
    }

    public int Rows()
    {
        return rows;
    }

    public void Rows(int a)
    {
        rows = a;
    }

    public int Columns()
    {
        return columns;
    }

    public void Columns(int a)
    {
        columns = a;
    }

    public int RegionX()
    {
        return regionX;
    }

    public void RegionX(int a)
    {
        regionX = a;
    }

    public int RegionY()
    {
        return regionY;
    }

    public void RegionY(int a)
    {
        regionY = a;
    }

    public int RegionWidth()
    {
        return regionWidth;
    }

    public void RegionWidth(int a)
    {
        regionWidth = a;
    }

    public int RegionHeight()
    {
        return regionHeight;
    }

    public void RegionHeight(int a)
    {
        regionHeight = a;
    }

    public bool IsEnabled()
    {
        return isEnabled;
    }

    public void IsEnabled(bool a)
    {
        isEnabled = a;
    }

    public Aspose.PSD.ResolutionSetting Resolution()
    {
        return resolution;
    }

    public void Resolution(Aspose.PSD.ResolutionSetting a)
    {
        resolution = a;
    }

    /// <summary>
    /// Builds an instance with preallocated arrays and seeded scalars. Fields it never touches keep
    /// their type defaults. These include Depth, Layers, Levels, Quality, Stride, Pitch, Rows,
    /// Columns, the three offset fields, Resolution, and every flag except UseSop and UseEph.
    /// </summary>
    public static EncoderParameters2 CreateDefault()
    {
        EncoderParameters2 a = new EncoderParameters2();
        // Every element of these arrays starts at zero or at the element type's default.
        a.Sizes(new int[33]);
        a.Offsets(new int[33]);
        a.Steps(new float[100]);
        a.Gains(new float[100]);
        a.Packets(new ImageHeader3[32]);
        // TileIndex and TileWidth are set to 0, which they already hold.
        a.TileIndex((ushort)0);
        a.TileWidth(0);
        // TileX ends at 6, and TileY and ImageWidth at 64, while ImageHeight is never set and
        // stays 0.
        a.TileX(6);
        a.TileY(64);
        a.ImageWidth(64);
        a.ProgressionOrder(ColorPalette.LRCP);
        // Precinct, RegionWidth and RegionHeight start at -1; RegionX and RegionY start at 1.
        a.Precinct(-1);
        a.RegionX(1);
        a.RegionY(1);
        a.UseEph(false);
        a.RegionWidth(-1);
        a.RegionHeight(-1);
        // Writes through the returned array; the element is already 0f, so nothing changes.
        a.Steps()[0] = 0f;
        // Marker and CodeBlockWidthExp are each set twice, and the later calls win, so both end at
        // 1. CodeBlockHeightExp and TileCount end at 0.
        a.Marker(0);
        a.CodeBlockWidthExp(0);
        a.CodeBlockHeightExp(0);
        a.TileCount(0);
        a.UseSop(false);
        a.Marker(1);
        a.CodeBlockWidthExp(1);
        return a;
    }
}
