/// <summary>
/// Holds several separate helpers that share no state. Triple2 is a value type holding three
/// integers. LayoutReader reads a table of three byte widths and then decodes fixed-width
/// big-endian entries from a stream into three lists, chosen by each entry's type field.
/// StoryVisitor wraps exported header and footer stories in elements. ChunkWriter3 frames a payload
/// with header bytes, a length, an index and trailer bytes. The rest covers scalar style values,
/// shape and table-style serialization, and building GDI+ pens from a stroke template, including
/// dash-pattern compaction.
/// </summary>
internal readonly struct Triple2 : System.IEquatable<Triple2> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int first;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int second;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int third;
    public Triple2(int newFirst, int newSecond, int newThird) {
        first = newFirst;
        second = newSecond;
        third = newThird;
    }
    public int GetFirst() {
        return first;
    }
    public int GetSecond() {
        return second;
    }
    public int GetThird() {
        return third;
    }
    /// <summary>
    /// Equality is component-wise over all three values, so two triples match only when first,
    /// second and third are each equal.
    /// </summary>
    public bool Equals(Triple2 other) {
        return GetFirst() == other.GetFirst() && GetSecond() == other.GetSecond() && GetThird() == other.GetThird();
    }
    public override string ToString() {
        // Joins the three values in first, second, third order with a separator taken from the
        // string table.
        return string.Join(StringTable.cgza(1247084107), new object[]{GetFirst(), GetSecond(), GetThird()});
    }
}
internal sealed partial class LayoutReader {
    private readonly DocumentNode2 stream;
    private readonly Collection2 header;
    /// <summary>
    /// Holds the byte widths of the type, size and address fields of each entry, in that order. A
    /// width of zero means the field is absent: the type then defaults to 1 and the address to 0,
    /// while a missing size makes ReadEntry throw.
    /// </summary>
    private readonly byte[] fieldSizes = new byte[3];
    /// <summary>
    /// These three lists start empty and are only filled by ReadEntries during construction; the
    /// getters hand out the live lists.
    /// </summary>
    private readonly System.Collections.Generic.List<TimeSpanTriple> pairs = new System.Collections.Generic.List<TimeSpanTriple>();
    private readonly System.Collections.Generic.List<RecordItem> typeOneItems = new System.Collections.Generic.List<RecordItem>();
    private readonly System.Collections.Generic.List<RecordItem> typeZeroItems = new System.Collections.Generic.List<RecordItem>();
    /// <summary>
    /// Order matters here: the widths must be read before any entry, because ReadEntry sizes every
    /// field from them. Entries are read only when a stream exists and the size width is non-zero,
    /// which avoids ReadEntry's exception for a zero-width size field.
    /// </summary>
    internal LayoutReader(DocumentStream reader) {
        header = reader.cdvr();
        reader.cvwq((DocumentContext5)null);
        stream = reader.cvws();
        ReadFieldSizes();
        if (stream != null && fieldSizes.Length > 1 && fieldSizes[1] > 0) {
            ReadAllEntries();
        }
    }
    internal Collection2 GetHeader() {
        return header;
    }
    internal long GetLength() {
        return this.GetHeader().aaid(StringTable.cgza(1246904607), -1);
    }
    internal System.Collections.Generic.List<TimeSpanTriple> GetPairs() {
        return pairs;
    }
    internal System.Collections.Generic.List<RecordItem> GetTypeOneItems() {
        return typeOneItems;
    }
    internal System.Collections.Generic.List<RecordItem> GetTypeZeroItems() {
        return typeZeroItems;
    }
    private int GetIntValue() {
        return this.GetHeader().aaie(StringTable.cgza(1246904596));
    }
    /// <summary>
    /// Maps 0, 1 and 2 to the record type with the same number and folds every other value into 3,
    /// which ReadEntries then discards.
    /// </summary>
    private static RecordType ToRecordType(long x) {
        switch (x) {
        case 0:
            return (RecordType)0;
        case 1:
            return (RecordType)1;
        case 2:
            return (RecordType)2;
        default:
            return (RecordType)3;
        }
    }
    private void ReadFieldSizes() {
        NodeGroup sizes = dxmo();
        for (int i = 0; i < 3; i++) {
            // Each width is truncated to one byte, so only widths from 0 to 255 survive the cast.
            fieldSizes[i] = (byte)((IntegerObject)(object)sizes.GetChildrenView()[i]).boyt();
        }
    }
    /// <summary>
    /// The ranges list is read as flat pairs of start entry number and entry count. Entries are
    /// pulled from the stream one after another with no seeking between ranges, so the ranges'
    /// entries must follow each other in the stream in list order. For example, ranges {0, 3, 10,
    /// 2} read five entries and number them 0, 1, 2, 10 and 11.
    /// </summary>
    private void ReadAllEntries() {
        int i;
        NodeGroup ranges = dxmp();
        stream.cdvo(0L);
        i = 0;
        int address;
        int length;
        ReadOnlyBuffer<ByteItem> addressItems;
        ReadOnlyBuffer<ByteItem> lengthItems;
        while (i < ranges.GetChildrenView().GetLength()) {
            addressItems = ranges.GetChildrenView();
            address = (int)((IntegerObject)(object)addressItems[i]).dtsm();
            lengthItems = ranges.GetChildrenView();
            length = (int)((IntegerObject)(object)lengthItems[i + 1]).dtsm();
            this.ReadEntries(address, length);
            i += 2;
        }
    }
    /// <summary>
    /// Here i is the entry number used in the results, not a stream position. Every entry in the
    /// range consumes its bytes, even a type-3 entry that the default case drops.
    /// </summary>
    private void ReadEntries(int addr, int length) {
        for (int i = addr; i < addr + length; i++) {
            long size;
            long dstAddr;
            switch (this.ReadEntry(out size, out dstAddr)) {
            case (RecordType)0:
                // A type-0 item gets size before address.
                GetTypeZeroItems().Add(new RecordItem(i, size, dstAddr, (RecordKind3)0));
                continue;
            case (RecordType)1:
                // A type-1 item gets the address before the size, the reverse of type 0, and kind
                // 1.
                GetTypeOneItems().Add(new RecordItem(i, dstAddr, size, (RecordKind3)1));
                continue;
            case (RecordType)2:
                // Type 2 is the only case that leaves the switch, so only it reaches the pair list
                // below.
                break;
            default:
                continue;
            }
            GetPairs().Add(new TimeSpanTriple(i, size, dstAddr));
        }
    }
    private RecordType ReadEntry(out long size, out long dstAddr) {
        // When the type width is zero, no bytes are read and every entry counts as type 1.
        int type = fieldSizes[0] != 0 ? (int)ToRecordType(this.ReadValue((int)fieldSizes[0])) : 1;
        if (fieldSizes[1] != 0) {
            size = this.ReadValue((int)fieldSizes[1]);
        } else {
            throw new System.InvalidOperationException(StringTable.cgza(1246904526));
        }
        // The address field is optional; a zero width yields address 0 without consuming bytes.
        dstAddr = fieldSizes[2] != 0 ? this.ReadValue((int)fieldSizes[2]) : 0L;
        return (RecordType)type;
    }
    /// <summary>
    /// Assembles count bytes most significant first. For bytes 0x01 then 0x02, the result is 1,
    /// shifted to 256, plus 2 gives 258. The shift is skipped after the last byte. With more than
    /// eight bytes, the earliest bytes are shifted out of the 64-bit result.
    /// </summary>
    private long ReadValue(int count) {
        long result = 0L;
        for (int i = 0; i < count; i++) {
            int temp = stream.cdvu();
            // A value of -1 from the stream marks its end, so a truncated entry throws instead of
            // returning a partial value.
            if (temp == -1) {
                throw new System.InvalidOperationException(StringTable.cgza(1246904466));
            }
            result += temp;
            if (i < count - 1) {
                result <<= 8;
            }
        }
        return result;
    }
}
internal sealed class StoryVisitor {
    [ZenbeMex.XAttr.xzi]
    private readonly OdtWriter writer;
    private readonly RevisionExporter exporter;
    internal StoryVisitor(OdtWriter ctx, RevisionExporter docStruct) {
        writer = ctx;
        exporter = docStruct;
    }
    /// <summary>
    /// In top-level mode, the whole header or footer subtree is skipped. Otherwise, an element is
    /// opened and the story exported only for an unlinked header or footer in save mode 4. In that
    /// case the section index is also advanced by one before export.
    /// </summary>
    internal ZenbeMex.VisitorAction VisitHeaderFooterStart(ZenbeMex.HeaderFooter entry) {
        if (writer.IsTopLevelMode()) {
            return ZenbeMex.VisitorAction.SkipThisNode;
        }
        if (!entry.IsLinkedToPrevious && writer.GetSaveMode() == (ExportMode)4) {
            writer.GetContentWriter().brdo(GetElementName(entry));
            OdtWriter _ = writer;
            int _1 = _.GetSectionIndex();
            _.SetSectionIndex(_1 + 1);
            exporter.ExportStory((ZenbeMex.Story)entry);
        }
        return ZenbeMex.VisitorAction.Continue;
    }
    /// <summary>
    /// Closes the element under the same condition that opened it in VisitHeaderFooterStart, so the
    /// two stay paired only if the linked flag and save mode do not change between the two calls.
    /// </summary>
    internal ZenbeMex.VisitorAction VisitHeaderFooterEnd(ZenbeMex.HeaderFooter entry) {
        if (!entry.IsLinkedToPrevious && writer.GetSaveMode() == (ExportMode)4) {
            writer.GetContentWriter().brdp(GetElementName(entry));
        }
        return ZenbeMex.VisitorAction.Continue;
    }
    /// <summary>
    /// Picks a base name by IsHeader. For type 0 or FooterEven, that name is then wrapped in a
    /// format pattern, so those two types get a different element name from the rest.
    /// </summary>
    private static string GetElementName(ZenbeMex.HeaderFooter headerFooter) {
        string result = headerFooter.IsHeader ? StringTable.cgza(1247327299) : StringTable.cgza(1247327326);
        ZenbeMex.HeaderFooterType type = headerFooter.HeaderFooterType;
        if ((int)type == 0 || type == ZenbeMex.HeaderFooterType.FooterEven) {
            result = string.Format(StringTable.cgza(1247327280), (object)result);
        }
        return result;
    }
}
internal sealed class ChunkWriter3 {
    private readonly byte[] header;
    private readonly byte[] trailer;
    private readonly ByteWriter3 output;
    private int chunkIndex;
    private int totalLength;
    public ChunkWriter3(byte[] headerBytes, byte[] trailerBytes, ByteWriter3 writer) {
        header = headerBytes;
        trailer = trailerBytes;
        output = writer;
    }
    public byte[] GetHeaderCopy() {
        return ByteUtil.bxfv(header);
    }
    public byte[] GetTrailerCopy() {
        return ByteUtil.bxfv(trailer);
    }
    public int GetChunkIndex() {
        return chunkIndex;
    }
    public void SetChunkIndex(int value) {
        chunkIndex = value;
    }
    public int GetTotalLength() {
        return totalLength;
    }
    public void SetTotalLength(int value) {
        totalLength = value;
    }
    /// <summary>
    /// Requires that src hold at least output.Offset() bytes past offset, or throws
    /// ArgumentException. It writes the header, the total length as four big-endian bytes, the low
    /// 16 bits of the chunk index as two big-endian bytes, a 0xFF byte and the trailer, then hands
    /// src to ReadBlock. For example, a length of 0x00012345 writes 00 01 23 45, and index 258
    /// writes 01 02.
    /// </summary>
    public byte[] WriteChunk(bool advanceIndex, byte[] src, int offset) {
        if (src.Length - offset < output.Offset()) {
            throw new System.ArgumentException(StringTable.cgza(1246115631), StringTable.cgza(1246115577));
        }
        // Length and index are captured before anything is written, so the frame carries the
        // values current at call time.
        int length = GetTotalLength();
        int index = GetChunkIndex();
        output.Write(this.GetHeader(), 0, this.GetHeader().Length);
        output.WriteByte((byte)(length >> 24));
        output.WriteByte((byte)(length >> 16));
        output.WriteByte((byte)(length >> 8));
        output.WriteByte((byte)length);
        output.WriteByte((byte)(index >> 8));
        output.WriteByte((byte)index);
        output.WriteByte((byte)255);
        output.Write(trailer, 0, trailer.Length);
        output.ReadBlock(src, offset);
        // The index advances only after the frame is written, so the next chunk receives the
        // following number. An index above 65535 still advances, but only its low two bytes are
        // written.
        if (advanceIndex) {
            int nextIndex = this.GetChunkIndex() + 1;
            SetChunkIndex(nextIndex);
        }
        return src;
    }
    public byte[] GetHeader() {
        return header;
    }
    public byte[] GetTrailer() {
        return trailer;
    }
}
internal abstract class ScalarBase : StyleBase {
    private double amount;
    protected abstract ScalarBase CreateEmpty();
    protected ScalarBase() {
    }
    /// <summary>
    /// The subclass supplies a blank instance through CreateEmpty, and only the amount is carried
    /// over here.
    /// </summary>
    public override IPathHolder Copy() {
        ScalarBase res = this.CreateEmpty();
        res.SetAmount(GetAmount());
        return res;
    }
    /// <summary>
    /// The base comparison must succeed before obj is cast. Amounts are then compared through
    /// MathUtil.adye rather than with ==.
    /// </summary>
    public override bool Equals(object obj) {
        if (!base.Equals(obj)) {
            return false;
        }
        return MathUtil.adye(((ScalarBase)obj).GetAmount(), GetAmount());
    }
    /// <summary>
    /// Combines the path hash and the amount hash with XOR.
    /// </summary>
    public override int GetHashCode() {
        return this.GetPath().GetHashCode() ^ GetAmount().GetHashCode();
    }
    /// <summary>
    /// Opens an element named from prefix and name, writes one attribute whose value AngleConverter
    /// formats from value, and closes the same name. When the warning info is mode 2, the macro
    /// flag passed to both formatters is true.
    /// </summary>
    protected static void WriteNumericElement(string name, string prefix, double value, AttributeWriter2 context) {
        ElementWriter4 writer = context.GetSettings();
        bool macro = context.GetWarningInfo() == (ExportMode3)2;
        string elementName = string.Format(StringTable.cgza(1247188995), (object)prefix, (object)name);
        writer.brdo(elementName);
        writer.eycp(ErrorMessages3.FormatMessage(prefix, StringTable.cgza(1247260259)), AngleConverter.bjrd(value, macro));
        writer.brdp(elementName);
    }
    internal double GetAmount() {
        return amount;
    }
    internal void SetAmount(double value) {
        amount = value;
    }
}
internal sealed class DefaultNode : NamedDescriptor {
    internal DefaultNode() : base((DescriptorInfo)4) {
    }
}
[System.Serializable]
internal sealed class AppException : System.Exception {
    public AppException() {
    }
    public AppException(string message) : base(message) {
    }
    public AppException(string message, System.Exception innerException) : base(message, innerException) {
    }
    protected AppException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
}
internal sealed class HandlerRegistry {
    private HandlerRegistry() {
    }
    internal static readonly ITokenRewriter[] Handlers = new ITokenRewriter[]{FunctionRegistry.Instance, ExpressionProvider.Instance, FallbackHandler.ykw};
}
internal struct ShapeDescriptor {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly int Index;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly string Name;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly Descriptor3 Options;
    /// <summary>
    /// Only index and name are kept directly. The index is also passed into Options together with
    /// every remaining argument, so Options carries its own copy of the index.
    /// </summary>
    internal ShapeDescriptor(int index, string name, ScriptClass Component_Local, string Description_Local, string Entry_Local, bool WantReselect_Local, bool ProposedSelection_Local, bool InsertBefore_Local, bool InsertAfter_Local, int TempCookie_Local) {
        Index = index;
        Name = name;
        Options = new Descriptor3(index, Component_Local, Description_Local, Entry_Local, WantReselect_Local, ProposedSelection_Local, InsertBefore_Local, InsertAfter_Local, TempCookie_Local);
    }
}
internal abstract class ContainerBase<T0> : GenericBase<T0> {
    protected ContainerBase() {
    }
    /// <summary>
    /// Sealed, so every derived container reports result kind 1 and cannot change it.
    /// </summary>
    private protected sealed override ConverterMode GetResultKind() {
        return (ConverterMode)1;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsEnabled() {
        return true;
    }
}
internal static class ShapeWriter4 {
    /// <summary>
    /// Rejects shapes whose adapter does not resolve to kind 2. The element prefix switches to an
    /// alternate value only when the parent shape resolves to kind 5. The calls between open and
    /// close run in a fixed order, and that order sets the order of the parts written inside the
    /// shape element.
    /// </summary>
    internal static void WriteShape(ZenbeMex.Drawing.ShapeBase shape, WriteContext context) {
        ShapeAdapter shapeBase = shape.fexa();
        if (shapeBase.ResolveKind() != (CellState2)2) {
            throw new System.ArgumentException(StringTable.cgza(1247587537));
        }
        string prefix = StringTable.cgza(1247250067);
        ZenbeMex.Drawing.ShapeBase shapeParent = shape.feue();
        if (shapeParent != null && shapeParent.fexa().ResolveKind() == (CellState2)5) {
            prefix = StringTable.cgza(1247024265);
        }
        string elementName = string.Format(StringTable.cgza(1247587505), (object)prefix);
        CachedFlagNode coreShape = (CachedFlagNode)(object)shapeBase;
        DocumentWriter writer = context.fazw();
        bool macro = context.GetWarningInfo() == (ExportMode3)2;
        writer.brdo(elementName);
        writer.eycp(StringTable.cgza(1247587491), ErrorMessages3.GetMessage(coreShape.GetNodeKind(), macro));
        WordMlWriter.WriteElement(prefix, (ShapeAdapter)coreShape, context);
        DocumentXmlWriter2.WriteField(prefix, coreShape.GetTarget(), (AttributeWriter2)context);
        ReportWriter.WriteReport(prefix, (IDocumentStyles)coreShape, (AttributeWriter2)context);
        DrawingWriter.WriteItems(coreShape.GetEffectList(), (AttributeWriter2)context);
        ContainerRenderer.dcln((ChildSink)coreShape, context);
        writer.brdp(elementName);
    }
}
internal sealed class ValueCatalog {
    private ValueCatalog() {
    }
    private static readonly DataTable2 table = ImplementationProvider.GetPrimary().GetLogger();
    /// <summary>
    /// Only this accessor rejects negative indexes, with IndexOutOfRangeException; the other three
    /// methods pass their argument to the shared table unchecked.
    /// </summary>
    public static FontStyle2 GetItem(int colorIndex) {
        if (colorIndex < 0) {
            throw new System.IndexOutOfRangeException();
        }
        return table.ResolveFontStyle(colorIndex);
    }
    public static FlagBuilder GetValue(int color) {
        return table.ResolveFormat(color);
    }
    public static bool IsWithin(int color, float x, float y) {
        return table.HasCustomSpacing(color, x, y);
    }
    public static string GetName(int color) {
        return table.ResolveFontName(color);
    }
}
internal static class TableStyleSerializer {
    internal static void WriteTableStyle(RowFormat builder, DocumentBuilder3 properties) {
        ReadTableStyle(builder, properties, false);
    }
    internal static void WriteTableStyleBody(RowFormat builder, DocumentBuilder3 properties) {
        ReadTableStyle(builder, properties, true);
    }
    /// <summary>
    /// WriteTableStyle passes false and WriteTableStyleBody passes true. With false, defaults are
    /// set first (bjck true and key 4140 set to Default2003), positioning is read, and the style is
    /// applied as a table style at the end; with true, all three steps are skipped. If
    /// dawu().fgqp() holds, dame is called and the method returns before any of this.
    /// </summary>
    private static void ReadTableStyle(RowFormat builder, DocumentBuilder3 properties, bool createStyle) {
        TokenReader3 props = properties.abfq();
        props.aava();
        if (properties.dawu().fgqp()) {
            props.dame();
            return;
        }
        if (!createStyle) {
            builder.bjck(true);
            builder.eekw(4140, (object)ZenbeMex.Tables.TableStyleOptions.Default2003);
        }
        string value;
        string name = props.aavj();
        // Reads child names of the current element until aaux reports its end. Names not matched
        // here fall through to ReadTableProperty.
        while (props.aaux(name)) {
            value = props.aavj();
            if (value == StringTable.cgza(1247645328)) {
                builder.bjck(properties.dawi(props.damh(), 11));
            } else if (value == StringTable.cgza(1247645313)) {
                if (!createStyle) {
                    ReadPositioning(builder, props);
                }
            } else if (value == StringTable.cgza(1247379855)) {
                props.aauy();
            } else if (value == StringTable.cgza(1247645308)) {
                // Key 4350 is set to false only when the value equals one specific string; any
                // other value leaves it unchanged.
                if (props.damh() == StringTable.cgza(1247774042)) {
                    builder.eekw(4350, (object)false);
                }
            } else if (value == StringTable.cgza(1247645283)) {
                builder.eekw(4380, (object)props.damj());
            } else if (value == StringTable.cgza(1247645266)) {
                builder.eekw(4500, (object)props.dami());
            } else if (value == StringTable.cgza(1247645240)) {
                builder.eekw(4510, (object)props.dami());
            } else {
                ReadTableProperty(builder, properties);
            }
        }
        if (!createStyle) {
            properties.davz((BorderStyleTarget)builder, ZenbeMex.StyleType.Table);
        }
    }
    /// <summary>
    /// Unlike the other readers, an unrecognized name throws ArgumentOutOfRangeException instead of
    /// being skipped. Integer keys 4150 to 4280 select which builder property each value sets.
    /// </summary>
    private static void ReadPositioning(RowFormat builder, TokenReader3 props) {
        while (props.aavb()) {
            string value = props.aavj();
            if (value == StringTable.cgza(1247645186)) {
                builder.eekw(4210, (object)props.aavn());
            } else if (value == StringTable.cgza(1247645175)) {
                builder.eekw(4270, (object)props.aavn());
            } else if (value == StringTable.cgza(1247645147)) {
                builder.eekw(4220, (object)props.aavn());
            } else if (value == StringTable.cgza(1247645129)) {
                builder.eekw(4280, (object)props.aavn());
            } else if (value == StringTable.cgza(1247645116)) {
                builder.eekw(4160, (object)WordEnumConverter.ParseRelativeVerticalPosition(props.aavm()));
            } else if (value == StringTable.cgza(1247645091)) {
                builder.eekw(4150, (object)WordEnumConverter.ParseRelativeHorizontalPositionWithPage(props.aavm()));
            } else if (value == StringTable.cgza(1247645074)) {
                builder.eekw(4180, (object)WordEnumConverter.ParseHorizontalAlignment(props.aavm()));
            } else if (value == StringTable.cgza(1247645058)) {
                builder.eekw(4200, (object)WordEnumConverter.ParseVerticalAlignment(props.aavm()));
            } else if (value == StringTable.cgza(1247645042)) {
                RtfHelper.cwru(builder, 4170, props.aavn());
            } else if (value == StringTable.cgza(1247645038)) {
                RtfHelper.cwru(builder, 4190, props.aavn());
            } else {
                throw new System.ArgumentOutOfRangeException(props.aavj());
            }
        }
    }
    internal static void WriteStyleElements(RowFormat builder, DocumentBuilder3 properties) {
        TokenReader3 props = properties.abfq();
        while (props.aaux(StringTable.cgza(1247568788))) {
            ReadTableProperty(builder, properties);
        }
    }
    /// <summary>
    /// Each recognized name sets one builder property and returns at once. Unknown names are passed
    /// over with aauy.
    /// </summary>
    private static void ReadTableProperty(RowFormat builder, DocumentBuilder3 properties) {
        string value;
        TokenReader3 props = properties.abfq();
        value = props.aavj();
        if (value == StringTable.cgza(1247645018)) {
            builder.eekw(4230, (object)props.damh((LoadContext)null));
            return;
        }
        if (value == StringTable.cgza(1247650751)) {
            builder.bjcl(TableValueConverter.ParseTableAlignment(props.damh(), (LoadContext)null));
            return;
        }
        if (value == StringTable.cgza(1247650772)) {
            ZenbeMex.Tables.PreferredWidth pw = props.dami((LoadContext)null);
            // A null preferred width is not stored, so any earlier value for key 4290 is kept.
            if (pw != null) {
                builder.eekw(4290, (object)pw);
            }
            return;
        }
        if (value == StringTable.cgza(1247644986)) {
            builder.eekw(4340, (object)props.dame((LoadContext)null));
            return;
        }
        if (value == StringTable.cgza(1247644981)) {
            ReadCellMargins(builder, props);
            return;
        }
        if (value == StringTable.cgza(1247650496)) {
            builder.eekw(4330, (object)props.damn());
            return;
        }
        if (value == StringTable.cgza(1247645202)) {
            ReadLayoutFlags(builder, props);
            return;
        }
        if (value == StringTable.cgza(1247644964)) {
            WriteShadingProperties(builder, props);
            return;
        }
        if (value == StringTable.cgza(1247644922)) {
            // Writes key 4140, the same key that ReadTableStyle defaults to Default2003, so a
            // value read here replaces that default.
            builder.eekw(4140, (object)RtfHelper.cwru(ContentFormatter.bphm(props.damh())));
            return;
        }
        if (value == StringTable.cgza(1247786753)) {
            ContentWriter.ajni(properties, builder);
            return;
        }
        props.aauy();
    }
    /// <summary>
    /// Each matched side name stores its value under keys 4050 to 4100 in steps of ten; unknown
    /// names are passed over.
    /// </summary>
    private static void ReadCellMargins(RowFormat builder, TokenReader3 props) {
        while (props.aaux(StringTable.cgza(1247644981))) {
            string value = props.aavj();
            if (value == StringTable.cgza(1247104922)) {
                builder.eekw(4050, (object)props.damm());
            } else if (value == StringTable.cgza(1247104941)) {
                builder.eekw(4060, (object)props.damm());
            } else if (value == StringTable.cgza(1247259707)) {
                builder.eekw(4070, (object)props.damm());
            } else if (value == StringTable.cgza(1247259727)) {
                builder.eekw(4080, (object)props.damm());
            } else if (value == StringTable.cgza(1246911024)) {
                builder.eekw(4090, (object)props.damm());
            } else if (value == StringTable.cgza(1246911010)) {
                builder.eekw(4100, (object)props.damm());
            } else {
                props.aauy();
            }
        }
    }
    private static void ReadLayoutFlags(RowFormat builder, TokenReader3 props) {
        while (props.aavb()) {
            if (props.aavj() == StringTable.cgza(1247136171)) {
                // Key 4240 becomes true for any value other than one specific string, so it is
                // false only on that exact match.
                builder.eekw(4240, (object)(props.aavm() != StringTable.cgza(1247773946)));
            }
        }
    }
    /// <summary>
    /// Uses the same four name strings as the first four margin cases, but each one calls its own
    /// builder setter instead of a keyed property.
    /// </summary>
    internal static void WriteShadingProperties(RowFormat builder, TokenReader3 props) {
        while (props.aaux(StringTable.cgza(1247644964))) {
            string value = props.aavj();
            if (value == StringTable.cgza(1247104922)) {
                builder.bjcl(props.dame((LoadContext)null));
            } else if (value == StringTable.cgza(1247104941)) {
                builder.bjdg(props.dame((LoadContext)null));
            } else if (value == StringTable.cgza(1247259707)) {
                builder.bjde(props.dame((LoadContext)null));
            } else if (value == StringTable.cgza(1247259727)) {
                builder.bjdi(props.dame((LoadContext)null));
            } else {
                props.aauy();
            }
        }
    }
}
internal sealed class PenFactory {
    private PenFactory() {
    }
    /// <summary>
    /// The brush lives only inside the using block, while the pen is returned and belongs to the
    /// caller. DashStyle and DashOffset are set before ApplyDashPattern, because that method may
    /// reset the style to Solid and reduces the offset against the pattern length.
    /// </summary>
    internal static System.Drawing.Pen CreatePen(StrokeStyle template) {
        using (System.Drawing.Brush brush = BrushFactory.aeoa(template.eiam(), System.Drawing.RectangleF.Empty)) {
            System.Drawing.Pen pen = new System.Drawing.Pen(brush);
            pen.Width = template.eiai();
            pen.StartCap = template.eiaj();
            pen.EndCap = template.eiak();
            pen.LineJoin = template.eial();
            pen.MiterLimit = template.eian();
            pen.DashOffset = template.eiao();
            pen.DashCap = template.eiap();
            pen.Alignment = template.eiah();
            pen.DashStyle = template.eiaq();
            if (template.eiaq() == System.Drawing.Drawing2D.DashStyle.Custom) {
                ApplyDashPattern(pen, template.eias());
            }
            // A compound array is applied only when the template's array is non-empty and the
            // alignment is not Inset.
            if (template.eiat().Length != 0 && pen.Alignment != System.Drawing.Drawing2D.PenAlignment.Inset) {
                pen.CompoundArray = template.eiat();
            }
            return pen;
        }
    }
    /// <summary>
    /// A compacted pattern with fewer than two entries is drawn solid. Otherwise, the offset is
    /// reduced modulo the pattern's total length. For {5, 1} the total is 6, so an offset of 14
    /// becomes 2. The reduction is skipped when adye treats the total as zero.
    /// </summary>
    private static void ApplyDashPattern(System.Drawing.Pen pen, float[] dashPattern) {
        dashPattern = CompactDashPattern(dashPattern);
        if (dashPattern == null || dashPattern.Length <= 1) {
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            return;
        }
        pen.DashPattern = dashPattern;
        float length = 0f;
        foreach (float element in dashPattern) {
            length += element;
        }
        if (!MathUtil.adye(length, 0f)) {
            pen.DashOffset = pen.DashOffset % length;
            AdjustStartCap(pen, pen.DashOffset);
        }
    }
    /// <summary>
    /// Drops non-positive entries and adds the next positive entry onto the one before the zero
    /// run. For example, {3, 0, 2, 1} has one zero, so the result size is max(4 - 1, 1) = 3: 3 is
    /// stored, 2 merges into it to give 5, 1 is appended, and trimming to the kept entries gives
    /// {5, 1}.
    /// </summary>
    private static float[] CompactDashPattern(float[] dashPattern) {
        if (dashPattern == null || dashPattern.Length == 0) {
            return dashPattern;
        }
        int zeroCount = CountZeros(dashPattern);
        if (zeroCount == 0) {
            return dashPattern;
        }
        // Leaves room for every positive entry, with a minimum of one slot.
        float[] compactDashPattern = new float[System.Math.Max(dashPattern.Length - zeroCount, 1)];
        int index1 = 0;
        bool inZeroSet = false;
        foreach (float item in dashPattern) {
            if (item > 0f) {
                // The index1 > 0 check means non-positive entries at the start are dropped rather
                // than merged. Tracing {0, 2, 3}: the zero sets the flag, 2 is stored because
                // nothing precedes it, then 3 is stored, giving {2, 3}.
                if (inZeroSet && index1 > 0) {
                    compactDashPattern[index1 - 1] += item;
                } else {
                    compactDashPattern[index1++] = item;
                }
                inZeroSet = false;
                continue;
            }
            inZeroSet = true;
        }
        // With no positive entries, such as {0, 0}, the array keeps one slot holding 0, which
        // ApplyDashPattern then treats as solid.
        System.Array.Resize(ref compactDashPattern, System.Math.Max(index1, 1));
        return compactDashPattern;
    }
    private static int CountZeros(float[] dashPattern) {
        int zeroCount = 0;
        foreach (float item in dashPattern) {
            // Negative entries count as well as zeros.
            if (item <= 0f) {
                zeroCount++;
            }
        }
        return zeroCount;
    }
    /// <summary>
    /// Acts only when the start cap is Round or Square and the dash cap is Flat. It walks the
    /// pattern to the segment that contains the offset, where odd positions are gaps. If the offset
    /// falls in a gap with a remaining length equal to 0.5 by adye, the start cap becomes Flat. For
    /// pattern {2, 1} and offset 2.5, the first dash leaves 0.5, which lands in the gap of length
    /// 1. That leaves 0.5 of the gap, so the cap is flattened.
    /// </summary>
    private static void AdjustStartCap(System.Drawing.Pen pen, float offset) {
        bool canFitZeroLenLineCap = pen.StartCap == System.Drawing.Drawing2D.LineCap.Round || pen.StartCap == System.Drawing.Drawing2D.LineCap.Square;
        bool check1 = canFitZeroLenLineCap;
        bool check2 = pen.DashCap == System.Drawing.Drawing2D.DashCap.Flat;
        bool definedToBreakEvenToDotExcessCompat = check1 & check2;
        if (!definedToBreakEvenToDotExcessCompat) {
            return;
        }
        float currentDashSegment = 0f;
        bool inZeroSet = false;
        // If the offset is never smaller than a segment, the loop runs out and the checks below
        // use the last segment and its position.
        for (int index = 0; index < pen.DashPattern.Length; index++) {
            currentDashSegment = pen.DashPattern[index];
            inZeroSet = index % 2 != 0;
            if (offset < currentDashSegment) {
                break;
            }
            offset -= currentDashSegment;
        }
        if (inZeroSet && MathUtil.adye(currentDashSegment - offset, 0.5f)) {
            pen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
        }
    }
}
