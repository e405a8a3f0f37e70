/*
 * Holds several unrelated file-format helpers. CadSectionBase keeps a CAD section's data either as
 * raw bytes or as a header entry plus a list of string entries, and builds that list on demand
 * from the parsed raw data. EpsImageLoader3 reads a fixed binary header of offsets, lengths and a
 * checksum, then loads a PostScript section and attaches optional WMF and TIFF previews to it.
 * ArithmeticEncoder is a binary arithmetic coder that turns probability-weighted bits into a
 * growing byte buffer. The rest are a connector loader, property containers that register
 * getter/setter bindings, record and stack helpers, and small integer math routines.
 */
#region CadSectionBase

[Label]
internal abstract partial class CadSectionBase : CadEntity5
{
    /// <summary>
    /// When non-null, ParseEntries and BuildEntities decode these bytes in preference to the header
    /// entry's text.
    /// </summary>
    private byte[] rawData;

    /// <summary>
    /// Chooses the decoder in ParseRawData: false sends the bytes to AcisBinaryReader, true decodes
    /// them with Encoding.Default and parses the text with cmhw.
    /// </summary>
    private bool isUnicode;

    /// <summary>
    /// The header entry starts as a Cad001 entry and both entry lists start empty, so AppendEntity
    /// can add to them right away.
    /// </summary>
    public CadSectionBase()
    {
        entryList = new System.Collections.Generic.List<CadRecord>();
        extraEntryList = new System.Collections.Generic.List<CadRecord>();
        bseh = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001);
        bsei = new System.Collections.Generic.List<CadStringEntry>();
    }

    internal System.Collections.Generic.List<CadRecord> entryList;

    internal System.Collections.Generic.List<CadRecord> extraEntryList;

    /// <summary>
    /// While bseh is not locked, each call runs BuildEntities before returning. The list returned
    /// is the field itself, so callers that change it change this section.
    /// </summary>
    public System.Collections.Generic.List<CadStringEntry> GetEntities()
    {
        if (!bseh.IsLocked())
        {
            BuildEntities();
        }
        return bsei;
    }

    public void SetEntities(System.Collections.Generic.List<CadStringEntry> entities)
    {
        bsei = entities;
    }

    /// <summary>
    /// Uses the same on-demand build as GetEntities. The text returned is the concatenation that
    /// AppendEntity has built up.
    /// </summary>
    public string GetHeaderText()
    {
        if (!bseh.IsLocked())
        {
            BuildEntities();
        }
        return bseh.GetValue52();
    }

    internal bool IsUnicodeEncoded()
    {
        return isUnicode;
    }

    internal void SetUnicodeFlag(bool value)
    {
        isUnicode = value;
    }

    internal byte[] GetRawData()
    {
        return rawData;
    }

    internal void SetRawData(byte[] data)
    {
        rawData = data;
    }

    /// <summary>
    /// The header text grows by the entity's value followed by a fixed separator from StringTable.
    /// After two appends of "A" and "B" it reads "A", separator, "B", separator.
    /// </summary>
    public void AppendEntity(CadStringEntry entity)
    {
        bsei.Add(entity);
        CadStringEntry header = bseh;
        header.SetValue(string.Concat(header.GetValue52(), entity.GetValue52(), StringTable.GetString(1522931367)));
    }

    /// <summary>
    /// Raw bytes take precedence. Without them, the header text is parsed only if bseh is locked,
    /// and otherwise the result is null. Any exception during parsing is swallowed, so callers must
    /// treat null both as "nothing to parse" and as "parse failed".
    /// </summary>
    internal System.Collections.Generic.Dictionary<int, CadValueBase> ParseEntries()
    {
        System.Collections.Generic.Dictionary<int, CadValueBase> result = null;
        try
        {
            if (rawData != null)
            {
                result = ParseRawData();
            }
            else if (bseh.IsLocked())
            {
                result = DxfTextCodec.cmhw(bseh.GetValue52());
            }
        }
        catch (System.Exception)
        {
        }
        return result;
    }

    private System.Collections.Generic.Dictionary<int, CadValueBase> ParseRawData()
    {
        if (!IsUnicodeEncoded())
        {
            return AcisBinaryReader.ReadFromBytes(rawData);
        }
        return DxfTextCodec.cmhw(System.Text.Encoding.Default.GetString(rawData));
    }

    /// <summary>
    /// Returns without change when there are no raw bytes. Unlike ParseEntries, it does not catch
    /// parser exceptions.
    /// </summary>
    internal void BuildEntities()
    {
        if (rawData == null)
        {
            return;
        }
        // Copying into a SortedDictionary emits chunks in ascending key order, whatever order the
        // parser produced. Keys 3, 1 and 2 yield the chunks of 1, then 2, then 3.
        System.Collections.Generic.SortedDictionary<int, CadValueBase> sorted = new System.Collections.Generic.SortedDictionary<int, CadValueBase>(ParseRawData());
        System.Collections.Generic.List<string> chunks = new System.Collections.Generic.List<string>();
        CadStringEntry entry;
        foreach (CadValueBase value in sorted.Values)
        {
            chunks.AddRange(value.GetChunks());
        }
        foreach (string chunk in chunks)
        {
            // The chunk length picks the attribute: a 254-character chunk gets Cad001, and a chunk
            // of 255 or more gets Cad003.
            entry = new CadStringEntry(chunk.Length < 255 ? SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001 : SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad003);
            // Each chunk is converted with cmhx before it is stored, and AppendEntity then also
            // adds it to the header text.
            entry.SetValue(DxfTextCodec.cmhx(chunk));
            AppendEntity(entry);
        }
    }

    /// <summary>
    /// Clears the list and the header text first, so the result reflects only the given values.
    /// Unlike BuildEntities, every chunk is tagged Cad001 whatever its length.
    /// </summary>
    internal void RebuildFromDictionary(System.Collections.Generic.Dictionary<int, CadValueBase> values)
    {
        bsei.Clear();
        bseh.SetValue(string.Empty);
        System.Collections.Generic.SortedDictionary<int, CadValueBase> sorted = new System.Collections.Generic.SortedDictionary<int, CadValueBase>(values);
        System.Collections.Generic.List<string> chunks = new System.Collections.Generic.List<string>();
        CadStringEntry entry;
        foreach (CadValueBase value in sorted.Values)
        {
            chunks.AddRange(value.GetChunks());
        }
        foreach (string chunk in chunks)
        {
            entry = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001);
            entry.SetValue(DxfTextCodec.cmhx(chunk));
            AppendEntity(entry);
        }
    }

    /// <summary>
    /// Goes through GetEntities, so an unlocked section is rebuilt from raw data before it is
    /// written.
    /// </summary>
    internal void ExportEntities(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        foreach (CadStringEntry entry in GetEntities())
        {
            System.Collections.Generic.List<char> chars = new System.Collections.Generic.List<char>(entry.GetValue52().ToCharArray());
            // Control characters such as carriage return, line feed and tab are dropped from each
            // value before output.
            chars = chars.FindAll(new System.Predicate<char>((char ch) =>
            {
                return !char.IsControl(ch);
            }));
            // The group code written is the entry attribute's integer value as a decimal string.
            writer.cmfj(stream, ((int)entry.GetAttribute()).ToString(), new string(chars.ToArray()), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }
}

#endregion

#region CadIdBufferObject

[Label]
internal sealed partial class CadIdBufferObject : CadEntity8
{
    public CadIdBufferObject()
    {
        // The object type is fixed at construction, and the item list starts empty.
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.IDBUFFER);
        bsfb = new System.Collections.Generic.List<CadStringEntry>();
    }

    public System.Collections.Generic.List<CadStringEntry> GetItems()
    {
        return bsfb;
    }

    public void SetItems(System.Collections.Generic.List<CadStringEntry> items)
    {
        bsfb = items;
    }

    /// <summary>
    /// Dispatches to the visitor's VisitEntity50 overload for this object.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity50(this);
    }
}
#endregion
#region EmptyCadObject

