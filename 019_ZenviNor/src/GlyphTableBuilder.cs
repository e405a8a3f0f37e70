/*
 * Reads a table of glyph offsets and the glyph data they point into through one shared reader. It
 * either rebuilds a smaller table pair for the glyphs named in a map, or decodes glyph outlines
 * into point buffers. BuildTables runs ReadOffsets, CopyGlyphs and WriteIndex in that order,
 * because WriteIndex serializes the newOffsets that CopyGlyphs fills; the three output streams
 * exist only after that run. BuildGlyphs also reads the offsets first, then decodes each glyph
 * through LoadGlyph, which recurses into composite components. The shortOffsets flag selects
 * halved 16-bit or plain 32-bit offset entries, for both reading and writing.
 */
using System.Collections.Generic;
using System.IO;

internal sealed partial class GlyphTableBuilder
{
    private EndianBinaryReader reader;

    /// <summary>
    /// When true, each index entry is a 16-bit value holding half the byte offset. Otherwise each
    /// entry is a 32-bit byte offset.
    /// </summary>
    private bool shortOffsets;

    /// <summary>
    /// Byte offsets relative to the data table start. Glyph i spans offsets[i] up to offsets[i+1],
    /// so the last entry only marks where the final glyph ends.
    /// </summary>
    private int[] offsets;

    /// <summary>
    /// Positions in dataStream where each copied glyph starts, plus one final end position.
    /// </summary>
    private IntList2 newOffsets;

    private MemoryStream indexStream;

    private MemoryStream dataStream;

    /// <summary>
    /// Receives each copied glyph's SparseTable entry, in the same order as the glyphs are copied.
    /// </summary>
    private MemoryStream componentStream;

    /// <summary>
    /// Glyph indices currently being loaded along the recursion path. A component that refers back
    /// to one of them is skipped, so the recursion cannot loop forever.
    /// </summary>
    private readonly HashSet<int> loadingGlyphs = new HashSet<int>();

    internal GlyphTableBuilder(EndianBinaryReader reader, bool shortOffsets)
    {
        this.reader = reader;
        this.shortOffsets = shortOffsets;
    }

    internal MemoryStream GetIndexStream()
    {
        return indexStream;
    }

    internal MemoryStream GetDataStream()
    {
        return dataStream;
    }

    internal MemoryStream GetComponentStream()
    {
        return componentStream;
    }

    /// <summary>
    /// The result is the number of copied glyphs, and this includes components appended to glyphMap
    /// during copying. For example, three mapped glyphs plus one added component give five offsets,
    /// so the result is 4.
    /// </summary>
    internal int BuildTables(FileHeader15 indexHeader, FileHeader15 dataHeader, SparseTable entries, SortedKeyList glyphMap)
    {
        ReadOffsets(indexHeader);
        CopyGlyphs(dataHeader, entries, glyphMap);
        WriteIndex();
        return newOffsets.GetCount() - 1;
    }

    /// <summary>
    /// Results are keyed by each glyph's position in the inverted map, and each glyph is decoded at
    /// scale 1.
    /// </summary>
    internal Dictionary<int, ViewState2> BuildGlyphs(FileHeader15 indexHeader, FileHeader15 dataHeader, SortedKeyList glyphMap, int size)
    {
        ReadOffsets(indexHeader);
        Dictionary<int, ViewState2> glyphs = new Dictionary<int, ViewState2>();
        // glyphMap maps original glyph index to new index. Inverting it lets the loop visit new
        // indices and look up the original glyph to read.
        SortedKeyList reverseMap = InvertMap(glyphMap);
        for (int i = 0; i < reverseMap.GetCount(); i++)
        {
            ViewState2 glyph = new ViewState2(size);
            int glyphIndex = (int)reverseMap.GetValueAt(i);
            LoadGlyph(glyphIndex, dataHeader, glyph, 1f, 1f);
            glyphs[i] = glyph;
        }
        return glyphs;
    }

