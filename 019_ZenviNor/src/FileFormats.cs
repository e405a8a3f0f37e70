/// <summary>
/// Holds a character/digit pair that can be parsed from and printed back to a short text form, and
/// provides a case-insensitive enum name parser and a keyword table for one CSS wrap property. Also
/// provides an FBX converter base that indexes template nodes by name, resolves per-node parameter
/// bags and builds Euler rotation matrices. Further types cover a linear gradient brush, a
/// two-value bool codec, a photometric name lookup, a render layer that gathers and clones child
/// nodes, IFC4X3 entity and type factories, and readers for a variable-length flag word, a section
/// record and a packed 32-bit bit-field word.
/// </summary>
internal sealed class CodePairSettings : NumericFormatBase
{
    /// <summary>
    /// Holds a character code: IndexOf stores the code of the text's first character here, and
    /// ToString casts it back to a char when printing.
    /// </summary>
    private int firstValue = 3;
    private int secondValue = 1;

    public CodePairSettings()
    {
    }

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800914);
    }

    public int GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(int value)
    {
        firstValue = value;
    }

    public int GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(int value)
    {
        secondValue = value;
    }

    /// <summary>
    /// Parses the form ToString writes: character 0 becomes firstValue and character 2 is parsed as
    /// one decimal digit into secondValue, so character 1 (the comma) is skipped. Example: "x,2"
    /// gives firstValue 120 ('x'), secondValue 2 and IsEnabled true. Empty text changes nothing. A
    /// non-digit at index 2 makes int.Parse throw FormatException. The return value is always 0.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length > 0)
        {
            firstValue = text[0];
            if (text.Length > 2)
            {
                char digit = text[2];
                secondValue = int.Parse(digit.ToString());
            }
            IsEnabled = true;
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
    }

    /// <summary>
    /// Output is the name, then "char,digits" only when enabled, then ';'. Example: 'x' and 2 give
    /// name + "x,2;". Because IndexOf reads only one digit, only values 0 to 9 survive a round
    /// trip: 12 prints as "12" and parses back as 1.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStrings2.GetString(-922800914));
        if (IsEnabled)
        {
            builder.Append((char)firstValue);
            builder.Append(',');
            builder.Append(secondValue);
        }
        builder.Append(';');
        return builder.ToString();
    }

    /// <summary>
    /// Only the two values are copied; the copy's IsEnabled keeps whatever a new instance starts
    /// with.
    /// </summary>
    public CodePairSettings CloneState()
    {
        CodePairSettings copy = new CodePairSettings();
        copy.SetFirstValue(firstValue);
        copy.SetSecondValue(secondValue);
        return copy;
    }
}

/// <summary>
/// Enum.Parse is called with ignoreCase true, so "Red" and "RED" map to the same member, and
/// numeric or comma-separated strings are accepted as well. An unknown name, or a T0 that is a
/// struct but not an enum, makes Enum.Parse throw ArgumentException.
/// </summary>
internal sealed class EnumParser<T0> : EnumRegistry where T0 : struct
{
    private readonly System.Type enumType = typeof(T0);

    public EnumParser()
    {
    }

    protected override System.Enum ParseName(string name)
    {
        return (System.Enum)System.Enum.Parse(enumType, name, true);
    }

    protected override string FormatName(System.Enum value)
    {
        return value.ToString();
    }
}

/// <summary>
/// Maps two keywords to the Normal and BreakWord values for OverflowWrap, with Normal as the
/// default.
/// </summary>
internal sealed class FillModeRegistry : ObjectReader2
{
    private static Registry2<CodedValue> lookupTable;

    /// <summary>
    /// Runs once before first use, so every instance returns the same shared table, and a change
    /// made through GetLookupTable is seen by all instances.
    /// </summary>
    static FillModeRegistry()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.Normal);
        lookupTable.Add(ResourceStrings2.GetString(-923520965), StyleCatalog.Primitives2.BreakWord);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511409);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.OverflowWrap;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Normal;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}

/// <summary>
/// A subclass supplies GetTypeKey, the child node name that both BuildResources and ResolveNode
/// look up. resources stays null until BuildResources finds its root node, so ResolveNode with a
/// non-empty key throws NullReferenceException before then. The constructor gives each instance its
/// own DrawingGroup context.
/// </summary>
internal abstract class FbxConverterBase
{
    protected readonly System.Collections.Generic.Dictionary<string, int> nameToIndex;
    private System.Collections.Generic.Dictionary<string, ParameterBag> resources;
    private DrawingGroup context;
    internal abstract string GetTypeKey();
    /// <summary>
    /// -1 means the default material has not yet been added to the context; GetDefaultMaterialIndex
    /// caches the index here.
    /// </summary>
    protected int materialIndex = -1;
    private Matrix42[] transforms = new Matrix42[17];