internal sealed class EmptyCadObject
{

    public EmptyCadObject()
    {

    }

}

#endregion
#region EpsImageLoader3

internal sealed class EpsImageLoader3 : EpsLoader
{

    public EpsImageLoader3()
    {

    }


    /// <summary>
    /// The returned byte prefix is what identifies the files that this loader handles.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override byte[] GetSignature()
    {
        return PrefixTable.acha;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public override System.Text.Encoding GetEncoding()
    {
        return System.Text.Encoding.ASCII;
    }

    /// <summary>
    /// Header layout read here: six little-endian Int32 values from offset 4 (PostScript offset and
    /// length, WMF offset and length, TIFF offset and length), then a UInt16 checksum at offset 28.
    /// The image is null when there is no PostScript section.
    /// </summary>
    protected override SelneNo.FileFormats.Eps.EpsImage ReadImage(System.IO.Stream stream)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        int psOffset, wmfLength, tiffLength;
        SelneNo.FileFormats.Eps.EpsImage image;
        long streamLength = stream.Length;
        stream.Seek(4L, System.IO.SeekOrigin.Begin);
        psOffset = reader.ReadInt32();
        // The header ends at byte 30 (the checksum at 28 plus its two bytes), so an earlier
        // PostScript offset would overlap it.
        if (psOffset < 30)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522680411));
        }
        int psLength = reader.ReadInt32();
        // Long arithmetic avoids Int32 overflow in the sum. With a 1000-byte stream, offset 30 and
        // length 2000, the length is cut to 970.
        if (streamLength < (long)psOffset + psLength)
        {
            psLength = (int)(streamLength - psOffset);
        }
        ushort storedChecksum;
        int wmfOffset = reader.ReadInt32();
        wmfLength = reader.ReadInt32();
        // Negative or out-of-range preview fields set the length to 0, which skips that preview
        // instead of failing the load.
        if (wmfOffset < 0 || wmfLength < 0 || streamLength < (long)wmfOffset + wmfLength)
        {
            wmfLength = 0;
        }
        int tiffOffset = reader.ReadInt32();
        tiffLength = reader.ReadInt32();
        if (tiffOffset < 0 || tiffLength < 0 || streamLength < (long)tiffOffset + tiffLength)
        {
            tiffLength = 0;
        }
        byte[] wmfData, tiffData;
        // Computed before the stored value is read. ComputeChecksum seeks to 0 itself, and the
        // explicit seek to 28 follows.
        ushort checksum = ComputeChecksum(reader);
        stream.Seek(28L, System.IO.SeekOrigin.Begin);
        storedChecksum = reader.ReadUInt16();
        // A stored value of 0 or 65535 counts as "no checksum" and is accepted. Any other value
        // must equal the XOR of the first 28 bytes.
        if (storedChecksum != checksum && storedChecksum != 65535 && storedChecksum != 0)
        {
            throw new System.ArgumentException(StringTable.GetString(1522680351));
        }
        image = null;
        if (psLength > 0)
        {
            stream.Seek(psOffset, System.IO.SeekOrigin.Begin);
            image = EpsLoader.Load(stream, SelneNo.FileFormats.Eps.Consts.EpsType.Ps);
            // Packs the section position into one long, with the offset in the high 32 bits and
            // the length in the low 32. Offset 30 and length 970 give (30 << 32) | 970.
            image.dqus = (long)psOffset << 32 | psLength;
        }
        if (wmfLength > 0 && image != null)
        {
            wmfData = new byte[wmfLength];
            stream.Seek(wmfOffset, System.IO.SeekOrigin.Begin);
            stream.Read(wmfData, 0, wmfLength);
            // Both previews are passed to image, so they are skipped when no PostScript section
            // set it.
            image.dmpo(wmfData);
        }
        if (tiffLength > 0 && image != null)
        {
            tiffData = new byte[tiffLength];
            stream.Seek(tiffOffset, System.IO.SeekOrigin.Begin);
            stream.Read(tiffData, 0, tiffLength);
            // The TIFF preview goes to the same dmpo call as the WMF data, after it.
            image.dmpo(tiffData);
        }
        return image;
    }

    /// <summary>
    /// XOR of the first fourteen 16-bit words (bytes 0..27). It leaves the stream at byte 28, and
    /// the caller seeks there explicitly before reading the stored value.
    /// </summary>
    private static ushort ComputeChecksum(System.IO.BinaryReader reader)
    {
        // The reader sits at byte 28 after the header fields, so it must go back to 0 before
        // summing.
        reader.BaseStream.Seek(0L, System.IO.SeekOrigin.Begin);
        ushort checksum = 0;
        for (int i = 0; i < 28; i += 2)
        {
            // BinaryReader reads little-endian, so each word is byte 2i plus byte 2i+1 shifted
            // left by 8.
            checksum = (ushort)(checksum ^ reader.ReadUInt16());
        }
        return checksum;
    }
}

