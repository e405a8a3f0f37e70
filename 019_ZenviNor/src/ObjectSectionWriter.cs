/*
 * Moves the pages of an object section between a stream and the target record. CollectRecords
 * walks the target's entries and finds each page's location in the records dictionary by the
 * entry's created ticks. It then reads and decodes the page bytes and wraps all pages in a
 * SegmentBitReader, which becomes the target's extension. AppendEntries goes the other way: for
 * each segment of that extension it computes two checksums, encodes the padded payload and writes
 * it to the stream. It then adds a location record and an entry under a new key.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads and writes the pages of an object section.
/// </summary>
internal sealed class ObjectSectionWriter
{
    private readonly Stream stream;
    private readonly Dictionary<int, FileTimeRecord> records;
    private readonly ObjectRecord2 target;

    public ObjectSectionWriter(Stream stream, Dictionary<int, FileTimeRecord> records, ObjectRecord2 target)
    {
        this.stream = stream;
        this.records = records;
        this.target = target;
    }

    public void CollectRecords()
    {
        bool truncated = false;
        int maxSize = 0;
        int offset = 0;
        List<PayloadHolder6> segments = new List<PayloadHolder6>();

        foreach (FileTimeRecord entry in this.target.GetEntries().Values)
        {
            // Both offsets must fit an int. The end offset is capped 7 below int.MaxValue so that
            // rounding it up by 7 below cannot overflow.
            if (entry.GetEndOffset() < 0L || entry.GetEndOffset() > int.MaxValue - 7L
                || entry.GetStartOffset() < 0L || entry.GetStartOffset() > int.MaxValue)
            {
                throw new InvalidDataException("Object section page size is out of range.");
            }

            // Rounds the end offset up to a multiple of 8, so 13 becomes 16. The block count is
            // that size over 251, rounded up: 16 gives 1 and 502 gives 2.
            int alignedSize = (int)(entry.GetEndOffset() + 7L) & -8;
            int blockCount = (alignedSize + 250) / 251;
            FileTimeRecord source;
            // The entry's created ticks hold the key of the record that locates its page.
            if (!this.records.TryGetValue((int)entry.GetCreatedTicks(), out source))
            {
                throw new InvalidDataException("Object section page refers to a missing record.");
            }

            // In that record, modified ticks hold the stored page size and written ticks hold its
            // stream position. The page must lie wholly inside the stream.
            long compressedSize = source.GetModifiedTicks();
            long pagePosition = source.GetWrittenTicks();
            if (compressedSize < 0L || compressedSize > int.MaxValue || pagePosition < 0L
                || pagePosition > this.stream.Length || compressedSize > this.stream.Length - pagePosition)
            {
                throw new InvalidDataException("Object section page lies outside the stream.");
            }

            byte[] compressed = new byte[compressedSize];
            this.stream.Position = pagePosition;
            int readTotal = 0;
            // Stream.Read may return fewer bytes than asked, so the loop repeats until the page is
            // complete. A read of zero counts as a truncated stream.
            while (readTotal < (int)compressedSize)
            {
                int count = this.stream.Read(compressed, readTotal, (int)compressedSize - readTotal);
                if (count <= 0)
                {
                    throw new EndOfStreamException("Object section page is truncated.");
                }

                readTotal += count;
            }

            // The flag is true only when the target's parent handle is 4, the same test
            // AppendEntries uses when encoding.
            FlagState3 state = new FlagState3(this.target.GetParentHandle() == 4L, alignedSize);
            byte[] data = state.amhm(compressed, blockCount);
            // Decoded data longer than the end offset is cut to it. The truncated flag keeps the
            // result of the most recently trimmed page.
            if (entry.GetEndOffset() < data.Length)
            {
                byte[] trimmed = new byte[entry.GetEndOffset()];
                Array.Copy(data, trimmed, entry.GetEndOffset());
                data = trimmed;
                truncated = entry.GetEndOffset() < entry.GetStartOffset();
            }

            // maxSize tracks the largest start offset, while offset sums the start offsets. Pages
            // of sizes 100 and 60 therefore get fifth values of 0 and 100.
            maxSize = (int)Math.Max((long)maxSize, entry.GetStartOffset());

            HeaderValues header = new HeaderValues();
            header.SetFifthValue(offset);
            header.SetFourthValue((int)entry.GetStartOffset());
            header.SetThirdValue((int)entry.GetEndOffset());
            segments.Add(new PayloadHolder6(header, data));
            offset += (int)entry.GetStartOffset();
        }

        this.target.SetExtension(new SegmentBitReader(segments, maxSize, truncated, true));
    }

    public void AppendEntries(ulong seed)
    {
        // New keys continue past the current record count, so with 3 records the first appended
        // segment gets key 4.
        int index = this.records.Count;
        foreach (PayloadHolder6 segment in this.target.GetExtension().GetSegments())
        {
            index++;
            byte[] payload = segment.GetPayload();
            // Both checksums are taken over the unpadded payload; padding to eight bytes applies
            // only to the bytes that are encoded.
            uint checksum = new Adler32Checksum(payload).ComputeChecksum(seed, 0u, (uint)payload.Length);
            ulong mixedSeed = Crc64Hasher.MixSeedForward(seed, (uint)payload.Length);
            ulong crc = Crc64Hasher.ComputeReflected(payload, mixedSeed);

            // -1 is passed where CollectRecords passes the aligned page size.
            FlagState3 state = new FlagState3(this.target.GetParentHandle() == 4L, -1);
            payload = BufferAlignment.PadToEightBytes(segment.GetPayload());
            byte[] encoded = state.amhn(payload);
            state.amhl();
            PadStream(this.stream);

            // The location record matches what CollectRecords reads: created ticks hold the key,
            // modified ticks the encoded size, and written ticks the stream position after
            // padding.
            FileTimeRecord location = new FileTimeRecord();
            location.SetCreatedTicks(index);
            location.SetModifiedTicks(encoded.Length);
            location.SetWrittenTicks(this.stream.Position);

            // The unpadded length is stored as both end and start offset, so a page read back is
            // trimmed to its real length.
            FileTimeRecord entry = new FileTimeRecord();
            entry.SetCreatedTicks(index);
            entry.SetEndOffset(segment.GetPayload().Length);
            entry.SetAttributeFlags(checksum);
            entry.SetExtendedFlags(crc);
            entry.SetStartOffset(entry.GetEndOffset());

            // The page is written before both dictionaries change. Dictionary.Add throws
            // ArgumentException for a key that is already present.
            this.stream.Write(encoded, 0, encoded.Length);
            this.records.Add(index, location);
            this.target.GetEntries().Add(index, entry);
        }
    }

    private static void PadStream(Stream output)
    {
        // Writes as many zero bytes as the remainder of the position over 32, so at position 40
        // eight bytes are written and the page starts at 48.
        if (output.Position % 32L != 0L)
        {
            byte[] padding = new byte[output.Position % 32L];
            output.Write(padding, 0, padding.Length);
        }
    }
}
