/// <summary>
/// Wraps an inner shadow effect so it can be used through the stroke-style and color interfaces.
/// Each wrapper member forwards to one getter or setter on the effect. A static registry maps
/// numeric handler keys to record serializer instances and falls back to one shared handler for
/// unknown keys. The file also has a small holder that adds a version and an owner to an array
/// holder, and a width/height value struct with field-by-field equality.
/// </summary>
[StringValue]
internal sealed class ShadowEffectWrapper : IStrokeStyle, ColorWrapperBase
{
    /// <summary>
    /// Assigned once in the constructor. The wrapper keeps no values of its own, so every property
    /// and accessor below reads or writes the effect through this field.
    /// </summary>
    private readonly InnerShadowEffect effect;

    /// <summary>
    /// Precondition: the state must report LayerEffect.InnerShadow from GetSettings(). Any other
    /// kind throws FormatException with a resource message. The check runs before the cast, so a
    /// state of another effect kind never reaches the cast.
    /// </summary>
    internal ShadowEffectWrapper(IDrawingState state)
    {
        if (state.GetSettings() != LayerEffect.InnerShadow)
        {
            throw new System.FormatException(ResourceStrings2.GetString(-923668349));
        }
        this.effect = (InnerShadowEffect)state;
    }

    /// <summary>
    /// Interface color maps to the effect's shadow color. SetColor writes the same value back
    /// through SetShadowColor.
    /// </summary>
    public ZenviNor.Color GetColor()
    {
        return this.effect.GetShadowColor();
    }

    public void SetColor(ZenviNor.Color value)
    {
        this.effect.SetShadowColor(value);
    }

    /// <summary>
    /// Forwards to the effect's layout value in both directions. The wrapper does no conversion or
    /// validation.
    /// </summary>
    public ArgbColor4 ShadowOffset
    {
        get
        {
            return this.effect.GetLayout();
        }
        set
        {
            this.effect.SetLayout(value);
        }
    }

    /// <summary>
    /// Reads and writes the effect's dirty flag, so enabling or disabling the wrapper sets that
    /// flag directly.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return this.effect.GetIsDirty();
        }
        set
        {
            this.effect.SetIsDirty(value);
        }
    }

    /// <summary>
    /// Forwards to the effect's flags byte unchanged. Any byte value 0 to 255 is passed through
    /// without a range check.
    /// </summary>
    public byte Opacity
    {
        get
        {
            return this.effect.GetFlags();
        }
        set
        {
            this.effect.SetFlags(value);
        }
    }

    /// <summary>
    /// Interface width maps to the effect's angle. SetWidth stores the given integer as the angle
    /// with no range check.
    /// </summary>
    public int GetWidth()
    {
        return this.effect.GetAngle();
    }

    public void SetWidth(int value)
    {
        this.effect.SetAngle(value);
    }

    /// <summary>
    /// Visibility maps to the effect's use-global-light flag in both directions.
    /// </summary>
    public bool GetIsVisible()
    {
        return this.effect.GetUseGlobalLight();
    }

    public void SetIsVisible(bool value)
    {
        this.effect.SetUseGlobalLight(value);
    }

    /// <summary>
    /// Line type maps to the effect's distance, passed through as a plain integer.
    /// </summary>
    public int GetLineType()
    {
        return this.effect.GetDistance();
    }

    public void SetLineType(int value)
    {
        this.effect.SetDistance(value);
    }

    /// <summary>
    /// Weight maps to the effect's spread. The setter forwards the value unchanged.
    /// </summary>
    public int GetWeight()
    {
        return this.effect.GetSpread();
    }

    public void SetWeight(int value)
    {
        this.effect.SetSpread(value);
    }

    /// <summary>
    /// Layer index maps to the effect's size. No bounds are applied here.
    /// </summary>
    public int GetLayerIndex()
    {
        return this.effect.GetSize();
    }

    public void SetLayerIndex(int value)
    {
        this.effect.SetSize(value);
    }

    /// <summary>
    /// Transparency maps to the effect's noise value. As with the other accessors, the setter does
    /// no validation.
    /// </summary>
    public int GetTransparency()
    {
        return this.effect.GetNoise();
    }

    public void SetTransparency(int value)
    {
        this.effect.SetNoise(value);
    }
}