    public FbxConverterBase()
    {
        nameToIndex = new System.Collections.Generic.Dictionary<string, int>();
        SetContext(new DrawingGroup());
    }

    internal System.Collections.Generic.Dictionary<string, ParameterBag> GetResources()
    {
        return resources;
    }

    private void SetResources(System.Collections.Generic.Dictionary<string, ParameterBag> value)
    {
        resources = value;
    }

    internal DrawingGroup GetContext()
    {
        return context;
    }

    private void SetContext(DrawingGroup value)
    {
        context = value;
    }

    /// <summary>
    /// Walks two levels under the root node. Each outer child with the expected name, some children
    /// and some content takes its first content string as the outer name. Inside it, matching
    /// children with content give the inner name. When such a child contains a GetTypeKey child,
    /// that child is stored as a parentless ParameterBag under outer name + separator + inner name.
    /// If the root key is absent, the method returns and leaves any earlier dictionary in place.
    /// </summary>
    protected void BuildResources(System.Collections.Generic.Dictionary<string, TreeNode7> nodes)
    {
        TreeNode7 found;
        string outerName, innerName;
        TreeNode7 root;
        if (!nodes.TryGetValue(ResourceStrings2.GetString(-923361371), out root))
        {
            return;
        }
        // Each successful call starts a new dictionary, so entries from an earlier call are
        // dropped.
        SetResources(new System.Collections.Generic.Dictionary<string, ParameterBag>());
        foreach (TreeNode7 node in root.children)
        {
            if (node.name != ResourceStrings2.GetString(-923361357) || node.children.Count == 0 || node.content.GetCount() == 0)
            {
                continue;
            }
            outerName = node.content.GetString(0);
            foreach (TreeNode7 child in node.children)
            {
                if (child.name == ResourceStrings2.GetString(-923361406) && child.children.Count != 0 && child.content.GetCount() != 0)
                {
                    innerName = child.content.GetString(0);
                    found = child.FindChild(GetTypeKey());
                    if (found != null)
                    {
                        // Dictionary.Add throws ArgumentException if two nodes produce the same
                        // combined key.
                        GetResources().Add(outerName + ResourceStrings2.GetString(-923333581) + innerName, new ParameterBag(found, null));
                    }
                }
            }
        }
    }

    protected static float ToRadians(float degrees)
    {
        // 0.017453292 is π/180; for example, 90 degrees gives about 1.5707963 radians.
        return degrees * 0.017453292f;
    }

    protected string RemoveFormatting(string text)
    {
        return text.Replace(ResourceStrings2.GetString(-923361381), string.Empty);
    }

    /// <summary>
    /// Each index from 0 to 16 appears exactly once, though the cases are not in order; any other
    /// index throws FbxImageException.
    /// </summary>
    protected string GetComponentName(int index)
    {
        switch (index)
        {
            case 3:
                return ResourceStrings2.GetString(-923361427);
            case 4:
                return ResourceStrings2.GetString(-923361413);
            case 5:
                return ResourceStrings2.GetString(-923361450);
            case 6:
                return ResourceStrings2.GetString(-923361502);
            case 7:
                return ResourceStrings2.GetString(-923361488);
            case 8:
                return ResourceStrings2.GetString(-923361535);
            case 9:
                return ResourceStrings2.GetString(-923361506);
            case 10:
                return ResourceStrings2.GetString(-923365133);
            case 11:
                return ResourceStrings2.GetString(-923365169);
            case 12:
                return ResourceStrings2.GetString(-923365156);
            case 13:
                return ResourceStrings2.GetString(-923365202);
            case 16:
                return ResourceStrings2.GetString(-923365244);
            case 15:
                return ResourceStrings2.GetString(-923365219);
            case 14:
                return ResourceStrings2.GetString(-923365259);
            case 0:
                return ResourceStrings2.GetString(-923365302);
            case 1:
                return ResourceStrings2.GetString(-923365332);
            case 2:
                return ResourceStrings2.GetString(-923365363);
            default:
                throw new ZenviNor.FileFormats.Fbx.FbxImageException(ResourceStrings2.GetString(-923364885));
        }
    }

