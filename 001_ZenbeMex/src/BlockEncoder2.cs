/// <summary>Rewrites a JPEG 2000 codestream, moving packet headers into PPM or PPT marker segments.</summary>
internal sealed class BlockEncoder2
{
    private readonly bool packHeadersInMain; // PPM marker segments
    private readonly bool packHeadersInTiles; // PPT marker segments
    private readonly bool removeSop; // Drop SOP marker segments
    private readonly bool removeEph; // Drop EPH markers

    private readonly int tileCount;

    private int packetsPerPart;
    private readonly System.IO.Stream output;

    private int maxTileParts;
    private int[] packetCounts;
    /// <summary>
    /// Positions 2 bytes past markers, in stream order, filled by ScanMarkers and read in
    /// neighbouring pairs by ReadSegments.
    /// </summary>
    private int[] offsets;

    private byte[] mainHeader;
    private byte[][][] tileParts;
    private byte[][] tileHeaders;
    private byte[][][] packetHeaders;
    private byte[][][] packetBodies;
    /// <summary>
    /// Holds the 6 SOP bytes of each packet; its entries stay null when removeSop is set.
    /// </summary>
    private byte[][][] sopSegments;


    /// <summary>
    /// ResetPacketCounts runs before tileCount is assigned, so at that point it allocates a
    /// zero-length array; Encode allocates the real one.
    /// </summary>
    public BlockEncoder2(System.IO.Stream output, int tileCount, int packetsPerPart, bool packHeadersInMain, bool packHeadersInTiles, bool removeSop, bool removeEph)
    {
        ResetPacketCounts();
        this.output = output;
        this.tileCount = tileCount; this.packetsPerPart = packetsPerPart; this.packHeadersInMain = packHeadersInMain; this.packHeadersInTiles = packHeadersInTiles; this.removeSop = removeSop; this.removeEph = removeEph;
    }

    private void ResetPacketCounts()
    {
        packetCounts = new int[tileCount];
    }

    /// <summary>
    /// The rewrite runs in a fixed order. ScanMarkers patches COD style bytes in place and records
    /// marker offsets. ReadSegments copies the codestream into arrays using those offsets. The
    /// position is then reset to 0, BuildTileParts assembles the new tile-parts, and WriteOutput
    /// writes them over the same stream. The return value is the writer's aktq() value after
    /// writing minus its value before scanning.
    /// </summary>
    public int Encode()
    {
        int size = 0;
        packetCounts = new int[tileCount];
        tileParts = new byte[tileCount][][];
        tileHeaders = new byte[tileCount][];
        packetHeaders = new byte[tileCount][][];
        packetBodies = new byte[tileCount][][];
        sopSegments = new byte[tileCount][][];
        // With no header packing and packetsPerPart 0 there is nothing to regroup, so Encode
        // returns 0 without creating a writer; the arrays above are still freshly allocated.
        if (!packHeadersInMain && !packHeadersInTiles && packetsPerPart == 0)
        {
            return 0;
        }

        SegmentWriter2 writer = new SegmentWriter2(output, false);
        size -= (int)writer.aktq();
        ScanMarkers(writer);
        ReadSegments(writer);
        // ReadSegments has already copied every byte that is needed, so the position goes back to
        // the start and WriteOutput overwrites the input in place.
        writer.aktl(0);
        BuildTileParts();
        WriteOutput(writer);
        writer.akub();
        size += (int)writer.aktq();
        writer.aktp();
        return size;
    }

