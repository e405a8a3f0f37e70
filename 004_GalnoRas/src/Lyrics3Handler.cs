/*
 * Reads, writes and removes a Lyrics3 v2 tag, which sits directly before the 128-byte ID3v1 tag at
 * the end of an audio stream. Detection and reading work backward from the end: IsPresent requires
 * an ID3v1 tag and the LYRICS200 marker, ReadTagSize reads the six-digit size before that marker,
 * and the size locates LYRICSBEGIN, from which fields are read until the size is used up.
 * SetLyrics removes any old tag, then writes the new one while keeping an ID3v1 tag after it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Audio;

internal sealed class Lyrics3Handler : ByteOrderedReader, IMetadataTag, IAtomContainer
{
    private readonly int firstLineOffset;
    private readonly int footerOffset;
    private readonly Id3Detector id3Detector;
    /// <summary>
    /// ISO-8859-1 maps each character to one byte, so character counts in sizes and field lengths
    /// equal byte counts.
    /// </summary>
    internal static readonly Encoding TrueAscii = Encoding.GetEncoding("ISO-8859-1");

    public Lyrics3Handler(Stream stream) : base(stream, TrueAscii, ByteOrder.BigEndian)
    {
        this.id3Detector = new Id3Detector(GetConverter());
        // 137 is the 128-byte ID3v1 tag plus the nine bytes of LYRICS200, so the marker starts 137
        // bytes before the end.
        this.firstLineOffset = 137;
        // The six-digit size field precedes the marker, so it starts 143 bytes before the end.
        this.footerOffset = firstLineOffset + 6;
    }

    public MetadataType MetadataType()
    {
        return GalnoRas.Metadata.Common.MetadataType.Lyrics3;
    }

    public bool IsPresent()
    {
        if (!id3Detector.HasId3v1Tag(ActiveStream()))
        {
            return false;
        }

        ActiveStream().Seek(-firstLineOffset, SeekOrigin.End);
        if (GetConverter().ReadString(ActiveStream(), 9) != "LYRICS200")
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reads tags.
    /// </summary>
    public LyricsTag Lyrics()
    {
        if (!IsPresent())
        {
            return null;
        }

        int tagSize = ReadTagSize();
        // The stored size covers LYRICSBEGIN through the last field; for a size of 100 the tag
        // begins 143 + 100 = 243 bytes before the end.
        int tagOffset = GetTagOffset(tagSize);
        ActiveStream().Seek(-tagOffset, SeekOrigin.End);

        if (GetConverter().ReadString(ActiveStream(), 11) != "LYRICSBEGIN")
        {
            throw new InvalidOperationException("Invalid Lyrics3 begin tag");
        }

        // Lyrics fields.
        long end = ActiveStream().Position + tagSize - 11;
        List<LyricsField> fields = new List<LyricsField>();
        while (ActiveStream().Position < end)
        {
            var field = ReadField(ActiveStream(), GetConverter());
            fields.Add(field);
        }

        return new LyricsTag(fields.ToArray());
    }

    internal LyricsField ReadField(Stream source, BinaryCodec structure)
    {
        string name = structure.ReadString(source, 3);
        // A field is a three-character name and a five-digit decimal size, then that many data
        // characters; a size of 0 reads no data, and non-digit size text makes int.Parse throw
        // FormatException.
        int size = int.Parse(structure.ReadString(source, 5), CultureInfo.InvariantCulture);
        string data = size > 0
            ? structure.ReadString(source, size)
            : string.Empty;

        var field = new LyricsField(name, data);
        return field;
    }

    /// <summary>
    /// Writes tags.
    /// </summary>
    public void SetLyrics(LyricsTag metadata)
    {
        // The six-digit size limit is checked before the stream is changed.
        int totalLength = GetTotalLength(metadata);
        if (totalLength > 999999)
        {
            throw new GalnoRasMetadataException(
                String.Format(
                    "The total size of the Lyrics3 tag is too large. It must not exceed {0} characters",
                    999999));
        }

        // Removing first means an existing tag is replaced rather than duplicated, and the ID3v1
        // check below sees the stream without it.
        RemoveTag();

        if (id3Detector.HasId3v1Tag(ActiveStream()))
        {
            ActiveStream().Seek(-128, SeekOrigin.End);
            byte[] id3v1Data = new byte[128];
            ActiveStream().Read(id3v1Data, 0, id3v1Data.Length);
            // Cutting off the saved ID3v1 bytes lets the new tag be appended at the end and the
            // same 128 bytes be written back after it.
            ActiveStream().SetLength(ActiveStream().Length - id3v1Data.Length);
            WriteFields(metadata, totalLength);
            ActiveStream().Seek(0, SeekOrigin.End);
            ActiveStream().Write(id3v1Data, 0, id3v1Data.Length);
        }
        else
        {
            // A new ID3v1 tag is appended because IsPresent only finds a Lyrics3 tag when an ID3v1
            // tag follows it.
            WriteFields(metadata, totalLength);
            // Append ID3v1 tag
            var id3v1TagHandler = new Id3v1Handler(ActiveStream());
            id3v1TagHandler.WriteTag(new ID3V1Tag());
        }
    }

    public void RemoveTag()
    {
        if (!IsPresent())
        {
            return;
        }

        int tagSize = ReadTagSize();
        long tagPos = ActiveStream().Length - GetTagOffset(tagSize);
        // Deletes from LYRICSBEGIN through the six-digit size and the nine-byte LYRICS200, leaving
        // the ID3v1 tag in place.
        GetConverter().DeleteRange(ActiveStream(), tagPos, tagSize + 6 + 9);
    }

    private void WriteFields(LyricsTag tag, int totalLength)
    {
        ActiveStream().Seek(0, SeekOrigin.End);

        GetConverter().WriteString(ActiveStream(), "LYRICSBEGIN");

        // IND is always written first and computed from the lyrics, so any IND field already in
        // the tag is skipped below.
        WriteField(new LyricsField("IND", GetIndicators(tag.Lyrics)));
        foreach (LyricsField field in tag.ToList())
        {
            // 'IND' field has been added above
            if (String.Compare(field.Name, "IND", StringComparison.Ordinal) != 0)
            {
                WriteField(field);
            }
        }

        // D6 pads the size to six digits, for example 245 becomes 000245, which is why SetLyrics
        // rejects totals above 999999.
        GetConverter().WriteString(ActiveStream(), totalLength.ToString("D6"));
        GetConverter().WriteString(ActiveStream(), "LYRICS200");
    }

    private int ReadTagSize()
    {
        ActiveStream().Seek(-(footerOffset), SeekOrigin.End);
        int tagSize = int.Parse(GetConverter().ReadString(ActiveStream(), 6), CultureInfo.InvariantCulture);
        return tagSize;
    }

    private int GetTagOffset(int tagSize)
    {
        return footerOffset + tagSize;
    }

    private int GetTotalLength(LyricsTag tag)
    {
        const int LyricsBeginTagLength = 11;
        int totalLength = LyricsBeginTagLength + new LyricsField("IND", GetIndicators(tag.Lyrics)).GetTotalSize();
        foreach (LyricsField field in tag.ToList())
        {
            if (String.Compare(field.Name, "IND", StringComparison.Ordinal) != 0)
            {
                totalLength += field.GetTotalSize();
            }
        }

        return totalLength;
    }

    private void WriteField(LyricsField field)
    {
        GetConverter().WriteString(ActiveStream(), field.Name);
        GetConverter().WriteString(ActiveStream(), field.Size);
        if (field.Data.Length > 0)
        {
            GetConverter().WriteString(ActiveStream(), field.Data);
        }
    }

    private string GetIndicators(string lyrics)
    {
        if (lyrics == null)
        {
            return "000";
        }

        // A timestamp such as [01:23] anywhere in the lyrics gives 110; lyrics without one give
        // 100, and null lyrics give 000.
        if (Regex.IsMatch(lyrics, @"\[[0-5][0-9]:[0-5][0-9]\]"))
        {
            return "110";
        }

        return "100";
    }
}
