/// <summary>
/// Tracks drawing state over a DeviceContext and a RenderState5. The Load methods pick the current
/// brush, pen, font and so on from an index-keyed object table: an entry of the wrong type throws
/// ArgumentException, and an absent index keeps the old pick. GetBrush, GetPen and the like throw
/// until something has been picked. PushState pads the stack with nulls or pops it until it holds
/// depth entries, then pushes; PopState pops back to depth and restores the last non-null entry
/// popped. SetUnit with Point and factor 1 scales by 96/72, about 1.333, and changing the image,
/// overlay, world or unit transform sets isDirty.
/// </summary>
internal sealed class RenderState11
{
    private RenderState5 state;
    private DisposableResource brush;
    private BrushDefinition brushData;
    private Pen4 pen;
    private PenRecord2 penData;
    private PathBuilder5 font;
    private EntityRecord3 fontData;
    private StoreHandle image;
    private RegionRecord imageData;
    private TextFont region;
    private ShapeRecord regionData;
    private RenderState3 path;
    private TextStyleDescriptor pathData;
    private GraphicsState2 bitmap;
    private RecordValue bitmapData;
    private ImageLoaderBase fill;
    private ItemPair fillData;
    private readonly DeviceContext deviceContext;
    internal bool isDirty;
    private RasterImage3 clip;
    private System.Collections.Generic.Dictionary<int, Binding2> objects = new System.Collections.Generic.Dictionary<int, Binding2>();
    private System.Collections.Generic.Stack<SceneState> savedStates = new System.Collections.Generic.Stack<SceneState>();
    private SceneState[] slots = new SceneState[10];
    private AffineMatrix8 unitTransform = new AffineMatrix8();
    private float scale = 1f;
    private MeasurementUnit unitType = MeasurementUnit.UnitTypeDisplay;
    private AffineMatrix8 worldTransform = new AffineMatrix8();
    public RenderState11(DeviceContext deviceContext, RenderState5 state)
    {
        this.deviceContext = deviceContext;
        this.state = state;
        scale = 1f;
        unitType = MeasurementUnit.UnitTypeDisplay;
    }
    public void Render(object surface)
    {
        deviceContext.SetSurface(surface);
    }
    public RenderSettings10 GetShape()
    {
        return state.GetSurface();
    }
    public void SetShape(RenderSettings10 value)
    {
        state.SetSurface(value);
    }
    public StoreHandle GetImage()
    {
        return state.GetPath();
    }
    public void SetImage(StoreHandle value)
    {
        state.SetPath(value);
        isDirty = true;
    }
    internal AffineMatrix8 GetTransform()
    {
        return state.GetClip();
    }
    internal void SetTransform(AffineMatrix8 value)
    {
        state.SetClip(value);
    }
    internal AffineMatrix8 GetDeviceTransform()
    {
        return deviceContext.GetTransform();
    }
    public AffineMatrix8 GetWorldTransform()
    {
        return worldTransform;
    }
    public void SetWorldTransform(AffineMatrix8 value)
    {
        worldTransform = value;
        isDirty = true;
    }
    public AffineMatrix8 GetBrushTransform()
    {
        return state.GetTransform();
    }
    public void SetBrushTransform(AffineMatrix8 value)
    {
        state.SetTransform(value);
    }
    public StoreHandle GetOverlayImage()
    {
        return state.GetRegion();
    }
    public void SetOverlayImage(StoreHandle value)
    {
        state.SetRegion(value);
        isDirty = true;
    }
    public DisposableResource GetBrush()
    {
        if (brush == null)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922808407));
        }
        return brush;
    }
    public Pen4 GetPen()
    {
        if (pen == null)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922808438));
        }
        return pen;
    }
    public TextFont GetRegion()
    {
        if (region == null)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922808467));
        }
        return region;
    }
    public PathBuilder5 GetFont()
    {
        if (font == null)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922808497));
        }
        return font;
    }
    public StoreHandle GetImage2()
    {
        if (image == null)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922808543));
        }
        return image;
    }
    public RenderState3 GetPath()
    {
        if (path == null)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922808575));
        }
        return path;
    }
    public GraphicsState2 GetBitmap()
    {
        if (bitmap == null)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922812181));
        }
        return bitmap;
    }
    public ImageLoaderBase GetFill()
    {
        if (fill == null)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922812206));
        }
        return fill;
    }
    public BrushDefinition GetEffects()
    {
        return brushData;
    }
    public PenRecord2 GetPenObject()
    {
        return penData;
    }
    public EntityRecord3 GetFontData()
    {
        return fontData;
    }
    public RegionRecord GetImageData()
    {
        return imageData;
    }
    public ShapeRecord GetRegionData()
    {
        return regionData;
    }
    public TextStyleDescriptor GetPathData()
    {
        return pathData;
    }
    public RecordValue GetBitmapData()
    {
        return bitmapData;
    }
    public ItemPair GetFillData()
    {
        return fillData;
    }
    internal void LoadBrush(int index, bool isColor)
    {
        if (isColor)
        {
            Color2 color = Color2.FromArgb(index);
            brush = new PathAdapter(color);
            brushData = new BrushDefinition();
            ValueWrapper7 wrapper = new ValueWrapper7();
            wrapper.SetTarget(new CmykColor3(color));
            brushData.SetColor(wrapper);
            return;
        }
        if (objects.ContainsKey(index))
        {
            DisposableResource value = objects[index].Target() as DisposableResource;
            if (value != null)
            {
                brush = value;
                brushData = (BrushDefinition)objects[index].Descriptor();
                return;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-922812237) + index.ToString());
        }
    }
    internal void StoreObject(int index, object value, HandleHolder3 descriptor)
    {
        if (objects.ContainsKey(index))
        {
            objects[index] = new Binding2(value, descriptor);
        }
        else
        {
            objects.Add(index, new Binding2(value, descriptor));
        }
    }
    internal void LoadPen(int index)
    {
        if (objects.ContainsKey(index))
        {
            Pen4 value = objects[index].Target() as Pen4;
            if (value != null)
            {
                pen = value;
                penData = (PenRecord2)objects[index].Descriptor();
                return;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-922812263) + index.ToString());
        }
    }
    internal void LoadFont(int index)
    {
        if (objects.ContainsKey(index))
        {
            PathBuilder5 value = objects[index].Target() as PathBuilder5;
            if (value != null)
            {
                font = value;
                fontData = (EntityRecord3)objects[index].Descriptor();
                return;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-922812349) + index.ToString());
        }
    }
    internal void LoadImage(int index)
    {
        if (objects.ContainsKey(index))
        {
            StoreHandle value = objects[index].Target() as StoreHandle;
            if (value != null)
            {
                image = value;
                imageData = (RegionRecord)objects[index].Descriptor();
                return;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-922812365) + index.ToString());
        }
    }
    internal void LoadRegion(int index)
    {
        if (objects.ContainsKey(index))
        {
            TextFont value = objects[index].Target() as TextFont;
            if (value != null)
            {
                region = value;
                regionData = (ShapeRecord)objects[index].Descriptor();
                return;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-922811929) + index.ToString());
        }
    }
    internal void LoadPath(int index)
    {
        if (objects.ContainsKey(index))
        {
            RenderState3 value = objects[index].Target() as RenderState3;
            if (value != null)
            {
                path = value;
                pathData = (TextStyleDescriptor)objects[index].Descriptor();
                return;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-922811953) + index.ToString());
        }
    }
    internal void LoadBitmap(int index)
    {
        if (objects.ContainsKey(index))
        {
            GraphicsState2 value = objects[index].Target() as GraphicsState2;
            if (value != null)
            {
                bitmap = value;
                bitmapData = (RecordValue)objects[index].Descriptor();
                return;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-922811971) + index.ToString());
        }
    }
    internal void LoadFill(int index)
    {
        if (objects.ContainsKey(index))
        {
            ImageLoaderBase value = objects[index].Target() as ImageLoaderBase;
            if (value != null)
            {
                fill = value;
                fillData = (ItemPair)objects[index].Descriptor();
                return;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-922812044) + index.ToString());
        }
    }
    internal void SetSlot(int index, SceneState saved)
    {
        if (index >= slots.Length)
        {
            System.Array.Resize<SceneState>(ref slots, index + 1);
        }
        slots[index] = saved;
    }
    public void RestoreSlot(int index, RenderBridge bridge)
    {
        if (index < slots.Length)
        {
            SceneState saved = slots[index];
            if (saved != null)
            {
                SetUnitTransform(saved.GetSecondaryMatrix().Clone());
                SetWorldTransform(saved.GetPrimaryMatrix().Clone());
                SetImage(saved.GetPreferences().Clone());
                SetScale(saved.GetScaleFactor());
                SetUnitType(saved.GetTransform());
                bridge.Register(saved.GetLayer());
            }
            slots[index] = null;
        }
    }
    public void PushState(int depth, SceneState saved)
    {
        if (savedStates.Count < depth)
        {
            while (savedStates.Count < depth)
            {
                savedStates.Push(null);
            }
        }
        if (savedStates.Count > depth)
        {
            while (savedStates.Count > depth)
            {
                savedStates.Pop();
            }
        }
        if (savedStates.Count == depth)
        {
            savedStates.Push(saved);
        }
    }
    public void PopState(int depth, RenderBridge bridge)
    {
        SceneState saved = null;
        if (savedStates.Count > depth)
        {
            while (savedStates.Count > depth)
            {
                saved = savedStates.Pop();
            }
        }
        if (saved != null)
        {
            if (bridge != null)
            {
                bridge.SetSource(saved.GetStyle());
            }
            SetImage(saved.GetPreferences().Clone());
            SetWorldTransform(saved.GetPrimaryMatrix().Clone());
            SetUnitTransform(saved.GetSecondaryMatrix().Clone());
            SetScale(saved.GetScaleFactor());
            SetUnitType(saved.GetTransform());
        }
    }
    public AffineMatrix8 GetCombinedTransform()
    {
        AffineMatrix8 result = new AffineMatrix8();
        result.Multiply(GetWorldTransform(), MatrixOrder.Append);
        result.Multiply(GetUnitTransform(), MatrixOrder.Append);
        return result;
    }
    public void SetUnit(UnitKind unit, float factor)
    {
        AffineMatrix8 matrix = new AffineMatrix8();
        switch (unit)
        {
            case UnitKind.World:
                matrix.Scale(factor, factor);
                break;
            case UnitKind.Pixel:
                matrix.Scale(factor, factor);
                break;
            case UnitKind.Point:
                matrix.Scale(factor * 96f / 72f, factor * 96f / 72f);
                break;
            case UnitKind.Inch:
                matrix.Scale(factor * 96f, factor * 96f);
                break;
            case UnitKind.Document:
                matrix.Scale(factor * 96f / 300f, factor * 96f / 300f);
                break;
            case UnitKind.Millimeter:
                matrix.Scale(factor * 96f / 25.4f, factor * 96f / 25.4f);
                break;
            case UnitKind.Display:
                break;
        }
        unitTransform = matrix;
    }
    public AffineMatrix8 GetUnitTransform()
    {
        return unitTransform;
    }
    public void SetUnitTransform(AffineMatrix8 value)
    {
        unitTransform = value;
        isDirty = true;
    }
    public float GetScale()
    {
        return scale;
    }
    public void SetScale(float value)
    {
        scale = value;
    }
    public MeasurementUnit GetUnitType()
    {
        return unitType;
    }
    public void SetUnitType(MeasurementUnit value)
    {
        unitType = value;
    }
    public RasterImage3 GetClip()
    {
        return clip;
    }
    public void SetClip(RasterImage3 value)
    {
        clip = value;
    }
}
