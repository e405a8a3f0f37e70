/*
 * Decodes one compressed triangle-mesh block into an index list, float positions and normals.
 * TryReadHeader reads only the fixed header so a caller can size its buffers. TryDecode then
 * parses the header, reads the dictionary of settings into a DecodeState2 and a MeshBuffer hash
 * table, and turns the command stream into triangles. Format 2 builds a corner table and decodes
 * attributes from a bit stream by crossing triangle edges; formats 0 and 1 record three predictor
 * vertices per vertex and decode positions from them. TryRemapIndices then drops removed vertices
 * and substitutes referenced ones before dequantizing. Each step returns false on malformed input,
 * and TryDecode turns any exception into false.
 */
using System;
using System.Collections.Generic;

internal static partial class GeometryDecoder
{
    /// <summary>
    /// Default bit width for each of the six quantization axes when the dictionary has no explicit
    /// widths; with 11 bits MaxQuantized gives 2047 as the largest quantized value.
    /// </summary>
    private static int DefaultQuantizationBits = 11;
    /// <summary>
    /// Flag bits tested against state.Field01 in TryReadDictionary. Each set flag adds one count,
    /// or a group of values, to the dictionary in the order the flags are tested, so the bit
    /// assignments and that order must match the encoder.
    /// </summary>
    private static int HasLengthsFlag = 1;
    private static int HasReferencesFlag = 2;
    private static int HasReferenceOffsetsFlag = 4;
    private static int HasBackReferencesFlag = 8;
    private static int HasVertexReferencesFlag = 16;
    private static int HasQuantizationFlag = 32;
    private static int HasPositionQuantizationFlag = 64;
    private static int HasNormalQuantizationFlag = 128;
    /// <summary>
    /// InvalidIndex, UnsetIndex and ReservedIndex share one value, so a comparison against any of
    /// them matches the others. The value exceeds int.MaxValue, so every (int) cast of it is
    /// negative with the high bit set, which the SignBit tests and the `&lt; 0` and `&gt;= count`
    /// checks below rely on.
    /// </summary>
    private static uint InvalidIndex = 2155905152;
    private static uint UnsetIndex = 2155905152;
    /// <summary>
    /// Written into corner slots whose vertex was removed. It is above int.MaxValue, so its int
    /// form has the high bit set; ResolveIndex sends it to LookupIndex, which returns it unchanged
    /// instead of looking it up.
    /// </summary>
    private static uint DeletedIndex = 2147483651;
    /// <summary>
    /// One and two below UnsetIndex, so both stay above int.MaxValue and their int casts are
    /// negative. TryRemapIndices stores them in its shift array and uses `shifts[m] &lt; 0` to
    /// count every marked vertex.
    /// </summary>
    private static uint RemovedMarker = UnsetIndex - 1;
    private static uint ReferencedMarker = UnsetIndex - 2;
    private static uint ReservedIndex = 2155905152;

    //  Binary Mesh Orthogonal Dictionary Block Decompression.
    internal static bool TryReadHeader(byte[] data, out int vertexCount, out int normalCount, out int indexBufferSize)
    {
        //  Check Header
        vertexCount = -1;
        // All three outputs start at -1, so a false return leaves them at -1 for the caller to
        // detect.
        normalCount = -1;
        indexBufferSize = -1;

        // 24 bytes is the largest header; this check asks for all of it even though TryDecode
        // treats format 0 as a 20-byte header.
        if (data.Length < 24)
            return false;

        // Byte 0 is the format and bytes 1 to 3 are three tags read as chars; five 32-bit ints
        // follow at offsets 4 to 20, read with BitConverter's platform byte order.
        FrameHeader2 header;
        header.Format = data[0];
        header.Tag1 = (char)data[1];
        header.Tag2 = (char)data[2];
        header.Tag3 = (char)data[3];
        header.Width = BitConverter.ToInt32(data, 4);
        header.Length = BitConverter.ToInt32(data, 8);
        header.Offset = BitConverter.ToInt32(data, 12);
        header.Stride = BitConverter.ToInt32(data, 16);
        header.Count = BitConverter.ToInt32(data, 20);

        // Only formats 0, 1 and 2 are accepted; Tag1 must be zero and Tag2 at most 3, the same
        // limits TryDecode expects.
        if (header.Format > 2)
            return false;

        if (header.Tag1 != 0)
            return false;

        if (header.Tag2 > 3)
            return false;

        // Stride is the vertex count. Each triangle takes four ints in the index buffer, a leading
        // 3 and three vertex ids, so Width triangles need Width * 4 ints; for example 100
        // triangles need 400.
        vertexCount = header.Stride;
        indexBufferSize = header.Width * 4;

        // Tag3 is checked and normals are counted only when the format has a Count field (format 1
        // or 2) and Count is nonzero; otherwise normalCount is 0.
        if (header.Format >= 1 && header.Count != 0)
        {
            if (header.Tag3 > 3)
                return false;
            normalCount = header.Stride;
        }
        else
        {
            normalCount = 0;
        }
        return true;
    }

