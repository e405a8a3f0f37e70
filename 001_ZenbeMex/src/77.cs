/// <summary>
/// Defines three named security levels (2, 3 and 5) that map to fixed key and secret sizes and
/// build a layout context, along with several small unrelated types. ParameterEncoder draws a
/// colored border from a line style. FontSetting holds a key and collection pair, read from a
/// two-element argument list, and encodes the pair back in the same order. PointHolder copies a
/// color and a position from its parameters once it is created. FieldStartAdapter exposes the
/// complex-script font properties of a field's start.
/// </summary>
internal sealed class SecurityLevel
{
    private readonly string name;

    private readonly int level;

    private SecurityLevel(string name, int level)
    {
        this.name = name ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077759767));
        this.level = level;
    }

    public static readonly SecurityLevel Level2 = new SecurityLevel(StringTable2.Lookup(-2077759770), 2);

    public static readonly SecurityLevel Level3 = new SecurityLevel(StringTable2.Lookup(-2077779690), 3);

    public static readonly SecurityLevel Level5 = new SecurityLevel(StringTable2.Lookup(-2077779706), 5);

    /// <summary>
    /// Static initializers run in textual order, so the three levels already exist here; moving
    /// this line above them would call GetName on null and fail during type initialization.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, SecurityLevel> byName = new System.Collections.Generic.Dictionary<string, SecurityLevel> { { Level2.GetName(), Level2 }, { Level3.GetName(), Level3 }, { Level5.GetName(), Level5 } };

    internal BitmapLayout CreateContext(RandomSource3 random)
    {
        return new BitmapLayout(level, random, false);
    }

    public string GetName()
    {
        return name;
    }

    internal int GetPublicKeySize()
    {
        // The constructor is private and only levels 2, 3 and 5 are created, so the default branch
        // is reached only if another level is added without extending this switch.
        switch (level)
        {
            case 2:
                return 1312;
            case 3:
                return 1952;
            case 5:
                return 2592;
            default:
                throw new System.InvalidOperationException();
        }
    }

    internal int GetPrivateKeySize()
    {
        switch (level)
        {
            case 2:
                return 2560;
            case 3:
                return 4032;
            case 5:
                return 4896;
            default:
                throw new System.InvalidOperationException();
        }
    }

    internal int GetSharedSecretSize()
    {
        // This size does not depend on the level.
        return 32;
    }

    public override string ToString()
    {
        return this.GetName();
    }
}

internal sealed class ParameterEncoder : ShapeApplierBase
{
    private readonly LineStyle3 lineStyle;

    public ParameterEncoder(LineStyle3 lineStyle, IThemeResolver themeResolver) : base(themeResolver)
    {
        this.lineStyle = lineStyle;
    }

    public override void Render(BlockNode node, ImageFormat3 format, IParagraphLayout layout)
    {
        // The width, visibility, enabled flag and color are read from the line style on every
        // render, and the weight is converted to an int first; format and layout are not used.
        node.AddColoredBorder(MathUtil.RoundToInt(lineStyle.Weight()), lineStyle.Visible(), lineStyle.Enabled(), lineStyle.Color());
    }

    public override ColorValue2 Convert(ColorValue2 color, IParagraphLayout layout)
    {
        // Colors pass through unchanged.
        return color;
    }

    public override DefaultPropertyValue GetDefaultValue()
    {
        return DefaultPropertyValue.Border;
    }
}

internal sealed class FontSetting : NodeBase2
{
    private readonly ResourceKey2 key;

    private readonly Asn1Collection values;

    [System.Obsolete("Use 'GetInstance' instead")]
    public FontSetting(ArgumentList arguments)
    {
        // The list must have exactly two elements, the key and then the collection; a
        // three-element list throws with the count 3 appended to the message.
        int count = arguments.Count;
        if (count != 2)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077926134));
        }
        key = ResourceKey2.GetInstance(arguments[0]);
        values = Asn1Collection.GetInstance(arguments[1]);
    }

    public FontSetting(ResourceKey2 key, Asn1Collection values)
    {
        // Both parts are required, so the getters never return null for an instance built here.
        this.key = key ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077926137));
        this.values = values ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077926084));
    }

    public static FontSetting FromObject(object value)
    {
        // A null input yields null instead of throwing, an existing FontSetting is returned as it
        // is, and any other value is converted to an argument list and must have two elements.
        if (value == null)
        {
            return null;
        }
        if (value is FontSetting setting)
        {
            return setting;
        }
        return new FontSetting(ArgumentList.FromObject(value));
    }

    public static FontSetting FromEncoding(SourceStream stream, bool isExplicit)
    {
        return new FontSetting(ArgumentList.FromStream(stream, isExplicit));
    }

    public static FontSetting FromLegacyEncoding(SourceStream stream, bool isExplicit)
    {
        // Differs from FromEncoding only in which ArgumentList reader parses the stream.
        return new FontSetting(ArgumentList.ReadFromStream(stream, isExplicit));
    }

    public ResourceKey2 GetFirst()
    {
        return key;
    }

    public Asn1Collection GetSecond()
    {
        return values;
    }

    public override AsnObject ToAsnObject()
    {
        // Encodes the key first and the values second, the same order the list constructor reads
        // them in.
        return new ValueCollection2((NodeBase2)key, (NodeBase2)values);
    }
}

internal sealed class PointHolder : RecordParser4
{
    private ColorValue2 point;

    private System.Drawing.PointF location;

    public PointHolder()
    {
    }

    /// <summary>
    /// Until this runs, GetPoint and GetLocation return default values.
    /// </summary>
    protected override void OnCreated()
    {
        SetPoint(GetParameters().GetColor());
        SetLocation(GetParameters().GetPosition());
    }

    public ColorValue2 GetPoint()
    {
        return point;
    }

    private void SetPoint(ColorValue2 value)
    {
        point = value;
    }

    public System.Drawing.PointF GetLocation()
    {
        return location;
    }

    private void SetLocation(System.Drawing.PointF value)
    {
        location = value;
    }
}

internal sealed class FieldStartAdapter : IPageSource
{
    private readonly ZenbeMex.Fields.Field field;

    internal FieldStartAdapter(ZenbeMex.Fields.Field field)
    {
        this.field = field;
    }

    FontProperties IPageSource.GetFontProperties()
    {
        // Always uses the complex-script slot of the field's start.
        return field.Start.GetFontProperties(FontSlot.Complex);
    }
}
