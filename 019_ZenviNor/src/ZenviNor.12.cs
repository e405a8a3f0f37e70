/// <summary>
/// Turns XML elements into tree nodes, decodes packed float arrays, parses and applies two numeric
/// layout parameters, and tests render options in two small filters. It also reads unsigned 32-bit
/// values from a binary stream, creates IFC entity and type instances through one-line factories,
/// and defines a fit setting whose text values come from a static lookup table. Binding works
/// recursively: TryBind checks an element's name, stores the element, hands each child element to
/// ProviderRegistry.Resolve, and calls OnBound last. The float decoder reads a header of
/// per-component offsets, a scale and a bit count, then turns packed integers into floats.
/// </summary>
internal abstract class XmlBindingElement : TreeNode8
{
    /// <summary>
    /// Filled on the first GetChildMap call and kept afterwards, keyed by each descriptor's
    /// attribute name.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, AttributeResolver> childMap;
    private System.Xml.XmlElement element;

    internal abstract string GetElementName();
    protected abstract AttributeResolver[] GetChildDescriptors();
    internal abstract XmlBindingElement CreateChild(TreeNode8 parent);
    internal System.Collections.Generic.Dictionary<string, AttributeResolver> GetChildMap()
    {
        if (childMap == null)
        {
            childMap = new System.Collections.Generic.Dictionary<string, AttributeResolver>();
            // GetChildDescriptors is called once for the null check and again for the loop, so an
            // override should return the same set each time; a null result leaves the cached map
            // empty.
            if (GetChildDescriptors() != null)
            {
                foreach (AttributeResolver descriptor in GetChildDescriptors())
                {
                    // Dictionary.Add throws ArgumentException on a duplicate key, so descriptor
                    // names must be distinct.
                    childMap.Add(descriptor.GetAttributeName(), descriptor);
                }
            }
        }
        return childMap;
    }
    internal System.Xml.XmlElement GetElement()
    {
        return element;
    }
    internal void SetElement(System.Xml.XmlElement value)
    {
        element = value;
    }
    /// <summary>
    /// On any failure result is set back to null, so callers can rely on it only when true is
    /// returned.
    /// </summary>
    internal bool TryBind(System.Xml.XmlElement source, TreeNode8 parent, out XmlBindingElement result)
    {
        result = null;
        if (source == null)
        {
            return false;
        }
        // The node is created before the name check, so CreateChild runs even for an element that
        // does not match, and that instance is then dropped.
        result = CreateChild(parent);
        // XmlElement.Name is the qualified name including any prefix, and != compares it ordinally
        // and case-sensitively with the new node's GetElementName.
        if (source.Name != result.GetElementName())
        {
            result = null;
            return false;
        }
        result.SetElement(source);
        if (source.HasChildNodes)
        {
            result.BindChildren(source);
        }
        // Runs after the children are attached, so an override sees the complete subtree.
        result.OnBound();
        return true;
    }
    internal TreeNode8 CreateChild()
    {
        // The cast selects the abstract overload that takes a parent instead of calling this
        // method again.
        return CreateChild((TreeNode8)null);
    }
    internal void BindChildren(System.Xml.XmlElement source)
    {
        if (source == null)
        {
            return;
        }
        // ChildNodes also holds text, comment and other nodes; only XmlElement entries are bound.
        foreach (object node in source.ChildNodes)
        {
            System.Xml.XmlElement childElement = node as System.Xml.XmlElement;
            if (childElement == null)
            {
                continue;
            }
            // This node is passed as the parent, and a null result is skipped, so an unresolved
            // child element adds nothing to the tree.
            TreeNode8 child = ProviderRegistry.Resolve(childElement, this);
            if (child == null)
            {
                continue;
            }
            AddChild(child);
        }
    }
    internal virtual void AttachChild(TreeNode8 child) { }
    protected virtual void OnBound() { }
}
internal sealed class PackedFloatArrayType : PixelDecoder5
{
    private int bitCount;
    private float[] offsets;
    private float scale;
    public override bool Open(BaseIdHandler handler, int index)
    {
        // Accepts only if the base accepts and the type table entry at index has FLOAT32 elements;
        // otherwise it returns NumericHelpers.AlwaysFalse().
        if (!base.Open(handler, index))
        {
            return NumericHelpers.AlwaysFalse();
        }
        return handler.GetTypeTable().GetEntry(index).GetElementType() == ArrayElementType.FLOAT32 || NumericHelpers.AlwaysFalse();
    }
    public override bool DecodeRow(int[] row, ByteReader reader)
    {
        // The version decides where the header is read: below 20 here, before base decoding; at 20
        // or above in DecodeQuantizedRow. A version-19 source therefore reads it here and skips it
        // there.
        if (GetDataSource().GetVersion() < 20 && !ReadHeader())
        {
            return NumericHelpers.AlwaysFalse();
        }
        return base.DecodeRow(row, reader);
    }
    protected override bool WriteSamples(int count)
    {
        return UnpackSamples(count);
    }
    public override bool DecodeQuantizedRow(int[] row, ByteReader reader)
    {
        if (GetDataSource().GetVersion() >= 20 && !ReadHeader())
        {
            return NumericHelpers.AlwaysFalse();
        }
        VertexQuantizer quantizer = new VertexQuantizer();
        // bitCount, offsets and scale come from the last ReadHeader call, so a header must have
        // been read before this point.
        quantizer.Assign(bitCount, offsets, currentBuffer.GetComponentCount(), scale);
        return quantizer.Populate(SyncBuffer());
    }
    /// <summary>
    /// Expected layout: one float offset per component, then one float scale, then one byte bit
    /// count. Values above 31 are rejected so that 1 &lt;&lt; bitCount stays within a positive int.
    /// </summary>
    private bool ReadHeader()
    {
        int componentCount = GetBuffer().GetComponentCount();
        offsets = new float[componentCount];
        if (!GetDataSource().GetReader().Read(offsets))
        {
            return NumericHelpers.AlwaysFalse();
        }
        if (!GetDataSource().GetReader().Read(out scale))
        {
            return NumericHelpers.AlwaysFalse();
        }
        byte bits;
        if (!GetDataSource().GetReader().Read(out bits) || bits > 31)
        {
            return NumericHelpers.AlwaysFalse();
        }
        bitCount = bits;
        return true;
    }
    private bool UnpackSamples(int count)
    {
        // Keeps the low bitCount bits, e.g. 10 bits gives 1023; a bit count of 0 gives 0.
        int mask = (1 << bitCount) - 1;
        int componentCount = GetBuffer().GetComponentCount();
        // Four bytes per float, so 3 components make a 12-byte output row.
        int stride = 4 * componentCount;
        float[] values = new float[componentCount];
        int sourceIndex = 0;
        int offset = 0;
        ScaleConverter converter = new ScaleConverter(scale, mask);
        // Views the synced buffer's bytes as count * componentCount ints, one per component per
        // row.
        IntView packed = IntView.Wrap(SyncBuffer().GetStorage().GetBytes(), 0, count * componentCount);
        for (uint row = 0u; row < count; row++)
        {
            for (int component = 0; component < componentCount; component++)
            {
                // sourceIndex keeps running across rows. Each packed int is scaled through the
                // converter and then shifted by the offset for its component.
                float value = converter.Scale(packed[sourceIndex++]);
                value += offsets[component];
                values[component] = value;
            }
            // offset is a byte position in the output storage; the values array is reused for
            // every row.
            GetBuffer().GetStorage().WriteFloats(offset, values);
            offset += stride;
        }
        return true;
    }
}
internal sealed class FloatParameter : NumericFormatBase
{
    private float value;
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922798074);
    }
    public float GetValue()
    {
        return value;
    }
    public void SetValue(float newValue)
    {
        value = newValue;
    }
    /// <summary>
    /// Drops the first two characters and the last one, e.g. "ab12.5)" gives "12.5". Text shorter
    /// than three characters makes Substring throw, and a bad number makes float.Parse throw; on
    /// success it returns 0.
    /// </summary>
    public override int IndexOf(string text)
    {
        string number = text.Substring(2, text.Length - 1 - 2);
        value = float.Parse(number, (System.IFormatProvider)NumericFormatBase.DefaultFormat);
        return 0;
    }
    public override void Accept(IDocumentState state)
    {
        IRenderOptions options = state.GetContext();
        // The parsed value is passed through LayoutMath.DivideByTen before it becomes the context
        // height.
        options.SetHeight(LayoutMath.DivideByTen(value));
    }
    public override string ToString()
    {
        // Formats the value with TwoDigitFormat, puts it in place of a placeholder in a template
        // string, and adds TextSeparator in front.
        string text = value.ToString((System.IFormatProvider)NumericFormatBase.TwoDigitFormat);
        return string.Concat(NumericFormatBase.TextSeparator, ResourceStrings2.GetString(-922798068).Replace(ResourceStrings2.GetString(-923331296), text));
    }
}
internal sealed class BoundedFloatParameter : NumericFormatBase
{
    private float value;
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797051);
    }
    public float GetValue()
    {
        return value;
    }
    public void SetValue(float newValue)
    {
        value = newValue;
    }
    public override int IndexOf(string text)
    {
        value = float.Parse(text.Substring(2, text.Length - 1 - 2), (System.IFormatProvider)NumericFormatBase.DefaultFormat);
        return 0;
    }
    public override void Accept(IDocumentState state)
    {
        // Only values from 0 to 32767 inclusive are applied; others, including NaN, which fails
        // both comparisons, leave the spacing unchanged.
        if (value >= 0f && value <= 32767f)
        {
            state.GetBody().SetSpacing(LayoutMath.DivideByTen(value));
        }
    }
    public override string ToString()
    {
        string text = value.ToString((System.IFormatProvider)NumericFormatBase.TwoDigitFormat);
        return string.Concat(NumericFormatBase.TextSeparator, ResourceStrings2.GetString(-922797045).Replace(ResourceStrings2.GetString(-923331296), text));
    }
}
internal sealed class OwnerMatchFilter : FormatHandler
{
    private ColorPalette2 palette;
    public override bool Matches(RenderOptions4 options)
    {
        // Compares the stored palette with the options' background using ==.
        return palette == options.GetBackground();
    }
}
internal sealed class BinaryStructReader : System.IO.BinaryReader
{
    public BinaryStructReader(System.IO.Stream input) : base(input)
    {
    }
    public void ReadUInt32Array(uint[] values)
    {
        // Fills the caller's array in place, reading values.Length values in stream order,
        // little-endian as BinaryReader does.
        for (int index = 0; index < values.Length; index++)
        {
            values[index] = ReadUInt32();
        }
    }
    public UIntTriple ReadTriple()
    {
        // Object initializers assign in source order, so X, Y and Z are read in that order from
        // the stream.
        UIntTriple triple = new UIntTriple()
        {
            X = ReadUInt32(),
            Y = ReadUInt32(),
            Z = ReadUInt32()
        };
        return triple;
    }
}
internal sealed class PerformanceHistoryEntityFactory : IEntityProvider2
{
    /// <summary>
    /// Creates a new instance on each call; the other entity factories below follow the same
    /// pattern.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPerformanceHistory2X3();
    }
}
internal sealed class StairFlightEntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcStairFlight2X3();
    }
}
internal sealed class RelConnectsRealizingEntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelConnectsWithRealizingElements2X3();
    }
}
internal sealed class AbsorbedDoseTypeFactory : IIfcTypeProvider
{
    /// <summary>
    /// Returns an IFC type (a measure) rather than an entity, through the type-provider interface.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAbsorbedDoseMeasure2X3();
    }
}
internal sealed class DocumentReferenceEntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDocumentReference4X3();
    }
}
internal sealed class CircleHollowProfileEntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCircleHollowProfileDef4X3();
    }
}
internal sealed class MaterialDefinitionRepresentationFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcMaterialDefinitionRepresentation4();
    }
}
internal sealed class DamperTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDamperType4();
    }
}
internal sealed class UnitaryControlElementTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcUnitaryControlElementType4();
    }
}
internal sealed class CountMatchFilter : TypedObjectBase
{
    public override bool Matches(RenderOptions4 options)
    {
        // A type code of 0 matches any positive margin count, e.g. count 2 gives true; any other
        // code needs an equal count, e.g. code 3 matches only count 3.
        if (GetTypeCode() == 0)
        {
            return options.GetMargins().GetCount() > GetTypeCode();
        }
        return options.GetMargins().GetCount() == GetTypeCode();
    }
}
internal sealed class FitSettingDefinition : NamedValueReader2
{
    /// <summary>
    /// Static and filled once by the static constructor, so every instance shares the same table of
    /// text keys and values.
    /// </summary>
    private static Registry2<CodedValue> lookup;
    static FitSettingDefinition()
    {
        lookup = new Registry2<CodedValue>();
        // The entry for FitDefault matches the value returned by CreateDefault.
        lookup.Add(ResourceStrings2.GetString(-923435927), StyleCatalog.Primitives2.FitDefault);
        lookup.Add(ResourceStrings2.GetString(-923305368), StyleCatalog.Primitives2.FitOptionB);
        lookup.Add(ResourceStrings2.GetString(-923518769), StyleCatalog.Primitives2.FitOptionC);
        lookup.Add(ResourceStrings2.GetString(-923518764), StyleCatalog.Primitives2.FitOptionD);
    }
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511829);
    }
    public override CssProperty GetValueType()
    {
        return CssProperty.Fit;
    }
    public override bool IsConstant()
    {
        return false;
    }
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.FitDefault;
    }
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookup;
    }
}