    protected string BuildIndexedName(string name, int index)
    {
        // Inherits GetComponentName's exception for an index outside 0 to 16.
        return name + ResourceStrings2.GetString(-923315047) + GetComponentName(index);
    }

    private Matrix42 BuildRotation(RotationOrder order, Vector33 angles)
    {
        // float.Epsilon is the smallest positive float, so only exact zeros and denormals are
        // replaced by identity matrices.
        float epsilon = float.Epsilon;
        Matrix42 rotationX = System.Math.Abs(angles.X) > epsilon ? Matrix42.RotationX(ToRadians(angles.X)) : Matrix42.Identity();
        Matrix42 rotationY = System.Math.Abs(angles.Y) > epsilon ? Matrix42.RotationY(ToRadians(angles.Y)) : Matrix42.Identity();
        Matrix42 rotationZ = System.Math.Abs(angles.Z) > epsilon ? Matrix42.RotationZ(ToRadians(angles.Z)) : Matrix42.Identity();
        // For the five orders named by axis letters, the product lists the matrices in reverse of
        // the name's order. For example, YZX yields rotationX * rotationZ * rotationY. Any order
        // value without a case throws, with the value formatted into the message.
        switch (order)
        {
            case RotationOrder.EulerPELVILIA:
                return rotationZ * rotationY * rotationX;
            case RotationOrder.EulerXZY:
                return rotationY * rotationZ * rotationX;
            case RotationOrder.EulerYZX:
                return rotationX * rotationZ * rotationY;
            case RotationOrder.EulerYXZ:
                return rotationZ * rotationX * rotationY;
            case RotationOrder.EulerZXY:
                return rotationY * rotationX * rotationZ;
            case RotationOrder.EulerZYX:
                return rotationX * rotationY * rotationZ;
            default:
                throw new ZenviNor.FileFormats.Fbx.FbxImageException(string.Format(ResourceStrings2.GetString(-923364906), order));
        }
    }

    /// <summary>
    /// On first use, adds a grey material (ambient 0.2, diffuse 0.8, black specular and emissive,
    /// last value 0) to the context and keeps the index it returns. Later calls reuse that index.
    /// The cache holds only once a non-negative index comes back.
    /// </summary>
    protected int GetDefaultMaterialIndex()
    {
        if (materialIndex < 0)
        {
            NamedSlotRecord material;
            Vector33 ambient = new Vector33(0.2f, 0.2f, 0.2f);
            Vector33 diffuse = new Vector33(0.8f, 0.8f, 0.8f);
            Vector33 specular = new Vector33(0f, 0f, 0f);
            Vector33 emissive = new Vector33(0f, 0f, 0f);
            material = new NamedSlotRecord(ResourceStrings2.GetString(-923365001), ambient, diffuse, specular, emissive, 0f);
            materialIndex = GetContext().IndexOfImage(material);
        }
        return materialIndex;
    }

    /// <summary>
    /// A null or empty key skips the template lookup, and a missing key leaves parent null. Without
    /// a GetTypeKey child in node, the template itself is returned, possibly null. Otherwise the
    /// node's parameters are wrapped with the template as parent.
    /// </summary>
    internal ParameterBag ResolveNode(string key, TreeNode7 node)
    {
        ParameterBag parent = null;
        if (!string.IsNullOrEmpty(key))
        {
            GetResources().TryGetValue(key, out parent);
        }
        TreeNode7 found = node.FindChild(GetTypeKey());
        if (found == null)
        {
            return parent;
        }
        return new ParameterBag(found, parent);
    }
}

internal sealed class LinearGradientFill : SegmentCollectionBase
{
    private double angle;
    private ArgbColor3 endColor;
    private bool reversed;
    private ArgbColor3 startColor;
    private FloatRect bounds = FloatRect.Empty;
    private Offset2D startPoint = Offset2D.Zero;
    private Offset2D endPoint = Offset2D.Zero;

    /// <summary>
    /// Color setters reject null, and every constructor routes through them, so both colors are
    /// non-null after construction.
    /// </summary>
    public LinearGradientFill(FloatRect bounds, ArgbColor3 startColor, ArgbColor3 endColor) : base(BrushType3.LinearGradient)
    {
        SetBounds(bounds);
        SetStartColor(startColor);
        SetEndColor(endColor);
    }