    private void LoadGlyph(int glyphIndex, FileHeader15 dataHeader, ViewState2 glyph, float scaleX, float scaleY)
    {
        // HashSet.Add returns false for an index already being loaded, which leaves the glyph
        // unchanged.
        if (!loadingGlyphs.Add(glyphIndex))
        {
            return;
        }
        try
        {
            // A glyph whose next offset is not past its own offset has no data and adds nothing.
            // For the last entry this check is skipped.
            if (glyphIndex + 1 < offsets.Length && offsets[glyphIndex + 1] - offsets[glyphIndex] <= 0)
            {
                return;
            }
            reader.GetBaseStream().Position = dataHeader.Offset + offsets[glyphIndex];
            // The contour count is only peeked at here. The rewind lets both loaders read the
            // glyph header from its start.
            short contourCount = reader.ReadInt16();
            reader.GetBaseStream().Position -= 2L;
            // A negative contour count marks a composite glyph built from other glyphs.
            if (contourCount < 0)
            {
                LoadCompositeGlyph(glyph, dataHeader, scaleX, scaleY);
                return;
            }
            LoadSimpleGlyph(glyph, scaleX, scaleY);
        }
        finally
        {
            // Removing the index afterwards lets sibling components reuse the same glyph. Only
            // references back up the current path are blocked.
            loadingGlyphs.Remove(glyphIndex);
        }
    }

    private void LoadCompositeGlyph(ViewState2 glyph, FileHeader15 dataHeader, float parentScaleX, float parentScaleY)
    {
        // Skips the contour count. The next four Int16 values fill row, column, layer and level.
        reader.ReadInt16();
        glyph.SetRow(reader.ReadInt16());
        glyph.SetColumn(reader.ReadInt16());
        glyph.SetLayer(reader.ReadInt16());
        glyph.SetLevel(reader.ReadInt16());
        GlyphFlag flags;
        do
        {
            // Each component record starts unscaled.
            float scaleX = 1f;
            float scaleY = 1f;
            flags = (GlyphFlag)reader.ReadUInt16();
            int componentIndex = reader.ReadUInt16();
            int argument1;
            int argument2;
            // Op01 selects two 16-bit arguments; otherwise the two arguments are single bytes.
            if ((flags & GlyphFlag.Op01) != 0u)
            {
                argument1 = reader.ReadUInt16();
                argument2 = reader.ReadUInt16();
            }
            else
            {
                argument1 = reader.ReadByte();
                argument2 = reader.ReadByte();
            }
            // Op08 reads one scale for both axes, and Op64 reads separate x and y scales. Op128
            // reads four values only to advance the stream, so the scale stays at 1.
            if ((flags & GlyphFlag.Op08) != 0u)
            {
                scaleX = ReadScale();
                scaleY = scaleX;
            }
            else if ((flags & GlyphFlag.Op64) != 0u)
            {
                scaleX = ReadScale();
                scaleY = ReadScale();
            }
            else if ((flags & GlyphFlag.Op128) != 0u)
            {
                ReadScale();
                ReadScale();
                ReadScale();
                ReadScale();
            }
            // LoadGlyph moves the reader to the component's data. Restoring this position
            // afterwards lets the next component record be read.
            long position = reader.GetBaseStream().Position;
            // Only when both Op02 and Op04 are set do the arguments become an offset, scaled by
            // 10, that is added to the buffer.
            if ((flags & GlyphFlag.Op02) != 0u && (flags & GlyphFlag.Op04) != 0u)
            {
                if ((flags & GlyphFlag.Op01) == 0u)
                {
                    // Byte arguments are sign-extended. For example, bytes 0xFF and 0x02 become -1
                    // and 20, giving an offset of (-10, 20).
                    argument1 = (sbyte)argument1;
                    argument2 = (sbyte)argument2 * 10;
                }
                else if ((argument2 & 0x8000) != 0)
                {
                    // Manual two's-complement for a 16-bit argument2. For example, 0xFFFE gives (1
                    // + 1) = 2, so the result is -20.
                    argument2 = -((argument2 ^ 0xFFFF) + 1) * 10;
                }
                else
                {
                    argument2 *= 10;
                }
                // The short cast sign-extends a 16-bit argument1 in the same way, so 0xFFFE
                // becomes -2 and then -20.
                glyph.GetBuffer().AddOffset((short)argument1 * 10, argument2);
            }
            // Scales multiply down the nesting, so a 0.5 component inside a 0.5 component is drawn
            // at 0.25.
            LoadGlyph(componentIndex, dataHeader, glyph, scaleX * parentScaleX, scaleY * parentScaleY);
            reader.GetBaseStream().Position = position;
        }
        while ((flags & GlyphFlag.Op32) != 0u);
        // Trailing instructions after the last component are read and discarded.
        if ((flags & GlyphFlag.Op256) != 0u)
        {
            int instructionLength = reader.ReadUInt16();
            reader.ReadBytes(instructionLength);
        }
    }