    //  Decompress Orthogonal Dictionary Block.
    internal static bool TryDecode(int reserved, byte[] data, ref int vertexCount, float[] positions, float[] normals, ref bool isDamaged, ref int indexCount, int[] indices, ReferenceHolder2 holder)
    {
        // Any exception in the decode path, such as an index past the end of a short buffer or a
        // failed lookup in LookupIndex, is caught below and reported as false. The ref outputs are
        // written only at the end, so a failure leaves the caller's counts unchanged.
        try
        {
            int newVertexCount = 0;
            int newIndexCount = 0;
            int decodedIndexCount = 0;

            FrameHeader2 header = default(FrameHeader2);
            DecodeState2 state = default(DecodeState2);

            if (data.Length < 24)
            {
                return false;
            }
            header.Format = data[0];
            header.Tag1 = (char)data[1];
            header.Tag2 = (char)data[2];
            header.Tag3 = (char)data[3];
            header.Width = BitConverter.ToInt32(data, 4);
            header.Length = BitConverter.ToInt32(data, 8);
            header.Offset = BitConverter.ToInt32(data, 12);
            header.Stride = BitConverter.ToInt32(data, 16);
            // Format 0 has no Count field in its 20-byte header, so Count is forced to 0 instead
            // of reading bytes 20 to 23, which then belong to the command stream.
            if (header.Format < 1)
            {
                header.Count = 0;
            }
            else
            {
                header.Count = BitConverter.ToInt32(data, 20);
            }

            byte[] buffer;
            int[] triangleIndices = null;
            ChunkTable topology = null;
            int[] decodedPositions, decodedNormals;
            byte[] indexStream;
            Bounds2 bounds;
            bool damaged;
            MeshBuffer table = new MeshBuffer();
            decodedPositions = null;
            decodedNormals = null;
            damaged = false;
            int damagedCount = 0;
            int[] damagedIndices = null;

            // Sets the six quantization widths to DefaultQuantizationBits so they hold sane values
            // even before the dictionary is read.
            ResetState(ref state);

            // A block with Width 0 has no triangles; every decoding step is skipped and the
            // outputs become zero vertex and index counts with isDamaged false.
            if (header.Width != 0)
            {
                if (header.Format > 2)
                {
                    return false;
                }
                // The caller's capacities are checked up front: vertexCount must cover Stride
                // whenever position data is present (Offset nonzero), and indexCount must cover
                // Width * 4 ints before any index is written.
                if (header.Offset != 0 && vertexCount < header.Stride)
                {
                    return false;
                }
                if (indexCount < header.Width * 4)
                {
                    return false;
                }
                newVertexCount = header.Stride;

                //  --- Header
                int headerSize;
                // Header size depends on the format: 20 bytes for format 0, 24 bytes when the
                // Count field is present.
                switch (header.Format)
                {
                    case 0:
                        headerSize = 20;
                        break;
                    case 1:
                    case 2:
                        headerSize = 24;
                        break;
                    default:
                        return false;
                }

                // The command stream begins right after the header and holds one byte per
                // triangle. The copy takes everything to the end of the data, but the decoders
                // read only the first Width bytes.
                indexStream = new byte[data.Length - headerSize];
                Array.Copy(data, headerSize, indexStream, 0, indexStream.Length);
                // Skips the Width command bytes and pads to a multiple of four. For example format
                // 2 with Width 10 gives 24 + 10 = 34, Padding(34) = 2, so the dictionary starts at
                // byte 36.
                headerSize += header.Width;
                headerSize += Padding(headerSize);

                //  --- Dictionary
                buffer = new byte[data.Length - headerSize];
                Array.Copy(data, headerSize, buffer, 0, buffer.Length);
                // The dictionary fills state and yields the vertex-reference hash table that
                // TryRemapIndices and the attribute decoder use to resolve referenced vertices.
                if (!TryReadDictionary(buffer, ref state, ref table))
                {
                    return false;
                }

                //  --- Buffer
                if (state.Source != null)
                {
                    // Bounds come from the dictionary's own quantization box when present,
                    // otherwise from the holder's document. Null bounds are accepted only when no
                    // positions will be decoded: for format 2 that means Tag2 is zero, for formats
                    // 0 and 1 it means Offset is zero.
                    bounds = state.Source;
                }
                else if (holder == null || holder.GetDocument() == null)
                {
                    if (header.Format >= 2 && header.Tag2 > '\0' ||
                        header.Format < 2 && header.Offset > 0)
                    {
                        return false;
                    }
                    bounds = null;
                }
                else
                {
                    bounds = holder.GetDocument();
                }

                // Length is the dictionary's byte size; skipping it and padding to four bytes
                // leaves headerSize at the start of the attribute data.
                headerSize += header.Length;
                headerSize += Padding(headerSize);

                //  Triangle Indices Stream.
                if (header.Format >= 2)
                {
                    // Format 2 builds a corner table in topology, from which TryDecodeAttributes
                    // later predicts vertices. decodedIndexCount receives the number of distinct
                    // vertices the commands introduced, not an index count.
                    topology = new ChunkTable();
                    if (!TryDecodeTopology(header.Width, indexStream, state, topology, indices, ref decodedIndexCount))
                    {
                        return false;
                    }
                }
                else
                {
                    // Formats 0 and 1 record three predictor vertex ids per vertex in
                    // triangleIndices, which TryDecodePositions reads. Only one of triangleIndices
                    // and topology is non-null, and TryRemapIndices updates whichever it receives.
                    triangleIndices = new int[9 * header.Width];
                    if (!TryDecodeIndices(header.Width, indexStream, state, triangleIndices, indices, ref decodedIndexCount))
                    {
                        return false;
                    }
                }

                // TryRemapIndices receives the decoded index count, four ints per triangle. It
                // shrinks the count as it drops triangles with removed vertices.
                newIndexCount = header.Width * 4;
                // decodedIndexCount is passed as the vertex count that bounds every index check
                // inside TryRemapIndices. newIndexCount starts at Width * 4 and comes back as the
                // number of ints left after dropped triangles.
                if (!TryRemapIndices(decodedIndexCount, state, table, ref newIndexCount, indices, triangleIndices, topology))
                {
                    return false;
                }

                // Format 2 attributes: Offset is the byte length of the bit stream. The int arrays
                // are allocated only for attributes the tags say are present, with three quantized
                // components per vertex.
                if (header.Format >= 2 && header.Offset > 0)
                {
                    buffer = new byte[data.Length - headerSize];
                    Array.Copy(data, headerSize, buffer, 0, buffer.Length);
                    if (header.Tag2 > '\0')
                    {
                        decodedPositions = new int[3 * newVertexCount];
                    }

                    if (header.Tag3 > '\0')
                    {
                        decodedNormals = new int[3 * newVertexCount];
                    }
                    // TryDecodeAttributes fills the int arrays in vertex order and may return a
                    // fan list; a non-null list switches the result to the damaged form below.
                    if (!TryDecodeAttributes(header, topology, newVertexCount, table, header.Offset, buffer, decodedPositions, decodedNormals, out damagedCount, out damagedIndices))
                    {
                        return false;
                    }
                    if (damagedIndices != null)
                    {
                        damaged = true;
                    }

                    if (decodedPositions != null)
                    {
                        // bounds is non-null here, because the check above returns false for
                        // format 2 with Tag2 set and no bounds.
                        if (!TryDequantize(newVertexCount, decodedPositions, bounds, state.Field12, state.Field13, state.Field14, ref positions))
                        {
                            return false;
                        }
                    }
                    if (decodedNormals != null)
                    {
                        // Normals use a fixed box instead of the mesh bounds. TryDequantize pairs
                        // Left with Bottom for x, Top with Width for y, and Right with Height for
                        // z, so each axis runs from -1 to 1. With 11 bits the step is 2/2047:
                        // quantized 0 maps to -1 and 2047 maps to 1.
                        Bounds2 unitBounds = new Bounds2();
                        unitBounds.SetLeft(-1f);
                        unitBounds.SetTop(-1f);
                        unitBounds.SetRight(-1f);
                        unitBounds.SetBottom(1f);
                        unitBounds.SetWidth(1f);
                        unitBounds.SetHeight(1f);

                        Bounds2 normalBounds = unitBounds;
                        if (!TryDequantize(newVertexCount, decodedNormals, normalBounds, state.Field15, state.Field16, state.Field17, ref normals))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Formats 0 and 1 decode positions straight into the float output using the
                    // predictor triples. Tag2 above 1 is rejected because TryDecodePositions
                    // handles only raw 16-bit residuals (0) or a bit stream (1).
                    if (header.Offset > 0)
                    {
                        buffer = new byte[data.Length - headerSize];
                        Array.Copy(data, headerSize, buffer, 0, buffer.Length);
                        if (header.Tag2 > 1)
                        {
                            return false;
                        }
                        if (!TryDecodePositions(triangleIndices, header, buffer, positions, bounds, state.Field12, state.Field13, state.Field14))
                        {
                            return false;
                        }

                        // headerSize is already a multiple of four, so padding Offset by itself
                        // also aligns the sum for the normal data that follows.
                        headerSize += header.Offset + Padding(header.Offset);
                    }

                    // Normal data exists only for formats with a Count field and a nonzero Count,
                    // and this path requires Tag3 to be zero.
                    if (header.Format >= 1 && header.Count > 0)
                    {
                        buffer = new byte[data.Length - headerSize];
                        Array.Copy(data, headerSize, buffer, 0, buffer.Length);
                        if (header.Tag3 != 0)
                        {
                            return false;
                        }
                        if (!TryDecodeNormals(triangleIndices, header, buffer, normals, state.Field15, state.Field16, state.Field17))
                        {
                            return false;
                        }
                    }
                }
            }

            // With a fan list from TryDecodeAttributes, that list replaces the triangle indices,
            // and damagedCount ints are copied into the caller's index buffer.
            isDamaged = damaged;
            if (damaged)
            {
                indexCount = damagedCount;

                Array.Copy(damagedIndices, 0, indices, 0, damagedCount);
            }
            else
            {
                indexCount = newIndexCount;
            }

            // vertexCount becomes the header's Stride.
            vertexCount = newVertexCount;
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears every count and table reference in the state and sets all six quantization widths to
    /// the default, so later steps see a known state.
    /// </summary>
    private static void ResetState(ref DecodeState2 state)
    {
        state.Field01 = 0;
        state.Field02 = 0;
        state.Field03 = 0;
        state.Table01 = null;
        state.Field04 = 0;
        state.Field05 = 0;
        state.Table02 = null;
        state.Field06 = 0;
        state.Field07 = 0;
        state.Table03 = null;
        state.Field08 = 0;
        state.Field09 = 0;
        state.Table04 = null;
        state.Field10 = 0;
        state.Field11 = 0;
        state.Table05 = null;
        state.Source = null;
        state.Field12 = DefaultQuantizationBits;
        state.Field13 = DefaultQuantizationBits;
        state.Field14 = DefaultQuantizationBits;
        state.Field15 = DefaultQuantizationBits;
        state.Field16 = DefaultQuantizationBits;
        state.Field17 = DefaultQuantizationBits;
    }

    /// <summary>
    /// Returns how many bytes bring size up to a multiple of four: 34 gives 2, 36 gives 0, 37 gives
    /// 3.
    /// </summary>
    private static int Padding(int size)
    {
        var limit = 3;
        return limit - ((size - 1) % 4);
    }

    //  Dictionary.
    private static ulong NextPowerOfTwo(ulong value)
    {
        // Smallest power of two that is at least value: 5 gives 8, 8 gives 8, and 0 or 1 give 1.
        // TryHash's mask depends on the capacity being a power of two.
        ulong result = 1;
        for (; result < value; result <<= 1)
        {
            ;
        }
        return result;
    }

    private static MeshBuffer CreateTable(ulong size)
    {
        // Entries start as defaults, so every ValueCount is 0, which is how TryInsert and TryFind
        // recognise an empty slot.
        MeshBuffer table = new MeshBuffer();

        table.Capacity = NextPowerOfTwo(size);

        //  Start off with no key/value pairs at all.
        table.Entries = new CacheEntry3[table.Capacity];
        table.UsedSlots = 0;
        table.ItemCount = 0;
        table.LastKey = null;

        return table;
    }

    private static bool TryHash(ulong key, ref ulong hash, ulong capacity)
    {
        // The shifts, multiply and xor spread nearby keys over the table; the closing AND with
        // capacity - 1 keeps the slot within 0 to capacity - 1 only because capacity is a power of
        // two.
        try
        {
            //  Divide by swizzling.
            //  This function hashes intelligently, so sequential values do not hash to sequential values.
            hash = key;
            hash = hash ^ 61 ^ (hash >> 16);
            hash = hash + (hash << 3);
            hash = hash ^ (hash >> 4);
            hash = hash * 668265261;
            hash = hash ^ (hash >> 15);
            hash = hash & (capacity - 1);
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    private static bool TryResize(ref MeshBuffer table, ulong size)
    {
        //  Save the old data and make room for the new.
        ulong i;
        // The old entries are kept so every stored value can be reinserted into the new array. The
        // new size is never below UsedSlots and is rounded up to a power of two.
        CacheEntry3[] oldEntries = table.Entries;
        ulong oldCapacity = table.Capacity;
        if (size < table.UsedSlots)
        {
            size = table.UsedSlots;
        }
        table.Capacity = NextPowerOfTwo(size);
        table.Entries = new CacheEntry3[table.Capacity];
        table.ItemCount = 0;
        table.UsedSlots = 0;

        //  Insert all the old elements.
        for (i = 0; i < oldCapacity; ++i)
        {
            // An entry with several values under one key has each value reinserted in its stored
            // order, so TryInsert appends them back into one entry and TryLookup's first value
            // stays first.
            if (oldEntries[i].ValueCount > 0)
            {
                if (oldEntries[i].ValueCount == 1)
                {
                    if (!TryInsert(ref table, oldEntries[i].Key, oldEntries[i].Values[0]))
                    {
                        return false;
                    }
                }
                else
                {
                    byte[][] values = oldEntries[i].Values;
                    int l;
                    for (l = 0; l < oldEntries[i].ValueCount; l++)
                    {
                        if (!TryInsert(ref table, oldEntries[i].Key, values[l]))
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    private static bool TryInsert(ref MeshBuffer table, ulong key, byte[] value)
    {
        // The table doubles once more than half its slots hold keys: capacity 8 with 5 used gives
        // 10 > 8 and a resize to 16. After this check at most half the slots are used, so the
        // linear probe below always finds an empty slot.
        ulong slot = 0;
        ulong d = key;

        //  Expand it if we're adding to many things.
        if (table.UsedSlots * 2 > table.Capacity)
        {
            if (!TryResize(ref table, table.Capacity * 2))
            {
                return false;
            }
        }

        //  Get the hash value.
        if (!TryHash(d, ref slot, table.Capacity))
        {
            return false;
        }

        //  Keep encountering entires until you run into an empty one.
        bool added = false;
        // Linear probing from the hashed slot, wrapping to 0 at the end. A slot with the same key
        // gets the value appended, so duplicate keys keep every value in insertion order.
        // UsedSlots counts distinct keys and ItemCount counts values.
        while (table.Entries[slot].ValueCount > 0)
        {
            //  If this entry matches the key, append to it.
            byte[][] newData;
            if (table.Entries[slot].Key == d)
            {
                //  Allocate more space.
                if (table.Entries[slot].ValueCount == 1)
                {
                    newData = new byte[2][];
                    newData[0] = table.Entries[slot].Values[0];
                    newData[1] = value;
                }
                else
                {
                    newData = new byte[table.Entries[slot].ValueCount + 1][];
                    int e;
                    for (e = 0; e < table.Entries[slot].ValueCount; e++)
                    {
                        newData[e] = table.Entries[slot].Values[e];
                    }
                    newData[table.Entries[slot].ValueCount] = value;
                }
                table.Entries[slot].ValueCount++;
                table.Entries[slot].Values = newData;
                added = true;
                break;
            }

            //  Wrap around and keep going if we hit the end of the hashtable.
            if (++slot == table.Capacity)
            {
                slot = 0;
            }
        }

        if (!added)
        {
            //  Add the entry here. There is already room for it.
            table.Entries[slot].Key = d;
            table.Entries[slot].Values = new byte[1][];
            table.Entries[slot].Values[0] = value;
            table.Entries[slot].ValueCount = 1;

            ++table.UsedSlots;
        }
        ++table.ItemCount;
        return true;
    }

    private static bool ResetSlot(ref SlotState slot)
    {
        // A fresh corner has no vertex (Second) and no opposite corner (Third); both hold
        // InvalidIndex.
        slot.SetThird((int)InvalidIndex);
        slot.SetSecond((int)InvalidIndex);
        return true;
    }

    private static bool InitializeTable(ref ChunkTable table, int size)
    {
        // Offset holds the capacity and Length the number of slots in use. Each SlotState is built
        // with its own position i, and TryDecodeIndices reads a slot's GetFirst value as its index
        // into the next and previous arrays.
        table.SetOffset(size);
        table.SetEntries(new SlotState[table.GetOffset()]);
        table.SetLength(0);
        for (int i = 0; i < table.GetOffset(); i++)
        {
            table.GetEntries()[i] = new SlotState(i);
            if (!ResetSlot(ref table.GetEntries()[i]))
            {
                return false;
            }
        }
        table.SetFlags(0);
        table.SetIndices(null);
        return true;
    }

    private static bool InitializeQueue(ref BufferSlice2 queue)
    {
        try
        {
            // Queues start with room for six ints, kept in Offset, and grow by doubling in Push.
            // All the code here uses them as stacks, pushing and popping at the end.
            queue.Offset = 6;
            queue.Buffer = new int[queue.Offset];
            queue.Length = 0;
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    private static bool TryReadDictionary(byte[] data, ref DecodeState2 state, ref MeshBuffer table)
    {
        int g = 0;
        int i1;

        //  Settings
        int[] rawSettings;
        int[] deqVals;
        MeshBuffer vertexTable = new MeshBuffer();
        List<int> values = new List<int>();

        // The dictionary is read as a flat run of ints. The layout is a flag word, then one count
        // per set flag in flag order, then the arrays in the same order, then the optional
        // quantization box and bit widths. For example flags 9 (lengths and back references) with
        // ints 9, 2, 1, a, b, d give two lengths a, b and one back reference d.
        for (i1 = 0; i1 < data.Length; i1 += 4)
        {
            values.Add(BitConverter.ToInt32(data, i1));
        }

        rawSettings = values.ToArray();
        state.Field01 = rawSettings[g++];

        //  ---- HasLengths
        if ((state.Field01 & HasLengthsFlag) != 0)
        {
            state.Field02 = rawSettings[g++];
            state.Field03 = state.Field02;
            state.Table01 = new int[state.Field03];
        }
        else
        {
            state.Field03 = 0;
            state.Field02 = 0;
            state.Table01 = null;
        }

        //  ---- HasReferences
        if ((state.Field01 & HasReferencesFlag) != 0)
        {
            // References come with offsets or not at all. One count sizes both Table02 (distances
            // used in command 6) and Table03 (step counts), and each array holds that many ints in
            // turn.
            if ((state.Field01 & HasReferenceOffsetsFlag) == 0)
            {
                return false;
            }
            state.Field04 = rawSettings[g++];
            state.Field05 = state.Field04;
            state.Table02 = new int[state.Field05];

            state.Field06 = state.Field04;
            state.Field07 = state.Field06;
            state.Table03 = new int[state.Field07];
        }
        else
        {
            state.Field05 = 0;
            state.Field04 = 0;
            state.Field07 = 0;
            state.Field06 = 0;
            state.Table02 = null;
            state.Table03 = null;
        }

        if ((state.Field01 & HasBackReferencesFlag) != 0)
        {
            state.Field08 = rawSettings[g++];
            state.Field09 = state.Field08;
            state.Table04 = new int[state.Field09];
        }
        else
        {
            state.Field09 = 0;
            state.Field08 = 0;
            state.Table04 = null;
        }

        if ((state.Field01 & HasVertexReferencesFlag) != 0)
        {
            state.Field10 = rawSettings[g++];
            state.Field11 = state.Field10;
            state.Table05 = new int[state.Field11];
            // The table gets two slots more than the number of pair entries before rounding up to
            // a power of two, so the inserts below start below the half-full resize threshold.
            vertexTable = CreateTable((ulong)(state.Field10 + 2));
        }
        else
        {
            state.Field11 = 0;
            state.Field10 = 0;
            state.Table05 = null;
        }

        //  Data
        if (state.Table01 != null)
        {
            for (i1 = 0; i1 < state.Field02; ++i1)
            {
                state.Table01[i1] = rawSettings[g++];
            }
        }

        if (state.Table02 != null)
        {
            for (i1 = 0; i1 < state.Field04; ++i1)
            {
                state.Table02[i1] = rawSettings[g++];
            }
        }

        if (state.Table03 != null)
        {
            for (i1 = 0; i1 < state.Field06; ++i1)
            {
                state.Table03[i1] = rawSettings[g++];
            }
        }

        // The backreferences are delta-encoded, which means the value in the stream
        // is the delta between the last backreference and the next (or from 0 for the first).
        // Need to add them all together to get the relevant index value.
        int lastBackRef = 0;
        if (state.Table04 != null)
        {
            for (i1 = 0; i1 < state.Field08; ++i1)
            {
                // Worked example of the delta decoding: stream values 3, 2, 5 become back
                // references 3, 5, 10.
                state.Table04[i1] = rawSettings[g++] + lastBackRef;
                lastBackRef = state.Table04[i1];
            }
        }

        // Vertex references come in pairs: a delta-encoded vertex and the index it stands for.
        if (state.Field10 % 2 != 0)
        {
            return false;
        }
        // Table05 holds pairs: the even entry is a delta-coded vertex id and the odd entry is the
        // id it stands for. For example stream 4, 0, 3, 1 gives 4→0 and 7→1. Each pair goes into
        // the hash table keyed by the vertex id, with the replacement stored as four bytes for
        // TryLookup to return.
        int lastVertRef = 0;
        if (state.Table05 != null)
        {
            for (i1 = 0; i1 < state.Field10; i1 += 2)
            {
                state.Table05[i1] = rawSettings[g++] + lastVertRef;
                lastVertRef = state.Table05[i1];
                state.Table05[i1 + 1] = rawSettings[g++];
                TryInsert(ref vertexTable, (ulong)state.Table05[i1], BitConverter.GetBytes(state.Table05[i1 + 1]));
            }
        }

        //  ---- HasQuantization
        if ((state.Field01 & HasQuantizationFlag) != 0)
        {
            // The six box values are stored in the order Left, Top, Right, Bottom, Width, Height.
            // Dequantization starts x at Left and ends it at Bottom, y runs from Top to Width and
            // z from Right to Height, so the first three ints are the per-axis starts and the last
            // three the ends.
            deqVals = new int[6];
            state.Source = new Bounds2();
            deqVals[0] = rawSettings[g++];
            deqVals[1] = rawSettings[g++];
            deqVals[2] = rawSettings[g++];
            deqVals[3] = rawSettings[g++];
            deqVals[4] = rawSettings[g++];
            deqVals[5] = rawSettings[g++];

            state.Source.SetLeft(deqVals[0]);
            state.Source.SetTop(deqVals[1]);
            state.Source.SetRight(deqVals[2]);
            state.Source.SetBottom(deqVals[3]);
            state.Source.SetWidth(deqVals[4]);
            state.Source.SetHeight(deqVals[5]);
        }
        else
        {
            state.Source = null;
        }

        //  ---- HasQuantizationPositionParams
        if ((state.Field01 & HasPositionQuantizationFlag) != 0)
        {
            // Explicit position bit widths for x, y and z; without the flag each stays at the
            // default.
            state.Field12 = rawSettings[g++];
            state.Field13 = rawSettings[g++];
            state.Field14 = rawSettings[g++];
        }
        else
        {
            state.Field14 = DefaultQuantizationBits;
            state.Field13 = DefaultQuantizationBits;
            state.Field12 = DefaultQuantizationBits;
        }

        //  ---- HasQuantizationNormalParams
        if ((state.Field01 & HasNormalQuantizationFlag) != 0)
        {
            state.Field15 = rawSettings[g++];
            state.Field16 = rawSettings[g++];
            // The last normal width is read without advancing g because nothing in the dictionary
            // follows it.
            state.Field17 = rawSettings[g];
        }
        else
        {
            state.Field17 = DefaultQuantizationBits;
            state.Field16 = DefaultQuantizationBits;
            state.Field15 = DefaultQuantizationBits;
        }

        // The caller's table is replaced, and is a fresh empty MeshBuffer when no vertex
        // references were present.
        table = vertexTable;

        return true;
    }

    //  Pops the last value off the queue.
    private static int Pop(ref BufferSlice2 queue)
    {
        // Takes the most recently pushed value. Length must be above zero: callers check Length,
        // or, as with free in TryDecodeTopology, make sure a value was pushed first.
        int[] buffer = queue.Buffer;
        int index = --queue.Length;
        int value = buffer[index];
        return value;
    }

    //  Makes the queue larger so that it can hold more values in it.
    //  This is done without losing any existing values that were in it.
    private static bool Grow(ref BufferSlice2 queue)
    {
        // Fails for a queue that InitializeQueue never set up (zero capacity or no buffer).
        // Otherwise capacity doubles, 6 to 12 to 24, and the first Length values are copied.
        if (queue.Offset == 0)
        {
            return false;
        }

        if (queue.Buffer == null)
        {
            return false;
        }
        //  Get more storage.
        if (queue.Offset < 2)
        {
            queue.Offset = 2;
        }
        else
        {
            queue.Offset *= 2;
        }
        int[] newStorage = new int[queue.Offset];

        // Copy old values over.
        int i;
        for (i = 0; i < queue.Length; ++i)
        {
            newStorage[i] = queue.Buffer[i];
        }

        // Set new values
        queue.Buffer = newStorage;

        return true;
    }

    private static bool Push(ref BufferSlice2 queue, int value)
    {
        int index;

        // Grows only when the buffer is full, so pushes cost a copy only at each doubling.
        if (queue.Length == queue.Offset && !Grow(ref queue))
        {
            return false;
        }

        int[] buffer = queue.Buffer;
        index = queue.Length;
        queue.Length = index + 1;
        buffer[index] = value;
        return true;
    }

    //  Removes the value that sits the given distance from the back of the queue.
    private static bool TryRemoveAt(ref BufferSlice2 queue, int distance, ref int value)
    {
        if (queue.Length <= distance)
        {
            return false;
        }

        // Distance 0 is the top of the stack. For [a, b, c, d] with distance 1 the index is 2, so
        // c is removed and the queue becomes [a, b, d]. Distance Length or more fails.
        int index = queue.Length - distance - 1;
        int removed = queue.Buffer[index];
        int j;
        for (j = index; j < queue.Length - 1; ++j)
        {
            queue.Buffer[j] = queue.Buffer[j + 1];
        }
        --queue.Length;
        value = removed;
        return true;
    }

    //  Walks the triangle edge stack to find the size of the triangle ring
    //  and the offsets used by the split commands.
    private static bool TryMeasureTriangles(int length, byte[] commands, DecodeState2 state, ref int triangleCount, List<int> offsets)
    {
        // Runs the command stream for one connected part without building geometry. Each command
        // applies, in reverse, the change it makes to the boundary ring during decoding, so count
        // ends as the number of vertices the part's first ring must start with. Splits are tracked
        // on two parallel stacks so each split's step offset can be worked out when its sub-ring
        // closes.
        int count, slot, lengthIndex, referenceIndex, pushCount, value, distance;
        int other = 0;
        bool terminate;

        slot = 0;
        count = 0;
        pushCount = 0;
        lengthIndex = 0;
        referenceIndex = 0;

        //  Setup these small queues so we can rotate at will.
        BufferSlice2 leftEdge = default(BufferSlice2);
        BufferSlice2 rightEdge = default(BufferSlice2);

        InitializeQueue(ref leftEdge);
        InitializeQueue(ref rightEdge);

        // Both edge stacks are pushed together in command 4 and removed together in commands 2 and
        // 6, so they always hold the same number of entries.
        for (int n = 0; n < length && rightEdge.Length >= 0; n++)
        {
            terminate = false;
            switch (commands[n])
            {
                // Commands 0 and 4 add a vertex to the ring while decoding, so they subtract here.
                // Commands 1 and 3 remove one, so they add.
                case 0:
                    --count;
                    break;
                case 1:
                    ++count;
                    break;
                // Command 2 closes a three-vertex ring. With splits still open it closes the
                // newest split's sub-ring and records that split's offset; with none open it ends
                // the part. Example: [4, 1, 2, 2] gives count -1, 0, 3, then offsets[0] = 3 - 2 -
                // (-1) = 2, then 6 and a stop, so triangleCount is 6.
                case 2:
                    count += 3;
                    if (leftEdge.Length > 0)
                    {
                        slot = Pop(ref rightEdge);
                        while (offsets.Count <= slot)
                        {
                            offsets.Add(0);
                        }
                        offsets[slot] = count - 2 - Pop(ref leftEdge);
                    }
                    else
                    {
                        terminate = true;
                    }
                    break;
                case 3:
                    ++count;
                    break;
                // A split saves the split's order (pushCount) on rightEdge and the current count
                // on leftEdge; the order is the index into offsets that command 4 reads while
                // decoding.
                case 4:
                    --count;
                    if (!Push(ref rightEdge, pushCount))
                    {
                        return false;
                    }
                    if (!Push(ref leftEdge, count))
                    {
                        return false;
                    }
                    ++pushCount;
                    break;
                // Command 5 adds a ring of Table01[lengthIndex] vertices while decoding, so here
                // count drops by that length plus one.
                case 5:
                    value = state.Table01[lengthIndex];
                    ++lengthIndex;
                    count -= value + 1;
                    break;
                // Command 6 closes a split chosen by the distance in Table02, not the newest one.
                // Its offset also includes the Table01 value at the same reference index. For
                // example value 2, count 5 and saved count 1 give 2 + 5 - 2 - 1 = 4.
                case 6:
                    value = state.Table01[referenceIndex];
                    distance = state.Table02[referenceIndex];
                    if (!TryRemoveAt(ref rightEdge, distance, ref slot))
                    {
                        return false;
                    }
                    if (!TryRemoveAt(ref leftEdge, distance, ref other))
                    {
                        return false;
                    }
                    while (offsets.Count <= slot)
                    {
                        offsets.Add(0);
                    }

                    offsets[slot] = value + count - 2 - other;
                    ++referenceIndex;
                    --count;
                    break;
                default:
                    return false;
            }

            if (terminate)
            {
                break;
            }
        }

        // When the commands run out without a closing command 2, count is still returned; the
        // caller rejects counts of zero or less.
        triangleCount = count;
        return true;
    }

    //  Enlarges the ring arrays, keeping the first values of each.
    private static bool ResizeArrays(int count, int size, ref int[] first, ref int[] second, ref int[] third, ref int[] fourth)
    {
        try
        {
            // Arrays that are null are skipped, so TryDecodeIndices can pass only two. Only the
            // first count values are copied; for example capacity 100 and triangleCount 150 copy
            // 100 values into arrays of 300.
            if (first != null)
            {
                int[] k = new int[size];
                for (int n = 0; n < count; ++n)
                {
                    k[n] = first[n];
                }
                first = k;
            }

            if (second != null)
            {
                int[] k = new int[size];
                for (int n = 0; n < count; ++n)
                {
                    k[n] = second[n];
                }
                second = k;
            }

            if (third != null)
            {
                int[] k = new int[size];
                for (int n = 0; n < count; ++n)
                {
                    k[n] = third[n];
                }
                third = k;
            }

            if (fourth != null)
            {
                int[] k = new int[size];
                for (int n = 0; n < count; ++n)
                {
                    k[n] = fourth[n];
                }
                fourth = k;
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    //  Decodes the triangle indices and builds the corner table with the opposite corners.
    private static bool TryDecodeTopology(int length, byte[] commands, DecodeState2 state, ChunkTable table, int[] indices, ref int vertexCount)
    {
        // The corner table stores three consecutive slots per triangle. A slot's Second is the
        // vertex at that corner and its Third is the slot across the edge from that corner to the
        // next one, or InvalidIndex on a border. The active ring is a doubly linked list in
        // previous and next. vertices holds each ring node's vertex, and edges holds the slot
        // whose edge starts at that node. free keeps unused ring nodes and pending keeps nodes to
        // resume after a split.
        int current;
        int[] next;
        int slot;
        int[] previous, vertices, edges;
        int indexPosition, freed, capacity, w, x;
        int triangleCount = 0;
        int nextVertex = 0;
        int position, offsetIndex, ringSize, step;
        List<int> offsets = new List<int>();
        byte[] remaining;
        BufferSlice2 pending = default(BufferSlice2);
        BufferSlice2 free = default(BufferSlice2);

        // Ring arrays start at 100 nodes and grow by doubling or to twice the part's triangle
        // count.
        capacity = 100;
        slot = 0;
        offsetIndex = 0;
        indexPosition = 0;

        // One command makes one triangle, so 3 * length slots hold every corner.
        if (!InitializeTable(ref table, 3 * length))
        {
            return false;
        }
        next = new int[capacity];
        previous = new int[capacity];
        vertices = new int[capacity];
        edges = new int[capacity];
        position = 0;

        if (!InitializeQueue(ref pending))
        {
            return false;
        }
        if (!InitializeQueue(ref free))
        {
            return false;
        }

        // Each pass decodes one connected part: measure its starting ring, number the ring's
        // vertices, then run commands until a command 2 finds nothing pending. pending and free
        // are emptied for each part.
        while (position < length)
        {
            pending.Length = 0;
            free.Length = 0;
            remaining = new byte[length - position];
            Array.Copy(commands, position, remaining, 0, length - position);
            // Measuring starts at the current command, so offsets refer to this part's splits in
            // order, and offsetIndex counts them from 0.
            if (!TryMeasureTriangles(length - position, remaining, state, ref triangleCount, offsets))
            {
                return false;
            }
            if (triangleCount <= 0)
            {
                return false;
            }

            //  Make sure the ring buffers are big enough.
            if (triangleCount >= capacity)
            {
                // Growth is checked before the ring is filled, so a starting ring of triangleCount
                // nodes fits.
                if (!ResizeArrays(capacity, triangleCount * 2, ref previous, ref next, ref vertices, ref edges))
                {
                    return false;
                }
                capacity = triangleCount * 2;
            }

            // The starting ring is numbered with fresh vertex ids that continue from earlier
            // parts. Its nodes are linked into a cycle and none has a neighbouring triangle yet.
            ringSize = triangleCount;
            for (w = 0; w < triangleCount; w++)
            {
                previous[w] = w - 1;
                next[w] = w + 1;
                vertices[w] = nextVertex++;
                edges[w] = (int)InvalidIndex;
            }
            previous[0] = triangleCount - 1;
            next[triangleCount - 1] = 0;
            current = 0;

            // Each command emits one triangle whose first two vertices are the boundary edge at
            // current. Command 2 with nothing pending sets pending.Length to -1, which ends the
            // loop.
            while (pending.Length >= 0)
            {
                indices[indexPosition] = 3;
                indices[indexPosition + 1] = vertices[current];
                indices[indexPosition + 2] = vertices[next[current]];

                // At least one free node is kept ready before each command, so commands 0 and 4
                // can pop without checking.
                if (free.Length == 0)
                {
                    if (ringSize >= capacity)
                    {
                        if (!ResizeArrays(capacity, capacity * 2, ref previous, ref next, ref vertices, ref edges))
                        {
                            return false;
                        }
                        capacity *= 2;
                    }
                    if (!Push(ref free, ringSize++))
                    {
                        return false;
                    }
                }

                // Links the new triangle's first corner both ways with the slot that owned this
                // boundary edge, which is what makes the Third values symmetric.
                if (edges[current] != (int)InvalidIndex)
                {
                    table.GetEntries()[edges[current]].SetThird(slot);
                }
                table.GetEntries()[slot].SetThird(edges[current]);
                table.GetEntries()[slot].SetSecond(vertices[current]);
                table.GetEntries()[slot + 1].SetSecond(vertices[next[current]]);

                // Commands move the cursor forward. This loop can read past the part's measured
                // commands, and the position check at the end rejects a stream whose commands
                // don't end exactly at length.
                switch (commands[position++])
                {
                    // Command 0 adds a new vertex. The triangle is (current, next, new). A free
                    // node holding current's old vertex goes in before current, current takes the
                    // new vertex, and the two new boundary edges belong to slots +1 and +2.
                    case 0:
                        indices[indexPosition + 3] = nextVertex;
                        table.GetEntries()[slot + 1].SetThird((int)InvalidIndex);
                        table.GetEntries()[slot + 2].SetThird((int)InvalidIndex);
                        table.GetEntries()[slot + 2].SetSecond(nextVertex);
                        freed = Pop(ref free);
                        next[previous[current]] = freed;
                        previous[freed] = previous[current];
                        next[freed] = current;
                        previous[current] = freed;
                        vertices[freed] = vertices[current];
                        vertices[current] = nextVertex;
                        edges[current] = slot + 1;
                        edges[freed] = slot + 2;
                        nextVertex++;
                        break;
                    // Command 1 uses the previous ring vertex as the third corner. The previous
                    // node goes back to free, and its edge's neighbour is linked to slot +2.
                    case 1:
                        indices[indexPosition + 3] = vertices[previous[current]];
                        table.GetEntries()[slot + 1].SetThird((int)InvalidIndex);
                        table.GetEntries()[slot + 2].SetThird(edges[previous[current]]);
                        if (edges[previous[current]] != (int)InvalidIndex)
                        {
                            table.GetEntries()[edges[previous[current]]].SetThird(slot + 2);
                        }
                        table.GetEntries()[slot + 2].SetSecond(vertices[previous[current]]);
                        vertices[current] = vertices[previous[current]];
                        Push(ref free, previous[current]);
                        previous[current] = previous[previous[current]];
                        next[previous[current]] = current;
                        edges[current] = slot + 1;
                        break;
                    // Command 2 closes a three-node ring. It fails unless next³(current) ==
                    // current, returns all three nodes to free, and then resumes the newest
                    // pending ring or ends the part.
                    case 2:
                        indices[indexPosition + 3] = vertices[previous[current]];
                        table.GetEntries()[slot + 1].SetThird(edges[next[current]]);
                        if (edges[next[current]] != (int)InvalidIndex)
                        {
                            table.GetEntries()[edges[next[current]]].SetThird(slot + 1);
                        }
                        table.GetEntries()[slot + 2].SetThird(edges[previous[current]]);
                        if (edges[previous[current]] != (int)InvalidIndex)
                        {
                            table.GetEntries()[edges[previous[current]]].SetThird(slot + 2);
                        }
                        table.GetEntries()[slot + 2].SetSecond(vertices[previous[current]]);
                        if (next[next[next[current]]] != current)
                        {
                            return false;
                        }
                        if (!Push(ref free, current))
                        {
                            return false;
                        }
                        if (!Push(ref free, previous[current]))
                        {
                            return false;
                        }
                        if (!Push(ref free, next[current]))
                        {
                            return false;
                        }
                        if (pending.Length > 0)
                        {
                            current = Pop(ref pending);
                        }
                        else
                        {
                            pending.Length = -1;
                        }
                        break;
                    // Command 3 uses the vertex two steps ahead. The next node is freed and
                    // unlinked, and current's new edge is slot +2.
                    case 3:
                        indices[indexPosition + 3] = vertices[next[next[current]]];
                        table.GetEntries()[slot + 1].SetThird(edges[next[current]]);
                        if (edges[next[current]] != (int)InvalidIndex)
                        {
                            table.GetEntries()[edges[next[current]]].SetThird(slot + 1);
                        }
                        table.GetEntries()[slot + 2].SetThird((int)InvalidIndex);
                        table.GetEntries()[slot + 2].SetSecond(vertices[next[next[current]]]);
                        if (!Push(ref free, next[current]))
                        {
                            return false;
                        }
                        next[current] = next[next[current]];
                        previous[next[current]] = current;
                        edges[current] = slot + 2;
                        break;
                    // Command 4 splits the ring. x moves offsets[offsetIndex] + 1 steps ahead
                    // (offset 2 gives x = next³(current)) and next[x] is the third vertex. The
                    // ring splits into two cycles: current's side is decoded now and the freed
                    // node's side is pushed onto pending.
                    case 4:
                        x = current;
                        for (step = 0; step <= offsets[offsetIndex]; step++)
                        {
                            x = next[x];
                        }
                        indices[indexPosition + 3] = vertices[next[x]];
                        table.GetEntries()[slot + 1].SetThird((int)InvalidIndex);
                        table.GetEntries()[slot + 2].SetThird((int)InvalidIndex);
                        table.GetEntries()[slot + 2].SetSecond(vertices[next[x]]);
                        offsetIndex++;
                        freed = Pop(ref free);
                        if (!Push(ref pending, freed))
                        {
                            return false;
                        }
                        next[previous[current]] = freed;
                        previous[freed] = previous[current];
                        next[freed] = next[x];
                        previous[next[x]] = freed;
                        edges[freed] = slot + 2;
                        vertices[freed] = vertices[current];
                        vertices[current] = vertices[next[x]];
                        edges[current] = slot + 1;
                        previous[current] = x;
                        next[x] = current;
                        break;
                    default:
                        return false; // Invalid command.
                }

                // A triangle with two equal vertex ids means a corrupt stream and fails decoding.
                if (indices[indexPosition + 1] == indices[indexPosition + 2] || indices[indexPosition + 2] == indices[indexPosition + 3] || indices[indexPosition + 3] == indices[indexPosition + 1])
                {
                    return false;
                }
                indexPosition += 4;

                if (table == null)
                {
                    return false;
                }
                if (table.GetEntries()[slot] == null)
                {
                    return false;
                }
                if (table.GetEntries()[slot + 1] == null)
                {
                    return false;
                }
                if (table.GetEntries()[slot + 2] == null)
                {
                    return false;
                }
                ChunkTable tempTable = table;
                // Length counts the filled corners and rises by three per triangle;
                // TryRemapIndices and TryDecodeAttributes walk slots 0 to Length - 1.
                tempTable.SetLength(tempTable.GetLength() + 3);

                slot += 3;
            }
            // offsetIndex restarts because the next part's TryMeasureTriangles overwrites offsets
            // from index 0.
            offsetIndex = 0;
        }

        //  Done. Make sure it worked.
        if (position != length)
        {
            return false;
        }

        // nextVertex is the total number of distinct vertex ids across all parts.
        vertexCount = nextVertex;
        return true;
    }

    //  Makes the table larger, keeping every entry that is already in it.
    private static bool GrowTable(ref ChunkTable table)
    {
        int c;
        SlotState[] entries;

        try
        {
            // Capacity grows by a fifth when above 5 and by 5 otherwise: 200 gives 240, 3 gives 8.
            if (table.GetOffset() > 5)
            {
                table.SetOffset(table.GetOffset() + (table.GetOffset() / 5));
            }
            else
            {
                table.SetOffset(table.GetOffset() + 5);
            }

            entries = new SlotState[table.GetOffset()];

            // Slots in use keep their objects, so references held by callers stay valid; only the
            // new tail gets fresh reset slots.
            for (c = 0; c < table.GetLength(); c++)
            {
                entries[c] = table.GetEntries()[c];
            }

            for (c = table.GetLength(); c < table.GetOffset(); c++)
            {
                entries[c] = new SlotState(c);
                if (!ResetSlot(ref entries[c]))
                {
                    return false;
                }
            }

            table.SetEntries(entries);

            // An index array, if present, is resized to the new capacity, keeping its first Flags
            // entries.
            if (table.GetIndices() != null)
            {
                int[] newIndices = new int[table.GetOffset()];
                for (c = 0; c < table.GetFlags(); c++)
                {
                    newIndices[c] = table.GetIndices()[c];
                }
                table.SetIndices(newIndices);
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    //  Takes the next free entry of the table, growing it when needed.
    private static bool TryAddSlot(ref ChunkTable table, out SlotState slot)
    {
        int c;
        SlotState newVert;

        slot = null;

        try
        {
            // Grows only when every slot is in use, then hands out the slot at Length after
            // resetting its vertex and opposite values.
            if (table.GetLength() == table.GetOffset() && !GrowTable(ref table))
            {
                return false;
            }

            SlotState[] entries = table.GetEntries();
            c = table.GetLength();
            table.SetLength(c + 1);
            newVert = entries[c];

            if (!ResetSlot(ref newVert))
            {
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }

        slot = newVert;
        return true;
    }

    private static bool TryAddRing(ref ChunkTable table, int count, int firstVertex, int[] next, int[] previous, ref int start)
    {
        int k;

        try
        {
            //  This is where to put the first coordinates.
            start = table.GetLength();
            // Appends count slots holding vertices firstVertex to firstVertex + count - 1 and
            // returns in start where they begin. The links below use slot positions: start 5 with
            // count 3 gives 5→6→7→5.
            for (k = 0; k < count; ++k)
            {
                SlotState current;
                if (!TryAddSlot(ref table, out current))
                {
                    return false;
                }
                current.SetSecond(k + firstVertex);
            }

            for (k = 0; k < count - 1; ++k)
            {
                previous[start + k + 1] = start + k;
                next[start + k] = start + k + 1;
            }

            // The last slot closes the cycle back to start. Setting its vertex again writes the
            // same value the loop gave it.
            int pos = count - 1;
            SlotState last;
            last = table.GetEntries()[start + pos];
            last.SetSecond(pos + firstVertex);
            previous[start + pos] = start + count - 2;
            next[start + pos] = start;
            previous[start] = (start + count) - 1;
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    //  Decodes the triangle indices and the prediction vertices of every new vertex.
    private static bool TryDecodeIndices(int length, byte[] commands, DecodeState2 state, int[] predictions, int[] indices, ref int vertexCount)
    {
        // The same command language as TryDecodeTopology, but without a corner table. The ring
        // lives in table slots (vertex in Second) linked by next and previous, and for each vertex
        // the decoder writes three predictor vertex ids into predictions in vertex-id order.
        // prediction holds the vertex across the current edge, so a new vertex is predicted as
        // left + right - prediction.
        int current;
        int[] next, previous;
        ChunkTable table;
        int cursor, newIndex, predictionPosition, indexPosition;
        SlotState currentSlot;
        int nextVertex, step, triangleCount, capacity, position;
        SlotState newSlot;
        int referenceIndex, ringStart, prediction, lengthIndex, link, offsetIndex, startSlot, firstVertex, ringCount;
        List<int> offsets;
        byte[] remaining;
        int leftVertex, rightVertex;
        int removed = 0;
        table = new ChunkTable();
        nextVertex = 0;
        startSlot = 0;
        predictionPosition = 0;
        indexPosition = 0;
        BufferSlice2 pending = default(BufferSlice2);
        triangleCount = 0;
        offsetIndex = 0;
        firstVertex = 0;
        lengthIndex = 0;
        referenceIndex = 0;
        ringStart = 0;
        int[] unused;
        int firstRing;
        BufferSlice2 predictionQueue = default(BufferSlice2);
        offsets = new List<int>();
        // Link arrays start at three entries per command and grow when a ring or hole would not
        // fit.
        capacity = 3 * length;
        next = new int[capacity];
        previous = new int[capacity];

        // The slot table starts with 200 entries and grows through TryAddSlot.
        if (!InitializeTable(ref table, 200))
        {
            return false;
        }

        position = 0;
        while (position < length)
        {
            // Each part reuses the slot table from position 0, so ring slot indices start at 0 and
            // startSlot stays 0.
            table.SetLength(0);
            remaining = new byte[length - position];
            Array.Copy(commands, position, remaining, 0, length - position);
            if (!TryMeasureTriangles(length - position, remaining, state, ref triangleCount, offsets))
            {
                return false;
            }
            if (triangleCount <= 0)
            {
                return false;
            }
            if (triangleCount >= capacity)
            {
                unused = null;
                if (!ResizeArrays(capacity, triangleCount * 2, ref previous, ref next, ref unused, ref unused))
                {
                    return false;
                }
                capacity = triangleCount * 2;
            }

            firstRing = 0;
            // firstRing receives the starting slot; startSlot is 0 and table Length is 0 here, so
            // they coincide.
            if (!TryAddRing(ref table, triangleCount, firstVertex, next, previous, ref firstRing))
            {
                return false;
            }

            currentSlot = table.GetEntries()[startSlot];
            prediction = (int)UnsetIndex;
            // Vertex ids continue from firstVertex; new vertices in this part start after the
            // starting ring.
            nextVertex = triangleCount + firstVertex;
            current = startSlot;
            cursor = current;
            // Writes predictors for the starting ring in ring order, which matches vertex-id order
            // because TryAddRing numbers along next. The first vertex gets no predictor; each
            // later one gets only the previous ring vertex, so TryPredictParallelogram copies that
            // vertex.
            do
            {
                if (cursor != current)
                {
                    predictions[predictionPosition] = table.GetEntries()[previous[cursor]].GetSecond();
                }
                else
                {
                    predictions[predictionPosition] = (int)UnsetIndex;
                }
                predictions[predictionPosition + 1] = (int)UnsetIndex;
                predictions[predictionPosition + 2] = (int)UnsetIndex;

                // A predictor must point at a vertex already numbered.
                if (predictions[predictionPosition] >= nextVertex)
                {
                    return false;
                }

                predictionPosition += 3;
                cursor = next[cursor];
            }
            while (cursor != current);

            if (!InitializeQueue(ref pending))
            {
                return false;
            }
            if (!InitializeQueue(ref predictionQueue))
            {
                return false;
            }

            // pending saves ring slots and predictionQueue saves, in step, the vertex across each
            // saved edge; a command 2 with nothing pending sets Length to -1 and ends the part.
            while (pending.Length >= 0)
            {
                leftVertex = table.GetEntries()[current].GetSecond();
                rightVertex = table.GetEntries()[next[current]].GetSecond();
                indices[indexPosition] = 3;
                indices[indexPosition + 1] = leftVertex;
                indices[indexPosition + 2] = rightVertex;

                switch (commands[position++])
                {
                    // Command 0: the new vertex's predictors are the edge (left, right) and the
                    // vertex across it. The new slot takes current's old vertex; current takes the
                    // new vertex. The old left vertex becomes the vertex across current's new
                    // edge.
                    case 0:
                        indices[indexPosition + 3] = nextVertex;
                        predictions[predictionPosition] = leftVertex;
                        predictions[predictionPosition + 1] = rightVertex;
                        predictions[predictionPosition + 2] = prediction;
                        if (predictions[predictionPosition] >= nextVertex || predictions[predictionPosition + 1] >= nextVertex || predictions[predictionPosition + 2] >= nextVertex)
                        {
                            return false;
                        }
                        predictionPosition += 3;
                        if (!TryAddSlot(ref table, out newSlot))
                        {
                            return false;
                        }
                        currentSlot = table.GetEntries()[current];
                        newSlot.SetSecond(currentSlot.GetSecond());
                        prediction = currentSlot.GetSecond();
                        currentSlot.SetSecond(nextVertex);
                        newIndex = newSlot.GetFirst();
                        previous[newIndex] = previous[current];
                        next[newIndex] = current;
                        next[previous[current]] = newIndex;
                        previous[current] = newIndex;
                        nextVertex++;
                        break;
                    // Command 1: the previous vertex is the third corner. Current takes it, the
                    // previous node is unlinked, and the old left vertex becomes the vertex across
                    // the new edge.
                    case 1:
                        indices[indexPosition + 3] = table.GetEntries()[previous[current]].GetSecond();
                        prediction = currentSlot.GetSecond();
                        currentSlot.SetSecond(table.GetEntries()[previous[current]].GetSecond());
                        previous[current] = previous[previous[current]];
                        next[previous[current]] = current;
                        break;
                    // Command 2 closes the ring and resumes the newest saved slot together with
                    // its saved predictor vertex.
                    case 2:
                        indices[indexPosition + 3] = table.GetEntries()[previous[current]].GetSecond();
                        if (pending.Length > 0)
                        {
                            current = Pop(ref pending);
                            prediction = Pop(ref predictionQueue);
                            currentSlot = table.GetEntries()[current];
                        }
                        else
                        {
                            pending.Length = -1;
                        }
                        break;
                    // Command 3: the vertex two steps ahead is the third corner. The next node is
                    // unlinked, and its vertex (the old right) becomes the vertex across current's
                    // new edge.
                    case 3:
                        indices[indexPosition + 3] = table.GetEntries()[next[next[current]]].GetSecond();
                        prediction = table.GetEntries()[next[current]].GetSecond();
                        next[current] = next[next[current]];
                        previous[next[current]] = current;
                        break;
                    // Command 4 splits the ring as in TryDecodeTopology. The new slot copies
                    // current's vertex and is saved with the right vertex as its predictor, and
                    // current takes the third vertex. The offset comes from TryMeasureTriangles,
                    // in split order.
                    case 4:
                        if (!TryAddSlot(ref table, out newSlot))
                        {
                            return false;
                        }
                        currentSlot = table.GetEntries()[current];
                        cursor = current;
                        for (step = 0; step <= offsets[offsetIndex]; step++)
                        {
                            cursor = next[cursor];
                        }
                        indices[indexPosition + 3] = table.GetEntries()[next[cursor]].GetSecond();
                        newSlot.SetSecond(currentSlot.GetSecond());
                        newIndex = newSlot.GetFirst();
                        if (!Push(ref pending, newIndex))
                        {
                            return false;
                        }
                        if (!Push(ref predictionQueue, table.GetEntries()[next[current]].GetSecond()))
                        {
                            return false;
                        }
                        prediction = currentSlot.GetSecond();
                        currentSlot.SetSecond(table.GetEntries()[next[cursor]].GetSecond());
                        next[newIndex] = next[cursor];
                        previous[newIndex] = previous[current];
                        previous[next[cursor]] = newIndex;
                        next[previous[current]] = newIndex;
                        previous[current] = cursor;
                        next[cursor] = current;
                        offsetIndex++;
                        break;
                    // Command 5 adds a ring of Table01[lengthIndex] new vertices and joins it to
                    // the ring at current, with the triangle's third corner the first new vertex.
                    // Those vertices get no predictors, so each starts from zero or a copy.
                    case 5:
                        indices[indexPosition + 3] = nextVertex;
                        ringCount = state.Table01[lengthIndex++];
                        // Link arrays grow by 100 beyond the slots in use plus the starting ring
                        // size before the new ring is appended.
                        if (table.GetLength() + triangleCount + 1 >= capacity)
                        {
                            unused = null;
                            if (!ResizeArrays(capacity, table.GetLength() + triangleCount + 100, ref previous, ref next, ref unused, ref unused))
                            {
                                return false;
                            }
                            capacity = table.GetLength() + triangleCount + 100;
                        }
                        if (!TryAddRing(ref table, ringCount, nextVertex, next, previous, ref ringStart))
                        {
                            return false;
                        }
                        link = previous[ringStart];
                        if (!TryAddSlot(ref table, out newSlot))
                        {
                            return false;
                        }
                        currentSlot = table.GetEntries()[current];
                        newSlot.SetSecond(currentSlot.GetSecond());
                        currentSlot.SetSecond(nextVertex);
                        newIndex = newSlot.GetFirst();
                        next[newIndex] = ringStart;
                        previous[newIndex] = previous[current];
                        next[previous[newIndex]] = newIndex;
                        previous[ringStart] = newIndex;
                        previous[current] = link;
                        next[link] = current;
                        for (step = 0; step < ringCount; step++)
                        {
                            predictions[predictionPosition] = (int)UnsetIndex;
                            predictions[predictionPosition + 1] = (int)UnsetIndex;
                            predictions[predictionPosition + 2] = (int)UnsetIndex;
                            predictionPosition += 3;
                        }
                        nextVertex += ringCount;
                        break;
                    // Command 6 joins current with a saved ring. Table02 picks the saved slot by
                    // distance from the top of the stack and Table03 gives how many steps along it
                    // the joining vertex lies. The saved predictor is removed at the same distance
                    // so the two stacks stay paired.
                    case 6:
                        if (!TryRemoveAt(ref pending, state.Table02[referenceIndex], ref removed))
                        {
                            return false;
                        }
                        if (!TryRemoveAt(ref predictionQueue, state.Table02[referenceIndex], ref prediction))
                        {
                            return false;
                        }
                        cursor = removed;
                        for (step = 0; step < state.Table03[referenceIndex]; step++)
                        {
                            cursor = next[cursor];
                        }
                        link = cursor;
                        ringStart = next[cursor];
                        indices[indexPosition + 3] = table.GetEntries()[next[cursor]].GetSecond();
                        if (!TryAddSlot(ref table, out newSlot))
                        {
                            return false;
                        }
                        currentSlot = table.GetEntries()[current];
                        newIndex = newSlot.GetFirst();
                        newSlot.SetSecond(currentSlot.GetSecond());
                        currentSlot.SetSecond(table.GetEntries()[next[cursor]].GetSecond());
                        previous[newIndex] = previous[current];
                        next[previous[current]] = newIndex;
                        next[link] = current;
                        previous[ringStart] = newIndex;
                        next[newIndex] = ringStart;
                        previous[current] = link;
                        lengthIndex++;
                        referenceIndex++;
                        break;
                    default:
                        return false; // Invalid command.
                }

                // Degenerate triangles mean a corrupt stream and fail decoding.
                if (indices[indexPosition + 1] == indices[indexPosition + 2] || indices[indexPosition + 2] == indices[indexPosition + 3] || indices[indexPosition + 3] == indices[indexPosition + 1])
                {
                    return false;
                }
                indexPosition += 4;
            }

            // Counters restart per part, since the length and reference tables are read from index
            // 0 in each part, while firstVertex carries the vertex numbering forward.
            table.SetLength(0);
            firstVertex = nextVertex;
            referenceIndex = 0;
            lengthIndex = 0;
            offsetIndex = 0;
        }

        //  Done. Make sure it worked.
        if (position != length)
        {
            return false;
        }

        // nextVertex is the total vertex count across all parts.
        vertexCount = nextVertex;
        return true;
    }

    private static ulong HashKey(ref MeshBuffer table, byte[] key)
    {
        ulong hash = 0;
        // Reads bytes until a zero byte and folds each in with hash = value + (hash << 6) + (hash
        // << 16) - hash. Bytes 1, 1, 0 give 1, then 1 + 64 + 65536 - 1 = 65600.
        table.LastKey = new byte[] { 1 };
        int index = 0;
        ulong value;
        while ((value = key[index++]) != 0)
        {
            hash = value + (hash << 6) + (hash << 16) - hash;
        }
        return hash;
    }

    private static bool KeysMatch(byte[] first, byte[] second)
    {
        // Returns false when either array is null and throws for two non-null arrays.
        if (first == null)
        {
            return false;
        }
        if (second == null)
        {
            return false;
        }
        throw new Exception(ResourceStrings2.GetString(-923393339));
    }

    private static bool TryFind(ref MeshBuffer table, byte[] key, int occurrence, ref byte[] value, byte[] fullKey)
    {
        ulong slot;
        int k;
        // The key's first four bytes as an int, widened to ulong, form the hash key; a negative
        // int sign-extends the same way as TryInsert's (ulong) cast of the vertex id, so lookups
        // hash to the same key. Only a non-empty fullKey replaces it with HashKey's result.
        ulong hashKey = (ulong)BitConverter.ToInt32(key, 0);
        slot = 0;
        if (fullKey != null)
        {
            if (fullKey.Length != 0)
            {
                hashKey = HashKey(ref table, fullKey);
            }
        }
        TryHash(hashKey, ref slot, table.Capacity);
        ulong start = slot;
        // Probes linearly from the hashed slot; an empty slot or a full wrap back to the start
        // means the key is absent.
        do
        {
            if (table.Entries[slot].ValueCount == 0)
            {
                return false;
            }
            if (table.Entries[slot].ValueCount > 0 && table.Entries[slot].Key == hashKey)
            {
                if (table.Entries[slot].ValueCount == 1)
                {
                    // occurrence 0 on a single-value entry returns that value. value is assigned
                    // only when the caller passes a non-null array, as TryLookup's callers do.
                    if (occurrence == 0)
                    {
                        if (value != null)
                        {
                            if (fullKey == null)
                            {
                                value = table.Entries[slot].Values[0];
                            }
                            else
                            {
                                throw new Exception(ResourceStrings2.GetString(-923393339));
                            }
                        }
                        return true;
                    }
                    if (fullKey == null || KeysMatch(table.Entries[slot].Values[0], fullKey))
                    {
                        occurrence--;
                    }
                }
                else if (fullKey == null)
                {
                    // Without fullKey, occurrence picks the n-th value stored under the key. Past
                    // this entry's count, the remainder carries on to later matching entries.
                    if (occurrence > table.Entries[slot].ValueCount - 1)
                    {
                        occurrence -= table.Entries[slot].ValueCount;
                    }
                    else
                    {
                        byte[][] values = table.Entries[slot].Values;
                        if (value != null)
                        {
                            value = values[occurrence];
                        }
                        return true;
                    }
                }
                else
                {
                    byte[][] values = table.Entries[slot].Values;
                    for (k = 0; k < table.Entries[slot].ValueCount; k++)
                    {
                        if (KeysMatch(values[k], fullKey))
                        {
                            if (occurrence == 0)
                            {
                                if (value != null)
                                {
                                    throw new Exception(ResourceStrings2.GetString(-923393339));
                                }
                                return true;
                            }
                            occurrence--;
                        }
                    }
                }
            }
            if (++slot == table.Capacity)
            {
                slot = 0;
            }
        }
        while (slot != start);
        return false;
    }

    private static bool TryLookup(ref MeshBuffer table, byte[] key, ref byte[] value)
    {
        // Returns the first value stored for the key. TryInsert appends later duplicates, so the
        // earliest insert wins.
        return TryFind(ref table, key, 0, ref value, null);
    }

    private static int NextCorner(int corner)
    {
        // Corners come in groups of three per triangle: NextCorner(7) is 8, NextCorner(8) wraps to
        // 6, and PreviousCorner(6) is 8.
        return 3 * (corner / 3) + (corner + 1) % 3;
    }

    private static int PreviousCorner(int corner)
    {
        return 3 * (corner / 3) + (corner + 2) % 3;
    }

    //  Drops removed vertices and replaces referenced ones in the index, prediction and corner buffers.
    private static bool TryRemapIndices(int vertexCount, DecodeState2 state, MeshBuffer table, ref int indexCount, int[] indices, int[] predictions, ChunkTable topology)
    {
        // Works on one shift per vertex. First the removed vertices (back references) and replaced
        // vertices (even Table05 entries) are marked. Next, each kept vertex's entry becomes the
        // number of marked vertices before it. Finally triangles, predictors and corners are
        // rewritten to the compacted numbering.
        int m;
        int[] shifts;
        int removed;
        int position = 0;
        int[] values;
        int corner, previousCorner;
        int remaining;
        byte[] value = BitConverter.GetBytes(0);
        shifts = new int[vertexCount];

        // A back reference outside 0 to vertexCount - 1, or listed twice, fails decoding.
        for (m = 0; m < state.Field08; m++)
        {
            if (state.Table04[m] < 0)
            {
                return false;
            }
            if (state.Table04[m] >= vertexCount)
            {
                return false;
            }
            if (shifts[state.Table04[m]] == (int)RemovedMarker)
            {
                return false;
            }
            shifts[state.Table04[m]] = (int)RemovedMarker;
        }

        // A replaced vertex must be in range, must not also be removed, and may be listed only
        // once, so each key has one value in the hash table.
        for (m = 0; m < state.Field10; m += 2)
        {
            if (state.Table05[m] < 0)
            {
                return false;
            }
            if (state.Table05[m] >= vertexCount)
            {
                return false;
            }
            if (shifts[state.Table05[m]] == (int)RemovedMarker)
            {
                return false;
            }
            if (shifts[state.Table05[m]] == (int)ReferencedMarker)
            {
                return false;
            }
            shifts[state.Table05[m]] = (int)ReferencedMarker;
        }

        // Both markers are negative as ints, so both are counted. Example with 5 vertices, 1
        // removed and 3 replaced: shifts becomes [0, R, 1, Ref, 2], so vertex 2 maps to 1 and
        // vertex 4 to 2.
        removed = 0;
        for (m = 0; m < vertexCount; m++)
        {
            if (shifts[m] < 0)
            {
                removed++;
            }
            else
            {
                shifts[m] = removed;
            }
        }

        // keptCount is the size of the compacted numbering, and every remapped corner must stay
        // below it.
        int keptCount = vertexCount - removed;
        int total = remaining = indexCount;
        removed = 0;
        // First pass: any triangle touching a removed vertex is dropped and the rest slide down by
        // the ints already dropped. The leading 3 is not copied because every earlier header slot
        // was checked to hold 3 and keeps it.
        for (m = 0; m < total; m += 4)
        {
            if (indices[m] != 3)
            {
                return false;
            }
            if (indices[m + 1] >= vertexCount)
            {
                return false;
            }
            if (indices[m + 2] >= vertexCount)
            {
                return false;
            }
            if (indices[m + 3] >= vertexCount)
            {
                return false;
            }
            if (shifts[indices[m + 1]] == (int)RemovedMarker || shifts[indices[m + 2]] == (int)RemovedMarker || shifts[indices[m + 3]] == (int)RemovedMarker)
            {
                removed += 4;
                remaining -= 4;
            }
            else
            {
                indices[m + 1 - removed] = indices[m + 1];
                indices[m + 2 - removed] = indices[m + 2];
                indices[m + 3 - removed] = indices[m + 3];
            }
        }

        // Second pass over the surviving ints: a replaced vertex becomes its looked-up
        // replacement, and any other vertex is shifted down by the number of marked vertices
        // before it.
        for (m = 0; m < remaining; m++)
        {
            if ((m & 3) == 0)
            {
                if (indices[m] != 3)
                {
                    return false;
                }
            }
            else
            {
                if (shifts[indices[m]] == (int)RemovedMarker)
                {
                    return false;
                }
                if (shifts[indices[m]] == (int)ReferencedMarker)
                {
                    if (!TryLookup(ref table, BitConverter.GetBytes(indices[m]), ref value))
                    {
                        return false;
                    }
                    indices[m] = BitConverter.ToInt32(value, 0);
                    if (indices[m] < 0)
                    {
                        return false;
                    }
                }
                else
                {
                    // A removed vertex can't reach this branch, because its triangle was dropped
                    // and the check above fails for any that remains.
                    indices[m] -= shifts[indices[m]];
                }
            }
        }

        if (predictions != null)
        {
            removed = 0;
            // Predictor triples are compacted by vertex like the triangles, so triple k ends up
            // holding the k-th kept vertex's predictors.
            for (m = 0; m < vertexCount; m++)
            {
                if (shifts[m] == (int)RemovedMarker)
                {
                    removed += 3;
                }
                else
                {
                    predictions[m * 3 - removed] = predictions[m * 3];
                    predictions[m * 3 + 1 - removed] = predictions[m * 3 + 1];
                    predictions[m * 3 + 2 - removed] = predictions[m * 3 + 2];
                }
            }

            values = predictions;
            // Each predictor is remapped like an index, except that a removed predictor becomes
            // UnsetIndex, which TryPredictParallelogram skips. UnsetIndex is negative as an int,
            // so it passes the vertexCount check.
            for (m = 0; m < vertexCount * 3; m++)
            {
                if (values[position] >= vertexCount)
                {
                    return false;
                }
                if (values[position] != (int)UnsetIndex)
                {
                    if (shifts[values[position]] == (int)RemovedMarker)
                    {
                        values[position] = (int)UnsetIndex;
                    }
                    else if (shifts[values[position]] == (int)ReferencedMarker)
                    {
                        if (!TryLookup(ref table, BitConverter.GetBytes(values[position]), ref value))
                        {
                            return false;
                        }
                        values[position] = BitConverter.ToInt32(value, 0);
                        if (values[position] < 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        values[position] -= shifts[values[position]];
                    }
                    // A remapped predictor must be smaller than its flat position m in the
                    // predictor array.
                    if (values[position] >= m)
                    {
                        return false;
                    }
                }
                position++;
            }
        }

        // Corner table pass. A replaced vertex is swapped for its replacement. A removed vertex
        // marks its whole triangle deleted and clears its opposite links. A kept vertex is shifted
        // down.
        if (topology != null)
        {
            for (m = 0; m < topology.GetLength(); m++)
            {
                if (shifts[topology.GetEntries()[m].GetSecond()] == (int)ReferencedMarker)
                {
                    if (!TryLookup(ref table, BitConverter.GetBytes(topology.GetEntries()[m].GetSecond()), ref value))
                    {
                        return false;
                    }
                    topology.GetEntries()[m].SetSecond(BitConverter.ToInt32(value, 0));
                }
                else if (shifts[topology.GetEntries()[m].GetSecond()] == (int)RemovedMarker)
                {
                    // Corners of a removed triangle get DeletedIndex. Only the neighbour across
                    // the next corner's edge has its link back cleared here.
                    topology.GetEntries()[m].SetSecond((int)DeletedIndex);
                    corner = NextCorner(m);
                    previousCorner = PreviousCorner(m);
                    if (topology.GetEntries()[corner].GetThird() != (int)InvalidIndex)
                    {
                        topology.GetEntries()[topology.GetEntries()[corner].GetThird()].SetThird((int)InvalidIndex);
                    }
                    topology.GetEntries()[corner].SetSecond((int)DeletedIndex);
                    topology.GetEntries()[previousCorner].SetSecond((int)DeletedIndex);
                    topology.GetEntries()[m].SetThird((int)InvalidIndex);
                    topology.GetEntries()[corner].SetThird((int)InvalidIndex);
                    topology.GetEntries()[previousCorner].SetThird((int)InvalidIndex);
                    // Advances m while the next corner is m + 1, leaving m on the triangle's last
                    // corner, so the outer m++ moves to the next triangle: from m = 0 it stops at
                    // 2, from m = 1 it also stops at 2.
                    for (; corner == m + 1; m++, corner = NextCorner(m))
                    {
                    }
                }
                else
                {
                    SlotState entry = topology.GetEntries()[m];
                    entry.SetSecond(entry.GetSecond() - shifts[topology.GetEntries()[m].GetSecond()]);
                }
                // Every remapped corner vertex must be below keptCount; DeletedIndex is negative
                // as an int and passes.
                if (topology.GetEntries()[m].GetSecond() >= keptCount)
                {
                    return false;
                }
            }
        }

        // The caller's index count becomes the ints left after dropped triangles.
        indexCount = remaining;
        return true;
    }

    private static bool TryOpenBitStream(ref CodingContext2 stream, int length, byte[] data)
    {
        try
        {
            // The declared stream length must be whole 32-bit words. The buffer is read as words
            // too, and a final partial word makes ToUInt32 throw, which the catch turns into
            // false.
            if (length % 4 != 0)
            {
                return false;
            }
            uint[] words = new uint[data.Length / 4 + (data.Length % 4 == 0 ? 0 : 1)];
            for (int j = 0; j < words.Length; j++)
            {
                words[j] = BitConverter.ToUInt32(data, j * 4);
            }
            // CountOne holds the word count, CountFour the current word, CountFive the bits
            // already taken from it, and CountSeven starts at 1 for the check in
            // TryDecodeAttributes.
            stream.SetCountOne(length / 4);
            stream.SetProbabilitiesC(null);
            stream.SetProbabilitiesD(words);
            stream.SetCountTwo(0);
            stream.SetCountThree(0);
            stream.SetCountFour(0);
            stream.SetCountFive(0);
            stream.SetCountSix(0);
            stream.SetCountSeven(1);
            stream.GetProbabilitiesA()[0] = 0;
            stream.GetProbabilitiesB()[0] = 0;
            // ProbabilitiesA[k] is a mask of k low one bits (A[3] = 7) and ProbabilitiesB[k] is
            // the bias 2^(k-1) - 1 (B[3] = 3), used by TryReadValue to recognise escapes and
            // centre values.
            for (int k = 1; k <= 32; k++)
            {
                stream.GetProbabilitiesA()[k] = uint.MaxValue >> (32 - k);
                stream.GetProbabilitiesB()[k] = (1u << (k - 1)) - 1u;
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    private static bool TryReadBits(ref CodingContext2 stream, int count, out int value)
    {
        value = 0;
        try
        {
            // Bits are read from the high end of each word. When the read fits in the current
            // word, one shift and mask extract it, and CountFive may reach exactly 32.
            if (stream.GetCountFive() + count <= 32)
            {
                value = (int)(stream.GetProbabilitiesD()[stream.GetCountFour()] >> (32 - stream.GetCountFive() - count)) & (int)stream.GetProbabilitiesA()[count];
                stream.SetCountFive(stream.GetCountFive() + count);
            }
            else
            {
                // A read that straddles two words takes the low bits of this word and the top
                // overflow bits of the next. With 28 bits used and count 8, overflow is 4, the
                // result is four low bits of this word followed by the top four of the next, and
                // CountFive becomes 4. With CountFive at 32 the first part masks to zero and all
                // bits come from the next word.
                int overflow = count + stream.GetCountFive() - 32;
                uint[] words = stream.GetProbabilitiesD();
                int index = stream.GetCountFour();
                stream.SetCountFour(index + 1);
                value = ((int)words[index] << overflow) & (int)stream.GetProbabilitiesA()[count];
                value = value | (int)(stream.GetProbabilitiesD()[stream.GetCountFour()] >> (32 - overflow));
                stream.SetCountFive(stream.GetCountFive() + (count - 32));
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    //  Reads a value with escalating bit widths; an all-ones value moves on to the next width.
    private static bool TryReadValue(ref CodingContext2 stream, int[] widths, out int value)
    {
        // Reads widths[0] bits; an all-ones result means the value didn't fit, so the next width
        // is tried. The result is centred by subtracting the last width's bias. With widths 2, 6,
        // ...: 2-bit reads 0 to 2 give -1 to 1 and 3 escapes. With 16 bits, 40000 gives 40000 -
        // 32767 = 7233.
        int index = 0;
        value = 0;
        try
        {
            while (true)
            {
                if (!TryReadBits(ref stream, widths[index], out value))
                {
                    return false;
                }
                if (value != (int)stream.GetProbabilitiesA()[widths[index]])
                {
                    break;
                }
                index++;
            }
            value = value - (int)stream.GetProbabilitiesB()[widths[index]];
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    private static uint SignBit(int value)
    {
        // Keeps only the high bit. Values with it set are vertex ids to resolve through the hash
        // table, or the DeletedIndex and InvalidIndex markers.
        return (uint)(value & int.MinValue);
    }

    private static uint ClearSignBit(int value)
    {
        return (uint)(value & int.MaxValue);
    }

    private static uint EdgeIndex(int value)
    {
        return (uint)(value & int.MaxValue);
    }

    private static int LookupIndex(ref MeshBuffer table, int index)
    {
        byte[] value = BitConverter.GetBytes(0);
        // DeletedIndex passes through unchanged. Any other high-bit value must be in the table,
        // otherwise an exception is thrown, which TryDecode's catch turns into false.
        if (index == (int)DeletedIndex)
        {
            return (int)DeletedIndex;
        }
        if (table == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393403));
        }
        if (!TryLookup(ref table, BitConverter.GetBytes(index), ref value))
        {
            throw new Exception(ResourceStrings2.GetString(-923393440));
        }
        return BitConverter.ToInt32(value, 0);
    }

    private static int ResolveIndex(ref MeshBuffer table, int index)
    {
        // Plain vertex ids are returned as they are; only ids with the high bit set go through the
        // hash table, keyed by the whole int including that bit.
        if (SignBit(index) != 0)
        {
            return LookupIndex(ref table, index);
        }
        return index;
    }

    private static bool TryCollectFan(int corner, int count, ChunkTable table, MeshBuffer lookup, int[] fan)
    {
        // Writes count into fan[0] and count vertex ids after it, so fan needs at least count + 1
        // ints. The first three ids are the corner's triangle. Each further id comes from crossing
        // to the opposite triangle, alternately through the previous and then the next corner. A
        // border (InvalidIndex) or a negative resolved id before count ids are written fails.
        if (count <= 0)
        {
            return false;
        }
        fan[0] = count;
        int current = corner;
        int vertex = table.GetEntries()[current].GetSecond();
        int resolved = ResolveIndex(ref lookup, vertex);
        if (resolved < 0)
        {
            return false;
        }
        fan[1] = resolved;
        vertex = table.GetEntries()[NextCorner(current)].GetSecond();
        resolved = ResolveIndex(ref lookup, vertex);
        if (resolved < 0)
        {
            return false;
        }
        fan[2] = resolved;
        current = NextCorner(current);
        int n = 3;
        while (true)
        {
            vertex = table.GetEntries()[NextCorner(current)].GetSecond();
            resolved = ResolveIndex(ref lookup, vertex);
            if (resolved < 0)
            {
                return false;
            }
            fan[n] = resolved;
            if (n == count)
            {
                break;
            }
            n++;
            if (table.GetEntries()[current].GetThird() == (int)InvalidIndex)
            {
                return false;
            }
            current = table.GetEntries()[current].GetThird();
            current = PreviousCorner(current);
            vertex = table.GetEntries()[current].GetSecond();
            resolved = ResolveIndex(ref lookup, vertex);
            if (resolved < 0)
            {
                return false;
            }
            fan[n] = resolved;
            if (n == count)
            {
                break;
            }
            n++;
            if (table.GetEntries()[current].GetThird() == (int)InvalidIndex)
            {
                return false;
            }
            current = table.GetEntries()[current].GetThird();
            current = NextCorner(current);
        }
        return true;
    }

    private static uint EdgeSignBit(int value)
    {
        // Same high-bit test as SignBit. A corner's Third with the bit clear is a real neighbour
        // slot; InvalidIndex has it set, so border edges are never queued.
        return (uint)(value & int.MinValue);
    }

    //  Predicts a vertex from the opposite triangle with the parallelogram rule.
    private static bool TryPredict(ref ChunkTable table, int corner, int vertex, byte[] decoded, MeshBuffer lookup, int[] values, int[] prediction)
    {
        int offset;
        int[] first, second, third;
        // corner is the neighbour corner reached by crossing a shared edge, and its edge to the
        // next corner is the shared one. first and second are that edge's vertices, third is the
        // vertex across it in the triangle that was left behind, and each copy starts at that
        // vertex's three components.
        int firstVertex = table.GetEntries()[corner].GetSecond();
        offset = 3 * ResolveIndex(ref lookup, firstVertex);
        first = new int[values.Length - offset];
        Array.Copy(values, offset, first, 0, first.Length);
        int secondVertex = table.GetEntries()[NextCorner(corner)].GetSecond();
        offset = 3 * ResolveIndex(ref lookup, secondVertex);
        second = new int[values.Length - offset];
        Array.Copy(values, offset, second, 0, second.Length);
        // Without an opposite corner there is no parallelogram to complete, so prediction fails.
        if (table.GetEntries()[corner].GetThird() == (int)InvalidIndex)
        {
            return false;
        }
        int thirdVertex;
        int opposite = (int)EdgeIndex(table.GetEntries()[corner].GetThird());
        thirdVertex = table.GetEntries()[PreviousCorner(opposite)].GetSecond();
        offset = 3 * ResolveIndex(ref lookup, thirdVertex);
        third = new int[values.Length - offset];
        Array.Copy(values, offset, third, 0, third.Length);
        // All three predictor vertices must already be decoded and the target must not be, so each
        // vertex is predicted once, only from finished values.
        if (decoded[ResolveIndex(ref lookup, firstVertex)] == 0)
        {
            return false;
        }
        if (decoded[ResolveIndex(ref lookup, secondVertex)] == 0)
        {
            return false;
        }
        if (decoded[ResolveIndex(ref lookup, thirdVertex)] == 0)
        {
            return false;
        }
        if (decoded[ResolveIndex(ref lookup, vertex)] != 0)
        {
            return false;
        }
        // Parallelogram rule: first (10,0,0), second (0,10,0), third (0,0,0) predict (10,10,0).
        // The caller then subtracts the stored residual.
        prediction[0] = first[0] + second[0] - third[0];
        prediction[1] = first[1] + second[1] - third[1];
        prediction[2] = first[2] + second[2] - third[2];
        return true;
    }

    private static bool TryCollectFanRef(int corner, int count, ref ChunkTable table, MeshBuffer lookup, int[] fan)
    {
        // Same walk as TryCollectFan, with the corner table passed by reference.
        if (count <= 0)
        {
            return false;
        }
        fan[0] = count;
        int current = corner;
        int vertex = table.GetEntries()[current].GetSecond();
        int resolved = ResolveIndex(ref lookup, vertex);
        if (resolved < 0)
        {
            return false;
        }
        fan[1] = resolved;
        vertex = table.GetEntries()[NextCorner(current)].GetSecond();
        resolved = ResolveIndex(ref lookup, vertex);
        if (resolved < 0)
        {
            return false;
        }
        fan[2] = resolved;
        current = NextCorner(current);
        int n = 3;
        while (true)
        {
            vertex = table.GetEntries()[NextCorner(current)].GetSecond();
            resolved = ResolveIndex(ref lookup, vertex);
            if (resolved < 0)
            {
                return false;
            }
            fan[n] = resolved;
            if (n == count)
            {
                break;
            }
            n++;
            if (table.GetEntries()[current].GetThird() == (int)InvalidIndex)
            {
                return false;
            }
            current = table.GetEntries()[current].GetThird();
            current = PreviousCorner(current);
            vertex = table.GetEntries()[current].GetSecond();
            resolved = ResolveIndex(ref lookup, vertex);
            if (resolved < 0)
            {
                return false;
            }
            fan[n] = resolved;
            if (n == count)
            {
                break;
            }
            n++;
            if (table.GetEntries()[current].GetThird() == (int)InvalidIndex)
            {
                return false;
            }
            current = table.GetEntries()[current].GetThird();
            current = NextCorner(current);
        }
        return true;
    }

    private static bool SkipFans(ref ChunkTable table, int start, int[] fans, int count, int[] corners, int[] sizes, MeshBuffer lookup)
    {
        // Fan records sit back to back as count then count ids, so dropping one record removes
        // sizes[n] + 1 ints from the front. The first start records are skipped before the later
        // ones are collected.
        int[] remaining = fans;
        int n = 0;
        while (n < start)
        {
            int[] rest = new int[remaining.Length - (sizes[n] + 1)];
            Array.Copy(remaining, sizes[n] + 1, rest, 0, rest.Length);
            remaining = rest;
            n++;
        }
        for (n = start; n < count; n++)
        {
            if (TryCollectFanRef(corners[n], sizes[n], ref table, lookup, remaining))
            {
                return false;
            }
            if (sizes[n] <= 0)
            {
                return false;
            }
            int[] rest = new int[remaining.Length - (sizes[n] + 1)];
            Array.Copy(remaining, sizes[n] + 1, rest, 0, rest.Length);
            remaining = rest;
        }
        return false;
    }

    //  Decodes the quantized positions and normals of a mesh with a corner table.
    private static bool TryDecodeAttributes(FrameHeader2 header, ChunkTable topology, int vertexCount, MeshBuffer lookup, int length, byte[] data, int[] positions, int[] normals, out int damagedCount, out int[] damagedIndices)
    {
        // Reads a bit stream of header counts, direct values, residuals and optional fan records.
        // It then visits corners in slot order: each triangle whose vertices are all undecoded
        // seeds its undecoded vertices from direct values, and each new vertex reached across a
        // queued edge is predicted and corrected by the next residual.
        damagedCount = 0;
        damagedIndices = null;
        int i, corner, vertex, resolved;
        int[] smallWidths;
        int predictedIndex, fanIndex;
        int[] fanSizes, prediction, largeWidths;
        int directIndex;
        int[] directPositions, positionResiduals, directNormals, normalResiduals, fanCorners;
        int fanCount;
        byte[] decoded;
        bool hasFans;
        int directCount;
        int[] fanBuffer;
        int nextFanCorner, fanTotal, predictedCount;
        int[] fans, rest;
        int step, rawIndex, value;
        BufferSlice2 queue = default(BufferSlice2);
        CodingContext2 stream;
        int thirdVertex;
        BufferSlice2 secondQueue = default(BufferSlice2);
        directPositions = null;
        positionResiduals = null;
        directNormals = null;
        normalResiduals = null;
        fanCorners = null;
        fanSizes = null;
        fans = null;
        fanBuffer = null;
        prediction = new int[3];
        predictedIndex = 0;
        stream = new CodingContext2();
        // Escalating width lists for TryReadValue: residuals and flags use the long list starting
        // at 2 bits; counts and direct values use the short list starting at 16 bits.
        largeWidths = new int[] { 2, 6, 10, 14, 18, 22, 26, 31, 32 };
        smallWidths = new int[] { 16, 31, 32 };
        nextFanCorner = -1;
        fanIndex = -1;
        fanCount = -1;
        fanTotal = 0;
        // One flag per resolved vertex id, set once its values are written.
        decoded = new byte[vertexCount];
        if (!InitializeQueue(ref queue))
        {
            return false;
        }
        if (!InitializeQueue(ref secondQueue))
        {
            return false;
        }
        if (!TryOpenBitStream(ref stream, length, data))
        {
            return false;
        }
        // The stream opens with a fan flag, then the number of directly stored vertices and the
        // number of predicted vertices.
        if (!TryReadValue(ref stream, largeWidths, out value))
        {
            return false;
        }
        hasFans = value != 0;
        if (!TryReadValue(ref stream, smallWidths, out directCount))
        {
            return false;
        }
        if (!TryReadValue(ref stream, smallWidths, out predictedCount))
        {
            return false;
        }
        if (header.Tag2 > '\0')
        {
            // With positions present there must be at least one direct vertex, and direct plus
            // predicted must equal vertexCount, since every vertex gets exactly one of the two.
            if (directCount <= 0 || directCount > vertexCount)
            {
                return false;
            }
            if (directCount + predictedCount != vertexCount)
            {
                return false;
            }
            if (positions == null)
            {
                return false;
            }
            directPositions = new int[3 * directCount];
            for (i = 0; i < directCount; i++)
            {
                if (!TryReadValue(ref stream, smallWidths, out directPositions[i * 3]))
                {
                    return false;
                }
                if (!TryReadValue(ref stream, smallWidths, out directPositions[i * 3 + 1]))
                {
                    return false;
                }
                if (!TryReadValue(ref stream, smallWidths, out directPositions[i * 3 + 2]))
                {
                    return false;
                }
            }

            positionResiduals = new int[3 * predictedCount];
            for (i = 0; i < predictedCount; i++)
            {
                if (!TryReadValue(ref stream, largeWidths, out positionResiduals[i * 3]))
                {
                    return false;
                }
                if (!TryReadValue(ref stream, largeWidths, out positionResiduals[i * 3 + 1]))
                {
                    return false;
                }
                if (!TryReadValue(ref stream, largeWidths, out positionResiduals[i * 3 + 2]))
                {
                    return false;
                }
            }
        }
        if (header.Tag3 > '\0')
        {
            // Normals reuse the same direct and predicted counts and are read in the same layout,
            // after all position data.
            directNormals = new int[3 * directCount];
            for (i = 0; i < directCount; i++)
            {
                if (!TryReadValue(ref stream, smallWidths, out directNormals[i * 3]))
                {
                    return false;
                }
                if (!TryReadValue(ref stream, smallWidths, out directNormals[i * 3 + 1]))
                {
                    return false;
                }
                if (!TryReadValue(ref stream, smallWidths, out directNormals[i * 3 + 2]))
                {
                    return false;
                }
            }

            normalResiduals = new int[3 * predictedCount];
            for (i = 0; i < predictedCount; i++)
            {
                if (!TryReadValue(ref stream, largeWidths, out normalResiduals[i * 3]))
                {
                    return false;
                }
                if (!TryReadValue(ref stream, largeWidths, out normalResiduals[i * 3 + 1]))
                {
                    return false;
                }
                if (!TryReadValue(ref stream, largeWidths, out normalResiduals[i * 3 + 2]))
                {
                    return false;
                }
            }
        }
        if (hasFans)
        {
            if (damagedIndices != null)
            {
                if (!TryReadValue(ref stream, smallWidths, out fanCount))
                {
                    return false;
                }
                if (fanCount <= 0)
                {
                    return false;
                }
                fanCorners = new int[fanCount];
                fanSizes = new int[fanCount];
                // Fan corners are delta-coded: reads 5, 2, 4 give corners 5, 7, 11. Sizes are
                // stored minus 3: reads 0 and 2 give sizes 3 and 5, and fanTotal counts size + 1
                // ints per record, here 4 + 6 = 10.
                for (i = 0; i < fanCount; i++)
                {
                    if (!TryReadValue(ref stream, smallWidths, out fanCorners[i]))
                    {
                        return false;
                    }
                    if (i > 0)
                    {
                        fanCorners[i] += fanCorners[i - 1];
                    }
                }
                fanTotal = 0;
                for (i = 0; i < fanCount; i++)
                {
                    if (!TryReadValue(ref stream, largeWidths, out value))
                    {
                        return false;
                    }
                    if (value < 0)
                    {
                        return false;
                    }
                    fanSizes[i] = value + 3;
                    fanTotal += fanSizes[i] + 1;
                }
                fans = new int[fanTotal];
                fanBuffer = fans;
                nextFanCorner = fanCorners[0];
                fanIndex = 0;
            }
            else
            {
                hasFans = false;
            }
        }

        if (positions != null || normals != null)
        {
            directIndex = 0;
            // Corners are visited in slot order. nextFanCorner is -1 once every fan is placed, and
            // no corner matches it.
            for (i = 0; i < topology.GetLength(); i++)
            {
                corner = i;
                if (corner == nextFanCorner)
                {
                    if (!hasFans)
                    {
                        return false;
                    }
                    // A fan that can't be collected turns fans off instead of failing the decode;
                    // a collected one is dropped from the front of fanBuffer and the next fan
                    // corner is set.
                    if (!TryCollectFan(corner, fanSizes[fanIndex], topology, lookup, fanBuffer))
                    {
                        hasFans = false;
                        nextFanCorner = -1;
                    }
                    else
                    {
                        if (fanSizes[fanIndex] <= 0)
                        {
                            return false;
                        }
                        rest = new int[fanBuffer.Length - (fanSizes[fanIndex] + 1)];
                        Array.Copy(fanBuffer, fanSizes[fanIndex] + 1, rest, 0, rest.Length);
                        fanBuffer = rest;
                        fanIndex++;
                        if (fanIndex == fanCount)
                        {
                            nextFanCorner = -1;
                        }
                        else
                        {
                            nextFanCorner = fanCorners[fanIndex];
                        }
                    }
                }

                // A triangle whose first corner is undecoded, with all three vertices live, seeds
                // a new region. Deleted corners from TryRemapIndices are skipped.
                vertex = ResolveIndex(ref lookup, topology.GetEntries()[corner].GetSecond());
                if (vertex != (int)DeletedIndex && decoded[vertex] == 0)
                {
                    int secondVertex = ResolveIndex(ref lookup, topology.GetEntries()[NextCorner(corner)].GetSecond());
                    thirdVertex = ResolveIndex(ref lookup, topology.GetEntries()[PreviousCorner(corner)].GetSecond());
                    if (secondVertex != (int)DeletedIndex && thirdVertex != (int)DeletedIndex)
                    {
                        // Direct values go to the seed triangle's undecoded vertices in corner
                        // order, consuming directIndex in that order. Every corner with a real
                        // neighbour is pushed so the walk can cross its edge.
                        for (step = 0; step < 3; step++)
                        {
                            vertex = ResolveIndex(ref lookup, topology.GetEntries()[corner].GetSecond());
                            if (decoded[vertex] == 0)
                            {
                                decoded[vertex] = 1;
                                if (positions != null)
                                {
                                    positions[vertex * 3] = directPositions[directIndex * 3];
                                    positions[vertex * 3 + 1] = directPositions[directIndex * 3 + 1];
                                    positions[vertex * 3 + 2] = directPositions[directIndex * 3 + 2];
                                }
                                if (normals != null)
                                {
                                    normals[vertex * 3] = directNormals[directIndex * 3];
                                    normals[vertex * 3 + 1] = directNormals[directIndex * 3 + 1];
                                    normals[vertex * 3 + 2] = directNormals[directIndex * 3 + 2];
                                }
                                directIndex++;
                            }
                            if (EdgeSignBit(topology.GetEntries()[corner].GetThird()) == 0 && !Push(ref queue, corner))
                            {
                                return false;
                            }
                            corner = NextCorner(corner);
                        }

                        // The queue is used as a stack, so the walk goes depth first; it ends when
                        // no queued edge is left.
                        while (queue.Length != 0 || secondQueue.Length != 0)
                        {
                            if (queue.Length != 0)
                            {
                                corner = Pop(ref queue);
                            }
                            else
                            {
                                corner = Pop(ref secondQueue);
                            }
                            // Crosses the queued edge; the vertex not on the shared edge sits at
                            // the previous corner of the neighbour.
                            corner = topology.GetEntries()[corner].GetThird();
                            vertex = topology.GetEntries()[PreviousCorner(corner)].GetSecond();
                            if (vertex != (int)DeletedIndex)
                            {
                                // An unset vertex on a live corner means the table is inconsistent
                                // and fails decoding.
                                if (vertex == (int)ReservedIndex)
                                {
                                    return false;
                                }
                                // A high-bit vertex is resolved through the hash table. Its raw id
                                // with the bit cleared, as well as the resolved id, must lie
                                // within vertexCount.
                                if (SignBit(vertex) != 0)
                                {
                                    rawIndex = (int)ClearSignBit(vertex);
                                    resolved = ResolveIndex(ref lookup, vertex);
                                }
                                else
                                {
                                    rawIndex = resolved = vertex;
                                }
                                if (rawIndex < 0 || rawIndex >= vertexCount)
                                {
                                    return false;
                                }
                                if (resolved != (int)DeletedIndex)
                                {
                                    if (resolved < 0 || resolved >= vertexCount)
                                    {
                                        return false;
                                    }
                                    // Only undecoded vertices consume a residual. Values are
                                    // prediction minus residual, and residuals are used in walk
                                    // order, so the encoder must visit vertices in the same order.
                                    if (decoded[resolved] == 0)
                                    {
                                        if (positions != null)
                                        {
                                            if (!TryPredict(ref topology, corner, resolved, decoded, lookup, positions, prediction))
                                            {
                                                return false;
                                            }
                                            positions[resolved * 3] = prediction[0] - positionResiduals[predictedIndex * 3];
                                            positions[resolved * 3 + 1] = prediction[1] - positionResiduals[predictedIndex * 3 + 1];
                                            positions[resolved * 3 + 2] = prediction[2] - positionResiduals[predictedIndex * 3 + 2];
                                        }
                                        if (normals != null)
                                        {
                                            if (!TryPredict(ref topology, corner, resolved, decoded, lookup, normals, prediction))
                                            {
                                                return false;
                                            }
                                            normals[resolved * 3] = prediction[0] - normalResiduals[predictedIndex * 3];
                                            normals[resolved * 3 + 1] = prediction[1] - normalResiduals[predictedIndex * 3 + 1];
                                            normals[resolved * 3 + 2] = prediction[2] - normalResiduals[predictedIndex * 3 + 2];
                                        }
                                        predictedIndex++;
                                        // The new triangle's other two edges are queued so the
                                        // walk continues beyond the vertex just decoded.
                                        corner = NextCorner(corner);
                                        if (EdgeSignBit(topology.GetEntries()[corner].GetThird()) == 0 && !Push(ref queue, corner))
                                        {
                                            return false;
                                        }
                                        corner = NextCorner(corner);
                                        if (EdgeSignBit(topology.GetEntries()[corner].GetThird()) == 0 && !Push(ref queue, corner))
                                        {
                                            return false;
                                        }
                                        decoded[resolved] = 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The walk must use exactly the number of residuals the header declared.
            if (predictedIndex != predictedCount)
            {
                return false;
            }
        }
        else if (hasFans && SkipFans(ref topology, 0, fans, fanCount, fanCorners, fanSizes, lookup))
        {
            hasFans = false;
        }

        // CountSeven is set to 1 when the stream is opened.
        if (stream.GetCountSeven() == 0)
        {
            return false;
        }

        // Collected fans become the damaged index list that TryDecode copies into the caller's
        // buffer.
        if (hasFans)
        {
            damagedCount = fanTotal;
            damagedIndices = fans;
        }

        return true;
    }

    private static int MaxQuantized(int bits)
    {
        // Largest value that fits in bits bits: 11 gives 2047, 16 gives 65535.
        int one = 1;
        return (one << bits) - 1;
    }

    //  Computes the parallelogram prediction from the three predictor vertices.
    private static bool TryPredictParallelogram(int[] predictors, int[] values, ref int[] prediction)
    {
        // Negative predictors (UnsetIndex) are skipped and their copies stay zero. Three
        // predictors give first + second - third; fewer fall back to copying the first present one
        // in order, and none gives zero. Predictors 4, 2, 0 give v4 + v2 - v0.
        try
        {
            int[] first;
            int[] second;
            int[] third;

            first = new int[3];
            if (predictors[0] >= 0)
            {
                first = new int[values.Length - predictors[0] * 3];
                Array.Copy(values, predictors[0] * 3, first, 0, first.Length);
            }

            second = new int[3];
            if (predictors[1] >= 0)
            {
                second = new int[values.Length - predictors[1] * 3];
                Array.Copy(values, predictors[1] * 3, second, 0, second.Length);
            }

            third = new int[3];
            if (predictors[2] >= 0)
            {
                third = new int[values.Length - predictors[2] * 3];
                Array.Copy(values, predictors[2] * 3, third, 0, third.Length);
            }

            // A present predictor whose copied components hold the ReservedIndex value fails the
            // prediction.
            if (SignBit(predictors[0]) == 0)
            {
                if (first[0] == (int)ReservedIndex || first[1] == (int)ReservedIndex || first[2] == (int)ReservedIndex)
                {
                    return false;
                }
            }
            if (SignBit(predictors[1]) == 0)
            {
                if (second[0] == (int)ReservedIndex || second[1] == (int)ReservedIndex || second[2] == (int)ReservedIndex)
                {
                    return false;
                }
            }
            if (SignBit(predictors[2]) == 0)
            {
                if (third[0] == (int)ReservedIndex || third[1] == (int)ReservedIndex || third[2] == (int)ReservedIndex)
                {
                    return false;
                }
            }
            if (predictors[0] >= 0 && predictors[1] >= 0 && predictors[2] >= 0)
            {
                // do parallelogram rule
                prediction[0] = first[0] + second[0] - third[0];
                prediction[1] = first[1] + second[1] - third[1];
                prediction[2] = first[2] + second[2] - third[2];
            }
            else if (predictors[0] >= 0)
            {
                prediction[0] = first[0];
                prediction[1] = first[1];
                prediction[2] = first[2];
            }
            else if (predictors[1] >= 0)
            {
                prediction[0] = second[0];
                prediction[1] = second[1];
                prediction[2] = second[2];
            }
            else if (predictors[2] >= 0)
            {
                prediction[0] = third[0];
                prediction[1] = third[1];
                prediction[2] = third[2];
            }
            else
            {
                // no prediction is available here, so it is zero.
                prediction[0] = 0;
                prediction[1] = 0;
                prediction[2] = 0;
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    private static bool TryDequantize(int count, int[] values, Bounds2 bounds, int xBits, int yBits, int zBits, ref float[] output)
    {
        // Each axis maps quantized values linearly from its start to its end: step = (end - start)
        // / max. With start 0, end 10 and 11 bits, value 1023 gives about 4.998 and 2047 gives
        // exactly 10, because the top value is assigned the end directly to avoid float rounding.
        int m;

        try
        {
            int n;
            int o;
            int p;

            n = MaxQuantized(xBits);
            o = MaxQuantized(yBits);
            p = MaxQuantized(zBits);

            float aMin;
            // An axis whose start and end are within float.Epsilon gets step 0, so every value on
            // it maps to its start.
            if (Math.Abs(bounds.GetBottom() - bounds.GetLeft()) < float.Epsilon)
            {
                aMin = 0.0f;
            }
            else
            {
                aMin = (bounds.GetBottom() - bounds.GetLeft()) / (float)n;
            }
            float diffBMinBPrev;
            if (Math.Abs(bounds.GetWidth() - bounds.GetTop()) < float.Epsilon)
            {
                diffBMinBPrev = 0.0f;
            }
            else
            {
                diffBMinBPrev = (bounds.GetWidth() - bounds.GetTop()) / (float)o;
            }
            float diffCMinCPrev;
            if (Math.Abs(bounds.GetHeight() - bounds.GetRight()) < float.Epsilon)
            {
                diffCMinCPrev = 0.0f;
            }
            else
            {
                diffCMinCPrev = (bounds.GetHeight() - bounds.GetRight()) / (float)p;
            }

            //  Do the actual unquantization outputs.
            for (m = 0; m < (count * 3); m += 3)
            {
                if (values[m] == n)
                {
                    output[m] = bounds.GetBottom();
                }
                else
                {
                    output[m] = bounds.GetLeft() + (aMin * (float)values[m]);
                }

                if (values[m + 1] == o)
                {
                    output[m + 1] = bounds.GetWidth();
                }
                else
                {
                    output[m + 1] = bounds.GetTop() + (diffBMinBPrev * (float)values[m + 1]);
                }

                if (values[m + 2] == p)
                {
                    output[m + 2] = bounds.GetHeight();
                }
                else
                {
                    output[m + 2] = bounds.GetRight() + (diffCMinCPrev * (float)values[m + 2]);
                }
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    //  Decodes the vertex positions of a mesh without a corner table.
    private static bool TryDecodePositions(int[] predictors, FrameHeader2 header, byte[] data, float[] positions, Bounds2 bounds, int xBits, int yBits, int zBits)
    {
        // Decodes quantized positions in vertex order. Each vertex adds a residual to the
        // prediction from its predictor triple, so earlier vertices must be finished before later
        // ones; then the ints are mapped to floats with the same axis pairing as TryDequantize.
        try
        {
            int[] num = new int[3];
            int n;
            short[] nR;

            // Tag2 selects the residual source: 0 reads raw 16-bit residuals, one per component in
            // flat order, and 1 reads them from a bit stream of length Offset.
            char rb = header.Tag2;
            int numVertices = header.Stride;
            int length = header.Offset;
            int[] tempV;
            tempV = new int[numVertices * 3];

            int xq = MaxQuantized(xBits);
            int y1 = MaxQuantized(yBits);
            int z1 = MaxQuantized(zBits);

            if (rb == 0)
            {
                //  Treat the buffer as 16-bit residuals.
                nR = new short[data.Length / 2 + (data.Length % 2 == 0 ? 0 : 1)];
                for (n = 0; n < nR.Length; n += 1)
                {
                    nR[n] = BitConverter.ToInt16(data, n * 2);
                }

                //  Outputs.
                for (n = 0; n < numVertices * 3; n += 3)
                {
                    //  Predictions.
                    if (predictors[n] >= n)
                    {
                        return false;
                    }
                    if (predictors[n + 1] >= n)
                    {
                        return false;
                    }
                    if (predictors[n + 2] >= n)
                    {
                        return false;
                    }
                    // Predictors must point below the flat position n; UnsetIndex is negative as
                    // an int and passes. The prediction reads the triple at n from a copy starting
                    // there.
                    int[] diffTriangle = new int[predictors.Length - n];
                    Array.Copy(predictors, n, diffTriangle, 0, diffTriangle.Length);
                    if (!TryPredictParallelogram(diffTriangle, tempV, ref num))
                    {
                        return false;
                    }

                    // Residuals are added to the prediction here, whereas TryDecodeAttributes
                    // subtracts them. A component above its axis maximum fails decoding.
                    tempV[n] = num[0] + nR[n];
                    tempV[n + 1] = num[1] + nR[n + 1];
                    tempV[n + 2] = num[2] + nR[n + 2];
                    if (tempV[n] > xq)
                    {
                        return false;
                    }
                    if (tempV[n + 1] > y1)
                    {
                        return false;
                    }
                    if (tempV[n + 2] > z1)
                    {
                        return false;
                    }
                }
            }
            else
            {
                int x5;
                int y5;
                int z5;
                int[] eightRep;
                CodingContext2 b1 = new CodingContext2();
                // The bit-stream residuals use the long escalating width list without its final
                // 32-bit width, so 31 bits is the widest step.
                eightRep = new int[] { 2, 6, 10, 14, 18, 22, 26, 31 };

                // Open the bit stream here.
                if (!TryOpenBitStream(ref b1, length, data))
                {
                    return false;
                }

                //  Outputs.
                for (n = 0; n < numVertices * 3; n += 3)
                {
                    //  Predictions.
                    if (predictors[n] >= n)
                    {
                        return false;
                    }
                    if (predictors[n + 1] >= n)
                    {
                        return false;
                    }
                    if (predictors[n + 2] >= n)
                    {
                        return false;
                    }
                    int[] diffTriangle = new int[predictors.Length - n];
                    Array.Copy(predictors, n, diffTriangle, 0, diffTriangle.Length);
                    if (!TryPredictParallelogram(diffTriangle, tempV, ref num))
                    {
                        return false;
                    }

                    // One value is read per component in x, y, z order, matching the flat layout
                    // of the raw 16-bit path.
                    if (!TryReadValue(ref b1, eightRep, out x5))
                    {
                        return false;
                    }
                    if (!TryReadValue(ref b1, eightRep, out y5))
                    {
                        return false;
                    }
                    if (!TryReadValue(ref b1, eightRep, out z5))
                    {
                        return false;
                    }

                    tempV[n] = num[0] + x5;
                    tempV[n + 1] = num[1] + y5;
                    tempV[n + 2] = num[2] + z5;
                    if (tempV[n] > xq)
                    {
                        return false;
                    }
                    if (tempV[n + 1] > y1)
                    {
                        return false;
                    }
                    if (tempV[n + 2] > z1)
                    {
                        return false;
                    }
                }
            }

            //  Now un-quantize things.
            float aMin;
            // Same per-axis mapping as TryDequantize: x runs from Left to Bottom, y from Top to
            // Width and z from Right to Height, with the maximum value pinned to the axis end.
            if (Math.Abs(bounds.GetBottom() - bounds.GetLeft()) < float.Epsilon)
            {
                aMin = 0.0f;
            }
            else
            {
                aMin = (bounds.GetBottom() - bounds.GetLeft()) / (float)xq;
            }
            float diffBMinBPrev;
            if (Math.Abs(bounds.GetWidth() - bounds.GetTop()) < float.Epsilon)
            {
                diffBMinBPrev = 0.0f;
            }
            else
            {
                diffBMinBPrev = (bounds.GetWidth() - bounds.GetTop()) / (float)y1;
            }
            float diffCMinCPrev;
            if (Math.Abs(bounds.GetHeight() - bounds.GetRight()) < float.Epsilon)
            {
                diffCMinCPrev = 0.0f;
            }
            else
            {
                diffCMinCPrev = (bounds.GetHeight() - bounds.GetRight()) / (float)z1;
            }

            //  Do the actual unquantization outputs.
            for (n = 0; n < numVertices * 3; n += 3)
            {
                if (tempV[n] == xq)
                {
                    positions[n] = bounds.GetBottom();
                }
                else
                {
                    positions[n] = bounds.GetLeft() + (aMin * (float)tempV[n]);
                }

                if (tempV[n + 1] == y1)
                {
                    positions[n + 1] = bounds.GetWidth();
                }
                else
                {
                    positions[n + 1] = bounds.GetTop() + (diffBMinBPrev * (float)tempV[n + 1]);
                }

                if (tempV[n + 2] == z1)
                {
                    positions[n + 2] = bounds.GetHeight();
                }
                else
                {
                    positions[n + 2] = bounds.GetRight() + (diffCMinCPrev * (float)tempV[n + 2]);
                }
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }
}
