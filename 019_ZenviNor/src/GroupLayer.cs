/*
 * Acts as the closing entry of a layer group in its owner PsdImage2's flat child array, with the
 * group's members lying between a start marker and this layer. NestedItemCollection.GetGroupBounds
 * gives the start and end indices. AddChild inserts one layer at a clamped position, and
 * InsertText inserts a new start/end pair inside the group; each rebuilds the array and passes it
 * to SetChildren. The item type is kept in the first SerializedRecord resource, which
 * FindBitmapLayer caches. Reported width and height come from the union of member bounds.
 */
using ZenviNor;

/// <summary>
/// Represents an PSD image object that composed of many objects.
/// </summary>
[StringValue]
internal sealed class GroupLayer : ImageSource
{
    /// <summary>
    /// Holds the first SerializedRecord among the resources. InitializeSource resets it so that a
    /// new resource set is searched again.
    /// </summary>
    private SerializedRecord cachedBitmap;

    #region Constructors

    /// <summary>
    /// ItemType is assigned last, once the resources holding the section record it writes to have
    /// been copied.
    /// </summary>
    internal GroupLayer(ImageSource src) : this(src.GetPsdData(), src.GetColorPalette())
    {
        this.SetTop(src.GetTop());
        this.SetBottom(src.GetBottom());
        this.SetLeft(src.GetLeft());
        this.SetRight(src.GetRight());
        this.SetClippingMask(src.GetClippingMask());
        this.SetOpacity(src.GetOpacity());
        this.SetFlags(src.GetFlags());
        this.SetObjectKind(src.GetObjectKind());
        this.SetPixelDataLoaded(src.GetPixelDataLoaded());
        this.SetMaskData(src.GetMaskData());
        this.SetRawPixels(src.GetRawPixels());
        this.SetChannels(src.GetChannels());
        this.SetResources(src.GetResources());

        this.InitPixelLoader();

        base.ItemType = src.ItemType;
    }

    internal GroupLayer(PsdHeader psdData, ZenviNor.IColorPalette palette)
    {
        InitPsdData(psdData);
        SetPalette(palette);

        this.SetDataSource(new ImageTileRenderer(this));
    }

    /// <summary>
    /// Gets or sets the item type kept in the section record.
    /// </summary>
    public override ArgbColor4 ItemType
    {
        // The getter reads the section record, while the base keeps a copy with PassThrough
        // replaced by Normal. Setting PassThrough stores PassThrough in the record and Normal in
        // the base.
        get { return this.FindBitmapLayer().GetPayload(); }
        set
        {
            this.FindBitmapLayer().SetPayload(value);
            base.ItemType = value == ArgbColor4.PassThrough
                              ? ArgbColor4.Normal
                              : value;
        }
    }

    /// <summary>
    /// Gets the layers.
    /// </summary>
    /// <returns></returns>
    public ImageSource[] GetChildren()
    {
        return GetLayers();
    }

    /// <summary>
    /// Gets the width of the bounds of the contained layers.
    /// </summary>
    public override int GetDpiX()
    {
        // This is the width of the union of member bounds, and 0 when the group has no owner.
        return GetContentBounds().Width;
    }

    /// <summary>
    /// Gets the height of the bounds of the contained layers.
    /// </summary>
    public override int GetDpiY()
    {
        return GetContentBounds().Height;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Adds the layer.
    /// </summary>
    /// <param name="layer">The layer.</param>
    public void AddChild(ImageSource layer)
    {
        AddChild(layer, -1);
    }

    internal void AddChild(ImageSource layer, int position)
    {
        // The layer is moved to this group's owner before it is inserted.
        if (layer.GetOwner() != this.GetOwner())
            layer.SetOwner(this.GetOwner());

        PsdImage2 layerCollection = this.GetParentImage();

        int[] range = new NestedItemCollection(layerCollection).GetGroupBounds(this);
        // A negative or too-large position falls back to the end index. With bounds [2, 5],
        // position -1 or 7 becomes 5, so the layer lands at 5 and the old entries from 5 onward
        // shift up by one.
        position = (position < 0 || position >= range[1])
                    ? range[1]
                    : position;

        ImageSource[] layers = layerCollection.GetChildren();
        ImageSource[] newLayers = new ImageSource[layers.Length + 1];

        for (int i = 0; i < position; i++)
            newLayers[i] = layers[i];

        newLayers[position] = layer;

        for (int i = position + 1; i < newLayers.Length; i++)
            newLayers[i] = layers[i - 1];

        layerCollection.SetChildren(newLayers);
    }
    internal override void InitializeSource()
    {
        base.InitializeSource();
        // The cache is dropped and refilled after the base initialisation, so ItemType reads the
        // section record of the current resources.
        this.cachedBitmap = null;
        this.FindBitmapLayer();
    }

    /// <summary>
    /// Adds the layer group.
    /// </summary>
    /// <param name="name">The layer group name.</param>
    /// <param name="position">Position inside of current layer collection.</param>
    /// <returns>Group end</returns>
    public GroupLayer InsertText(string name, int position)
    {
        PsdImage2 layerCollection = this.GetParentImage();
        int[] range = new NestedItemCollection(layerCollection).GetGroupBounds(this);
        // capacity counts the entries strictly between the bounds. Bounds [2, 6] give 3, so
        // position may be 0 to 3 inclusive; any other value throws.
        int capacity = range[1] - (range[0] + 1);
        if (position < 0 || position > capacity)
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923668467));

