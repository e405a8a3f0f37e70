using System;
using System.IO;
using System.Numerics;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Materials;

#nullable disable
#pragma warning disable

/// <summary>
/// Converts four-character ASCII chunk type codes to and from 32-bit values, first character in the
/// highest byte, and keeps a table of 47 known codes that is filled from ResourceStrings2 when the
/// type is first used.
/// </summary>
internal sealed class FourCharCodes
    {
        /// <summary>
        /// Each code is obtained once, during static initialization, by passing its integer key to
        /// ResourceStrings2.GetString.
        /// </summary>
        public static readonly string KnownFourCc01 = ResourceStrings2.GetString(-923521360);
        public static readonly string KnownFourCc02 = ResourceStrings2.GetString(-923530709);
        public static readonly string KnownFourCc03 = ResourceStrings2.GetString(-923530704);
        public static readonly string KnownFourCc04 = ResourceStrings2.GetString(-923530747);
        public static readonly string KnownFourCc05 = ResourceStrings2.GetString(-923530742);
        public static readonly string KnownFourCc06 = ResourceStrings2.GetString(-923530721);
        public static readonly string KnownFourCc07 = ResourceStrings2.GetString(-923301175);
        public static readonly string KnownFourCc08 = ResourceStrings2.GetString(-923525336);
        public static readonly string KnownFourCc09 = ResourceStrings2.GetString(-923530268);
        public static readonly string KnownFourCc10 = ResourceStrings2.GetString(-923522022);
        public static readonly string KnownFourCc11 = ResourceStrings2.GetString(-923530321);
        public static readonly string KnownFourCc12 = ResourceStrings2.GetString(-923530445);
        public static readonly string KnownFourCc13 = ResourceStrings2.GetString(-923530440);
        public static readonly string KnownFourCc14 = ResourceStrings2.GetString(-923530349);
        public static readonly string KnownFourCc15 = ResourceStrings2.GetString(-923521660);
        public static readonly string KnownFourCc16 = ResourceStrings2.GetString(-923714875);
        public static readonly string KnownFourCc17 = ResourceStrings2.GetString(-923714870);
        public static readonly string KnownFourCc18 = ResourceStrings2.GetString(-923714849);
        public static readonly string KnownFourCc19 = ResourceStrings2.GetString(-923714908);
        public static readonly string KnownFourCc20 = ResourceStrings2.GetString(-923714903);
        public static readonly string KnownFourCc21 = ResourceStrings2.GetString(-923714882);
        public static readonly string KnownFourCc22 = ResourceStrings2.GetString(-923528305);
        public static readonly string KnownFourCc23 = ResourceStrings2.GetString(-923714941);
        public static readonly string KnownFourCc24 = ResourceStrings2.GetString(-923714936);
        public static readonly string KnownFourCc25 = ResourceStrings2.GetString(-923714915);
        public static readonly string KnownFourCc26 = ResourceStrings2.GetString(-923530316);
        public static readonly string KnownFourCc27 = ResourceStrings2.GetString(-923714974);
        public static readonly string KnownFourCc28 = ResourceStrings2.GetString(-923530354);
        public static readonly string KnownFourCc29 = ResourceStrings2.GetString(-923714953);
        public static readonly string KnownFourCc30 = ResourceStrings2.GetString(-923714948);
        public static readonly string KnownFourCc31 = ResourceStrings2.GetString(-923715007);
        public static readonly string KnownFourCc32 = ResourceStrings2.GetString(-923714986);
        public static readonly string KnownFourCc33 = ResourceStrings2.GetString(-923714981);
        public static readonly string KnownFourCc34 = ResourceStrings2.GetString(-923715040);
        public static readonly string KnownFourCc35 = ResourceStrings2.GetString(-923715019);
        public static readonly string KnownFourCc36 = ResourceStrings2.GetString(-923715014);
        public static readonly string KnownFourCc37 = ResourceStrings2.GetString(-923715057);
        public static readonly string KnownFourCc38 = ResourceStrings2.GetString(-923715052);
        public static readonly string KnownFourCc39 = ResourceStrings2.GetString(-923715047);
        public static readonly string KnownFourCc40 = ResourceStrings2.GetString(-923714578);
        public static readonly string KnownFourCc41 = ResourceStrings2.GetString(-923714573);
        public static readonly string KnownFourCc42 = ResourceStrings2.GetString(-923714568);
        public static readonly string KnownFourCc43 = ResourceStrings2.GetString(-923714611);
        public static readonly string KnownFourCc44 = ResourceStrings2.GetString(-923714606);
        public static readonly string KnownFourCc45 = ResourceStrings2.GetString(-923714649);
        public static readonly string KnownFourCc46 = ResourceStrings2.GetString(-923714644);
        public static readonly string KnownFourCc47 = ResourceStrings2.GetString(-923714639);

        /// <summary>
        /// Static field initializers run in textual order, so all 47 KnownFourCc fields are already
        /// assigned when this array is built; moving the array above them would fill it with nulls.
        /// </summary>
        private static readonly string[] KnownCodes = new string[]{KnownFourCc01, KnownFourCc02, KnownFourCc03, KnownFourCc04, KnownFourCc05, KnownFourCc06, KnownFourCc07, KnownFourCc08, KnownFourCc09, KnownFourCc10, KnownFourCc11, KnownFourCc12,
        KnownFourCc13, KnownFourCc14, KnownFourCc15, KnownFourCc16, KnownFourCc17, KnownFourCc18, KnownFourCc19, KnownFourCc20, KnownFourCc21, KnownFourCc22, KnownFourCc23, KnownFourCc24, KnownFourCc25, KnownFourCc26, KnownFourCc27, KnownFourCc28, KnownFourCc29, KnownFourCc30, KnownFourCc31, KnownFourCc32, KnownFourCc33, KnownFourCc34, KnownFourCc35,
        KnownFourCc36, KnownFourCc37, KnownFourCc38, KnownFourCc39, KnownFourCc40, KnownFourCc41, KnownFourCc42, KnownFourCc43, KnownFourCc44, KnownFourCc45, KnownFourCc46, KnownFourCc47};

        /// <summary>
        /// Gets the 32bit value of the 4 byte ASCII chunk type.
        /// </summary>
        public static uint EncodeFourCc(string code)
        {
            // Length counts UTF-16 characters, and a null code throws NullReferenceException here.
            // A non-ASCII character still passes this check, and Encoding.ASCII replaces it with
            // '?', so four bytes still come out.
            if (code.Length != 4)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923714682), ResourceStrings2.GetString(-923714664));
            }

            var bytes = System.Text.Encoding.ASCII.GetBytes(code);

            // Big-endian packing: "ABCD" gives bytes 0x41, 0x42, 0x43, 0x44 and the value
            // 0x41424344. Each byte is widened to int before shifting, and ASCII bytes never
            // exceed 0x7F, so the top shift never reaches the sign bit.
            return (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
        }

        /// <summary>
        /// Gets the 4 byte ASCII chunk type from the 32bit value.
        /// </summary>
        public static string DecodeFourCc(uint value)
        {
            // Reverses EncodeFourCc by taking the highest byte first: 0x41424344 yields the bytes
            // 0x41, 0x42, 0x43, 0x44 in that order.
            var bytes = new byte[4];

            bytes[0] = (byte)(0xff & (value >> 0x18));
            bytes[1] = (byte)(0xff & (value >> 0x10));
            bytes[2] = (byte)(0xff & (value >> 0x8));
            bytes[3] = (byte)(0xff & (value));

            // Encoding.ASCII turns bytes above 0x7F into '?', so a value with such a byte does not
            // give back the exact value when it is encoded again.
            string code = System.Text.Encoding.ASCII.GetString(bytes);
            IsKnownCode(code);

            return code;
        }


        /// <summary>
        /// Checks if the given 4 byte chunk type is valid.
        /// </summary>
        private static bool IsKnownCode(string code)
        {
            bool found = false;
            // Linear scan with string ==, which is ordinal and case-sensitive, so "abcd" does not
            // match "ABCD". The loop stops at the first match.
            foreach (string known in KnownCodes)
            {
                if (code == known)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                return false;
            }

            return true;
        }
    }
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Plain holder for two references and four flags, each with a getter and setter. Nothing is
/// validated, and a setter overwrites the previous value.
/// </summary>
internal sealed class SceneContext
    {
        private WeightBlock primary;

        public WeightBlock GetPrimary()
        {
            return primary;
        }

        public void SetPrimary(WeightBlock value)
        {
            primary = value;
        }

        private SessionCache secondary;

        public SessionCache GetSecondary()
        {
            return secondary;
        }

        public void SetSecondary(SessionCache value)
        {
            secondary = value;
        }

        private bool isEnabled;

        public bool GetIsEnabled()
        {
            return isEnabled;
        }

        public void SetIsEnabled(bool value)
        {
            isEnabled = value;
        }

        private bool isHidden;

        public bool GetIsHidden()
        {
            return isHidden;
        }

        public void SetIsHidden(bool value)
        {
            isHidden = value;
        }

        private bool isReadOnly;

        public bool GetIsReadOnly()
        {
            return isReadOnly;
        }

        public void SetIsReadOnly(bool value)
        {
            isReadOnly = value;
        }

        private bool isExpanded;

        public bool GetIsExpanded()
        {
            return isExpanded;
        }

        public void SetIsExpanded(bool value)
        {
            isExpanded = value;
        }


    }
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Reads one section in three consecutive parts: a header through DwfBitmapReader, then 18 raw
/// bytes, then a mask whose size comes from three header values. It replaces the caller's record
/// with the result.
/// </summary>
internal sealed class TextureBlockReader : RecordReaderBase
    {
        internal override bool ReadFrom(ref ShapeRecord5 record, System.IO.Stream stream)
        {
            // The new SectionData is built from the incoming record, and it replaces that record
            // through the ref parameter at the end.
            var str = new SectionData(record);
            
            // Read the header
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            // The reader is not disposed, so the caller's stream stays open and positioned just
            // after the mask.
            str.SetPalette(new DwfBitmapReader().ReadHeader(reader));
            str.SetData(reader.ReadBytes(0x012));

            // The product of the first two header values is rounded up to whole 16-unit words,
            // counted as two bytes per word, then multiplied by the third value. Example: fbts 1,
            // fbua 20, fbtu 10 gives (20+15)>>4 = 2 words, <<1 = 4 bytes per row, times 10 = 40
            // bytes.
            int maskLength = (((int)str.GetPalette().fbts() * (int)str.GetPalette().fbua() + 0xf) >> 4 << 1) * (int)str.GetPalette().fbtu();
            // ReadBytes returns a shorter array instead of throwing if the stream ends first.
            str.SetMask(reader.ReadBytes(maskLength));
            record = str;
            return true;
        }
    }
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Reads two little-endian Int16 values, start then end, and replaces the record with a GlyphRange
/// built from it.
/// </summary>
internal sealed class Int16PairReader4 : RecordReaderBase
    {
        internal override bool ReadFrom(ref ShapeRecord5 record, System.IO.Stream stream)
        {
            var str = new GlyphRange(record);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            str.SetStartGlyph(reader.ReadInt16());
            str.SetEndGlyph(reader.ReadInt16());
            record = str;
            return true;
        }
    }
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Base for commands that turn a record's items into integer points. If the device context has a
/// clip region, the points go to that region and nothing is drawn. Otherwise subclasses draw them
/// through ExecuteElements, but only when a pen is set.
/// </summary>
internal abstract class ElementArrayCommand : ForwardingVisitorBase
{
    protected abstract void ExecuteElements(IntPoint[] points, DeviceContext context);

