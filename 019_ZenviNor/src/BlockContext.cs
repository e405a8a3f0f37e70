/// <summary>
/// Holds per-block state. The first constructor stores a codec context and settings and starts with
/// an empty item list. The second stores pixel data or a loader that produces it on demand, along
/// with dimensions, capacity, layout, theme, scale and offset. Any field a constructor does not set
/// keeps its default: null, zero, or 0.0.
/// </summary>
internal sealed class BlockContext
{
    /// <summary>
    /// Only the second constructor sets this, so EnsureLoaded needs an instance built that way
    /// whenever the data is still null.
    /// </summary>
    private ArrayLoader _loader;

    private readonly RasterCodec2 _context;

    private readonly EntryList _settings;

    /// <summary>
    /// The list reference is stored rather than copied, so items the caller adds later show through
    /// GetItems.
    /// </summary>
    private readonly System.Collections.Generic.List<ItemData> _items;

    private int[] _data;

    private readonly int _width;

    private readonly int _height;

    private readonly double _scale;

    private readonly double _offset;

    private readonly int _capacity;

    private readonly PixelFormat4 _layout;

    private readonly ByteDataHolder _theme;

    public BlockContext(RasterCodec2 context, EntryList settings)
    {
        _context = context;
        _settings = settings;
        _items = new System.Collections.Generic.List<ItemData>();
    }

    public BlockContext(int[] data, ArrayLoader loader, EntryList settings, System.Collections.Generic.List<ItemData> items, int width, int height, int capacity, PixelFormat4 layout, ByteDataHolder theme, double scale, double offset)
    {
        _settings = settings;
        _items = items;
        // The data may be null here, in which case EnsureLoaded fills it later from the loader.
        SetData(data);
        _loader = loader;
        _width = width;
        _height = height;
        _capacity = capacity;
        _layout = layout;
        _theme = theme;
        _scale = scale;
        _offset = offset;
    }

    /// <summary>
    /// The loader runs at most once while the data stays non-null, and after it runs, GetData
    /// returns the loaded array.
    /// </summary>
    public void EnsureLoaded()
    {
        if (GetData() == null)
        {
            SetData(_loader());
        }
    }

    public RasterCodec2 GetContext()
    {
        return _context;
    }

    public EntryList GetSettings()
    {
        return _settings;
    }

    public System.Collections.Generic.List<ItemData> GetItems()
    {
        return _items;
    }

    public int[] GetData()
    {
        return _data;
    }

    private void SetData(int[] data)
    {
        _data = data;
    }

    public int GetWidth()
    {
        return _width;
    }

    public int GetHeight()
    {
        return _height;
    }

    public double GetScale()
    {
        return _scale;
    }

    public double GetOffset()
    {
        return _offset;
    }

    public int GetCapacity()
    {
        return _capacity;
    }

    public PixelFormat4 GetLayout()
    {
        return _layout;
    }

    public ByteDataHolder GetTheme()
    {
        return _theme;
    }

    /// <summary>
    /// Produces the int array that EnsureLoaded stores when no data was supplied.
    /// </summary>
    public delegate int[] ArrayLoader();
}