#endregion
#region ArithmeticEncoder


/// <summary>
/// Each Encode* method turns a value into a fixed decision tree of EncodeBit calls with given
/// probabilities. Output bytes are released only once possible carries are resolved, so Flush must
/// be called before ToByteArray to get the final bytes.
/// </summary>
internal sealed class ArithmeticEncoder
{

    public ArithmeticEncoder()
    {

        // The buffer grows in 1024-byte steps through PutByte. A bitCount of -8 means no partial
        // byte is pending.
        buffer = new byte[1024];
        range = 254;
        value = 0;
        runLength = 0;
        bitCount = -8;
        position = 0L;
    }

    /// <summary>
    /// Holds finished output bytes. Only the first position bytes are valid.
    /// </summary>
    private byte[] buffer;

    /// <summary>
    /// Counts pending bits relative to a full byte. Once it goes above 0, EmitByte moves a byte out
    /// of value.
    /// </summary>
    private int bitCount;

    private long position;

    /// <summary>
    /// The current interval width. Any width below 127 is renormalized through the ArithmeticTables
    /// lookups.
    /// </summary>
    private int range;

    /// <summary>
    /// Counts 255 bytes that are held back because a later carry could still turn them into 0.
    /// </summary>
    private int runLength;

    private int value;

    public void EncodeBytes(byte[] data)
    {
        EncodeBytes(data, 0, data.Length);
    }