    /// <summary>
    /// Chains to the first constructor, so both colors are Transparent and both points stay at
    /// Zero.
    /// </summary>
    public LinearGradientFill(FloatRect bounds, double angle, bool reversed) : this(bounds, ArgbColor3.Transparent, ArgbColor3.Transparent)
    {
        this.angle = angle;
        this.reversed = reversed;
    }

    public LinearGradientFill(Offset2D startPoint, Offset2D endPoint, ArgbColor3 startColor, ArgbColor3 endColor) : base(BrushType3.LinearGradient)
    {
        SetStartColor(startColor);
        SetEndColor(endColor);
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        // The bounds enclose the two points. Example: start (10,40) and end (30,5) give x 10, y 5,
        // width 20 and height 35.
        bounds = new FloatRect(System.Math.Min(startPoint.GetX(), endPoint.GetX()), System.Math.Min(startPoint.GetY(), endPoint.GetY()), System.Math.Abs(startPoint.GetX() - endPoint.GetX()), System.Math.Abs(startPoint.GetY() - endPoint.GetY()));
    }

    public FloatRect GetBounds()
    {
        return bounds;
    }

    public void SetBounds(FloatRect value)
    {
        bounds = value;
    }

    public ArgbColor3 GetStartColor()
    {
        return startColor;
    }

    public void SetStartColor(ArgbColor3 value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923574710));
        }
        startColor = value;
    }

    public ArgbColor3 GetEndColor()
    {
        return endColor;
    }

    public void SetEndColor(ArgbColor3 value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923574689));
        }
        endColor = value;
    }

    public bool IsReversed()
    {
        return reversed;
    }

    public void SetReversed(bool value)
    {
        reversed = value;
    }

    public double GetAngle()
    {
        return angle;
    }

    public void SetAngle(double value)
    {
        angle = value;
    }

    public Offset2D GetStartPoint()
    {
        return startPoint;
    }

    public Offset2D GetEndPoint()
    {
        return endPoint;
    }
}

/// <summary>
/// Encode accepts only False and True and throws ArgumentException for any other value. TryParse
/// never returns false: text matching neither string throws instead.
/// </summary>
internal sealed class BoolStringConverter : EnumConverterBase<BoolValue>
{
    public override string Encode(BoolValue value)
    {
        if (value == BoolValue.False)
        {
            return ResourceStrings2.GetString(-923524699);
        }
        if (value == BoolValue.True)
        {
            return ResourceStrings2.GetString(-923347557);
        }
        throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string text, out BoolValue value)
    {
        // ToLower uses the current culture, so matching the resource strings depends on it; null
        // text throws NullReferenceException.
        string lower = text.ToLower();
        if (lower == ResourceStrings2.GetString(-923347557))
        {
            value = BoolValue.True;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923524699))
        {
            value = BoolValue.False;
            return true;
        }
        throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}

internal static class PhotometricNameMapper
{
    /// <summary>
    /// Only Monochrome2, Rgb and YbrFull have names; any other value throws NotSupportedException
    /// with the value in the message.
    /// </summary>
    public static string GetPhotometricName(PhotometricInterpretation3 interpretation)
    {
        switch (interpretation)
        {
            case PhotometricInterpretation3.Monochrome2:
                return ResourceStrings2.GetString(-923560224);
            case PhotometricInterpretation3.Rgb:
                return ResourceStrings2.GetString(-923369099);
            case PhotometricInterpretation3.YbrFull:
                return ResourceStrings2.GetString(-923661435);
        }
        throw new System.NotSupportedException(string.Format(ResourceStrings2.GetString(-923661418), interpretation));
    }
}

/// <summary>
/// OnLayout gathers the handler's first list into a new CompositeNode and sets it as Payload.
/// OnRender appends a clone of that payload back into the same list, so it needs OnLayout first, or
/// Payload is null. OnInvalidate feeds Items into the handler's second list.
/// </summary>
internal sealed class EntityCollection4 : RenderLayerBase<CompositeNode, CloneableCollection, BrushBuilder>
{
    public EntityCollection4()
    {
        // Creating the handler here lets OnLayout run before any OnAttached call.
        Handler = new CloneableCollection();
    }

    public override void OnDetached()
    {
        Payload = null;
        Items?.Clear();
    }

    public override void OnAttached()
    {
        Handler = new CloneableCollection();
    }