    private void LoadSimpleGlyph(ViewState2 glyph, float scaleX, float scaleY)
    {
        int contourCount = reader.ReadInt16();
        glyph.SetRow(reader.ReadInt16());
        glyph.SetColumn(reader.ReadInt16());
        glyph.SetLayer(reader.ReadInt16());
        glyph.SetLevel(reader.ReadInt16());
        // One end point index per contour.
        int[] endPoints = new int[contourCount];
        for (int i = 0; i < contourCount; i++)
        {
            endPoints[i] = reader.ReadUInt16();
        }
        // pointCount becomes the largest end point index plus one. For example, end points {3, 7}
        // give 4 and then 8. No contours gives 0 points.
        int pointCount = 0;
        for (int j = 0; j < endPoints.Length; j++)
        {
            pointCount = 1 + ((pointCount < endPoints[j]) ? endPoints[j] : pointCount);
        }
        // The instruction bytes are skipped.
        int instructionLength = reader.ReadUInt16();
        reader.ReadBytes(instructionLength);
        byte[] pointFlags = new byte[pointCount];
        for (int k = 0; k < pointCount; k++)
        {
            byte flag = reader.ReadByte();
            pointFlags[k] = flag;
            // If element 3 of the flag bits is set, the next byte says how many following points
            // reuse this flag. For example, a repeat count of 2 at k = 0 fills flags 0 to 2, and
            // the loop resumes at 3. The k + 1 < pointCount test keeps the repeat inside the
            // array.
            if (ConversionUtilities.ByteToBits(pointFlags[k])[3])
            {
                int repeatCount = reader.ReadByte();
                for (int l = 0; l < repeatCount && k + 1 < pointCount; l++)
                {
                    k++;
                    pointFlags[k] = flag;
                }
            }
        }
        int[] xCoordinates = new int[pointCount];
        for (int m = 0; m < pointCount; m++)
        {
            bool[] bits = ConversionUtilities.ByteToBits(pointFlags[m]);
            // With bits[1] set, the value is one byte, and bits[4] set makes it positive.
            // Otherwise a set bits[4] leaves the value at 0 and reads nothing, and a clear bits[4]
            // reads a signed Int16. Values are stored as read, not summed with earlier points.
            if (bits[1])
            {
                xCoordinates[m] = reader.ReadByte() * (bits[4] ? 1 : -1);
            }
            else
            {
                xCoordinates[m] = (bits[4] ? xCoordinates[m] : reader.ReadInt16());
            }
        }
        int[] yCoordinates = new int[pointCount];
        for (int n = 0; n < pointCount; n++)
        {
            // The y values follow the same scheme as x, using bits[2] and bits[5].
            bool[] bits = ConversionUtilities.ByteToBits(pointFlags[n]);
            if (bits[2])
            {
                yCoordinates[n] = reader.ReadByte() * (bits[5] ? 1 : -1);
            }
            else
            {
                yCoordinates[n] = (bits[5] ? yCoordinates[n] : reader.ReadInt16());
            }
        }
        int contourIndex = 0;
        for (int p = 0; p < pointCount; p++)
        {
            bool[] bits = ConversionUtilities.ByteToBits(pointFlags[p]);
            // A point closes a contour when its index equals the current end point. The next end
            // point is then checked.
            bool isEndPoint = contourIndex < endPoints.Length && endPoints[contourIndex] == p;
            if (isEndPoint)
            {
                contourIndex++;
            }
            // The coordinates are scaled, then truncated toward zero by the int cast. For example,
            // 7 * 0.5 = 3.5 becomes 3. bits[0] is passed along with the contour-end flag.
            glyph.GetBuffer().AddPoint((int)(((float)xCoordinates[p]) * scaleX), (int)(((float)yCoordinates[p]) * scaleY), bits[0], isEndPoint);
        }
    }