    /// <summary>
    /// Writes raw bytes only while bitCount is -8, that is, before any bits are coded or right
    /// after Flush. At any other time the call is ignored without error.
    /// </summary>
    public void EncodeBytes(System.Collections.Generic.IList<byte> data, int offset, int count)
    {
        if (bitCount != -8)
        {
            return;
        }
        while (count-- > 0)
        {
            PutByte(data[offset++]);
        }
    }

    public void Flush()
    {
        // Pads with enough zero bits to push out all pending state. From a fresh coder (bitCount
        // -8) it encodes 17 zero bits.
        EncodeBits(0, 9 - bitCount);
        bitCount = 0;
        EmitByte();
    }

    public byte[] ToByteArray()
    {
        // Bytes held in runLength are not copied, so without a prior Flush the result can be
        // short.
        byte[] result = new byte[position];
        System.Array.Copy(buffer, result, (int)position);
        return result;
    }

    public long GetBitCount()
    {
        // A fresh coder gives (0 + 0) * 8 + 8 - 8 = 0. Deferred bytes count because they are sure
        // to be written.
        return (position + runLength) * 8L + 8L + bitCount;
    }

    public long GetByteCount()
    {
        return position;
    }

    public bool EncodeBit(bool bit, int probability)
    {
        // The probability is the share, out of 256, given to a false bit. With range 254 and
        // probability 128, split is 127: false leaves range 127, and true adds 128 to value and
        // leaves range 126, which then needs renormalizing.
        int split = range * probability >> 8;
        if (bit)
        {
            value += split + 1;
            range -= split + 1;
        }
        else
        {
            range = split;
        }
        if (range < 127)
        {
            int shift = ArithmeticTables.bktx[range];
            range = ArithmeticTables.bkty[range];
            value <<= shift;
            bitCount += shift;
            if (bitCount > 0)
            {
                EmitByte();
            }
        }
        // Returns the bit so callers can chain calls in conditions to walk a decision tree.
        return bit;
    }

    public void EncodeBits(int bits, int count)
    {
        // Bits go most significant first: bits 5 with count 3 encode true, false, true.
        for (int mask = 1 << (count - 1); mask != 0; mask >>= 1)
        {
            EncodeDirectBit((bits & mask) != 0);
        }
    }

    public bool EncodeDirectBit(bool bit)
    {
        // An even split, like EncodeBit with probability 128. Renormalizing here always shifts by
        // exactly one bit.
        int split = range >> 1;
        if (bit)
        {
            value += split + 1;
            range -= split + 1;
        }
        else
        {
            range = split;
        }
        if (range < 127)
        {
            range = ArithmeticTables.bkty[range];
            value <<= 1;
            bitCount++;
            if (bitCount > 0)
            {
                EmitByte();
            }
        }
        return bit;
    }

    public void EncodeSegment(int segment)
    {
        // Segment 1 or 3 takes the first branch (probability 156), which then tells 1 from 3.
        // Segment 0 or 2 is told apart with probability 163. Segment 3 encodes true, false.
        if (EncodeBit(segment == 1 || segment == 3, 156))
        {
            EncodeBit(segment == 1, 128);
            return;
        }
        EncodeBit(segment == 2, 163);
    }

