/*
 * Builds and reads objects for several file formats: a CAD dictionary reader, a U3D image loader,
 * converters between enums and names, scripting values for booleans and arrays, factories for IFC
 * entities, drawing records and a cubic resampling kernel. The most involved part is
 * CadDictionaryHandler. Its ReadBody fills the dictionary's fields in a fixed order and ends in
 * ReadTail, which gathers handle references. ReadExtraData runs later, once the other entities
 * exist, and resolves those references into owners, pointers and child objects. ArrayValue works
 * on one shared backing array through its accessor methods, each checked against the array's
 * bounds.
 */
using System;

/// <summary>
/// Reads one dictionary object and keeps the handle references found after its body, so that
/// ReadExtraData can resolve them against the loaded entities.
/// </summary>
internal class CadDictionaryHandler : DwgObjectReader {
    private ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault dictionary;
    /// <summary>
    /// Filled by ReadTail during ReadBody and used only by ReadExtraData, so ReadBody must run
    /// first or nothing gets linked.
    /// </summary>
    internal System.Collections.Generic.List<HandleEntry> handleEntries;
    public CadDictionaryHandler(ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault dictionaryObject, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data) : base(dictionaryObject, objectType, data) {
        SetDictionary(dictionaryObject);
        handleEntries = new System.Collections.Generic.List<HandleEntry>();
    }
    public ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault GetDictionary() {
        return this.dictionary;
    }
    protected void SetDictionary(ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault value) {
        this.dictionary = value;
    }
    /// <summary>
    /// Adds the dictionary to the document's object table, so the table holds the object before its
    /// body is read.
    /// </summary>
    public override void ReadCommonData(CadDocument2 document) {
        document.GetObjectTable().Add(GetDictionary());
    }
    /// <summary>
    /// The steps follow the stream layout: handle, extended data, reactor count, owner data, entry
    /// count, then the entry names and the trailing references. The empty hooks in between let
    /// subclasses read extra fields at their positions, so reordering these calls would misalign
    /// every later read.
    /// </summary>
    public override void ReadBody() {
        this.GetDictionary().ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.GetDictionary().XdataContainer);
        this.OnReadHeaderData();
        this.GetDictionary().Numreactors = this.ReadInt();
        this.OnReadOwnerData();
        // Moves the helper reader past a field this reader does not store, keeping it in step with
        // the body.
        this.GetHelpReader().Advance();
        int entryCount = this.ReadInt();
        this.OnReadExtraData();
        this.OnReadReactors();
        this.ReadEntryNames(entryCount);
        this.ReadTail();
    }
    /// <summary>
    /// Jumps to the position given by the owner handle and reads object references until fewer than
    /// 24 bytes remain before the end of the stream. With a stream of 100 bytes, the reads continue
    /// while the position is below 76.
    /// </summary>
    protected override void ReadTail() {
        this.SetPosition(GetOwnerHandle());
        while ((this.GetPosition() < (this.GetStream().GetLength() - 24))) {
            handleEntries.Add(this.ReadObjectRef());
        }
    }
    /// <summary>
    /// Reads exactly count names but keeps only the non-empty ones, so EntryNames can end up
    /// shorter than count.
    /// </summary>
    protected virtual void ReadEntryNames(int count) {
        for (int i0 = 0; (i0 < count); i0 = (i0 + 1)) {
            string name = this.ReadText();
            if (!string.IsNullOrEmpty(name)) {
                this.GetDictionary().EntryNames.Add(name);
            }
        }
    }
    /// <summary>
    /// Extension point, empty here; called after the extended data and before the reactor count is
    /// read.
    /// </summary>
    protected virtual void OnReadHeaderData() {
    }
    protected virtual void OnReadOwnerData() {
    }
    protected virtual void OnReadReactors() {
    }
    protected virtual void OnReadExtraData() {
    }
    /// <summary>
    /// Entry names are read as labels, which changes how ReadEntryNames decodes each name.
    /// </summary>
    internal override string ReadText() {
        return this.ReadLabel();
    }
    /// <summary>
    /// Sorts the stored references by code. Code 2 adds a soft-owner entry and, when the handle
    /// resolves to a DictionaryVarObject, adopts its value as a child. Code 4 sets the soft owner
    /// and code 5 the hard pointer. Any other code is ignored, and a later entry with code 4 or 5
    /// overwrites an earlier one.
    /// </summary>
    public override void ReadExtraData(EntityCollection entities) {
        foreach (HandleEntry entry in handleEntries) {
            if ((entry.GetCode() == 2)) {
                this.GetDictionary().EntrySoftOwners.Add(new System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.Cad.CadEntityAttribute, string>(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad360, entry.GetHandle().ToString(ResourceStrings2.GetString(-923316904))));
                DictionaryVarObject child = (entities.FindByHandle(entry.GetHandle()) as DictionaryVarObject);
                if ((child != null)) {
                    this.GetDictionary().ChildObjects.Add((ZenviNor.FileFormats.Cad.CadObjects.CadObjectBase)child.GetDictionaryVar());
                    // The adopted child is disabled, so it is kept only as a child of this
                    // dictionary.
                    child.SetEnabled(false);
                }
            }
            if ((entry.GetCode() == 4)) {
                this.GetDictionary().SoftOwner = entry.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
            }
            if ((entry.GetCode() == 5)) {
                this.GetDictionary().HardPointer = entry.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
            }
        }
    }
}
/// <summary>
/// Reads and discards one integer before the body, and resets the bit position to zero at the end.
/// </summary>
internal class EntityReaderBase2 : ExtrudedSurfaceObject {
    protected override void OnReadStart() {
        this.ReadInt();
    }
    protected override void OnReadEnd() {
        this.reader.SetBitPosition(0);
    }
}
internal sealed class ReferencePair {
    private ExtrusionSettings left;
    private PrilatroWrapper right;
    public ReferencePair(ExtrusionSettings leftValue, PrilatroWrapper rightValue) {
        this.SetLeft(leftValue);
        this.SetRight(rightValue);
    }
    public ExtrusionSettings GetLeft() {
        return this.left;
    }
    private void SetLeft(ExtrusionSettings value) {
        left = value;
    }
    public PrilatroWrapper GetRight() {
        return this.right;
    }
    private void SetRight(PrilatroWrapper value) {
        right = value;
    }
    /// <summary>
    /// Clones each side separately and keeps null as null, so the copy shares no object with the
    /// original whenever both Clone methods return new instances.
    /// </summary>
    public ReferencePair Clone() {
        PrilatroWrapper rightCopy = null;
        ExtrusionSettings leftCopy = (this.GetLeft() != null) ? this.GetLeft().Clone() : null;
        if ((this.GetRight() != null)) {
            rightCopy = this.GetRight().Clone();
        }
        return new ReferencePair(leftCopy, rightCopy);
    }
}
internal sealed class U3dImageLoader : IImageLoader2 {
    /// <summary>
    /// Registers this loader with the handler registry once, before the type is first used.
    /// </summary>
    static U3dImageLoader() {
        HandlerRegistry2.RegisterEntry(20, 17, 65234432, -650);
    }
    /// <summary>
    /// Peeks at four bytes and seeks back, so the stream position is unchanged for Load. When fewer
    /// than five bytes remain from the current position, no check is made and the method returns
    /// true.
    /// </summary>
    public bool CanLoad(ZenviNor.StreamContainer container, ZenviNor.LoadOptions options) {
        if ((container.Position + 4L < container.Length)) {
            using (BinaryStructReader reader = new BinaryStructReader(container.Stream, true)) {
                uint signature = reader.ReadUInt32();
                reader.BaseStream.Seek(-4L, System.IO.SeekOrigin.Current);
                if ((signature != 4469589U)) {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Hands the container to the registry for this format before parsing, then reads the image
    /// from the container's stream.
    /// </summary>
    public ZenviNor.Image Load(ZenviNor.StreamContainer container, ZenviNor.LoadOptions options) {
        HandlerRegistry2.DisposeStream<ZenviNor.FileFormats.U3d.U3dImage>(container, 20);
        return LoadFromStream(container.Stream);
    }
    public static ZenviNor.FileFormats.U3d.U3dImage LoadFromStream(System.IO.Stream stream) {
        ZenviNor.FileFormats.U3d.U3dImage image = new U3dReader(stream).Read();
        return image;
    }
}
internal class DefaultPropertyHolder : FontMetricsTable {
    public DefaultPropertyHolder(uint first, uint second, uint third) : base(first, second, third) {
        this.InitializeDefaults();
    }
    public DefaultPropertyHolder(System.Collections.Generic.Dictionary<string, object> values) : base(values) {
        this.InitializeDefaults();
    }
    /// <summary>
    /// Both constructors call this, so every instance types these two keys as lists of strings.
    /// </summary>
    protected void InitializeDefaults() {
        this.TypeMap.Add(ResourceStrings2.GetString(-923525315), FieldType.ListOfString);
        this.TypeMap.Add(ResourceStrings2.GetString(-923525354), FieldType.ListOfString);
    }
}
/// <summary>
/// Holds a list of floats parsed from text and passes them to the current body as a closed curve.
/// </summary>
internal sealed class FloatArrayValue4 : NumericFormatBase {
    private float[] values;
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return ResourceStrings2.GetString(-922801328);
    }
    public float[] GetValues() {
        return this.values;
    }
    public void SetValues(float[] value) {
        values = value;
    }
    /// <summary>
    /// Skips the first two characters and parses each remaining token as a float. The array is
    /// sized to the token count first, so it matches exactly. Text of two characters or fewer
    /// leaves the values unchanged, and the method always returns 0.
    /// </summary>
    public override int IndexOf(string text) {
        if ((text.Length > 2)) {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            values = new float[tokenizer.CountRemainingTokens()];
            int index = 0;
            while (tokenizer.HasMoreTokens()) {
                values[index++] = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
        }
        return 0;
    }
    public override void Accept(IDocumentState state) {
        state.GetBody().AddClosedCurve(this.values, false);
    }
    /// <summary>
    /// Writes the name, then the values joined by commas, then a semicolon. The trailing comma is
    /// removed only when there is at least one value, so the values 1 and 2 give the name followed
    /// by "1,2;", depending on FormatSingle. With no values the result is the name followed by ";".
    /// </summary>
    public override string ToString() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStrings2.GetString(-922801328));
        if ((this.GetValues() != null)) {
            foreach (float value in this.GetValues()) {
                builder.Append(this.FormatSingle(value, null));
                builder.Append(',');
            }
            if ((this.GetValues().Length > 0)) {
                builder.Remove((builder.Length - 1), 1);
            }
        }
        builder.Append(';');
        return builder.ToString();
    }
}
internal static class JaggedArrayFactory {
    /// <summary>
    /// Allocates a rows-by-columns array of zero-filled rows. A row count of 0 gives an empty outer
    /// array, and a negative count makes the allocation throw.
    /// </summary>
    internal static float[][] CreateJagged(int rows, int columns) {
        float[][] result = new float[rows][];
        for (int i = 0; (i < rows); i = (i + 1)) {
            result[i] = new float[columns];
        }
        return result;
    }
}
/// <summary>
/// Maps each key kind to its stored name and back.
/// </summary>
internal sealed class ModeNameConverter5 : EnumConverterBase<ContainerNode> {
    public override string Encode(ContainerNode value) {
        switch (value) {
            case ContainerNode.public_key:
                return ResourceStrings2.GetString(-923520574);
            case ContainerNode.private_key:
                return ResourceStrings2.GetString(-923520554);
            case ContainerNode.managed_key:
                return ResourceStrings2.GetString(-923525056);
            case ContainerNode.other_key:
                return ResourceStrings2.GetString(-923520548);
            case ContainerNode.cert_key:
                return ResourceStrings2.GetString(-923520607);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }
    /// <summary>
    /// The input is lower-cased before comparison, so a stored name that contains upper-case
    /// letters could never match. An unknown name throws instead of returning false, so the method
    /// only ever returns true, and null text throws on ToLower.
    /// </summary>
    public override bool TryParse(string text, out ContainerNode result) {
        string lowered = text.ToLower();
        if ((lowered == ResourceStrings2.GetString(-923520574))) {
            result = ContainerNode.public_key;
        }
        else if ((lowered == ResourceStrings2.GetString(-923520554))) {
            result = ContainerNode.private_key;
        }
        else if ((lowered == ResourceStrings2.GetString(-923525056))) {
            result = ContainerNode.managed_key;
        }
        else if ((lowered == ResourceStrings2.GetString(-923520548))) {
            result = ContainerNode.other_key;
        }
        else if ((lowered == ResourceStrings2.GetString(-923520607))) {
            result = ContainerNode.cert_key;
        }
        else {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923431729));
        }
        return true;
    }
}
internal sealed class KindNameConverter2 : EnumConverterBase<SaveKind> {
    /// <summary>
    /// Every defined save kind has one name, and any other value throws ArgumentException.
    /// </summary>
    public override string Encode(SaveKind value) {
        switch (value) {
            case SaveKind.SourceSave:
                return ResourceStrings2.GetString(-923524676);
            case SaveKind.PageSave:
                return ResourceStrings2.GetString(-923517889);
            case SaveKind.ClearPaste:
                return ResourceStrings2.GetString(-923434261);
            case SaveKind.DocSave:
                return ResourceStrings2.GetString(-923517949);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }
    /// <summary>
    /// Works like the key-kind parser: the input is lower-cased, an unknown name throws, and true
    /// is the only return value.
    /// </summary>
    public override bool TryParse(string text, out SaveKind result) {
        string lowered = text.ToLower();
        if ((lowered == ResourceStrings2.GetString(-923524676))) {
            result = SaveKind.SourceSave;
        }
        else if ((lowered == ResourceStrings2.GetString(-923517889))) {
            result = SaveKind.PageSave;
        }
        else if ((lowered == ResourceStrings2.GetString(-923434261))) {
            result = SaveKind.ClearPaste;
        }
        else if ((lowered == ResourceStrings2.GetString(-923517949))) {
            result = SaveKind.DocSave;
        }
        else {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
        return true;
    }
}
internal sealed class OsSpecificProvider {
    private static ISettingsMerger provider;
    /// <summary>
    /// Chooses a resolver on first use by platform: Windows NT or Unix. On any other platform the
    /// field stays null, the check is repeated on each call and the method returns null. Once a
    /// resolver is set, it is reused for every later call.
    /// </summary>
    public static IShapeDocument Create(string name, IShapeDocument document, FontFlags2 flags) {
        if ((provider == null)) {
            switch (System.Environment.OSVersion.Platform) {
                case System.PlatformID.Win32NT:
                    provider = new UnicodeRangeFontResolver();
                    break;
                case System.PlatformID.Unix:
                    provider = new PathResolver2();
                    break;
            }
        }
        return provider?.Resolve(name, document, flags);
    }
}
internal sealed class BooleanValue : TypedValue {
    private readonly bool value;
    public BooleanValue() {
        value = false;
    }
    internal BooleanValue(bool initialValue) {
        value = initialValue;
    }
    /// <summary>
    /// Equal only to another BooleanValue holding the same flag; values of any other type are never
    /// equal.
    /// </summary>
    public override bool Equals(TypedValue other) {
        BooleanValue otherValue = (other as BooleanValue);
        if ((otherValue == null)) {
            return false;
        }
        return (this.GetValue() == otherValue.GetValue());
    }
    /// <summary>
    /// Orders false before true, as bool.CompareTo does, and throws for values of any other type.
    /// </summary>
    public override int CompareTo(TypedValue other) {
        if ((other is BooleanValue)) {
            return this.GetValue().CompareTo(((BooleanValue)(other)).GetValue());
        }
        throw new System.Exception(ResourceStrings2.GetString(-923439904));
    }
    public override int GetHashCode() {
        return this.value.GetHashCode();
    }
    internal bool GetValue() {
        return this.value;
    }
    internal override string GetPrintText() {
        if (this.GetValue()) {
            return ResourceStrings2.GetString(-923311240);
        }
        return ResourceStrings2.GetString(-923439911);
    }
    /// <summary>
    /// Returns a new instance, which is sound because the flag is readonly.
    /// </summary>
    internal override TypedValue Copy() {
        return new BooleanValue(this.value);
    }
    protected override string FormatText() {
        if (this.GetValue()) {
            return ResourceStrings2.GetString(-923311240);
        }
        return ResourceStrings2.GetString(-923439911);
    }
}
/// <summary>
/// Wraps one array of values. Reads, writes and bulk copies all check indexes against the array's
/// length, and the index must be a NumericValue2.
/// </summary>
internal class ArrayValue : TypedValue, ITransformProvider, IStreamOpener, IVectorMath, IConverter3, IConnectable, IConnector, IItemVisitor {
    private readonly TypedValue[] items;
    public ArrayValue() {
        // The default array is empty, so the null checks in the members below only trigger for an
        // array passed in as null.
        items = System.Array.Empty<TypedValue>();
    }
    internal ArrayValue(int size) {
        items = new TypedValue[size];
    }
    internal ArrayValue(TypedValue[] values) {
        this.items = values;
    }
    /// <summary>
    /// Returns the element count as a number; CompareTo orders arrays by this count.
    /// </summary>
    public virtual TypedValue GetTransform() {
        if ((this.items == null)) {
            throw new System.Exception(ResourceStrings2.GetString(-923440447));
        }
        return new NumericValue2(this.items.Length);
    }
    /// <summary>
    /// Accepts indexes 0 through Length-1. For a length of 3, index 3 fails because 2 &lt; 3, and
    /// -1 fails the second test.
    /// </summary>
    public TypedValue Convert(TypedValue index) {
        if ((this.items == null)) {
            throw new System.Exception(ResourceStrings2.GetString(-923440447));
        }
        NumericValue2 position = (index as NumericValue2);
        if ((position == null)) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923440459), ResourceStrings2.GetString(-923440542));
        }
        if (((this.items.Length - 1) < position.GetValue()) 
                    || (position.GetValue() < 0)) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923440521), ResourceStrings2.GetString(-923440459));
        }
        return this.items[position.GetValue()];
    }
    /// <summary>
    /// Stores the value in a single slot, with the same index rules as Convert.
    /// </summary>
    public void Connect(TypedValue index, TypedValue value) {
        if ((this.items == null)) {
            throw new System.Exception(ResourceStrings2.GetString(-923440447));
        }
        NumericValue2 position = (index as NumericValue2);
        if ((position == null)) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923440459), ResourceStrings2.GetString(-923440611));
        }
        if (((this.items.Length - 1) < position.GetValue()) 
                    || (position.GetValue() < 0)) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923440158), ResourceStrings2.GetString(-923440459));
        }
        this.items[position.GetValue()] = value;
    }
    /// <summary>
    /// Copies the whole source array into this one starting at index. For a length of 5 and index
    /// 3, a source of 2 fits, since 5 &lt; 5 is false, but a source of 3 throws.
    /// </summary>
    public void Connect2(TypedValue index, TypedValue value) {
        if ((this.items == null)) {
            throw new System.Exception(ResourceStrings2.GetString(-923440447));
        }
        NumericValue2 position = (index as NumericValue2);
        if ((position == null)) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923440459), ResourceStrings2.GetString(-923440137));
        }
        if (((this.items.Length - 1) < position.GetValue()) 
                    || (position.GetValue() < 0)) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923440132), ResourceStrings2.GetString(-923440459));
        }
        ArrayValue source = (value as ArrayValue);
        if ((source == null)) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923440191), ResourceStrings2.GetString(-923440194));
        }
        TypedValue[] sourceItems = source.GetArray();
        if ((sourceItems == null)) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923440191), ResourceStrings2.GetString(-923440253));
        }
        if ((this.items.Length < (position.GetValue() + sourceItems.Length))) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923440248), ResourceStrings2.GetString(-923440191));
        }
        System.Array.Copy(sourceItems, 0, this.items, position.GetValue(), sourceItems.Length);
    }
    /// <summary>
    /// Writes each item with the key's text through a format string, then a closing piece, and
    /// rewinds the stream so the caller reads from the start. A null array returns null instead of
    /// a stream.
    /// </summary>
    public System.IO.Stream OpenStream(StringKey key) {
        if ((this.items == null)) {
            return null;
        }
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
        foreach (TypedValue item in this.items) {
            writer.Write(ResourceStrings2.GetString(-923440227), item, key.GetText());
        }
        writer.Write(ResourceStrings2.GetString(-923334665));
        writer.Flush();
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        return stream;
    }
    /// <summary>
    /// Copies the source's items into the front of this array and leaves later slots as they were.
    /// The source may not be longer than this array.
    /// </summary>
    public void Visit(TypedValue value) {
        if ((this.items == null)) {
            throw new System.Exception(ResourceStrings2.GetString(-923440447));
        }
        ArrayValue source = (value as ArrayValue);
        if ((source == null)) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923440274), ResourceStrings2.GetString(-923440293));
        }
        TypedValue[] sourceItems = source.GetArray();
        if (((sourceItems == null) 
                    || (sourceItems.Length > this.items.Length))) {
            throw new System.ArgumentException(ResourceStrings2.GetString(-923440274), ResourceStrings2.GetString(-923440352));
        }
        System.Array.Copy(sourceItems, this.items, sourceItems.Length);
    }
    /// <summary>
    /// Compares array references, so two ArrayValues are equal only when they share the same
    /// backing array; GetHashCode matches this by hashing that reference.
    /// </summary>
    public override bool Equals(TypedValue other) {
        ArrayValue otherValue = (other as ArrayValue);
        if ((otherValue == null)) {
            return false;
        }
        return (this.GetArray() == otherValue.GetArray());
    }
    public override int CompareTo(TypedValue other) {
        if ((other is ArrayValue)) {
            return this.GetTransform().CompareTo(((ArrayValue)(other)).GetTransform());
        }
        throw new System.Exception(ResourceStrings2.GetString(-923440331));
    }
    public override int GetHashCode() {
        return this.items.GetHashCode();
    }
    internal TypedValue[] GetArray() {
        return this.items;
    }
    /// <summary>
    /// Returns this same instance, so changes made through a copy are seen through the original.
    /// </summary>
    internal override TypedValue Copy() {
        return this;
    }
    /// <summary>
    /// Writes a prefix, the items joined by a separator and a suffix. A null item contributes empty
    /// text, and an empty or null array gives an empty string without prefix or suffix.
    /// </summary>
    protected override string FormatText() {
        TypedValue[] values = this.GetArray();
        if (((values == null) 
                    || (values.Length == 0))) {
            return string.Empty;
        }
        string text = (ResourceStrings2.GetString(-923276259)
                    + (values[0]?.ToString() + ""));
        for (int i = 1; (i < values.Length); i = (i + 1)) {
            text = (text + (ResourceStrings2.GetString(-923334665)
                        + (values[i]?.ToString() + "")));
        }
        text = (text + ResourceStrings2.GetString(-923330056));
        return text;
    }
}
internal sealed class RelConnectsStructuralElement2X3Factory : IEntityProvider2 {
    /// <summary>
    /// Each factory returns a new, separate entity instance on every call.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelConnectsStructuralElement2X3();
    }
}
internal sealed class RelConnectsPortToElement4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelConnectsPortToElement4();
    }
}
internal sealed class RelConnectsStructuralActivity4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelConnectsStructuralActivity4();
    }
}
internal sealed class MedicalDeviceType4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcMedicalDeviceType4();
    }
}
internal sealed class GeometricRepresentationContext4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcGeometricRepresentationContext4();
    }
}
internal sealed class RelDefinesByTemplate4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelDefinesByTemplate4();
    }
}
internal sealed class ShearModulusMeasure4Factory : IIfcTypeProvider {
    /// <summary>
    /// Supplies a value type through the type provider interface, where the other factories supply
    /// entities.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcShearModulusMeasure4();
    }
}
internal sealed class SpaceHeater4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSpaceHeater4();
    }
}
internal sealed class ObjectNameProvider : NamedObjectBase2 {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetName() {
        return ResourceStrings2.GetString(-923445159);
    }
}
internal sealed class EmptyEntityAppender : NamedReference {
    /// <summary>
    /// A null reader is ignored. Otherwise a new SentinelValue is pushed onto the reader.
    /// </summary>
    internal override void Accept(DocumentReader3 reader) {
        if ((reader == null)) {
            return;
        }
        reader.PushItem(new SentinelValue());
    }
}
internal sealed class ShortcutCommandReader : CodecBase3 {
    private int commandCode;
    internal ShortcutCommandReader(RenderJob job, int code) : base(job) {
        this.commandCode = code;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead() {
        return false;
    }
    /// <summary>
    /// Accepts the code only when it equals the first character of one of three stored strings; any
    /// other code yields a failure response. A known code gets its handler from the style writer,
    /// and a missing handler also yields a failure.
    /// </summary>
    public override void Serialize(System.IO.BufferedStream stream) {
        char command;
        if (((this.commandCode == ResourceStrings2.GetString(-923320014)[0]) 
                    || (this.commandCode == ResourceStrings2.GetString(-923526744)[0]) 
                    || (this.commandCode == ResourceStrings2.GetString(-923302744)[0]))) {
            command = ((char)(this.commandCode));
            IBinaryRecord record = this.GetHandle().styleWriter.CreateHandler(command.ToString());
            if ((record == null)) {
                this.GetHandle().SetOutput(new FailureResponse(this.GetHandle(), true));
                return;
            }
            // The completed flag is set before execution, for text-action handlers only.
            if ((record is ActionTextNode)) {
                this.GetHandle().SetCompleted(true);
            }
            this.GetHandle().styleWriter.Execute(record, command.ToString(), stream);
            // Reads the byte that follows the executed command and wraps it as the output. At the
            // end of the stream ReadByte gives -1, which is passed on unchanged.
            int next = stream.ReadByte();
            this.GetHandle().SetOutput(new CharacterCommand(this.GetHandle(), next));
            return;
        }
        this.GetHandle().SetOutput(new FailureResponse(this.GetHandle(), true));
    }
}
internal sealed class MiterLengthProperty : RecordBase4 {
    private ElementHolder2 miterLength;
    /// <summary>
    /// Applies the stored length as an integer miter limit on the current state, and does nothing
    /// when no length has been set. The state must also be an IRecordBuffer, or the cast throws.
    /// </summary>
    public override void Accept(IDocumentState state) {
        if ((this.miterLength != null)) {
            int limit = RecordBase4.GetInt(this.miterLength);
            ((IRecordBuffer)(state)).GetCurrent().SetMiterLimit(limit);
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() {
        return RecordBase4.ToHexString(115);
    }
    /// <summary>
    /// Writes the value first and then the marker byte 115, the same number GetName renders in hex.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer) {
        RecordBase4.WriteObject(miterLength, writer);
        writer.WriteByte(115);
    }
    /// <summary>
    /// Keeps the holder only when its payload is the miter-length command; other holders are
    /// ignored and leave any earlier value in place.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 holder) {
        if ((holder.GetPayload() == PrintCommand.MiterLength)) {
            miterLength = holder;
        }
    }
    public ElementHolder2 GetMiterLength() {
        return this.miterLength;
    }
    public void SetMiterLength(ElementHolder2 value) {
        miterLength = value;
    }
}
/// <summary>
/// Piecewise cubic weight for resampling, with support 2 set in the constructor.
/// </summary>
internal sealed class CubicBSplineKernel : Kernel {
    public CubicBSplineKernel() {
        SetSupport(2.0);
    }
    /// <summary>
    /// Symmetric in x, with weight 1 at 0 and 0 at 1 and 2. For example, x = 1.5 gives squared =
    /// 2.25 and -1.6875 + 5.625 - 6 + 2 = -0.0625, a small negative lobe. Every |x| above 2 returns
    /// 0.
    /// </summary>
    public override double Evaluate(double x) {
        if ((x < 0d)) {
            x = -(x);
        }
        double squared = (x * x);
        if ((x <= 1d)) {
            return ((1.5d * squared * x) - (2.5d * squared) + 1d);
        }
        if ((x <= 2d)) {
            return ((-0.5d * squared * x) + (2.5d * squared) - (4d * x) + 2d);
        }
        return 0d;
    }
}