    public override void ProcessNode(FileCacheKey a, DeviceContext b)
    {
        // The cast goes through object and throws InvalidCastException when the node is not a
        // ComponentRecord.
        var tag = (ComponentRecord)(object)a;
        // The point count comes from GetVersion(), so GetItems() must hold at least that many
        // entries or the loop throws IndexOutOfRangeException.
        var points = new IntPoint[(int)tag.GetVersion()];
        for (var i = 0; i < points.Length; i++)
        {
            points[i] = tag.GetItems()[i].ToKnzPoint();
        }

        // A clip region takes precedence: the points are passed to it and the method returns
        // before any drawing.
        if (b.HasClipRegion())
        {
            b.GetClipRegion().ehqg(points);
            return;
        }

        if (b.GetPen() != null)
        {
            ExecuteElements(points, b);
        }
    }

    /// <summary>
    /// Reports true only when no clip region is set, matching the drawing branch of ProcessNode.
    /// </summary>
    internal override bool TryProcess(FileCacheKey a, DeviceContext b)
    {
        return !b.HasClipRegion();
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Writes no bytes. It moves the output stream forward by GetFlags5() bytes from the current
/// position and always reports success.
/// </summary>
internal sealed class SkipBlockWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 a, System.IO.BinaryWriter b)
    {
        if (a.GetFlags5() != 0)
        {
            // Seek needs a seekable stream. For a file stream, seeking past the end leaves a gap
            // that the next write fills.
            b.BaseStream.Seek(a.GetFlags5(), System.IO.SeekOrigin.Current);
        }