    /// <summary>
    /// Walks the codestream once. In the main header and in each tile-part header, it clears the
    /// SOP and EPH bits of every COD style byte when those markers are being removed, and writes
    /// the byte back in place. In each tile-part body, it records the position just after every SOP
    /// and EPH marker. It also records one position per tile, just after its SOT marker. Only one
    /// SOT is read per tile, so each tile is expected to have a single tile-part.
    /// </summary>
    private void ScanMarkers(BlockReader reader)
    {
        short marker;
        int position;
        int index;
        System.Collections.Generic.List<int> list;
        int length;
        int style;
        int tile;
        int sopCount = 0;
        int ephCount = 0;
        list = new System.Collections.Generic.List<int>(10);
        // The first value read is replaced at once; the header loop starts with the second value.
        marker = (short)reader.aktv();
        marker = (short)reader.aktv();
        while (marker != -112)
        { // Main header, up to the first SOT
            position = reader.aktl(); // Current position
            length = reader.aktv(); // Length of this marker
            // Bits 2 and 4 of the COD style byte flag SOP and EPH use; clearing them keeps the
            // header consistent with the markers that will be dropped. For example, style 6
            // becomes 0 when both flags are removed.
            if (marker == -174)
            { // COD, update the coding style
                style = reader.aktt();
                if (removeSop)
                {
                    style &= ~2;
                }

                if (removeEph)
                {
                    style &= ~4;
                }

                // Goes back to the style byte, 2 bytes past the position saved before the length
                // was read, so apvs overwrites it; this happens before ReadSegments copies the
                // headers, so the copies carry the new flags.
                reader.aktl(position + 2);
                reader.apvs(style);
            }

            reader.aktl(position + length); // Skip this marker
            marker = (short)reader.aktv();
        }

        // The loop stopped after reading the first SOT marker; stepping back 2 bytes puts the tile
        // loop on that marker.
        position = reader.aktl();
        reader.aktl(position - 2);
        for (tile = 0; tile < tileCount; tile++)
        {
            reader.aktv(); // SOT
            position = reader.aktl();
            // Position just after this SOT marker. The first such position, minus 2, is the main
            // header length, and each one starts a tile header in ReadSegments.
            list.Add(reader.aktl());
            reader.aktw();
            length = reader.aktw(); // Tile-part length

            reader.aktv();

            int value;
            // The tile-part length counts from the SOT marker, which begins 2 bytes before
            // position, so this is the first byte past the tile-part.
            int end = position + length - 2; // End of this tile-part
            marker = (short)reader.aktv();
            while (marker != -109)
            { // Tile-part header, up to SOD
                position = reader.aktl();
                length = reader.aktv();
                if (marker == -174)
                { // COD, update the coding style
                    style = reader.aktt();
                    if (removeSop)
                    {
                        style &= ~2;
                    }

                    if (removeEph)
                    {
                        style &= ~4;
                    }

                    reader.aktl(position + 2);
                    reader.apvs(style);
                }

                reader.aktl(position + length); // Skip this marker
                marker = (short)reader.aktv();
            }

            sopCount = 0;
            ephCount = 0;
            // Scans the body one byte at a time, with index kept in step with every byte consumed.
            // Each SOP adds one packet to packetCounts[tile]. ReadSegments relies on each SOP
            // being followed by one EPH, so the offsets alternate SOP, EPH within a tile.
            for (index = reader.aktl(); index < end; index++)
            {
                value = reader.aktt();
                if (value == 255)
                { // Possible marker
                    marker = (short)((value << 8) + reader.aktt());
                    index++;
                    if (marker == -111)
                    { // SOP, position saved
                        list.Add(reader.aktl());
                        packetCounts[tile]++;
                        sopCount++;
                        // The remaining 4 bytes of the SOP segment are stepped over, and index
                        // follows, so those bytes are never tested as a marker.
                        reader.aktm(4);
                        index += 4;
                    }

                    if (marker == -110)
                    { // EPH, position saved
                        list.Add(reader.aktl());
                        ephCount++;
                    }
                }
            }
        }

        // A closing entry 2 past the end lets the last packet body use the same minus-2 arithmetic
        // as bodies that end at a following marker.
        list.Add(reader.aktl() + 2);

        offsets = new int[list.Count];
        list.CopyTo(offsets);
    }

