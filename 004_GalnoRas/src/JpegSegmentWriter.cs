/*
 * Writes, removes and locates JPEG marker segments in the active stream, using a converter for
 * byte order and for moving stream content. ReadSegments scans from the start up to start-of-scan
 * and records only SOI and APPn entries with their offsets and length fields. FindSegment and
 * FindSegments filter that list by marker type and a leading title string. GetInsertOffset picks
 * the end of the last segment of the requested types. Offsets from an earlier scan no longer match
 * the stream after WriteSegment or UpdateSegmentLength, so scan again before using them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Exceptions;

internal class JpegSegmentWriter : ByteOrderedReader
{
    /// <summary>
    /// With the two-byte length field the stored length is at most 65533, and the whole written
    /// segment, marker included, is at most 65535 bytes.
    /// </summary>
    private const int MaximumSegmentDataLength = 65531;

    internal static readonly System.Text.Encoding Utf8 = System.Text.Encoding.UTF8;
    internal SegmentEntry WriteSegment(long position, JpegMarker type, byte[] data)
    {
        var totalLength = 0;
        if (data.Length > MaximumSegmentDataLength)
        {
            throw CreateTooLongException();
        }

        // The total counts 0xFF, the marker byte, the two-byte length and the data; the stored
        // length is data.Length + 2 because a JPEG length includes its own two bytes but not the
        // marker.
        totalLength = 2 + 2 + data.Length;
        this.GetConverter().MoveRangeDefault(this.ActiveStream, position, position + totalLength);
        this.ActiveStream.Seek(position, SeekOrigin.Begin);

        this.ActiveStream.WriteByte((byte)0xff);
        this.ActiveStream.WriteByte((byte)type);

        this.GetConverter().WriteUInt16(this.ActiveStream, (ushort)(data.Length + 2));

        this.GetConverter().WriteBytes(this.ActiveStream, data);

        return new SegmentEntry(position, type, (ushort)(data.Length + 2));
    }

    internal void UpdateSegmentLength(SegmentEntry marker)
    {
        // Removes Length + 2 bytes starting at the segment offset: the two marker bytes plus the
        // stored length, which already covers the length field and payload.
        this.GetConverter().DeleteRange(this.ActiveStream, marker.Offset, marker.Length + 2L);
    }

    internal List<SegmentEntry> ReadSegments()
    {
        var markers = new List<SegmentEntry>();

        this.ActiveStream.Seek(0, SeekOrigin.Begin);
        // The loop stops one byte before the end because each step reads two bytes.
        while (this.ActiveStream.Position < this.ActiveStream.Length - 1)
        {
            var markerPos = this.ActiveStream.Position;

            var first = this.GetConverter().ReadUInt16(this.ActiveStream, 2);
            if (SymbolCharset.IsSymbolCharacter(first))
            {
                var markerType = SymbolCharset.GetSymbolCode(first);
                // Scanning ends at start-of-scan, so nothing after the compressed image data is
                // ever listed.
                if (markerType == JpegMarker.Sos)
                {
                    break;
                }

                ushort segmentLength = 0;
                // A length field is read only when IsFlagClear holds; other markers are kept with
                // length 0, and the scan continues right after them.
                if (SymbolCharset.IsFlagClear(first))
                {
                    if (this.ActiveStream.Length - this.ActiveStream.Position < 2)
                    {
                        throw InvalidUnexpectedException();
                    }

                    segmentLength = this.GetConverter().ReadUInt16(this.ActiveStream, 2);
                    // A length below 2 cannot even cover its own field and would move the skip
                    // backwards.
                    if (segmentLength < 2)
                    {
                        throw InvalidUnexpectedException();
                    }
                }

                // App segments only
                if (((byte)markerType >= 224 && (byte)markerType <= 239) || markerType == JpegMarker.Soi)
                {
                    // 224 to 239 are the APP0 to APP15 marker codes; SOI is kept too, so for a
                    // stream that starts with SOI it becomes markers[0], the default insert
                    // anchor.
                    markers.Add(new SegmentEntry(markerPos, markerType, segmentLength));
                }

                if (segmentLength > 0)
                {
                    // The length includes its own two bytes, which are already consumed, so a
                    // length of 16 skips 14 payload bytes.
                    var pos = this.ActiveStream.Position + segmentLength - 2;

                    if (pos > this.ActiveStream.Length)
                    {
                        throw InvalidUnexpectedException();
                    }

                    this.ActiveStream.Position = pos;
                }
            }
            else
            {
                // For a non-marker word, stepping back one byte makes the net advance one byte, so
                // a marker starting at an odd offset is still found.
                this.ActiveStream.Position--;
            }
        }

        return markers;
    }

    internal List<SegmentEntry> FindSegments(JpegMarker segmentType, string segmentTitle)
    {
        var segments = this.ReadSegments();
        return this.FilterSegments(segments, segmentType, segmentTitle);
    }

    internal SegmentEntry FindSegment(JpegMarker segmentType, string segmentTitle)
    {
        var segments = this.ReadSegments();
        var markers = this.FilterSegments(segments, segmentType, segmentTitle);
        if (markers.Count > 0)
        {
            return markers[0];
        }

        return null;
    }

    protected List<SegmentEntry> FilterSegments(List<SegmentEntry> markers, JpegMarker segmentType, string segmentTitle)
    {
        SegmentEntry lastMarker = default(SegmentEntry);

        var filteredMarkers = new List<SegmentEntry>();
        foreach (var marker in markers)
        {
            lastMarker = marker;

            if (lastMarker.Id != segmentType)
            {
                continue;
            }

            // The payload is Length - 2 bytes, so only a segment that can hold the whole title is
            // compared; the string match is exact and case-sensitive.
            if (lastMarker.Length - 2 >= segmentTitle.Length)
            {
                // This seek moves the stream position, and the position is not restored for the
                // caller.
                this.ActiveStream.Seek(lastMarker.GetDataOffset() + 2, SeekOrigin.Begin);

                if (this.GetConverter().ReadString(this.ActiveStream, segmentTitle.Length) == segmentTitle)
                {
                    filteredMarkers.Add(lastMarker);
                }
            }
        }

        return filteredMarkers;
    }

    protected long GetInsertOffset(List<JpegMarker> segmentTypes)
    {
        var markers = this.ReadSegments();

        return this.FindInsertOffset(markers, segmentTypes);
    }

    protected GalnoRasMetadataException CreateTooLongException() => new GalnoRasMetadataException(
        string.Format("Metadata segment is too long. Max supported length is {0}",
        MaximumSegmentDataLength));

    protected long FindInsertOffset(List<SegmentEntry> markers, List<JpegMarker> segmentTypes)
    {
        // markers[0] is the fallback anchor and is never tested against segmentTypes; an empty
        // list makes this indexer throw.
        var lastMarker = markers[0];

        for (var i = 1; i < markers.Count; i++)
        {
            // The last matching entry wins, so insertion falls after the final segment of any
            // requested type.
            if (segmentTypes.Contains(markers[i].Id))
            {
                lastMarker = markers[i];
            }
        }

        return GetLengthAfterMarker(lastMarker);
    }

    /// <summary>
    /// Adds the two marker bytes to the self-inclusive length: an APP segment at offset 2 with
    /// length 16 ends at 20, and SOI at 0 with length 0 yields 2.
    /// </summary>
    private long GetLengthAfterMarker(SegmentEntry lastMarker) =>
        lastMarker.Offset + 2 + lastMarker.Length;

    private static InvalidFormatException InvalidUnexpectedException() =>
        new InvalidFormatException("Unexpected jpeg marker end encountered");
}