        return true;
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Reads the start and sweep angles as two little-endian floats, then reads a brush whose layout
/// depends on the fill flag.
/// </summary>
internal sealed class ConditionalPayloadReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 a, System.IO.Stream b)
    {
        var str = new PieRecord(a);
        var tag = new System.IO.BinaryReader(b);
        str.SetStartAngle(tag.ReadSingle());
        str.SetSweepAngle(tag.ReadSingle());
        // The flag is read from the PieRecord built from the incoming header, so it must already
        // be set before these bytes are read. True reads a ShortVector4 through
        // ShortRectangleReader, and false reads a FloatRect3 through Vector3Reader.
        if (str.GetFillFlag())
        {
            str.SetBrush((ShortVector4)new ShortRectangleReader().ReadPayload(tag));
        }
        else
        {
            str.SetBrush((FloatRect3)new Vector3Reader().ReadPayload(tag));
        }

        a = str;
        return true;
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

internal sealed class ImageSizeBuilder : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        var str = (ShortPair3)(object)a;
        // The pair is applied crosswise: GetSecond() becomes x and GetFirst() becomes y.
        c.SetCurrentPosition(new IntPoint((int)str.GetSecond(), (int)str.GetFirst()));

        return RenderResult2.cdwc();
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

internal sealed class RectangleBuilder : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        var img = (PacketHeader)(object)a;
        // The four words go to the constructor in descending order, Word8 first and Word5 last.
        return new RenderResult2((int)img.GetWord8(), (int)img.GetWord7(), (int)img.GetWord6(), (int)img.GetWord5());
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Consumes 8 bytes: X then Y as little-endian Int32.
/// </summary>
internal sealed class IntPairReader3 : EntityReader
{
    internal override ShallowCloneable ReadEntity(System.IO.BinaryReader a)
    {
        var point = new IntegerPoint();
        point.SetX(a.ReadInt32());
        point.SetY(a.ReadInt32());

        return point;
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Consumes 16 bytes in the order x, y, width, height, each a little-endian Int32.
/// </summary>
internal sealed class QuadIntReader : EntityReader
{
    internal override ShallowCloneable ReadEntity(System.IO.BinaryReader a)
    {
        var box = new GridBox();
        box.SetX(a.ReadInt32());
        box.SetY(a.ReadInt32());
        box.SetWidth(a.ReadInt32());
        box.SetHeight(a.ReadInt32());

        return box;
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

internal sealed class QuaternionTangentSampler : KeyframeCurveBase<Quaternion>
{
    protected override Quaternion Interpolate(Quaternion a, Quaternion b)
    {
        // Delegates to CurveSampler.CreateTangent with a fixed third argument of 1.
        return ZenviNor.FileFormats.GLB.Animations.CurveSampler.CreateTangent(a, b, 1);
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

internal sealed class Vector3TangentSampler : KeyframeCurveBase<Vector3>
{
    protected override Vector3 Interpolate(Vector3 a, Vector3 b)
    {
        // The tangent is the plain difference: a = (1,2,3) and b = (4,6,8) give (3,4,5).
        return b - a;
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Extra property holding one number and one text value. It serializes both after the base class's
/// properties and records its position in an ExtraPropertyCollection.
/// </summary>
internal sealed class CustomNodeProperty : ZenviNor.FileFormats.GLB.ExtraProperties, ZenviNor.FileFormats.GLB.Collections.IChildOf<ExtraPropertyCollection>
{
    private double numericValue;
    private string textValue;

    public CustomNodeProperty(ZenviNor.FileFormats.GLB.Node a)
        : base(null)
    {
    }

    internal override void __ndf42e91f9b3f04ced4af971c(ValueWriter5 a)
    {
        base.__ndf42e91f9b3f04ced4af971c(a);

        // The numeric value goes to fvoo together with a null default, and the text is passed as
        // an object.
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvoo(a, ResourceStrings2.GetString(-923354582), (double?)numericValue, default(double?));
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvoo(a, ResourceStrings2.GetString(-923301175), (object)textValue);
    }

    /// <summary>
    /// Stays -1 until _SetLogicalParent is called, so -1 means the property is not attached to a
    /// collection.
    /// </summary>
    private int logicalIndex = -1;

    public int LogicalIndex => logicalIndex;

    private void SetLogicalIndex(int a)
    {
        logicalIndex = a;
    }

    private ExtraPropertyCollection logicalParent;

    public ExtraPropertyCollection LogicalParent => logicalParent;

    private void SetParent(ExtraPropertyCollection a)
    {
        logicalParent = a;
    }

    /// <summary>
    /// Sets the parent and the index in one call, so the two are always set together.
    /// </summary>
    public void _SetLogicalParent(ExtraPropertyCollection a, int b)
    {
        SetParent(a);
        SetLogicalIndex(b);
    }

    public string GetTextValue()
    {
        return textValue;
    }

    public void SetTextValue(string a)
    {
        textValue = a;
    }

    public double GetNumericValue()
    {
        return numericValue;
    }

    public void SetNumericValue(double a)
    {
        numericValue = a;
    }

}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Wraps a mesh builder that serves as a material source. As a node visitor, it assigns the
/// converter's mesh for that builder to a node. Equality and hashing both depend only on the
/// wrapped builder reference.
/// </summary>
internal sealed class MeshMaterialKey : SceneConverter
    .INodeVisitor<ZenviNor.FileFormats.GLB.Node>
    , IMaterialSource
    , ICloneable
    , System.IEquatable<IMaterialSource>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]private IMeshBuilder<MaterialBuilder> materials;

    public MeshMaterialKey(IMeshBuilder<MaterialBuilder> materials)
    {
        this.materials = materials;
    }

    /// <summary>
    /// Used by Clone. The copy shares the same builder reference instead of copying the builder.
    /// </summary>
    private MeshMaterialKey(MeshMaterialKey primitive)
    {
        this.materials = primitive.materials;
    }

    void SceneConverter
        .INodeVisitor<ZenviNor.FileFormats.GLB.Node>
        .Visit(ZenviNor.FileFormats.GLB.Node node, SceneConverter converter)
    {
        // A node that already carries a mesh is replaced by a new node from CreateNode, so its
        // existing mesh is not overwritten.
        if (node.Mesh != null)
        {
            node = node.CreateNode(null);
        }

        node.Mesh = converter.GetMesh(materials);
    }

    public object Clone()
    {
        return new MeshMaterialKey(this);
    }

    public override int GetHashCode()
    {
        // Matches Equals because both use only the builder. A null builder makes this throw.
        return materials.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (!(obj is IMaterialSource)) return false;
        return Equals((IMaterialSource)obj);
    }

    public bool Equals(IMaterialSource other)
    {
        // Another IMaterialSource that is not a MeshMaterialKey raises ArgumentException instead
        // of returning false. Equals(object) returns false only for objects that are not
        // IMaterialSource at all.
        if (!(other is MeshMaterialKey typedOther)) throw new ArgumentException(ResourceStrings2.GetString(-923343197), ResourceStrings2.GetString(-923343169));

        // == on an interface type compares references, so two keys are equal only when they wrap
        // the same builder instance.
        return materials == typedOther.materials;
    }

    public IMeshBuilder<MaterialBuilder> GetMaterial()
    {
        return materials;
    }

    /// <summary>
    /// Changing the builder changes the hash code, so a key must not be changed while it sits in a
    /// hashed collection.
    /// </summary>
    public void SetMaterial(IMeshBuilder<MaterialBuilder> a)
    {
        materials = a;
    }

    public IMeshBuilder<MaterialBuilder> GetMaterials()
    {
        return materials;
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

/// <summary>
/// Chooses the hash provider for a zep value and returns a new instance on every call. ekso and
/// ekta both give NumericConverter, and eksp gives Crc32Calculator4.
/// </summary>
internal static class PayloadFactory2
{
    public static IHashProvider CreatePayload(zep a)
    {
        switch (a)
        {
            case zep.ekso:
                return new NumericConverter();
            case zep.eksp:
                return new Crc32Calculator4();
            case zep.ekta:
                return new NumericConverter();
            default:
                // Any other zep value is rejected with a plain System.Exception.
                throw new System.Exception(ResourceStrings2.GetString(-923425423));
        }
    }
}
#pragma warning restore
#nullable restore

#nullable disable
#pragma warning disable

internal static class ModuleInitializer
{
    /// <summary>
    /// Only resets the FontCache3 instance.
    /// </summary>
    public static void Initialize()
    {
        FontCache3.ResetInstance();
    }
}
#pragma warning restore
#nullable restore