/// <summary>
/// Static lookup from HandlerKey to the serializer that handles it. The table is built once and
/// only read afterwards.
/// </summary>
internal static class HandlerRegistry12
{
    /// <summary>
    /// Filled only by the static constructor. Each entry holds one instance that every caller of
    /// GetHandler shares for that key.
    /// </summary>
    private static System.Collections.Generic.Dictionary<HandlerKey, RecordSerializer4> handlers;
    /// <summary>
    /// Returned by GetHandler for any key the table lacks, so a lookup never yields null.
    /// </summary>
    private static TrailingDataHandler fallbackHandler;

    /// <summary>
    /// Runs once, before the first use of the type. Dictionary.Add throws on a duplicate key, so
    /// registering a key twice would make the type initializer fail and break every later access to
    /// the registry. Keys are integer literals cast to HandlerKey.
    /// </summary>
    static HandlerRegistry12()
    {
        HandlerRegistry12.handlers = new System.Collections.Generic.Dictionary<HandlerKey, RecordSerializer4>();
        HandlerRegistry12.fallbackHandler = new TrailingDataHandler();
        HandlerRegistry12.handlers.Add((HandlerKey)114, new RegistryHandler114());
        HandlerRegistry12.handlers.Add((HandlerKey)76, new HeaderRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)78, new HeaderReader23());
        HandlerRegistry12.handlers.Add((HandlerKey)79, new CadEntityBinaryReader());
        HandlerRegistry12.handlers.Add((HandlerKey)80, new RecordSerializer16());
        HandlerRegistry12.handlers.Add((HandlerKey)77, new ChunkSerializer2());
        HandlerRegistry12.handlers.Add((HandlerKey)81, new PictureRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)116, new TableEntryCodec());
        HandlerRegistry12.handlers.Add((HandlerKey)29, new ChunkSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)75, new CompressedDataSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)30, new ObjectSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)26, new RegistryHandler26());
        HandlerRegistry12.handlers.Add((HandlerKey)67, new ValueSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)28, new EntryCodec2());
        HandlerRegistry12.handlers.Add((HandlerKey)70, new RecordSerializer6());
        HandlerRegistry12.handlers.Add((HandlerKey)14, new BinaryRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)1, new ImageRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)41, new JnoSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)45, new EnsSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)55, new KxfSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)46, new SimpleRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)42, new PakSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)53, new LwqSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)83, new RectRecordCodec());
        HandlerRegistry12.handlers.Add((HandlerKey)84, new ImageRecordSerializer3());
        HandlerRegistry12.handlers.Add((HandlerKey)62, new HandleSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)71, new DpiSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)72, new StyleSerializer2());
        HandlerRegistry12.handlers.Add((HandlerKey)118, new PayloadReader3());
        HandlerRegistry12.handlers.Add((HandlerKey)54, new PointHandler2());
        HandlerRegistry12.handlers.Add((HandlerKey)74, new TaggedRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)47, new RisSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)2, new DocumentSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)85, new ObjectSerializer3());
        HandlerRegistry12.handlers.Add((HandlerKey)5, new ObjectRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)88, new DrmSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)56, new BinaryObjectReader());
        HandlerRegistry12.handlers.Add((HandlerKey)92, new BlockPayloadSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)3, new DataSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)86, new TypeSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)4, new KiuCodec());
        HandlerRegistry12.handlers.Add((HandlerKey)87, new RecordSerializer11());
        HandlerRegistry12.handlers.Add((HandlerKey)6, new OckRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)89, new ObjectListSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)8, new ImageDataCodec());
        HandlerRegistry12.handlers.Add((HandlerKey)91, new ResourceSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)7, new PointArraySerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)90, new TableRecordSerializer2());
        HandlerRegistry12.handlers.Add((HandlerKey)96, new RecordSerializer13());
        HandlerRegistry12.handlers.Add((HandlerKey)97, new RecordSerializer8());
        HandlerRegistry12.handlers.Add((HandlerKey)43, new AqeSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)44, new XrBinaryCodec());
        HandlerRegistry12.handlers.Add((HandlerKey)15, new AdobeHeaderSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)108, new TextRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)63, new GcmSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)64, new WrappedValueSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)105, new ImageFormatSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)106, new PackedDataCodec());
        HandlerRegistry12.handlers.Add((HandlerKey)110, new NamedLayerReader());
        HandlerRegistry12.handlers.Add((HandlerKey)39, new StateSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)99, new ObjectSerializer4());
        HandlerRegistry12.handlers.Add((HandlerKey)122, new BinaryDataBlockSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)94, new ImageEntitySerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)93, new ImageRecordSerializer2());
        HandlerRegistry12.handlers.Add((HandlerKey)49, new AttributeSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)38, new MhqSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)82, new RirSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)95, new HeaderSerializer5());
        HandlerRegistry12.handlers.Add((HandlerKey)111, new ImageHeaderSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)101, new IntegerValueSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)40, new WrappedRefSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)51, new GjoSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)37, new WrapperSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)48, new ProxyIntSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)100, new IntRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)50, new IndexedColorHandler());
        HandlerRegistry12.handlers.Add((HandlerKey)103, new ExtendedDataSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)102, new ByteRecordReader());
        // Keys 68, 59, 61, 60, 65 and 66 all use RegistryHandler68. Each key gets its own separate
        // instance rather than one shared object.
        HandlerRegistry12.handlers.Add((HandlerKey)68, new RegistryHandler68());
        HandlerRegistry12.handlers.Add((HandlerKey)59, new RegistryHandler68());
        HandlerRegistry12.handlers.Add((HandlerKey)61, new RegistryHandler68());
        HandlerRegistry12.handlers.Add((HandlerKey)60, new RegistryHandler68());
        HandlerRegistry12.handlers.Add((HandlerKey)65, new RegistryHandler68());
        HandlerRegistry12.handlers.Add((HandlerKey)66, new RegistryHandler68());
        HandlerRegistry12.handlers.Add((HandlerKey)121, new BlockRecordSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)109, new ExtendedDataHandler());
        HandlerRegistry12.handlers.Add((HandlerKey)73, new EntryReader2());
        HandlerRegistry12.handlers.Add((HandlerKey)27, new ShapeSerializer7());
        HandlerRegistry12.handlers.Add((HandlerKey)104, new TkoSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)52, new BafSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)34, new JpjSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)33, new ReferenceSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)31, new RectSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)32, new JutSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)57, new CodeSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)25, new AciiSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)18, new ComponentSerializer2());
        HandlerRegistry12.handlers.Add((HandlerKey)13, new TypedDataSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)23, new EqkSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)98, new UmqSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)112, new ModelDataSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)113, new BlockSerializer5());
        HandlerRegistry12.handlers.Add((HandlerKey)115, new StateSerializer2());
        HandlerRegistry12.handlers.Add((HandlerKey)119, new ItemListSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)17, new EnumValueSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)16, new WrappedValueSerializer2());
        HandlerRegistry12.handlers.Add((HandlerKey)58, new Int32ValueSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)19, new EnumSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)20, new ObjectHandleSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)21, new KindRecordHandler());
        HandlerRegistry12.handlers.Add((HandlerKey)22, new IntSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)24, new PayloadSerializer5());
        HandlerRegistry12.handlers.Add((HandlerKey)120, new SimpleDataCodec());
        HandlerRegistry12.handlers.Add((HandlerKey)11, new WrappedObjectSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)12, new FillSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)9, new ColorMapSerializer());
        HandlerRegistry12.handlers.Add((HandlerKey)10, new MeuCodec());
        HandlerRegistry12.handlers.Add((HandlerKey)36, new CadObjectSerializer2());
        HandlerRegistry12.handlers.Add((HandlerKey)35, new PointListSerializer());
    }

    /// <summary>
    /// Checks the key with ContainsKey and then reads it with the indexer, returning the shared
    /// fallback when the key is absent. For example, (HandlerKey)114 returns the RegistryHandler114
    /// instance, while (HandlerKey)0 is not registered and returns the TrailingDataHandler
    /// fallback.
    /// </summary>
    public static RecordSerializer4 GetHandler(HandlerKey key)
    {
        RecordSerializer4 obj;
        if (HandlerRegistry12.handlers.ContainsKey(key))
        {
            obj = HandlerRegistry12.handlers[key];
        }
        else
        {
            obj = HandlerRegistry12.fallbackHandler;
        }

        return obj;
    }
}

