/*
 * Gathers small, mostly independent helpers that each keep their own state. There is a region
 * action value with equality by region, and readers and containers for CAD group codes. Also here
 * are dash pattern lookup, array and byte-buffer utilities, a multi-pass dither that requantizes
 * pixels in place, and a six-coefficient affine matrix. ResourceBundle needs a fixed order: it
 * parses or defaults its sub-resources before it searches them for a metadata block, and it keeps
 * the original bytes until a change makes them stale. AffineMatrix2 recomputes all of its derived
 * values each time it receives new coefficients.
 */
using SelneNo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
/// <summary>
/// Region action whose payload is the wrapped region; only the region field is serialized, because
/// opt-in mode skips members without JsonProperty.
/// </summary>
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RegionActionData : PdfAction {
    [JsonProperty]
    private SelneNo.Region region;
    public RegionActionData(SelneNo.Region region) {
        this.region = region;
    }
    public override object ActionData {
        get {
            return region;
        }
    }
    /// <summary>
    /// The same for every instance, so two instances differ only by their region.
    /// </summary>
    public override RegionOperation ActionType {
        get {
            return RegionOperation.UnionVsOtherRegion;
        }
    }
    /// <summary>
    /// Equal when obj is this same instance or another RegionActionData with a matching region; any
    /// other type, including null, gives false.
    /// </summary>
    public override bool Equals(object obj) {
        RegionActionData other;
        if (object.ReferenceEquals(this, obj)) {
            return true;
        }
        other = obj as RegionActionData;
        if (other != null) {
            return IsEqualTo(other);
        }
        return false;
    }
    /// <summary>
    /// Returns 0 for a null region, which agrees with Equals, where two null regions compare equal
    /// through Object.Equals.
    /// </summary>
    public override int GetHashCode() {
        if (this.region == null) {
            return 0;
        }
        return this.region.GetHashCode();
    }
    private bool IsEqualTo(RegionActionData other) {
        return Object.Equals(this.region, other.region);
    }
}
[TagAttribute]
internal sealed class CodeListBuilder {
    private System.Collections.Generic.List<ValueDescriptorBase> items;
    public CodeListBuilder() {
        items = new System.Collections.Generic.List<ValueDescriptorBase>();
    }
    public System.Collections.Generic.List<ValueDescriptorBase> GetItems() {
        return items;
    }
    /// <summary>
    /// Replaces the list by reference, so later ReadCodes calls add into the caller's list.
    /// </summary>
    public void SetItems(System.Collections.Generic.List<ValueDescriptorBase> value) {
        items = value;
    }
    /// <summary>
    /// Adds the given attribute as a column whatever its group code, then keeps taking attributes
    /// from source while they carry Cad074, Cad094 or Cad075, adding each one. The first attribute
    /// with another code has already been taken from source, so it is returned for the caller to
    /// handle next instead of being lost.
    /// </summary>
    internal CadAttribute ReadCodes(CadAttribute attribute, IPaintSource source) {
        ValueDescriptorBase column = ColumnFactory.CreateColumn(attribute.Attribute);
        column.SetValue(attribute);
        items.Add(column);
        attribute = source.GetFirstColor();
        while (attribute.Attribute == CadGroupCode.Cad074 || attribute.Attribute == CadGroupCode.Cad094 || attribute.Attribute == CadGroupCode.Cad075) {
            column = ColumnFactory.CreateColumn(attribute.Attribute);
            column.SetValue(attribute);
            items.Add(column);
            attribute = source.GetFirstColor();
        }
        return attribute;
    }
}
[TagAttribute]
internal sealed class DxfCodeList : SelneNo.NonGenericList, ICloneable {
    private readonly System.Collections.Generic.List<DxfCode> codes;
    private CodeRegistry applicationCodes;
    private TableState tableState;
    /// <summary>
    /// The base receives a List&lt;DxfCode&gt; typed as IList, and codes casts the base's list
    /// field back; the cast only succeeds while that field holds a List&lt;DxfCode&gt;, and both
    /// views then share one list.
    /// </summary>
    public DxfCodeList() : base((System.Collections.IList)new System.Collections.Generic.List<DxfCode>()) {
        codes = (System.Collections.Generic.List<DxfCode>)(object)list;
        applicationCodes = new CodeRegistry();
        tableState = new TableState();
    }
    public TableState CadSymbolTableGroupCodes {
        get {
            return tableState;
        }
        set {
            tableState = value;
        }
    }
    public CodeRegistry ApplicationCodesContainer {
        get {
            return applicationCodes;
        }
        set {
            applicationCodes = value;
        }
    }
    public void AddCodes(DxfCode[] newCodes) {
        codes.AddRange(newCodes);
    }
    /// <summary>
    /// Builds a new list with the same codes and a cloned table state, then rebuilds the
    /// application codes key by key with fresh NamedCodeList objects carrying each original's name
    /// and attributes, so adding to or removing from the clone's named lists leaves the original's
    /// lists untouched.
    /// </summary>
    public object Clone() {
        DxfCodeList copy = new DxfCodeList();
        copy.AddCodes(codes.ToArray());
        copy.tableState = (TableState)tableState.Clone();
        foreach (string key in applicationCodes.Codes.Keys) {
            // The copy starts with its own registry; checking first keeps a key from being added
            // twice.
            if (!copy.applicationCodes.Codes.ContainsKey(key)) {
                copy.applicationCodes.Codes.Add(key, new System.Collections.Generic.List<NamedCodeList>());
            }
            foreach (NamedCodeList original in applicationCodes.Codes[key]) {
                NamedCodeList namedCopy = new NamedCodeList(original.Name);
                foreach (CadAttribute attribute in original.CodesList) {
                    namedCopy.CodesList.Add(attribute);
                }
                copy.ApplicationCodesContainer.Codes[key].Add(namedCopy);
            }
        }
        return copy;
    }
}
[TagAttribute]
internal partial class SubentityManagerData : EntityWithChildren {
    /// <summary>
    /// Sets the style reference to the ACDBPERSSUBENTMANAGER object type and starts with an empty
    /// entry list.
    /// </summary>
    public SubentityManagerData() {
        SetStyleRef(ObjectType.ACDBPERSSUBENTMANAGER);
        entries = new System.Collections.Generic.List<IntProperty>();
    }
    public System.Collections.Generic.List<IntProperty> GetEntries() {
        return entries;
    }
    public void SetEntries(System.Collections.Generic.List<IntProperty> value) {
        entries = value;
    }
    /// <summary>
    /// Double dispatch: the record hands itself to the visitor's VisitRecord04.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor) {
        visitor.VisitRecord04(this);
    }
}
internal static class DashPatternProvider {
    private static readonly float[] dashPattern;
    private static readonly float[] dotPattern;
    private static readonly float[] dashDotPattern;
    private static readonly float[] dashDotDotPattern;
    /// <summary>
    /// Throws ArgumentNullException on a null style. Dash, Dot, DashDot and DashDotDot map to
    /// shared static arrays, so a caller that writes into a returned array changes it for every
    /// later call; any other dash style, such as Solid or Custom, falls back to the style's own
    /// GetDashPattern.
    /// </summary>
    public static float[] GetDashPattern(StrokeStyle style) {
        if (style == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312989605));
        }
        switch (style.GetDashStyle()) {
            case System.Drawing.Drawing2D.DashStyle.Dash:
                return dashPattern;
            case System.Drawing.Drawing2D.DashStyle.Dot:
                return dotPattern;
            case System.Drawing.Drawing2D.DashStyle.DashDot:
                return dashDotPattern;
            case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                return dashDotDotPattern;
            default:
                return style.GetDashPattern();
        }
    }
}
[TagAttribute]
internal sealed class RotationTransformFactory : FactoryBase {
    /// <summary>
    /// Swaps the arguments: y is passed first and x second.
    /// </summary>
    public PaperSettings CreatePoint(float x, float y) {
        return new PaperSettings(y, x);
    }
    public TransformMatrix CreateRotationMatrix() {
        // Starts from the identity (1, 0, 0, 1, 0, 0) before bons is applied with 270.
        TransformMatrix matrix = new TransformMatrix(1f, 0f, 0f, 1f, 0f, 0f);
        matrix.bons(270f);
        return matrix;
    }
}
/// <summary>
/// Holds sub-resources read from a big-endian blob, plus the original bytes while they stay valid;
/// the first MetadataBlock2 among them is the timestamp source.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ResourceBundle : ResourceBase {
    [JsonProperty]
    private ResourceBase[] subResources;
    [JsonProperty]
    private MetadataBlock2 custResource;
    [JsonProperty]
    private byte[] data;
    /// <summary>
    /// Starts with a single default MetadataBlock2, which Json.NET may then replace with serialized
    /// fields after construction.
    /// </summary>
    [JsonConstructor]
    public ResourceBundle() {
        InitDefaultResources();
        FindCustomResource();
    }
    /// <summary>
    /// Keeps the input bytes even when parsing fails: any exception resets the sub-resources to one
    /// default MetadataBlock2, while data still holds the input, so GetThirdCode and WriteBody keep
    /// reproducing the original bytes.
    /// </summary>
    public ResourceBundle(byte[] bundleData) {
        this.data = bundleData;
        try {
            this.subResources = ParseSubResources(bundleData);
        } catch {
            InitDefaultResources();
        }
        FindCustomResource();
    }
    /// <summary>
    /// Returns a DateTime of zero ticks when no MetadataBlock2 was found.
    /// </summary>
    public System.DateTime GetTimestamp() {
        if (this.custResource != null) {
            return this.custResource.GetTimestamp();
        }
        return new System.DateTime(0);
    }
    /// <summary>
    /// Clearing data makes the size and body be rebuilt from the sub-resources, so the new
    /// timestamp is written instead of the stale raw bytes; without a metadata block nothing
    /// changes.
    /// </summary>
    public void SetTimestamp(System.DateTime timestamp) {
        if (this.custResource != null) {
            this.custResource.SetTimestamp(timestamp);
            this.data = null;
        }
    }
    /// <summary>
    /// GetFirstCode and GetSecondCode return fixed values that do not depend on the bundle's
    /// contents.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFirstCode() {
        return 943868237;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSecondCode() {
        return 1936223588;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetThirdCode() {
        // Cached bytes, when present, give the size directly.
        if (data != null) {
            return data.Length;
        }
        // Otherwise the size is 4 bytes for the count, plus each sub-resource's own size and 16
        // more per entry, passed through AlignTo4; two entries of sizes 10 and 5 give 4 + 26 + 21
        // = 51 before alignment.
        int size = 4;
        foreach (ResourceBase resource in this.subResources) {
            size += resource.GetThirdCode() + 16;
        }
        size = PaddingHelper.AlignTo4(size);
        return size;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFourthCode() {
        return 6;
    }
    internal ResourceBase[] GetSubResources() {
        return this.subResources;
    }
    /// <summary>
    /// After the default header, writes either the cached bytes verbatim or a big-endian count
    /// followed by each sub-resource's body, matching the two cases in GetThirdCode.
    /// </summary>
    public override void WriteBody(SelneNo.StreamContainer stream, int options) {
        WriteDefaultHeader(stream);
        if (data != null) {
            stream.Write(data);
            return;
        }
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.subResources.Length));
        foreach (ResourceBase resource in subResources) {
            resource.WriteBody(stream, options);
        }
    }
    private void InitDefaultResources() {
        MetadataBlock2 metadata = new MetadataBlock2();
        this.subResources = new ResourceBase[]{metadata};
    }
    private ResourceBase[] ParseSubResources(byte[] bundleData) {
        // Copies the bytes into a fresh MemoryStream rewound to 0 so parsing starts at the
        // beginning; the container is disposed in finally whether parsing succeeds or throws.
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        memoryStream.Write(bundleData, 0, bundleData.Length);
        memoryStream.Position = 0;
        SelneNo.StreamContainer container = new SelneNo.StreamContainer(memoryStream, true);
        try {
            container.Seek(0, SelneNo.SeekOrigin.Begin);
            System.Collections.Generic.List<ResourceBase> resources = new System.Collections.Generic.List<ResourceBase>();
            // A count of zero or less skips the loop and yields an empty array, and then no
            // metadata block is found.
            int count = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(container, 4), 0);
            for (int i = 0; i < count; i++) {
                // The registry reader gets the first try. When it returns null, the entry is read
                // as a keyed block with a 16-byte header: the ints at offsets 0 and 4 go to
                // KeyedBlock, the int at offset 12 is the payload size, and bytes 8 to 11 are not
                // used.
                ResourceBase resource = ImageFormatRegistry.ReadImageInfo(container.Stream, 1);
                if (resource == null) {
                    byte[] header = PsdIoHelpers.ReadBytes(container, 16);
                    resource = new KeyedBlock(ByteOrderConverter.ReadInt32BigEndian(header, 0), ByteOrderConverter.ReadInt32BigEndian(header, 4));
                    int size = ByteOrderConverter.ReadInt32BigEndian(header, 12);
                    // A negative size, or one larger than the bytes left, throws
                    // InvalidDataException, which the byte-array constructor catches.
                    if (size < 0 || size > container.Stream.Length - container.Stream.Position) {
                        throw new System.IO.InvalidDataException();
                    }
                    ((KeyedBlock)resource).SetData(PsdIoHelpers.ReadBytes(container, size));
                }
                resources.Add(resource);
            }
            return resources.ToArray();
        } finally {
            container.Dispose();
        }
    }
    /// <summary>
    /// Takes only the first MetadataBlock2; if there is none, custResource keeps its earlier value,
    /// which is null on a new object.
    /// </summary>
    private void FindCustomResource() {
        foreach (ResourceBase resource in subResources) {
            if (resource is MetadataBlock2) {
                this.custResource = (MetadataBlock2)resource;
                return;
            }
        }
    }
}
internal static class ArrayExtensions {
    /// <summary>
    /// Throws ArgumentNullException when either array is null; otherwise returns a new array with
    /// first's elements followed by second's, so two empty inputs give an empty array.
    /// </summary>
    public static T[] Concat<T>(T[] first, T[] second) {
        if (first == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312943201));
        }
        if (second == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312943220));
        }
        T[] result = new T[first.Length + second.Length];
        Array.Copy(first, 0, result, 0, first.Length);
        Array.Copy(second, 0, result, first.Length, second.Length);
        return result;
    }
}
/// <summary>
/// Reads and writes share one position that starts at 0 and only moves forward; values use
/// BitConverter's machine byte order.
/// </summary>
internal sealed class ByteCursor {
    private readonly byte[] buffer;
    private int position;
    public ByteCursor(byte[] buffer) {
        if (buffer == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312541072));
        }
        this.buffer = buffer;
    }
    /// <summary>
    /// Reading past the end makes BitConverter throw before position moves.
    /// </summary>
    public ushort ReadUInt16() {
        ushort value = BitConverter.ToUInt16(this.buffer, position);
        position += 2;
        return value;
    }
    public int ReadInt32() {
        int value = BitConverter.ToInt32(this.buffer, position);
        position += 4;
        return value;
    }
    public void WriteUInt16(ushort value) {
        WriteBytes(BitConverter.GetBytes(value));
    }
    public void WriteInt32(int value) {
        WriteBytes(BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Overwrites bytes in place in the fixed buffer, which never grows; writing past its end makes
    /// Array.Copy throw and leaves position unchanged.
    /// </summary>
    private void WriteBytes(byte[] bytes) {
        Array.Copy(bytes, 0, this.buffer, position, bytes.Length);
        position += bytes.Length;
    }
}
internal static class ErrorDiffusionDither {
    /// <summary>
    /// Images under 64 pixels in both dimensions are left unchanged. Larger ones get passes with
    /// bits running from GetPassCount down to 1, and the result is always true.
    /// </summary>
    public static bool Dither(int width, int height, int quality, System.Collections.Generic.IList<int> pixels) {
        int[] rows = new int[3 * width];
        int passCount = GetPassCount(quality);
        if (width < 64 && height < 64) {
            return true;
        }
        for (int bits = passCount; bits != 0; bits--) {
            DitherPass(bits, rows, width, height, pixels);
        }
        return true;
    }
    /// <summary>
    /// Keeps three rows of this pass's input in rows, at offsets previous, current and next (0,
    /// width and 2*width at first). Row y+1 is copied in before row y is changed, and row y was
    /// copied while still unchanged, so neighbor tests see the values from before this pass. Border
    /// rows and columns are never written, and images under 3 rows are skipped.
    /// </summary>
    private static void DitherPass(int bits, int[] rows, int width, int height, System.Collections.Generic.IList<int> pixels) {
        int x, current, next, y, previous, rowStart;
        int threshold = 1 << bits;
        previous = 0;
        current = width;
        next = current + width;
        if (height < 3) {
            return;
        }
        // Seeds the buffer with rows 0 and 1 as previous and current.
        ArrayUtils.CopyElements<int>(pixels, (System.Collections.Generic.IList<int>)rows, (long)(width * 2));
        for (y = 1; y < height - 1; y++) {
            rowStart = y * width;
            int nextRowStart = rowStart + width;
            ArrayUtils.CopyElements<int>(pixels, (long)nextRowStart, (System.Collections.Generic.IList<int>)rows, (long)next, (long)width);
            for (x = 1; x < width - 1; x++) {
                // Only a pixel with some neighbor differing by at least threshold (1 << bits) in a
                // channel is quantized; flat areas keep their values.
                if (!IsFlatNeighborhood(rows, previous, current, next, x, threshold)) {
                    pixels[rowStart + x] = QuantizePixel(rows[current + x], bits);
                }
            }
            // Rotates the three offsets so the old previous slot takes the next row, which avoids
            // moving two rows on every step.
            int oldPrevious = previous;
            previous = current;
            current = next;
            next = oldPrevious;
        }
    }
    /// <summary>
    /// Quantizes each 8-bit channel on its own and repacks them in the same positions.
    /// </summary>
    private static int QuantizePixel(int color, int bits) {
        return QuantizeChannel(color >> 24 & 255, bits) << 24 | QuantizeChannel(color >> 16 & 255, bits) << 16 | QuantizeChannel(color >> 8 & 255, bits) << 8 | QuantizeChannel(color & 255, bits);
    }
    /// <summary>
    /// Tries the value itself and the value moved one step of 1 &lt;&lt; bits down and up, clamped
    /// to a byte, and keeps the lowest error. Shifted candidates pay one extra point, so ties go to
    /// the unshifted one. With value 100 and bits 2, candidates 96, 100 and 104 give 97, 101 and
    /// 105 with errors 7, 2 and 11, so 101 wins.
    /// </summary>
    private static int QuantizeChannel(int value, int bits) {
        int offset, error;
        int best = value;
        int bestError = 256;
        for (offset = -1; offset <= 1; offset++) {
            int quantized = 0;
            error = 0;
            int candidate = MathUtil.ClampToByte((double)(value + offset * (1 << bits)));
            ComputeQuantization(value, candidate, bits, ref quantized, ref error);
            if (offset != 0) {
                error++;
            }
            if (error < bestError) {
                bestError = error;
                best = quantized;
            }
        }
        return best;
    }
    /// <summary>
    /// Clears the low bits and refills them with the candidate's top bits, so the results reach
    /// both ends of 0 to 255; with bits 2, 255 stays 255 and 0 stays 0. The error is twice the
    /// absolute difference from the original value.
    /// </summary>
    private static void ComputeQuantization(int value, int candidate, int bits, ref int quantized, ref int error) {
        int mask = ~((1 << bits) - 1);
        quantized = (candidate & mask) | (candidate >> (8 - bits));
        error = 2 * Math.Abs(value - quantized);
    }
    /// <summary>
    /// A difference of threshold or more in either direction in any of the four channels makes the
    /// colors dissimilar.
    /// </summary>
    private static bool IsSimilarColor(int first, int second, int threshold) {
        for (int channel = 0; channel < 4; channel++) {
            int difference = (first >> channel * 8 & 255) - (second >> channel * 8 & 255);
            if (difference >= threshold || difference <= -threshold) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Compares the pixel with its left, right, upper and lower neighbors only; diagonals are not
    /// checked.
    /// </summary>
    private static bool IsFlatNeighborhood(int[] rows, int previous, int current, int next, int x, int threshold) {
        return IsSimilarColor(rows[current + x], rows[current + x - 1], threshold) && IsSimilarColor(rows[current + x], rows[current + x + 1], threshold) && IsSimilarColor(rows[current + x], rows[previous + x], threshold) && IsSimilarColor(rows[current + x], rows[next + x], threshold);
    }
    /// <summary>
    /// Quality 0 gives 5 passes, 50 gives 3 and 100 gives none; with integer division, 0 to 19 all
    /// give 5.
    /// </summary>
    private static int GetPassCount(int quality) {
        return 5 - quality / 20;
    }
}
/// <summary>
/// Stores a 2x3 affine matrix as m11, m12, m21, m22, dx, dy, with derived values that Decompose
/// recomputes whenever the coefficients are set.
/// </summary>
[TagAttribute]
internal sealed class AffineMatrix2 {
    private double[] coefficients;
    private bool hasTransform;
    private double rotation;
    private PointF scale;
    private PointF shear;
    private PointF translation;
    private double[] normalizedMatrix;
    private double uniformScale;
    /// <summary>
    /// Starts as the identity and decomposes at once, so the derived fields are set from the start.
    /// </summary>
    public AffineMatrix2() {
        coefficients = new double[6];
        coefficients[0] = 1;
        coefficients[3] = 1;
        Decompose();
    }
    /// <summary>
    /// Returns the internal array; changing its elements leaves the derived values stale until
    /// SetCoefficients runs again.
    /// </summary>
    public double[] GetCoefficients() {
        return coefficients;
    }
    /// <summary>
    /// Rejects any length other than 6 with ResourceException2, then stores the array itself, not a
    /// copy, and decomposes again.
    /// </summary>
    public void SetCoefficients(double[] values) {
        if (values.Length != 6) {
            throw new ResourceException2(StringDecoder.DecodeString(312869366));
        }
        coefficients = values;
        Decompose();
    }
    public bool HasTransform() {
        return hasTransform;
    }
    private void SetHasTransform(bool value) {
        hasTransform = value;
    }
    public double GetRotation() {
        return rotation;
    }
    private void SetRotation(double value) {
        rotation = value;
    }
    public PointF GetScale() {
        return scale;
    }
    private void SetScale(PointF value) {
        scale = value;
    }
    public PointF GetShear() {
        return shear;
    }
    private void SetShear(PointF value) {
        shear = value;
    }
    public PointF GetTranslation() {
        return translation;
    }
    private void SetTranslation(PointF value) {
        translation = value;
    }
    public double[] GetNormalizedMatrix() {
        return normalizedMatrix;
    }
    private void SetNormalizedMatrix(double[] value) {
        normalizedMatrix = value;
    }
    public double GetUniformScale() {
        return uniformScale;
    }
    private void SetUniformScale(double value) {
        uniformScale = value;
    }
    /// <summary>
    /// Splits the linear part using the first row when it is nonzero, otherwise the second row.
    /// With the first row, x scale is its length, y scale is the determinant over that length, and
    /// x shear is the arctangent of the rows' dot product over the squared length. A 90-degree
    /// rotation (0, 1, -1, 0) gives angle pi/2, scale (1, 1) and shear 0. An all-zero linear part
    /// leaves angle, scale and shear at zero.
    /// </summary>
    private void Decompose() {
        double m11 = coefficients[0];
        double m12 = coefficients[1];
        double m21 = coefficients[2];
        double m22 = coefficients[3];
        double dx = coefficients[4];
        double dy = coefficients[5];
        double determinant = (m11 * m22) - (m12 * m21);
        PointF offset = new PointF((float)dx, (float)dy);
        double angle = 0;
        PointF scaleFactors;
        scaleFactors = default(SelneNo.PointF);
        PointF shearFactors;
        shearFactors = default(SelneNo.PointF);
        if (m11 != 0 || m12 != 0) {
            double rowLength = Math.Sqrt(m11 * m11 + m12 * m12);
            // Acos alone covers only 0 to pi, so the sign of m12 picks the half-turn; an m12 of 0
            // or less gives the negative angle.
            angle = m12 > 0 ? Math.Acos(m11 / rowLength) : -Math.Acos(m11 / rowLength);
            scaleFactors.X = (float)rowLength;
            scaleFactors.Y = (float)(determinant / rowLength);
            shearFactors.X = (float)(Math.Atan((m11 * m21 + m12 * m22) / (rowLength * rowLength)));
            shearFactors.Y = 0;
        } else if (m21 != 0 || m22 != 0) {
            double columnLength = Math.Sqrt(m21 * m21 + m22 * m22);
            angle = (Math.PI / 2) - (m22 > 0 ? Math.Acos(-m21 / columnLength) : -Math.Acos(m21 / columnLength));
            scaleFactors.X = (float)(determinant / columnLength);
            scaleFactors.Y = (float)columnLength;
            shearFactors.X = 0;
            shearFactors.Y = (float)(Math.Atan((m11 * m21 + m12 * m22) / (columnLength * columnLength)));
        }
        SetRotation(angle);
        SetScale(scaleFactors);
        SetShear(shearFactors);
        SetTranslation(offset);
        // UpdateHasTransform reads the normalized matrix, so UpdateNormalizedMatrix must run
        // before it.
        UpdateNormalizedMatrix();
        UpdateHasTransform();
        UpdateUniformScale();
    }
    private void UpdateUniformScale() {
        SetUniformScale(TextLayoutHelper2.GetScaleFromMatrix(coefficients));
    }
    /// <summary>
    /// Reports a transform unless the normalized linear part is the identity within 1e-4;
    /// translation is ignored.
    /// </summary>
    private void UpdateHasTransform() {
        double[] matrix = GetNormalizedMatrix();
        SetHasTransform(!((Math.Abs(matrix[0] - 1) < 1e-4) && (Math.Abs(matrix[1]) < 1e-4) && (Math.Abs(matrix[2]) < 1e-4) && (Math.Abs(matrix[3] - 1) < 1e-4)));
    }
    /// <summary>
    /// Divides the four linear coefficients by the scale from GetScaleFromMatrix and snaps results
    /// within 1e-4 of 1 to exactly 1; translation is copied unscaled.
    /// </summary>
    private void UpdateNormalizedMatrix() {
        double[] matrix = new double[6];
        float scaleValue = TextLayoutHelper2.GetScaleFromMatrix(coefficients);
        for (int i = 0; i < 4; i++) {
            matrix[i] = coefficients[i] / scaleValue;
            if (Math.Abs(matrix[i] - 1) < 1e-4) {
                matrix[i] = 1;
            }
        }
        matrix[4] = coefficients[4];
        matrix[5] = coefficients[5];
        SetNormalizedMatrix(matrix);
    }
}