    /// <summary>
    /// Cuts the stream into arrays using offsets. Each offset is 2 past a marker, so the difference
    /// between neighbours runs from one marker start to the next. Example with SOT at 100 (offset
    /// 102), SOP at 180 (offset 182) and EPH at 200 (offset 202): the tile header is 182 - 102 = 80
    /// bytes from 100. The packet header is 202 - 182 - 6 = 14 bytes after the 6 SOP bytes, or 16
    /// with EPH kept.
    /// </summary>
    private void ReadSegments(BlockReader reader)
    {
        reader.aktl(0);

        // The main header stops just before the first SOT marker.
        int length = offsets[0] - 2;
        mainHeader = new byte[length];
        reader.aktl(mainHeader, 0, length);

        int tile;
        int segment = 0;
        for (tile = 0; tile < tileCount; tile++)
        {
            int packet;
            int count = packetCounts[tile];
            packetHeaders[tile] = new byte[count][];
            packetBodies[tile] = new byte[count][];
            sopSegments[tile] = new byte[count][];
            length = offsets[segment + 1] - offsets[segment];
            tileHeaders[tile] = new byte[length];
            reader.aktl(tileHeaders[tile], 0, length);
            segment++;
            for (packet = 0; packet < count; packet++)
            {
                length = offsets[segment + 1] - offsets[segment];
                // Both branches subtract the 6 SOP bytes; they differ only in whether those bytes
                // are kept in sopSegments or skipped.
                if (removeSop)
                {
                    length -= 6;
                    reader.aktm(6);
                }
                else
                {
                    length -= 6;
                    sopSegments[tile][packet] = new byte[6];
                    reader.aktl(sopSegments[tile][packet], 0, 6);
                }

                // The 2 EPH bytes stay at the end of the header when EPH is kept; otherwise they
                // are skipped just before the body is read.
                if (!removeEph)
                {
                    length += 2;
                }

                packetHeaders[tile][packet] = new byte[length];
                reader.aktl(packetHeaders[tile][packet], 0, length);
                segment++;
                // The span runs from just after EPH to just after the next marker: the next SOP,
                // the next tile's SOT, or the closing entry. Subtracting 2 leaves the body alone.
                length = offsets[segment + 1] - offsets[segment];
                length -= 2;
                if (removeEph)
                {
                    reader.aktm(2);
                }

                packetBodies[tile][packet] = new byte[length];
                reader.aktl(packetBodies[tile][packet], 0, length);
                segment++;
            }
        }
    }