/// <summary>
/// Plain storage of a version number and an owner on top of ArrayHolderBase. Until they are set,
/// version is 0 and owner is its default value.
/// </summary>
internal sealed class PropertyHolder : ArrayHolderBase
{
    private OwnerInfo owner;
    private int version;

    public int GetVersion()
    {
        return this.version;
    }

    /// <summary>
    /// Stores the value as given, with no range or ordering check.
    /// </summary>
    public void SetVersion(int value)
    {
        this.version = value;
    }

    public OwnerInfo GetOwner()
    {
        return this.owner;
    }

    /// <summary>
    /// Replaces the owner reference or value as given. The code applies no null check.
    /// </summary>
    public void SetOwner(OwnerInfo value)
    {
        this.owner = value;
    }
}

/// <summary>
/// Value type holding a width and a height, with equality and hashing based on both fields.
/// </summary>
internal struct Dimensions7
{
    // Fields
    private int width;

    private int height;

    // Constructors
    public Dimensions7(int width, int height)
        : this()
    {
        // The `: this()` initializer zero-assigns both fields first, which lets the constructor
        // call instance setters on the struct. The setters then store the arguments unchanged,
        // including negative values.
        this.SetWidth(width);
        this.SetHeight(height);
    }

    // Methods
    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    /// <summary>
    /// Builds a new 0×0 value on each call, which compares equal to default(Dimensions7).
    /// </summary>
    public static Dimensions7 Empty()
    {
        return new Dimensions7(0, 0);
    }