    public int EncodeClass(int value, byte[] probabilities)
    {
        // Each step tests one value in order. Value 5 encodes true (not 0), true (not 1), true
        // (not 2), false (not 6 or more), true (not 3), true (not 4). Values of 6 and above
        // continue through probabilities 6 to 8 instead.
        if (EncodeBit(value != 0, probabilities[0]) && EncodeBit(!(value == 1), probabilities[1]) && EncodeBit(!(value == 2), probabilities[2]))
        {
            if (!EncodeBit((value >= 6), probabilities[3]))
            {
                if (EncodeBit(!(value == 3), probabilities[4]))
                {
                    EncodeBit(!(value == 4), probabilities[5]);
                }
            }
            else if (EncodeBit(!(value == 6), probabilities[6]) && EncodeBit(!(value == 7), probabilities[7]))
            {
                EncodeBit(!(value == 8), probabilities[8]);
            }
        }
        return value;
    }

    public void EncodeTwoBits(int value, byte[] probabilities)
    {
        // The first bit picks which probability the low bit uses. Value 3 encodes true with
        // probabilities[0], then true with probabilities[2].
        int index = 0;
        if (EncodeBit((value >= 2), probabilities[0]))
        {
            index++;
        }
        EncodeBit((value & 1) != 0, probabilities[index + 1]);
    }

    /// <summary>
    /// A zero costs one direct bit. Otherwise the magnitude is shifted left with the sign in bit 0.
    /// Value -3 with bits 4 encodes true, then 7 in five bits (00111).
    /// </summary>
    public void EncodeSignedValue(int value, int bits)
    {
        if (!EncodeDirectBit(value != 0))
        {
            return;
        }
        if (value < 0)
        {
            EncodeBits(-value << 1 | 1, bits + 1);
            return;
        }
        EncodeBits(value << 1, bits + 1);
    }

    public void EncodeSizeClass(int value)
    {
        // Value 0 encodes one false, value 2 encodes true then false, and value 3 encodes true,
        // true, false.
        if (EncodeBit(value != 0, 142) && EncodeBit(!(value == 2), 114))
        {
            EncodeBit(!(value == 3), 183);
        }
    }

    public void EncodeTable(PredictionTables tables)
    {
        // Covers 4 × 8 × 3 × 11 = 1056 entries. Each gets a flag coded with its bksa probability,
        // and only entries that differ from the bksd default also get their 8-bit value.
        for (int t = 0; t < 4; t++)
        {
            for (int b = 0; b < 8; b++)
            {
                for (int c = 0; c < 3; c++)
                {
                    for (int p = 0; p < 11; p++)
                    {
                        byte coefficient = tables.GetCoefficientBytes()[t][b][c][p];
                        bool changed = !(coefficient == ArithmeticTables.bksd[t][b][c][p]);
                        if (EncodeBit(changed, ArithmeticTables.bksa[t][b][c][p]))
                        {
                            EncodeBits(coefficient, 8);
                        }
                    }
                }
            }
        }
        // The initialized flag is a direct bit, and the fill value follows only when the flag is
        // true.
        if (EncodeDirectBit(tables.GetIsInitialized()))
        {
            EncodeBits(tables.GetFillValue(), 8);
        }
    }

    /// <summary>
    /// The bits above the pending count form the next byte, and bit 256 is a carry into the
    /// previous byte. A carry adds one to the last stored byte and writes held bytes as 0; with no
    /// carry they are written as 255. With two held bytes and output 0x103, the last byte is
    /// incremented, then 00, 00 and 03 are written.
    /// </summary>
    private void EmitByte()
    {
        int shift = 8 + bitCount;
        int output = value >> shift;
        value -= output << shift;
        bitCount -= 8;
        if ((output & 255) != 255)
        {
            if ((output & 256) != 0 && position > 0L)
            {
                buffer[position - 1L]++;
            }
            if (runLength > 0)
            {
                int fill = ((output & 256) != 0 ? 0 : 255);
                while (runLength > 0)
                {
                    PutByte((byte)fill);
                    runLength--;
                }
            }
            PutByte((byte)output);
            return;
        }
        // A 255 byte is held back because a later carry would have to ripple through it.
        runLength++;
    }

    private void PutByte(byte data)
    {
        if (position >= buffer.Length)
        {
            System.Array.Resize(ref buffer, buffer.Length + 1024);
        }
        buffer[position++] = data;
    }
}