    /// <summary>
    /// Reads a 2.14 fixed-point value: the top two bits are the signed integer part and the low 14
    /// bits are the fraction. For example, 0x4000 gives 1.0, 0x2000 gives 0.5, and 0xC000 gives
    /// -1.0.
    /// </summary>
    private float ReadScale()
    {
        short value = reader.ReadInt16();
        int integerPart = (int)(value >> 14);
        return (float)integerPart + (float)(value & 16383) / 16384f;
    }

    private void ReadOffsets(FileHeader15 indexHeader)
    {
        reader.GetBaseStream().Position = indexHeader.Offset;
        if (shortOffsets)
        {
            // Each 16-bit entry is doubled back to a byte offset, so a stored 16 means 32. An odd
            // trailing byte is dropped by the integer division.
            int shortCount = indexHeader.Length / 2;
            offsets = new int[shortCount];
            for (int i = 0; i < shortCount; i++)
            {
                offsets[i] = reader.ReadUInt16() * 2;
            }
            return;
        }
        // Each 4-byte entry is read directly as a byte offset.
        int longCount = indexHeader.Length / 4;
        offsets = new int[longCount];
        for (int j = 0; j < longCount; j++)
        {
            offsets[j] = reader.ReadInt32();
        }
    }

    private void WriteIndex()
    {
        indexStream = new MemoryStream();
        BinaryPayloadWriter3 writer = new BinaryPayloadWriter3(indexStream);
        // Halving is exact because CopyGlyphs pads every glyph to an even position.
        if (shortOffsets)
        {
            for (int i = 0; i < newOffsets.GetCount(); i++)
            {
                writer.WriteInt16(newOffsets[i] / 2);
            }
            return;
        }
        for (int j = 0; j < newOffsets.GetCount(); j++)
        {
            writer.WriteInt(newOffsets[j]);
        }
    }