    public override bool GetIsDirty()
    {
        // Reports dirty when there is no payload or it has no children.
        return Payload == null || Payload.Children().Count == 0;
    }

    public override void OnLayout()
    {
        CompositeNode node = new CompositeNode();
        foreach (CloneableBase item in Handler.GetFirstList())
        {
            node.Children().Add(item);
        }
        SetPayload(node);
    }

    /// <summary>
    /// Each call appends another clone, so repeated calls grow the list.
    /// </summary>
    public override void OnRender()
    {
        System.Collections.Generic.IList<CloneableBase> list = Handler.GetFirstList();
        list.Add((CompositeNode)Payload.Clone());
    }

    /// <summary>
    /// Items are appended, not replacing earlier ones, so calling this again adds the same items
    /// again. A missing handler is recreated through OnAttached first.
    /// </summary>
    public override void OnInvalidate()
    {
        if (Items == null || Items.Count == 0)
        {
            return;
        }
        if (Handler == null)
        {
            OnAttached();
        }
        foreach (BrushBuilder item in Items)
        {
            Handler.GetSecondList().Add(item);
        }
    }

    /// <summary>
    /// Builds a new layer and passes it to the base CopyFrom. The payload is replaced by its own
    /// Clone result, and the handler by the value of Handler.GetPayload cast to the collection
    /// type.
    /// </summary>
    public override object GetTag()
    {
        EntityCollection4 copy = new EntityCollection4();
        base.CopyFrom(copy);
        if (Payload != null)
        {
            copy.Payload = (CompositeNode)Payload.Clone();
        }
        if (Handler != null)
        {
            copy.Handler = (CloneableCollection)Handler.GetPayload();
        }
        return copy;
    }
}

/// <summary>
/// Returns a new IFC4X3 entity on every call and keeps no state; the factories below follow the
/// same pattern.
/// </summary>
internal sealed class StructuralCurveMemberVaryingFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralCurveMemberVarying4X3();
    }
}

internal sealed class EvaporatorTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcEvaporatorType4X3();
    }
}

/// <summary>
/// Type providers work the same way, returning a new IFC4X3 type instance per call.
/// </summary>
internal sealed class MonthInYearNumberTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMonthInYearNumber4X3();
    }
}

internal sealed class IrregularTimeSeriesFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcIrregularTimeSeries4X3();
    }
}

internal sealed class MonetaryUnitFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMonetaryUnit4X3();
    }
}

internal sealed class FontStyleTypeFactory2 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFontStyle4X3();
    }
}

internal sealed class ActorFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcActor4X3();
    }
}

internal sealed class TextureVertexFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTextureVertex4X3();
    }
}

internal struct RunCodeField
{
    public ushort runIndex;

    /// <summary>
    /// The cast does not check that the value is a defined ModeWord2 member.
    /// </summary>
    public ModeWord2 GetRun()
    {
        return (ModeWord2)runIndex;
    }

    /// <summary>
    /// Reads a little-endian 16-bit value. Because this is a struct, the return value is a copy of
    /// the updated state, so a caller working on a temporary must keep that result.
    /// </summary>
    public RunCodeField ReadFrom(System.IO.BinaryReader reader)
    {
        runIndex = reader.ReadUInt16();
        return this;
    }
}

internal sealed class FlagsFieldSerializer : ScopedDeclarationTracker
{
    internal override StyledElement CreateEntity()
    {
        return new ColoredEntity();
    }

    /// <summary>
    /// A null state throws before the try, while a wrong element type or a missing header returns
    /// false. Any failure inside the try returns false and may leave the layer set without the
    /// color index.
    /// </summary>
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923393497));
        }
        ColoredEntity entity = element as ColoredEntity;
        if (entity == null)
        {
            return false;
        }
        if (state.GetHeader() == null)
        {
            return false;
        }
        try
        {
            // Grows the flag word a byte at a time: bits 7, 15 and 23 each signal one more byte,
            // shifted 8 bits higher. Example: bytes 0x81, 0x02 give 0x0281, and bit 15 is clear,
            // so reading stops. The signal bits stay in the value.
            int flags = state.GetHeader().ReadBytes(1)[0];
            if ((flags & 128) != 0)
            {
                flags |= state.GetHeader().ReadBytes(1)[0] << 8;
            }
            if ((flags & 32768) != 0)
            {
                flags |= state.GetHeader().ReadBytes(1)[0] << 16;
            }
            if ((flags & 8388608) != 0)
            {
                flags |= state.GetHeader().ReadBytes(1)[0] << 24;
            }
            try
            {
                entity.SetLayer((DrawableKind)(uint)flags);
            }
            catch
            {
                throw new System.Exception(ResourceStrings2.GetString(-923393474));
            }
            entity.SetColorIndex(state.GetHeader().ReadSingle());
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
    }
}