    /// <summary>
    /// Returns false for null or any object that is not a boxed Dimensions7. Otherwise it unboxes
    /// the object and compares it through IsEqualTo.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (!(obj is Dimensions7))
        {
            return false;
        }

        return this.IsEqualTo((Dimensions7)obj);
    }

    /// <summary>
    /// Multiplies the width by 397 and XORs in the height. For example, width 2 and height 3 give
    /// 794 ^ 3 = 793. In the default unchecked context, a large width wraps instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
        return (this.GetWidth() * 397) ^ this.GetHeight();
    }

    /// <summary>
    /// True only when both width and height match. Equals and both operators go through this
    /// method, so all three always agree.
    /// </summary>
    public bool IsEqualTo(Dimensions7 other)
    {
        return this.GetWidth() == other.GetWidth() && this.GetHeight() == other.GetHeight();
    }

    /// <summary>
    /// Compares field by field through IsEqualTo, with no boxing.
    /// </summary>
    public static bool operator ==(Dimensions7 left, Dimensions7 right)
    {
        return left.IsEqualTo(right);
    }

    /// <summary>
    /// Exact negation of IsEqualTo, so != is always the opposite of == for the same pair.
    /// </summary>
    public static bool operator !=(Dimensions7 left, Dimensions7 right)
    {
        return !left.IsEqualTo(right);
    }
}