#endregion
#region OdConnectorLoader

internal sealed class OdConnectorLoader : OdStyledObjectReader
{

    public OdConnectorLoader()
    {

    }


    /// <summary>
    /// Returns without change unless the object is a connector and the node exists.
    /// </summary>
    protected override void ReadStyledChildren(OdDocumentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject odObject, System.Xml.XmlNode node)
    {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdConnector connector = odObject as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdConnector;
        if (connector == null)
        {

            return;
        }
        if (node == null)
        {

            return;
        }
        string pathData = OdXmlParser.ReadStringAttribute(node.Attributes, StringTable.GetString(1522718616));
        SelneNo.PointF point1, point2;
        OdXmlParser.ReadPointPair(node.Attributes, out point1, out point2);
        connector.Point1 = point1;
        connector.Point2 = point2;
        // Width and height are point2 minus point1, so they are negative when the second point
        // lies left of or above the first.
        connector.Rectangle = new SelneNo.RectangleF(connector.Point1.X, connector.Point1.Y, connector.Point2.X - connector.Point1.X, connector.Point2.Y - connector.Point1.Y);
        SelneNo.Rectangle bounds = OdXmlParser.ReadClipBounds(node.Attributes);
        double scaleX = 1d, scaleY = 1d;
        // The scale maps clip-bound units to the connector's size and stays 1 when a bound
        // dimension is not positive. Width 200 against bound width 100 gives scaleX 2, and Abs
        // removes the sign of a reversed rectangle.
        if (bounds.Width > 0)
        {
            scaleX = System.Math.Abs(connector.Rectangle.Width / bounds.Width);
        }
        if (bounds.Height > 0)
        {
            scaleY = System.Math.Abs(connector.Rectangle.Height / bounds.Height);
        }
        SelneNo.PointF origin = SelneNo.PointF.Empty;
        connector.PathCommands = OdPathConverter.ParsePathData(pathData, connector, scaleX, scaleY, origin, true);
        if (connector.PathCommands.Length != 0)
        {
            // Marks the first path command as absolute, so the path starts at a fixed position.
            connector.PathCommands[0].AbsoluteCoordinates = true;
        }
    }
}

#endregion
#region WmfRecordHandler

/// <summary>
/// Subclasses read one WMF record into an object and write the selection of an object's handle.
/// </summary>
internal abstract class WmfRecordHandler
{

    public abstract void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record);

    public abstract void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer);

    protected WmfRecordHandler()
    {
    }
}

#endregion
#region ImageHeaderState

/// <summary>
/// A plain state holder. None of its setters check values.
/// </summary>
internal sealed class ImageHeaderState
{
    private uint sourceOffset;

    private int sourceLength;

    private int[] indexTable;

    private bool hasCompression;

    private bool hasEncryption;

    private bool isReadOnly;

    private bool isHidden;

    private bool isLocked;

    public ImageHeaderState()
    {
    }

    public uint GetSourceOffset()
    {
        return sourceOffset;
    }

    public void SetSourceOffset(uint value)
    {
        sourceOffset = value;
    }

    public int GetSourceLength()
    {
        return sourceLength;
    }

    public void SetSourceLength(int value)
    {
        sourceLength = value;
    }

    public int[] GetIndexTable()
    {
        return indexTable;
    }

    public void SetIndexTable(int[] value)
    {
        indexTable = value;
    }

    public bool GetHasCompression()
    {
        return hasCompression;
    }

    public void SetHasCompression(bool value)
    {
        hasCompression = value;
    }

    public bool GetHasEncryption()
    {
        return hasEncryption;
    }

    public void SetHasEncryption(bool value)
    {
        hasEncryption = value;
    }

    public bool GetIsReadOnly()
    {
        return isReadOnly;
    }

    public void SetIsReadOnly(bool value)
    {
        isReadOnly = value;
    }

    public bool GetIsHidden()
    {
        return isHidden;
    }

    public void SetIsHidden(bool value)
    {
        isHidden = value;
    }

    public bool GetIsLocked()
    {
        return isLocked;
    }

    public void SetIsLocked(bool value)
    {
        isLocked = value;
    }
}

#endregion
#region DoubleListHolder

internal sealed class DoubleListHolder : PropertyContainer
{
    private System.Collections.Generic.List<double> values;