internal sealed class SectionRecord3 : RecordBase6
{
    private FlaggedRecord page;
    public uint recordCount;
    public ColorTable2[] entries;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    /// <summary>
    /// Reads the page header, a 32-bit count, then the entries through RecordReader7 using that
    /// header, in this stream order.
    /// </summary>
    public SectionRecord3 ReadRecord(System.IO.BinaryReader reader)
    {
        FlaggedRecord header = default(FlaggedRecord);
        SetPage(header.ReadFrom(reader));
        recordCount = reader.ReadUInt32();
        entries = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}

/// <summary>
/// Layout of the 32-bit word: bits 0 to 6 are single flags, FieldA is bits 7 to 8, FieldB is bits 9
/// to 21 (13 bits), Flag22 is bit 22 and FieldC is bits 23 to 31 (9 bits). The large ulong
/// constants are 64-bit complements of each mask; cast to uint, they clear only that field.
/// </summary>
internal struct PackedFlags44
{
    private uint bits;

    public uint GetFlag0()
    {
        return bits & 1u;
    }

    public void SetFlag0(uint value)
    {
        bits = (uint)(bits & 18446744073709551614ul | value & 1u);
    }

    public uint GetFlag1()
    {
        return (bits & 2u) >> 1;
    }

    public void SetFlag1(uint value)
    {
        bits = (uint)(bits & 18446744073709551613ul | value << 1 & 2u);
    }

    public uint GetFlag2()
    {
        return (bits & 4u) >> 2;
    }

    public void SetFlag2(uint value)
    {
        bits = (uint)(bits & 18446744073709551611ul | value << 2 & 4u);
    }

    public uint GetFlag3()
    {
        return (bits & 8u) >> 3;
    }

    public void SetFlag3(uint value)
    {
        bits = (uint)(bits & 18446744073709551607ul | value << 3 & 8u);
    }

    public uint GetFlag4()
    {
        return (bits & 16u) >> 4;
    }

    public void SetFlag4(uint value)
    {
        bits = (uint)(bits & 18446744073709551599ul | value << 4 & 16u);
    }

    public uint GetFlag5()
    {
        return (bits & 32u) >> 5;
    }

    public void SetFlag5(uint value)
    {
        bits = (uint)(bits & 18446744073709551583ul | value << 5 & 32u);
    }

    public uint GetFlag6()
    {
        return (bits & 64u) >> 6;
    }

    public void SetFlag6(uint value)
    {
        bits = (uint)(bits & 18446744073709551551ul | value << 6 & 64u);
    }

    public uint GetFieldA()
    {
        return (bits & 384u) >> 7;
    }

    public void SetFieldA(uint value)
    {
        // The input is masked after shifting, so extra bits are dropped. Example: SetFieldA(5)
        // stores 1, because 5 << 7 = 640 and 640 & 384 = 128.
        bits = (uint)(bits & 18446744073709551231ul | value << 7 & 384u);
    }

    public uint GetFieldB()
    {
        return (bits & 4193792u) >> 9;
    }

    public void SetFieldB(uint value)
    {
        // The maximum is 8191; for example, SetFieldB(8192) stores 0, since its bit shifts to bit
        // 22 and is masked off.
        bits = (uint)(bits & 18446744073705357823ul | value << 9 & 4193792u);
    }

    public uint GetFlag22()
    {
        return (bits & 4194304u) >> 22;
    }

    public void SetFlag22(uint value)
    {
        bits = (uint)(bits & 18446744073705357311ul | value << 22 & 4194304u);
    }

    public uint GetFieldC()
    {
        // Example: bits 0xFF800000 give 511.
        return (uint)(bits & 18446744073701163008ul) >> 23;
    }

    public void SetFieldC(uint value)
    {
        bits = (uint)(bits & 8388607u | value << 23 & 18446744073701163008ul);
    }

    /// <summary>
    /// As with the other reader structs, the result is a copy, so callers must keep the returned
    /// value.
    /// </summary>
    public PackedFlags44 ReadFrom(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        return this;
    }
}
