/*
 * Reads TIFF structure from a stream and turns it into a sorted, gap-filled list of segments: the
 * header, each IFD in the chain, external tag data, strip or tile image data, and Exif, GPS and
 * Interoperability sub-IFDs. Each seek is relative to baseOffset. The stream position is shared
 * state: ReadIfd leaves the stream just after the entries, which is where ReadIfds reads the
 * next-IFD pointer. ReadMetadata sorts the segments and resolves overlaps before wrapping them
 * with the codec.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Formats.Image;

internal sealed partial class TiffMetadataReader
{
    /// <summary>
    /// Absolute stream position where the TIFF data starts; every offset read from the file is
    /// added to it.
    /// </summary>
    private readonly long baseOffset;
    private readonly Stream stream;
    private readonly BinaryCodec codec;

    public TiffMetadataReader(long baseOffset, Stream stream, BinaryCodec codec)
    {
        this.baseOffset = baseOffset;
        this.stream = stream;
        this.codec = codec;
    }

    public RecordEncryptor ReadMetadata()
    {
        TreeNode4[] ifds = ReadIfds();
        List<AlignedSegment2> dataSegments = ReadDataSegments(ifds);
        List<AlignedSegment2> segments = new List<AlignedSegment2> { CreateHeader(ifds) };
        segments.AddRange(ifds);
        segments.AddRange(dataSegments);
        segments.Sort(CompareSegments);
        ResolveOverlaps(segments);
        return new RecordEncryptor(segments, codec);
    }

    public TreeNode4[] ReadIfds()
    {
        List<TreeNode4> ifds = new List<TreeNode4>();
        // Bytes 4 to 7 of a TIFF header hold the offset of the first IFD.
        Seek(4L);
        uint offset = codec.ReadUInt32(stream, 4);
        TreeNode4 previous = null;
        int index = 0;
        HashSet<uint> visitedOffsets = new HashSet<uint>();
        do
        {
            visitedOffsets.Add(offset);
            IfdDirectory directory = ReadIfd(offset);
            TreeNode4 current = new TreeNode4(offset, index++, directory);
            if (previous != null)
            {
                previous.AssignParent(current);
            }
            ifds.Add(current);
            previous = current;
            offset = codec.ReadUInt32(stream, 4);
        }
        while (offset != 0u && stream.Length > offset && !visitedOffsets.Contains(offset));
        return ifds.ToArray();
    }

    public ParsedRecord ReadTagValue(TreeNode4 ifd, TiffTag2 tag)
    {
        // Reading the sub-IFD moves the stream position.
        Guard.ThrowIfFalse(tag.IsAllowedTag(), "tag.IsPrivateIfd");
        uint offset = TiffTagUtils.GetIntegerValue(tag, codec);
        IfdDirectory directory = ReadIfd(offset);
        uint size = ComputeIfdDataSize(offset, directory, codec);
        return new ParsedRecord(offset, size, ifd, tag, directory);
    }

    public IfdDirectory ReadIfd(uint offset)
    {
        Seek((long)offset);
        // Each 12-byte entry read by ReadTag follows this 16-bit entry count.
        int count = codec.ReadUInt16(stream, 2);
        List<TiffTag2> tags = new List<TiffTag2>();
        for (int i = 0; i < count; i++)
        {
            TiffTag2 tag = ReadTag();
            tags.Add(tag);
        }
        return new IfdDirectory(stream, codec, tags);
    }

    private ValueBlock CreateHeader(TreeNode4[] ifds)
    {
        // ReadIfds always returns at least one IFD, so ifds[0] exists.
        return new ValueBlock((uint)baseOffset, ifds[0]);
    }

    private TiffTag2 ReadTag()
    {
        ushort id = codec.ReadUInt16(stream, 2);
        ushort type = codec.ReadUInt16(stream, 2);
        uint count = codec.ReadUInt32(stream, 4);
        byte[] value = codec.ReadBytes(stream, 4);
        TiffTag2 tag = new TiffTag2();
        tag.SetTagId((TiffTagID)id);
        tag.SetTagType((TiffTagType)type);
        tag.SetCount(count);
        tag.SetValueBytes(value);
        return tag;
    }

    private List<AlignedSegment2> ReadDataSegments(TreeNode4[] ifds)
    {
        List<AlignedSegment2> segments = new List<AlignedSegment2>();
        foreach (TreeNode4 ifd in ifds)
        {
            CollectDataSegments(ifd, segments);
        }
        return segments;
    }

    private void CollectDataSegments(TreeNode4 ifd, List<AlignedSegment2> segments)
    {
        foreach (TiffTag2 tag in ifd.Owner.GetTags())
        {
            if (tag.HasExternalData())
            {
                // The value field holds the offset of data stored outside the entry.
                segments.Add(new TiffRawTag(TiffTagUtils.GetIntegerValue(tag, codec), tag.GetDataLength(), ifd, tag));
            }
            if (tag.GetTagId() == TiffTagID.StripOffsets || tag.GetTagId() == TiffTagID.TileOffsets)
            {
                // Strip and tile offset tags are matched to their byte-count tags by sharing the
                // same index in OffsetTags and ByteCountTags.
                int index = Array.IndexOf(TiffTagUtils.OffsetTags, tag.GetTagId());
                uint[] offsets = ifd.Owner.GetValues(tag.GetTagId());
                uint[] byteCounts = ifd.Owner.GetValues(TiffTagUtils.ByteCountTags[index]);
                AddStripSegments(segments, offsets, byteCounts, 2u, ifd, tag);
                continue;
            }
            if (tag.GetTagId() == TiffTagID.ExifIfd || tag.GetTagId() == TiffTagID.GpsIfd || tag.GetTagId() == TiffTagID.InteroperabilityIfd)
            {
                ParsedRecord record = ReadTagValue(ifd, tag);
                segments.Add(record);
            }
        }
    }

    public static uint ComputeIfdDataSize(uint offset, IfdDirectory directory, BinaryCodec codec)
    {
        // The range starts with the entry block and grows to the farthest end of any external tag
        // data. For example, if the block ends before 350 and one tag's data spans 300 to 350, an
        // IFD at 100 gets size 250.
        uint end = offset + TiffTagUtils.GetEntrySize((ushort)directory.GetTags().Count);
        foreach (TiffTag2 tag in directory.GetTags())
        {
            if (!tag.HasExternalData())
            {
                continue;
            }
            uint tagEnd = TiffTagUtils.GetIntegerValue(tag, codec) + tag.GetDataLength();
            end = Math.Max(end, tagEnd);
        }
        return end - offset;
    }

    private static void AddStripSegments(List<AlignedSegment2> segments, uint[] offsets, uint[] byteCounts, uint alignment, TreeNode4 ifd, TiffTag2 tag)
    {
        // When the strips pass the gap check, a single segment covers them from the first offset
        // to the end of the last strip. For example, offsets [1000,1500] with counts [500,400]
        // give one segment at 1000 of length 900.
        if (OffsetValidator.IsWithinGapLimit(offsets, byteCounts, alignment))
        {
            uint length = offsets[offsets.Length - 1] + byteCounts[byteCounts.Length - 1] - offsets[0];
            segments.Add(new StripEntry(offsets[0], length, 0, (byte)alignment, ifd, tag));
            return;
        }
        for (int i = 0; i < offsets.Length; i++)
        {
            segments.Add(new StripEntry(offsets[i], byteCounts[i], i, (byte)alignment, ifd, tag));
        }
    }

    /// <summary>
    /// Walks the sorted list backwards, where gap is the current offset minus the previous
    /// segment's end. A negative gap is an overlap, handled by the kind the previous segment
    /// reports through GetHeader. Any overlap left unhandled is treated as zero.
    /// </summary>
    private static void ResolveOverlaps(List<AlignedSegment2> segments)
    {
        int index = segments.Count - 1;
        while (index > 0)
        {
            long gap = (long)segments[index].Offset - (long)segments[index - 1].GetEndPosition();
            if (gap < 0L)
            {
                switch (segments[index - 1].GetHeader())
                {
                    case OverlapKind.SubIfd:
                        if (segments.FindIndex(index, segment => IsOverlappedBy(segments, index, segment)) > -1)
                        {
                            ((ParsedRecord)segments[index - 1]).AdvanceVersion((int)gap);
                            gap = 0L;
                        }
                        break;
                    case OverlapKind.Ifd:
                    case OverlapKind.TagData:
                    case OverlapKind.Padding:
                        ((VersionedRecord)segments[index - 1]).AdvanceVersion((int)gap);
                        gap = 0L;
                        break;
                    case OverlapKind.Header:
                        // A header overlap moves the current segment forward by the overlapping
                        // bytes. Padding right after it is then dropped if its length is within 2
                        // of the shift; otherwise the padding is shifted as well.
                        int shift = -(int)gap;
                        segments[index].AlignOffset(shift);
                        if (index + 1 < segments.Count && segments[index + 1].GetHeader() == OverlapKind.Padding)
                        {
                            if (Math.Abs(segments[index + 1].GetPayloadLength() - shift) <= 2L)
                            {
                                segments.RemoveAt(index + 1);
                            }
                            else
                            {
                                ((RelativeOffset)segments[index + 1]).AlignOffset(shift);
                                ((RelativeOffset)segments[index + 1]).AdvanceVersion(-shift);
                            }
                        }
                        gap = 0L;
                        break;
                    case OverlapKind.ImageData:
                        gap = 0L;
                        break;
                }
                if (gap < 0L)
                {
                    gap = 0L;
                }
            }
            // Gaps at least as large as the segment's alignment become RelativeOffset fillers. For
            // example, a previous end of 200, an offset of 210 and alignment 2 insert a filler of
            // length 10. Because index is decremented afterwards, the filler itself is never
            // compared again.
            if (gap >= segments[index].GetAlignment())
            {
                segments.Insert(index, new RelativeOffset(segments[index - 1].GetEndPosition(), (uint)gap));
            }
            index--;
        }
    }

    private void Seek(long offset)
    {
        // File offsets are relative, so baseOffset is always added before seeking.
        stream.Seek(baseOffset + offset, SeekOrigin.Begin);
    }
}