    /// <summary>
    /// Builds each tile's new tile-parts in memory. The first part reuses the original tile header
    /// without its trailing SOD, and later parts reserve 12 bytes for an SOT segment. Each part
    /// then gets PPT segments if requested, an SOD marker and its packets. The SOT length, index
    /// and count are patched into the finished buffer. The last part takes whatever packets are
    /// left.
    /// </summary>
    private void BuildTileParts()
    {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        tileParts = new byte[tileCount][][];
        maxTileParts = 0;
        for (int tile = 0; tile < tileCount; tile++)
        {
            // This applies only the first time: once set, packetsPerPart is no longer 0, so every
            // later tile, and WriteOutput, use the first tile's packet count.
            if (packetsPerPart == 0)
            {
                packetsPerPart = packetCounts[tile];
            }

            byte[] buffer;
            int packet;
            int headerIndex;
            int segmentLength;
            int partLength;
            int part;
            int partPackets;
            int partCount;
            int remaining = packetCounts[tile];
            // Example: 10 packets with 4 per part give Ceiling(2.5) = 3 parts, holding 4, 4 and 2
            // packets.
            partCount = (int)System.Math.Ceiling((double)remaining / (double)packetsPerPart);
            maxTileParts = partCount > maxTileParts ? partCount : maxTileParts;
            tileParts[tile] = new byte[partCount][];
            int firstHeader;
            int firstPacket = 0;
            firstHeader = 0;
            packet = 0;
            for (part = 0; part < partCount; part++)
            {
                int segmentIndex;
                int packetsInPart = packetsPerPart > remaining ? remaining : packetsPerPart;
                partPackets = packetsInPart;
                if (part == 0)
                {
                    // The copied header still begins with its SOT segment, whose length and part
                    // fields are patched below.
                    memoryStream.Write(tileHeaders[tile], 0, tileHeaders[tile].Length - 2);
                }
                else
                {
                    memoryStream.Write(new byte[12], 0, 12);
                } // Room for the SOT marker segment

                // Collects this part's packet headers into PPT segments. The segment length starts
                // at 3 for the length and index bytes. When the next header would push it past
                // 65535, the collected run is written with the current index, and a new segment
                // starts with that header.
                if (packHeadersInTiles)
                {
                    segmentLength = 3; // Length + index
                    segmentIndex = 0; // Counter
                    packet = firstHeader;
                    for (; partPackets > 0; partPackets--)
                    {
                        int headerLength = packetHeaders[tile][packet].Length;
                        if (segmentLength + headerLength > 65535)
                        {  // Avoid large segments
                            memoryStream.WriteByte((byte)((65377 >> 8) & byte.MaxValue));
                            memoryStream.WriteByte((byte)(65377 & byte.MaxValue));
                            memoryStream.WriteByte((byte)((segmentLength >> 8) & byte.MaxValue));
                            memoryStream.WriteByte((byte)(segmentLength & byte.MaxValue));
                            memoryStream.WriteByte((byte)segmentIndex++);
                            headerIndex = firstHeader;
                            for (; headerIndex < packet; headerIndex++)
                            {
                                memoryStream.Write(packetHeaders[tile][headerIndex], 0, packetHeaders[tile][headerIndex].Length);
                            }

                            segmentLength = 3;
                            firstHeader = packet;
                        }

                        segmentLength += headerLength;
                        packet++;
                    }

                    memoryStream.WriteByte((byte)((65377 >> 8) & byte.MaxValue));
                    memoryStream.WriteByte((byte)(65377 & byte.MaxValue));
                    memoryStream.WriteByte((byte)((segmentLength >> 8) & byte.MaxValue));
                    memoryStream.WriteByte((byte)(segmentLength & byte.MaxValue));
                    memoryStream.WriteByte((byte)segmentIndex);
                    headerIndex = firstHeader;
                    for (; headerIndex < packet; headerIndex++)
                    {
                        memoryStream.Write(packetHeaders[tile][headerIndex], 0, packetHeaders[tile][headerIndex].Length);
                    }
                }

                // The next part's run of headers starts where this one ended.
                firstHeader = packet;
                partPackets = packetsInPart;
                // The SOD marker goes after any PPT segments and before the packet data.
                memoryStream.WriteByte((byte)((65427 >> 8) & byte.MaxValue));
                memoryStream.WriteByte((byte)(65427 & byte.MaxValue));
                packet = firstPacket;
                for (; packet < firstPacket + partPackets; packet++)
                {
                    if (!removeSop)
                    {
                        memoryStream.Write(sopSegments[tile][packet], 0, 6);
                    }

                    // Headers stay in the packet stream only when they are packed neither into PPM
                    // nor into PPT.
                    if (!packHeadersInMain && !packHeadersInTiles)
                    {
                        memoryStream.Write(packetHeaders[tile][packet], 0, packetHeaders[tile][packet].Length);
                    }

                    memoryStream.Write(packetBodies[tile][packet], 0, packetBodies[tile][packet].Length);
                }

                firstPacket += partPackets;
                // ToArray returns a copy, and that same array is stored in tileParts and then
                // patched below, so the stored part receives the patches.
                buffer = memoryStream.ToArray();
                tileParts[tile][part] = buffer;
                partLength = (int)memoryStream.Length;
                // Bytes 6 to 9 of the SOT segment take the part length, which spans the whole part
                // from the SOT marker. Bytes 10 and 11 take the part index (0 here) and the part
                // count, one byte each, so only their low 8 bits are stored.
                if (part == 0)
                { // Update the tile-part length and count
                    buffer[6] = (byte)((partLength >> 24) & byte.MaxValue);
                    buffer[7] = (byte)((partLength >> 16) & byte.MaxValue);
                    buffer[8] = (byte)((partLength >> 8) & byte.MaxValue);
                    buffer[9] = (byte)(partLength & byte.MaxValue);
                    buffer[10] = (byte)((0 >> 8) & byte.MaxValue);
                    buffer[11] = (byte)(partCount & byte.MaxValue);
                }
                else
                { // Write the SOT marker segment
                    // Fills the 12 reserved bytes with the marker and length, the tile number in
                    // bytes 4 and 5, and then the same length, index and count fields as the first
                    // part.
                    buffer[0] = (byte)((65424 >> 8) & byte.MaxValue);
                    buffer[1] = (byte)(65424 & byte.MaxValue);
                    buffer[2] = (byte)((0 >> 8) & byte.MaxValue);
                    buffer[3] = (byte)ByteConverter.adbl(10L);
                    buffer[4] = (byte)((tile >> 8) & byte.MaxValue);
                    buffer[5] = (byte)(tile & byte.MaxValue);
                    buffer[6] = (byte)((partLength >> 24) & byte.MaxValue);
                    buffer[7] = (byte)((partLength >> 16) & byte.MaxValue);
                    buffer[8] = (byte)((partLength >> 8) & byte.MaxValue);
                    buffer[9] = (byte)(partLength & byte.MaxValue);
                    buffer[10] = (byte)(part & byte.MaxValue);
                    buffer[11] = (byte)(partCount & byte.MaxValue);
                }

                // Emptying the stream lets the next part, and the next tile, reuse it.
                memoryStream.SetLength(0L);
                remaining -= partPackets;
            }
        }

        memoryStream.Dispose();
    }