    public DoubleListHolder()
    {
        // Registers a binding with a getter, a setter through SetValuesObject, the list type and
        // two names from StringTable. The setter cast throws InvalidCastException for any other
        // type.
        entries.Add(new ActionBinding(new ValueFactory<object>(() =>
        {
            return GetValues();
        }), new System.Action<object>(SetValuesObject), typeof(System.Collections.Generic.List<double>), new string[] { StringTable.GetString(1522738899), StringTable.GetString(1522932355) }));
    }


    public System.Collections.Generic.List<double> GetValues()
    {
        return values;
    }

    public void SetValues(System.Collections.Generic.List<double> list)
    {
        values = list;
    }

    private void SetValuesObject(object value)
    {
        SetValues((System.Collections.Generic.List<double>)value);
    }
}

#endregion
#region PropertyBag2

internal sealed class PropertyBag2 : PropertyContainer
{
    private string name;

    private ItemRegistry<ValueBinding3> primaryItems;

    private ItemRegistry<ValueBinding2> secondaryItems;

    private ItemRegistry<object> objectItems;

    private ItemRegistry<object> extraObjects;

    private SettingsContainer activeItem;

    /// <summary>
    /// Registers six getter/setter bindings, one per field, each with its type and a pair of names.
    /// Two of the pairs have an empty second name.
    /// </summary>
    public PropertyBag2()
    {
        entries.Add(new ActionBinding(new ValueFactory<object>(GetNameObject), new System.Action<object>((object value) =>
        {
            SetName((string)value);
        }), typeof(string), new string[] { StringTable.GetString(1522890353), StringTable.GetString(1522932355) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetPrimaryItemsObject), new System.Action<object>(SetPrimaryItemsObject), typeof(ItemRegistry<ValueBinding3>), new string[] { StringTable.GetString(1522738360), StringTable.GetString(1522687968) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetSecondaryItemsObject), new System.Action<object>(SetSecondaryItemsObject), typeof(ItemRegistry<ValueBinding2>), new string[] { StringTable.GetString(1522738325), StringTable.GetString(1522738390) }));
        entries.Add(new ActionBinding(new ValueFactory<object>(() =>
        {
            return GetObjectItems();
        }), new System.Action<object>((object value) =>
        {
            SetObjectItems((ItemRegistry<object>)value);
        }), typeof(ItemRegistry<object>), new string[] { StringTable.GetString(1522738330), string.Empty }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetExtraObjectsObject), new System.Action<object>(SetExtraObjectsObject), typeof(ItemRegistry<object>), new string[] { StringTable.GetString(1522738312), string.Empty }));
        entries.Add(new ActionBinding(new ValueFactory<object>(GetActiveItemObject), new System.Action<object>((object value) =>
        {
            SetActiveItem((SettingsContainer)value);
        }), typeof(SettingsContainer), new string[] { StringTable.GetString(1522739040), StringTable.GetString(1522739027) }));
    }

    public string GetName()
    {
        // The name is normalized through EnsurePrefix both here and in SetName, and the result is
        // stored back in the field.
        name = ZeroWidthText.EnsurePrefix(name);
        return name;
    }

    public void SetName(string value)
    {
        name = ZeroWidthText.EnsurePrefix(value);
    }

    public ItemRegistry<ValueBinding3> GetPrimaryItems()
    {
        return primaryItems;
    }

    public void SetPrimaryItems(ItemRegistry<ValueBinding3> value)
    {
        primaryItems = value;
    }

    public ItemRegistry<ValueBinding2> GetSecondaryItems()
    {
        return secondaryItems;
    }

    public void SetSecondaryItems(ItemRegistry<ValueBinding2> value)
    {
        secondaryItems = value;
    }

    public ItemRegistry<object> GetObjectItems()
    {
        return objectItems;
    }

    public void SetObjectItems(ItemRegistry<object> value)
    {
        objectItems = value;
    }

    public ItemRegistry<object> GetExtraObjects()
    {
        return extraObjects;
    }

    public void SetExtraObjects(ItemRegistry<object> value)
    {
        extraObjects = value;
    }

    public SettingsContainer GetActiveItem()
    {
        return activeItem;
    }

    public void SetActiveItem(SettingsContainer value)
    {
        activeItem = value;
    }

    private object GetNameObject()
    {
        return GetName();
    }

    private object GetPrimaryItemsObject()
    {
        return GetPrimaryItems();
    }

    private void SetPrimaryItemsObject(object value)
    {
        SetPrimaryItems((ItemRegistry<ValueBinding3>)value);
    }

    private object GetSecondaryItemsObject()
    {
        return GetSecondaryItems();
    }

    private void SetSecondaryItemsObject(object value)
    {
        SetSecondaryItems((ItemRegistry<ValueBinding2>)value);
    }

    private object GetExtraObjectsObject()
    {
        return GetExtraObjects();
    }

    private void SetExtraObjectsObject(object value)
    {
        SetExtraObjects((ItemRegistry<object>)value);
    }

    private object GetActiveItemObject()
    {
        return GetActiveItem();
    }
}