    /// <summary>
    /// Copies each mapped glyph into dataStream in new-index order. Components not yet in glyphMap
    /// are appended to both maps, and because the loop re-reads the count, they are copied later in
    /// the same pass. Composite records are rewritten with the component index remapped; simple
    /// glyphs are copied byte for byte.
    /// </summary>
    private void CopyGlyphs(FileHeader15 dataHeader, SparseTable entries, SortedKeyList glyphMap)
    {
        SortedKeyList reverseMap = InvertMap(glyphMap);
        newOffsets = new IntList2();
        dataStream = new MemoryStream();
        BinaryPayloadWriter3 dataWriter = new BinaryPayloadWriter3(dataStream);
        componentStream = new MemoryStream();
        BinaryPayloadWriter3 componentWriter = new BinaryPayloadWriter3(componentStream);
        for (int i = 0; i < reverseMap.GetCount(); i++)
        {
            // The start is recorded before writing, so an empty glyph gets the same offset as the
            // next glyph and its length reads as 0.
            newOffsets.Add((int)dataWriter.GetStream().Position);
            int glyphIndex = (int)reverseMap.GetValueAt(i);
            reader.GetBaseStream().Position = dataHeader.Offset + offsets[glyphIndex];
            // Requires an offset entry after glyphIndex.
            int glyphLength = offsets[glyphIndex + 1] - offsets[glyphIndex];
            if (glyphLength > 0)
            {
                short contourCount = reader.ReadInt16();
                if (contourCount < 0)
                {
                    dataWriter.WriteInt16((int)contourCount);
                    // The eight bytes after the count, which are the four header Int16 values, are
                    // copied unchanged.
                    byte[] bounds = reader.ReadBytes(8);
                    dataWriter.WriteBytes(bounds, 0, bounds.Length);
                    GlyphFlag flags;
                    do
                    {
                        flags = (GlyphFlag)reader.ReadUInt16();
                        dataWriter.WriteInt16((int)flags);
                        int componentIndex = reader.ReadUInt16();
                        object mappedIndex = glyphMap[componentIndex];
                        int newIndex;
                        if (mappedIndex != null)
                        {
                            newIndex = (int)mappedIndex;
                        }
                        else
                        {
                            // A new component index is one past the highest key in the inverted
                            // map. For example, if the highest key is 9, the component gets 10.
                            newIndex = reverseMap.GetKeyAt(reverseMap.GetCount() - 1) + 1;
                            glyphMap.Add(componentIndex, newIndex);
                            reverseMap.Add(newIndex, componentIndex);
                        }
                        // The arguments and scale values are copied raw, using the size that
                        // GetArgumentSize derives from the flags.
                        byte[] arguments = reader.ReadBytes(GetArgumentSize(flags));
                        dataWriter.WriteInt16(newIndex);
                        dataWriter.WriteBytes(arguments, 0, arguments.Length);
                    }
                    while ((flags & GlyphFlag.Op32) != 0u);
                    if ((flags & GlyphFlag.Op256) != 0u)
                    {
                        int instructionLength = reader.ReadUInt16();
                        byte[] instructions = reader.ReadBytes(instructionLength);
                        dataWriter.WriteInt16(instructionLength);
                        dataWriter.WriteBytes(instructions, 0, instructions.Length);
                    }
                }
                else
                {
                    // Rewinds over the contour count so the whole glyph is copied.
                    reader.GetBaseStream().Position -= 2L;
                    byte[] glyphData = reader.ReadBytes(glyphLength);
                    dataWriter.WriteBytes(glyphData, 0, glyphData.Length);
                }
                // Pads to an even position so that the halved 16-bit index can represent the next
                // offset.
                if (ConversionUtilities.IsOdd(dataWriter.GetStream().Position))
                {
                    dataWriter.WriteByte(0);
                }
            }
            // A SparseTable entry is written for every glyph, including empty ones.
            entries.GetEntry(glyphIndex).WriteTo(componentWriter);
        }
        // The final offset marks the end of the last glyph.
        newOffsets.Add((int)dataWriter.GetStream().Position);
    }

    /// <summary>
    /// Matches what LoadCompositeGlyph reads: 2 or 4 argument bytes, plus 2, 4 or 8 bytes of scale
    /// values. For example, Op01 together with Op64 gives 4 + 4 = 8.
    /// </summary>
    private static int GetArgumentSize(GlyphFlag flags)
    {
        int size;
        if ((flags & GlyphFlag.Op01) != 0u)
        {
            size = 4;
        }
        else
        {
            size = 2;
        }
        if ((flags & GlyphFlag.Op08) != 0u)
        {
            size += 2;
        }
        else if ((flags & GlyphFlag.Op64) != 0u)
        {
            size += 4;
        }
        else if ((flags & GlyphFlag.Op128) != 0u)
        {
            size += 8;
        }
        return size;
    }

    /// <summary>
    /// Swaps keys and values, giving new index to original index.
    /// </summary>
    private static SortedKeyList InvertMap(SortedKeyList map)
    {
        SortedKeyList inverted = new SortedKeyList();
        for (int i = 0; i < map.GetCount(); i++)
        {
            int key = map.GetKeyAt(i);
            int value = (int)map.GetValueAt(i);
            inverted.Add(value, key);
        }
        return inverted;
    }
}