        ImageSource[] layerGroupStartEnd = CreateTextPair(name, false, this.GetPsdData(), this.GetPalette());
        ImageSource[] layers = layerCollection.GetChildren();
        // The relative position becomes an absolute index past the start marker, so position 1
        // with bounds [2, 6] becomes 4. With a negative start index, the position is used as
        // given.
        if (range[0] >= 0)
            position += (range[0] + 1);
        ImageSource[] newLayers = new ImageSource[layers.Length + 2];

        for (int i = 0; i < position; i++)
            newLayers[i] = layers[i];

        newLayers[position] = layerGroupStartEnd[0];
        newLayers[position + 1] = layerGroupStartEnd[1];

        // Entries from the insertion point onward shift by two, leaving position and position + 1
        // for the new pair.
        for (int i = position; i < layers.Length; i++)
            newLayers[i + 2] = layers[i];

        layerCollection.SetChildren(newLayers);

        layerGroupStartEnd[0].SetOwner(this.GetOwner());
        layerGroupStartEnd[1].SetOwner(this.GetOwner());
        return (GroupLayer)layerGroupStartEnd[1];
    }
    internal static ImageSource[] CreateTextPair(string name, bool isHidden, PsdHeader psdData, ZenviNor.IColorPalette palette)
    {
        PaletteLayer start = PaletteLayer.Create(psdData, palette);

        GroupLayer end = GetLayerSection(name, isHidden, psdData, palette);
        return new ImageSource[] {start, end};
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns></returns>
    internal ZenviNor.Rectangle GetContentBounds()
    {
        if (this.GetOwner() == null)
            return ZenviNor.Rectangle.Empty;

        ImageSource[] layers = GetLayers();
        ZenviNor.Rectangle maxBounds = ZenviNor.Rectangle.Empty;

        if (layers != null && layers.Length > 0)
        {
            // The first member's bounds are taken whatever its type. From the second member on,
            // nested GroupLayer entries are left out of the union.
            maxBounds = layers[0].GetLayerBounds();
            for (int i = 1; i < layers.Length; i++)
            {
                if (!(layers[i] is GroupLayer))
                    maxBounds = ZenviNor.Rectangle.Union(maxBounds, layers[i].GetLayerBounds());
            }
        }
        return maxBounds;
    }

    internal override ClippedBitmapBuffer CreateBuffer(ZenviNor.Rectangle destBounds)
    {
        ZenviNor.Rectangle groupRect = this.GetContentBounds();

        // layer coordinates are relative to group rectangle,
        // so instead of shifting layer we shift group loader
        return new ClippedBitmapBuffer(destBounds, new ZenviNor.Point(-groupRect.X, -groupRect.Y));
    }

    internal SerializedRecord FindBitmapLayer()
    {
        if (this.cachedBitmap == null)
        {
            // Resources are scanned in order and the first SerializedRecord is cached. If there is
            // none, the result stays null and the scan repeats on the next call.
            for (int i = 0; i < this.GetResources().Length; i++)
            {
                var s = this.GetResources()[i] as SerializedRecord;
                if (s == null)
                    continue;
                this.cachedBitmap = s;
                break;
            }
        }
        return this.cachedBitmap;
    }
    #endregion

    #region Private Methods

    private static GroupLayer GetLayerSection(string name, bool isHidden, PsdHeader psdData, ZenviNor.IColorPalette palette)
    {
        GroupLayer ret = new GroupLayer(psdData, palette);
        // The resources are a name record and a section record whose mode is OpenFolder when
        // isHidden is true and ClosedFolder otherwise.
        ChunkDescriptor[] resources = new ChunkDescriptor[]
        {
            new TextRecord5(name),
            new SerializedRecord(isHidden ? PsdColorMode.OpenFolder : PsdColorMode.ClosedFolder, PsdResolution.Default) //section divider
        };
        ret.SetResources(resources);
        ret.SetName(name);
        ret.SetObjectKind(ObjectKind3.SectionMarker);
        ret.SetOpacity(255);
        // ItemType is set after SetResources because its setter writes into the SerializedRecord
        // found among them; before that, there is no record to write to.
        ret.ItemType = ArgbColor4.PassThrough;
        return ret;
    }

    private ImageSource[] GetLayers()
    {
        GroupLayer it = this;

        return NestedItemCollection.FlattenGroup(it, false);
    }

    private PsdImage2 GetParentImage()
    {
        // Throws PsdImageException unless the owner is a PsdImage2, so AddChild and InsertText
        // need the group to be attached first.
        PsdImage2 image = this.GetOwner() as PsdImage2;
        if (image == null)
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923667969));

        return image;
    }

    #endregion
}