    /// <summary>
    /// Writes the main header, then PPM segments when headers go to the main header, then every
    /// tile-part. Tile-parts are written part by part across tiles: part 0 of each tile, then part
    /// 1, and so on. The PPM data is built in that same order, so each tile-part's headers appear
    /// in sequence.
    /// </summary>
    private void WriteOutput(BlockReader writer)
    {
        int tile;

        int tiles = tileParts.Length;
        int packetsInPart;
        int segmentIndex;
        int part;
        int[][] partSizes = new int[tiles][];
        for (tile = 0; tile < tiles; tile++)
        {
            partSizes[tile] = new int[maxTileParts];
        }

        writer.apvr(mainHeader, 0, mainHeader.Length);
        if (packHeadersInMain)
        {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            segmentIndex = 0;
            int[] remaining = new int[tiles];
            tile = 0;
            for (; tile < tiles; tile++)
            {
                remaining[tile] = packetHeaders[tile].Length;
            }

            part = 0;
            int lastPacket;
            // First pass: sums the header bytes of each tile-part into partSizes, which is written
            // as 4 bytes ahead of that part's headers in the second pass.
            for (; part < maxTileParts; part++)
            {
                tile = 0;
                for (; tile < tiles; tile++)
                {
                    if (tileParts[tile].Length > part)
                    {
                        int total = packetHeaders[tile].Length;
                        // Every part except the last takes packetsPerPart packets, and the last
                        // takes what remains. For 10 packets at 4 per part this gives 4, 4 and 2,
                        // with firstPacket 0, 4 and 8.
                        packetsInPart = part == tileParts[tile].Length - 1 ? remaining[tile] : packetsPerPart;
                        int firstPacket = total - remaining[tile];
                        lastPacket = firstPacket + packetsInPart;
                        int index = firstPacket;
                        for (; index < lastPacket; index++)
                        {
                            partSizes[tile][part] += packetHeaders[tile][index].Length;
                        }

                        remaining[tile] -= packetsInPart;
                    }
                }
            }

            // The segment opens with its marker, two length bytes that are filled in when it is
            // flushed, and index byte 0; segmentIndex then becomes 1 for the next segment.
            memoryStream.WriteByte((byte)((65376 >> 8) & byte.MaxValue));
            memoryStream.WriteByte((byte)(65376 & byte.MaxValue));
            memoryStream.WriteByte((byte)0);
            memoryStream.WriteByte((byte)0);
            memoryStream.WriteByte((byte)0);
            int segmentLength = 3;
            segmentIndex++;
            tile = 0;
            for (; tile < tiles; tile++)
            {
                remaining[tile] = packetHeaders[tile].Length;
            }

            part = 0;
            for (; part < maxTileParts; part++)
            {
                tile = 0;
                for (; tile < tiles; tile++)
                {
                    if (tileParts[tile].Length > part)
                    {
                        int total = packetHeaders[tile].Length;
                        packetsInPart = part == tileParts[tile].Length - 1 ? remaining[tile] : packetsPerPart;
                        int firstPacket = total - remaining[tile];
                        lastPacket = firstPacket + packetsInPart;
                        // The segment is flushed before the 4-byte size would push it past 65535.
                        // Its length, patched into bytes 2 and 3, is the buffer size minus the 2
                        // marker bytes, and the new segment takes the next index.
                        if (segmentLength + 4 > 65535)
                        {
                            byte[] buffer = memoryStream.ToArray();
                            int bufferLength = buffer.Length - 2;
                            buffer[2] = (byte)((bufferLength >> 8) & byte.MaxValue);
                            buffer[3] = (byte)(bufferLength & byte.MaxValue);
                            writer.apvr(buffer, 0, bufferLength + 2);
                            memoryStream.SetLength(0L);
                            memoryStream.WriteByte((byte)((65376 >> 8) & byte.MaxValue));
                            memoryStream.WriteByte((byte)(65376 & byte.MaxValue));
                            memoryStream.WriteByte((byte)0);
                            memoryStream.WriteByte((byte)0);
                            memoryStream.WriteByte((byte)segmentIndex++);
                            segmentLength = 3;
                        }

                        int partSize = partSizes[tile][part];
                        memoryStream.WriteByte((byte)((partSize >> 24) & byte.MaxValue));
                        memoryStream.WriteByte((byte)((partSize >> 16) & byte.MaxValue));
                        memoryStream.WriteByte((byte)((partSize >> 8) & byte.MaxValue));
                        memoryStream.WriteByte((byte)(partSize & byte.MaxValue));
                        segmentLength += 4;
                        int index = firstPacket;
                        for (; index < lastPacket; index++)
                        {
                            int length = packetHeaders[tile][index].Length;
                            // The same flush applies before a header, so a tile-part's size and
                            // its headers can fall into different segments.
                            if (segmentLength + length > 65535)
                            {
                                byte[] buffer = memoryStream.ToArray();
                                int bufferLength = buffer.Length - 2;
                                buffer[2] = (byte)((bufferLength >> 8) & byte.MaxValue);
                                buffer[3] = (byte)(bufferLength & byte.MaxValue);
                                writer.apvr(buffer, 0, bufferLength + 2);
                                memoryStream.SetLength(0L);
                                memoryStream.WriteByte((byte)((65376 >> 8) & byte.MaxValue));
                                memoryStream.WriteByte((byte)(65376 & byte.MaxValue));
                                memoryStream.WriteByte((byte)0);
                                memoryStream.WriteByte((byte)0);
                                memoryStream.WriteByte((byte)segmentIndex++);
                                segmentLength = 3;
                            }

                            memoryStream.Write(packetHeaders[tile][index], 0, packetHeaders[tile][index].Length);
                            segmentLength += packetHeaders[tile][index].Length;
                        }

                        remaining[tile] -= packetsInPart;
                    }
                }
            }

            // The last open segment is always written, even when it holds only its opening bytes.
            byte[] lastBuffer = memoryStream.ToArray();
            int lastLength = lastBuffer.Length - 2;
            lastBuffer[2] = (byte)((lastLength >> 8) & byte.MaxValue);
            lastBuffer[3] = (byte)(lastLength & byte.MaxValue);
            writer.apvr(lastBuffer, 0, lastLength + 2);
        }

        // Tiles with fewer parts are skipped in the later rounds, which keeps the order identical
        // to the PPM data.
        part = 0;
        for (; part < maxTileParts; part++)
        {
            tile = 0;
            for (; tile < tileCount; tile++)
            {
                if (tileParts[tile].Length > part)
                {
                    byte[] buffer = tileParts[tile][part];
                    int length = buffer.Length;
                    writer.apvr(buffer, 0, length);
                }
            }
        }

        writer.akub(-39);
    }
}
