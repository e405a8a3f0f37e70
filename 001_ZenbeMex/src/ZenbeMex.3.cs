/*
 * Several small internal types. OpcodeDispatcher reads a 16-bit opcode and a frame header from an
 * ImageConverter stream, sends the record to the matching Process method or logs it as
 * unsupported, and then hands the frame size and payload start to SkipTo. MetadataSection writes
 * its stored fields as element details, with some of them conditional. SlotStack packs a stack of
 * small values into one int, two bits per slot. FlagsDecoder splits one int into five named bit
 * fields. The remaining types hold data or declare abstract members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Web;
using System.Linq;
using System.Runtime.Versioning;


internal sealed class OpcodeDispatcher {
    /// <summary>
    /// Created once per dispatcher and passed every packet's header, so the frame size read in
    /// DispatchPacket comes from the header of the packet being handled. GetFrameTracker exposes
    /// this same instance.
    /// </summary>
    private readonly FrameTracker frameTracker;

    internal OpcodeDispatcher() {
        frameTracker = new FrameTracker();
    }

    /// <summary>
    /// Reads in a fixed order: the opcode, then the frame header, then the payload. Unsupported
    /// records are logged rather than thrown, so a stream with unknown records still reads to the
    /// end.
    /// </summary>
    internal void DispatchPacket(ImageConverter d) {
        Opcode opcode = (Opcode)d.ReadUInt16();
        frameTracker.ReadHeader(d);
        // Taken after the header has been read, so it marks where this record's payload begins.
        // SkipTo gets it together with the frame size.
        int start = (int)d.BaseStream.Position;
        switch (opcode) {
        // Op100 and Op101 share one handler, so both are read with the same payload layout.
        case Opcode.Op100:
        case Opcode.Op101:
            d.ProcessOp100();
            break;
        case Opcode.Op102:
            d.ProcessOp102();
            break;
        case Opcode.Op103:
            d.ProcessOp103();
            break;
        case Opcode.Op105:
            d.ProcessOp105();
            break;
        case Opcode.Op109:
            d.ProcessOp109();
            break;
        case Opcode.Op110:
            d.ProcessOp110();
            break;
        case Opcode.Op111:
            d.ProcessOp111();
            break;
        case Opcode.Op108:
            d.ProcessOp108();
            break;
        case Opcode.Op104:
            d.ProcessOp104();
            break;
        case Opcode.Op106:
            d.ProcessOp106();
            break;
        case Opcode.Op107:
            d.ProcessOp107();
            break;
        case Opcode.Op132:
            d.ProcessOp132();
            break;
        case Opcode.Op133:
            d.ProcessOp133();
            break;
        case Opcode.Op112:
            d.ProcessOp112();
            break;
        case Opcode.Op113:
            d.ProcessOp113();
            break;
        case Opcode.Op114:
            d.ProcessOp114();
            break;
        case Opcode.Op134:
            d.ProcessOp134();
            break;
        case Opcode.Op138:
            d.ProcessOp138();
            break;
        case Opcode.Op139:
            d.ProcessOp139();
            break;
        case Opcode.Op140:
            d.ProcessOp140();
            break;
        // Op117 and Op120 pass true to ProcessPairOp, while Op116 and Op119 pass false, so one
        // reader serves both flag values.
        case Opcode.Op117:
        case Opcode.Op120:
            d.ProcessPairOp(true);
            break;
        case Opcode.Op116:
        case Opcode.Op119:
            d.ProcessPairOp(false);
            break;
        // Opcodes the enum names but this switch doesn't handle are logged at Info with their
        // table name. Values not in the switch at all fall to default and are logged at Error with
        // their number.
        case Opcode.Op0:
        case Opcode.Op115:
        case Opcode.Op118:
        case Opcode.Op121:
        case Opcode.Op122:
        case Opcode.Op123:
        case Opcode.Op124:
        case Opcode.Op125:
        case Opcode.Op126:
        case Opcode.Op127:
        case Opcode.Op128:
        case Opcode.Op129:
        case Opcode.Op130:
        case Opcode.Op131:
        case Opcode.Op135:
        case Opcode.Op136:
        case Opcode.Op137:
        case Opcode.Op141:
        case Opcode.Op142:
        case Opcode.Op143:
        case Opcode.Op144:
        case Opcode.Op145:
        case Opcode.Op146:
        case Opcode.Op147:
        case Opcode.Op148:
        case Opcode.Op149:
        case Opcode.Op150:
        case Opcode.Op151:
        case Opcode.Op512:
            d.GetWarningCallback().Warn(LogLevel.Info, DiagnosticCode.UnsupportedRecord, string.Format(StringTable.GetString(1247141011), GetOpcodeName(opcode)));
            break;
        default:
            d.GetWarningCallback().Warn(LogLevel.Error, DiagnosticCode.UnsupportedRecord, string.Format(StringTable.GetString(1247140968), (int)opcode));
            break;
        }
        // Runs after every case, the logging ones included, so the frame size and payload start
        // reach SkipTo whether or not a handler read the payload.
        d.SkipTo((int)frameTracker.GetFrameSize(), start);
    }

    /// <summary>
    /// Maps each opcode listed here to its string-table name for log messages. Any other value
    /// falls back to its decimal number, so a message can always be formatted.
    /// </summary>
    private static string GetOpcodeName(Opcode d) {
        switch (d) {
        case Opcode.Op0:
            return StringTable.GetString(1247140942);
        case Opcode.Op100:
            return StringTable.GetString(1247140919);
        case Opcode.Op101:
            return StringTable.GetString(1247140895);
        case Opcode.Op102:
            return StringTable.GetString(1247140871);
        case Opcode.Op103:
            return StringTable.GetString(1247138792);
        case Opcode.Op104:
            return StringTable.GetString(1247138769);
        case Opcode.Op105:
            return StringTable.GetString(1247138749);
        case Opcode.Op106:
            return StringTable.GetString(1247138715);
        case Opcode.Op107:
            return StringTable.GetString(1247138701);
        case Opcode.Op108:
            return StringTable.GetString(1247138679);
        case Opcode.Op109:
            return StringTable.GetString(1247138655);
        case Opcode.Op110:
            return StringTable.GetString(1247138628);
        case Opcode.Op111:
            return StringTable.GetString(1247138594);
        case Opcode.Op112:
            return StringTable.GetString(1247138572);
        case Opcode.Op113:
            return StringTable.GetString(1247138549);
        case Opcode.Op114:
            return StringTable.GetString(1247138513);
        case Opcode.Op115:
            return StringTable.GetString(1247138483);
        case Opcode.Op116:
            return StringTable.GetString(1247138456);
        case Opcode.Op117:
            return StringTable.GetString(1247138434);
        case Opcode.Op118:
            return StringTable.GetString(1247138415);
        case Opcode.Op119:
            return StringTable.GetString(1247138376);
        case Opcode.Op120:
            return StringTable.GetString(1247138352);
        case Opcode.Op121:
            return StringTable.GetString(1247138323);
        case Opcode.Op122:
            return StringTable.GetString(1247138290);
        case Opcode.Op123:
            return StringTable.GetString(1247138267);
        case Opcode.Op124:
            return StringTable.GetString(1247138247);
        case Opcode.Op125:
            return StringTable.GetString(1247138215);
        case Opcode.Op126:
            return StringTable.GetString(1247138188);
        case Opcode.Op127:
            return StringTable.GetString(1247138164);
        case Opcode.Op128:
            return StringTable.GetString(1247138128);
        case Opcode.Op129:
            return StringTable.GetString(1247138099);
        case Opcode.Op130:
            return StringTable.GetString(1247138069);
        case Opcode.Op131:
            return StringTable.GetString(1247138029);
        case Opcode.Op132:
            return StringTable.GetString(1247137996);
        case Opcode.Op133:
            return StringTable.GetString(1247137960);
        case Opcode.Op134:
            return StringTable.GetString(1247137940);
        case Opcode.Op135:
            return StringTable.GetString(1247137904);
        case Opcode.Op136:
            return StringTable.GetString(1247137872);
        case Opcode.Op137:
            return StringTable.GetString(1247137852);
        case Opcode.Op138:
            return StringTable.GetString(1247137818);
        case Opcode.Op139:
            return StringTable.GetString(1247137795);
        case Opcode.Op140:
            return StringTable.GetString(1247139828);
        case Opcode.Op141:
            return StringTable.GetString(1247139806);
        case Opcode.Op142:
            return StringTable.GetString(1247139771);
        case Opcode.Op143:
            return StringTable.GetString(1247139749);
        case Opcode.Op144:
            return StringTable.GetString(1247139727);
        case Opcode.Op145:
            return StringTable.GetString(1247139700);
        case Opcode.Op146:
            return StringTable.GetString(1247139668);
        case Opcode.Op147:
            return StringTable.GetString(1247139633);
        case Opcode.Op148:
            return StringTable.GetString(1247139606);
        case Opcode.Op149:
            return StringTable.GetString(1247139569);
        case Opcode.Op150:
            return StringTable.GetString(1247139548);
        case Opcode.Op151:
            return StringTable.GetString(1247139517);
        case Opcode.Op512:
            return StringTable.GetString(1247139485);
        default:
            return ((int)d).ToString();
        }
    }

    internal FrameTracker GetFrameTracker() {
        return frameTracker;
    }
}
/// <summary>
/// Subclasses supply a name set, fill themselves from a Certificate2 with two NameFilter arguments
/// and a string collection, and return another NodeSource from Duplicate.
/// </summary>
internal abstract class NodeSource {
    public abstract System.Collections.Generic.ISet<ItemKey2> GetNames();

    public abstract void Populate(Certificate2 source, NameFilter localizedString, NameFilter baseException, System.Collections.Generic.ICollection<string> messageStrings);

    public abstract NodeSource Duplicate();

    protected NodeSource() {
    }
}


internal sealed class DefaultRegistrar : AttributeWriterBase {
    public DefaultRegistrar() {
    }

    /// <summary>
    /// Adds two rule entries to the builder, each pairing a string-table key with a text symbol.
    /// </summary>
    protected override void RegisterEntries(IEditableNameTree odfElement, AttributeBuilder origOdfElement) {
        origOdfElement.Add(new RuleEntry(StringTable.GetString(1247615198), Value2.TextSymbol058));
        origOdfElement.Add(new RuleEntry(StringTable.GetString(1247207573), Value2.TextSymbol020));
    }
}
internal sealed class MetadataSection : LayoutElement2 {
    private PathPointBuffer metadata;

    private readonly string urid;

    private readonly string option;

    private readonly string articleId;

    private readonly ColorValue signatureLine;

    private readonly System.DateTime signingDate;

    /// <summary>
    /// The base receives null as its third argument. Metadata goes through SetMetadata, so it can
    /// be replaced later, unlike the readonly fields.
    /// </summary>
    internal MetadataSection(ExportContext6 odfElement, System.Drawing.RectangleF viewBox, PathPointBuffer shapeFormulas, string urid, string option, string articleId, ColorValue signatureLine, System.DateTime signingDate)
        : base(odfElement, viewBox, null) {
        SetMetadata(shapeFormulas);
        this.urid = urid;
        this.option = option;
        this.articleId = articleId;
        this.signatureLine = signatureLine;
        this.signingDate = signingDate;
    }

    /// <summary>
    /// Writes details in a fixed sequence: the value 28 only while the context theme is active,
    /// then the metadata points, urid, option, a three-element zero array, the color, the signing
    /// date and an optional attribute.
    /// </summary>
    protected override void DescribeDetails(ElementWriter2 writer) {
        if (GetContext().GetTheme().IsActive()) {
            writer.Write(StringTable.GetString(1247091260), 28);
        }
        // The metadata entry is left out entirely when the buffer is null or empty, rather than
        // written as an empty array.
        if (Metadata() != null && Metadata().Count() > 0) {
            writer.Write(StringTable.GetString(1247086572), Metadata().ToArray());
        }
        writer.WriteText(StringTable.GetString(1247090538), urid);
        writer.WriteText(StringTable.GetString(1247087481), option);
        writer.Write(StringTable.GetString(1247086536), new int[3]);
        WriteColor(writer);
        writer.Write(StringTable.GetString(1247211646), signingDate);
        // articleId is resolved through the context's source tables. When the lookup gives null,
        // no attribute is written.
        string text = GetContext().GetSourceTables().Lookup(articleId);
        if (text != null) {
            writer.WriteAttribute(StringTable.GetString(1247211637), text);
        }
    }

    /// <summary>
    /// The converter is chosen from the color itself, and that same color is then converted, so the
    /// written form depends on the color's own kind.
    /// </summary>
    private void WriteColor(ElementWriter2 writer) {
        writer.Write(StringTable.GetString(1247211618));
        writer.Write(ColorConverterBase.ForColor(signatureLine).Convert(signatureLine));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string Kind() {
        return StringTable.GetString(1247211609);
    }

    /// <summary>
    /// Only stores the render context. The style dictionaries are not read here, so this element
    /// does no measuring during layout.
    /// </summary>
    internal override void Layout(RenderContext3 context, StringKeyedDictionary<RevisionAuthor> implicitStyles, StringKeyedDictionary<RevisionAuthor> explicitStyles) {
        SetRenderContext(context);
    }

    public PathPointBuffer Metadata() {
        return metadata;
    }

    public void SetMetadata(PathPointBuffer value) {
        metadata = value;
    }
}
internal sealed class SlotStack {
    /// <summary>
    /// Each slot is two bits, with slot 0 (the lowest bits) as the top of the stack. A stored 0
    /// means empty, and values are kept as the pushed value plus one.
    /// </summary>
    private int slots;
    /// <summary>
    /// Holds the low bit of every two-bit slot. See BuildMask.
    /// </summary>
    static readonly int lowBitsMask = BuildMask();

    public SlotStack() {
    }

    internal void Push(int n) {
        // A non-zero highest slot (bit 30 or bit 31 set) means the stack is full, and shifting
        // again would lose it.
        if (slots >> 30 != 0)
            throw new System.InvalidOperationException(StringTable.GetString(1246951145));
        // Keeps only the low two bits and adds one, so inputs 0, 1 and 2 store as 1, 2 and 3. An
        // input whose low bits are 3 would become 4, which doesn't fit two bits, so it throws. For
        // example, Push(6) stores 3, because 6 & 3 = 2.
        n = ((n & 3) + 1);
        if (n > 3)
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1246951120));
        // Moves the existing slots one place deeper and leaves the top slot free for the new
        // value.
        slots <<= 2;
        slots |= n;
    }

    internal int Pop() {
        if (slots == 0)
            throw new System.InvalidOperationException(StringTable.GetString(1247036226));

        int result = GetSlot(0);
        // Uses an unsigned shift so the sign bit isn't copied into the highest slot, which would
        // leave a phantom entry at the bottom.
        slots = (int)((uint)slots >> 2);
        return result;
    }

    internal bool IsTopTwo() {
        return GetSlot(0) == 2;
    }

    internal bool IsTopOne() {
        return GetSlot(0) == 1;
    }

    internal bool HasEntries() {
        // True when the stack is non-empty and no slot has its low bit set. Empty slots are 00 and
        // stored values are 01, 10 or 11, so every used slot must hold 10, meaning each pushed
        // value was 1 after masking.
        return (slots != 0 && (slots & lowBitsMask) == 0);
    }

    private bool HasMultiple() {
        return CountSlots() > 1;
    }

    private int GetSlot(int i) {
        // Returns the pushed value for slot i. An empty slot gives -1, because 0 - 1 = -1.
        return ((slots >> i * 2) & 3) - 1;
    }

    [ZenbeMex.XAttr.Marker]
    private int CountSlots() {
        // Counts how many two-bit shifts it takes before the remaining bits are zero. For example,
        // slots = 0b1110 gives 14, then 3, then 0, so the count is 2.
        int i;
        for (i = 0; i < 32; i++) {
            int b = (slots >> (i * 2));
            if (b == 0)
                break;
        }
        return i;
    }

    static int BuildMask() {
        // ~2 & 3 equals 1, so the loop starts at bit 0.
        int one = ~2 & 3;

        int result = 0;
        // Sets bits 0, 2, 4 and so on up to 30. Shifting 1 << 30 by two more overflows to 0 and
        // ends the loop, which makes the mask 0x55555555.
        for (int l = one; l != 0; l <<= 2)
            result |= l;

        return result;
    }
}
internal sealed class TagAttribute : System.Attribute {
    public TagAttribute() {
    }
}


internal sealed class ImageData2 {
    /// <summary>
    /// Holds the array reference it was given without copying it, and Data returns that same array,
    /// so every caller shares its contents.
    /// </summary>
    private readonly byte[] bits;

    private readonly int width;

    private readonly int height;

    /// <summary>
    /// Defaults to 0 and is returned by Offset, not by a method named for the stride.
    /// </summary>
    private readonly int stride;

    public ImageData2(byte[] bits, int width, int height, int stride = 0) {
        this.bits = bits;
        this.width = width;
        this.height = height;
        this.stride = stride;
    }

    public byte[] Data() {
        return bits;
    }

    public int Width() {
        return width;
    }

    public int Height() {
        return height;
    }

    public int Offset() {
        return stride;
    }

    public System.Drawing.Size Size() {
        return new System.Drawing.Size(Width(), Height());
    }
}
internal sealed class FlagsDecoder : IndexedLookupBase {
    public FlagsDecoder() {
    }

    /// <summary>
    /// Stores the raw value as the position, then splits it into fields: bit 0, bits 1–2 (0–3), bit
    /// 3, bits 4–6 (0–7) and bit 7. Bits above 7 are ignored. For example, 0xB5 gives 1, 2, 0, 3
    /// and 1.
    /// </summary>
    public override void Seek(int value) {
        position = value;
        values[StringTable.GetString(1247517864)] = ((value >> 0) & 1);
        values[StringTable.GetString(1247517860)] = ((value >> 1) & 3);
        values[StringTable.GetString(1247517835)] = ((value >> 3) & 1);
        values[StringTable.GetString(1247517823)] = ((value >> 4) & 7);
        values[StringTable.GetString(1247517807)] = ((value >> 7) & 1);
        // With tracing on, prints the values object to the console once each time it is updated.
        if (ByteReader.TraceEnabled)
            System.Console.WriteLine(values);
    }
}