#endregion
#region SkipHeaderRecord

internal sealed class SkipHeaderRecord : RecordHandler
{
    public SkipHeaderRecord()
    {
    }

    public override void ReadRecord(StreamFilterState state)
    {
        // Skips 7 bytes from the current position, then reads the length field. A stored 100 sets
        // the offset to 116.
        state.GetStream().Seek(7L, System.IO.SeekOrigin.Current);
        SetOffset(state.GetReader().ReadInt32() + 16);
    }
}

#endregion
#region StackDepthTracker

internal sealed class StackDepthTracker : ElementBase2
{
    public StackDepthTracker() : base(new NameMapper())
    {
    }

    public void PushNewCounter()
    {
        // Pushes a new ByteText built from the stack's bqtx value.
        GetTextStyles().Push(new ByteText(GetTextStyles().bqtx()));
    }

    public void PushEntryLength()
    {
        // Replaces the top of the stack with its length.
        GetTextStyles().Push(PopLength());
    }

    private int PopLength()
    {
        return GetItemLength(GetTextStyles().Pop());
    }

    private int GetItemLength(object item)
    {
        // Anything other than a ByteText is cast to KeyHolder, and the cast throws
        // InvalidCastException for other types.
        if (!(item is ByteText))
        {
            return ((KeyHolder)item).dqhf.Length;
        }
        return ((ByteText)item).GetLength();
    }
}

#endregion
#region ContextHolder3

internal sealed class ContextHolder3
{
    private Jpeg2000Tile primaryContext;

    private ImageInfo secondaryContext;

    public ContextHolder3()
    {

    }

    public Jpeg2000Tile GetPrimaryContext()
    {
        return primaryContext;
    }

    public void SetPrimaryContext(Jpeg2000Tile value)
    {
        primaryContext = value;
    }

    public ImageInfo GetSecondaryContext()
    {
        return secondaryContext;
    }

    public void SetSecondaryContext(ImageInfo value)
    {
        secondaryContext = value;
    }
}

#endregion
#region MathUtils2

internal sealed class MathUtils2
{
    public MathUtils2()
    {

    }

    public static int CeilShiftRight(int value, int shift)
    {
        // Gives ceil(value / 2^shift) using long addition so that value plus the rounding term
        // cannot overflow. Value 5 with shift 2 gives (5 + 3) >> 2 = 2, and -5 gives -1.
        return (int)((long)value + (1 << shift) - 1 >> shift);
    }

    public static int Clamp(int value, int min, int max)
    {
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return value;
    }

    public static int ShiftRight(int value, int shift)
    {
        // An arithmetic shift, so negative values round toward negative infinity: -5 >> 1 is -3.
        return value >> shift;
    }

    /// <summary>
    /// Gives floor(log2), with 0 and 1 both returning 0. Value 10 gives 3.
    /// </summary>
    public static uint Log2(uint value)
    {
        uint result = 0;
        while (value > 1)
        {
            value >>= 1;
            result++;
        }
        return result;
    }

    public static int DivideCeiling(int dividend, int divisor)
    {
        if (divisor == 0)
        {
            throw new System.Exception(StringTable.GetString(1522705866));
        }
        // For positive operands this gives the ceiling: 10 and 4 give 13 / 4 = 3.
        return (dividend + divisor - 1) / divisor;
    }
}

#endregion
#region ServiceLoader

internal sealed class ServiceLoader : PropertyEntity
{
    /// <summary>
    /// The context comes from a static method because constructor-initializer arguments cannot use
    /// instance members.
    /// </summary>
    public ServiceLoader(ConfigBundle bundle, bool flag = false) : base(CreateContext(), bundle, flag)
    {
    }

    private static CommandContext CreateContext()
    {
        return new TypeLabel<ServiceLoader>();
    }
}
#endregion
