/*
 * Reads, writes and removes the ID3v1 tag kept at the end of an audio stream. Presence is checked
 * by Id3Detector. GetId3Tag reads fixed-width fields in sequence: title 30, artist 30, album 30,
 * year 4, comment 30, genre 1. WriteTag validates the tag and removes any existing tag through
 * Clear. It then appends "TAG" and the same fields, 128 bytes in all, which matches the 128 bytes
 * Clear removes.
 */
using System;
using System.IO;
using System.Text;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Audio;

/// <summary>
/// Represents ID3v1 metadata format handler
/// </summary>
internal sealed class Id3v1Handler : BigEndianMetadataReader, IId3Source, IAtomContainer
{
    internal static readonly Encoding Utf8 = new UTF8Encoding();
    private readonly Id3Detector _detector;
    private readonly IPackageReader _validator;

    /// <summary>
    /// Initializes a new instance of the <see cref="Id3v1Handler"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public Id3v1Handler(Stream stream) : base(MetadataType.ID3V1, stream, Utf8)
    {
        _detector = new Id3Detector(GetConverter());
        _validator = new Id3V1TagValidator();
    }

    /// <summary>
    /// Determines whether this instance has tag.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if this instance has tag; otherwise, <c>false</c>.
    /// </returns>
    public bool GetHasId3()
    {
        return _detector.HasId3v1Tag(ActiveStream());
    }

    /// <summary>
    /// The fields are read one after another from the stream's current position, so that position
    /// must be at the title field after the presence check.
    /// </summary>
    public ID3Tag GetId3Tag()
    {
        if (!GetHasId3())
        {
            return null;
        }

        ID3V1Tag tag;
        string title = GetConverter().ReadString(ActiveStream(), 30);
        string artist = GetConverter().ReadString(ActiveStream(), 30);
        string album = GetConverter().ReadString(ActiveStream(), 30);
        string year = GetConverter().ReadString(ActiveStream(), 4);
        byte[] commentBytes = GetConverter().ReadBytes(ActiveStream(), 30);
        string comment;
        // If the second to last byte of commentBytes is zero and last byte not zero, then
        // we have a track number
        int? trackNumber = null;
        // Example: a comment field ending in bytes 0x00, 0x07 yields a 28-byte comment and track
        // 7; track 0 cannot be told apart from a plain 30-byte comment.
        if (commentBytes[28] == 0 && commentBytes[29] != 0)
        {
            comment = GetConverter().ReadString(commentBytes, 0, 28);
            trackNumber = commentBytes[29];
        }
        else
        {
            comment = GetConverter().ReadString(commentBytes);
        }
        // ReadByte yields -1 at end of stream, which the byte cast below turns into 255.
        int genreByte = ActiveStream().ReadByte();

        tag = new ID3V1Tag();

        tag.Album = ByteArrayUtilities.ToAsciiString(album);
        tag.Artist = ByteArrayUtilities.ToAsciiString(artist);
        tag.Comment = ByteArrayUtilities.ToAsciiString(comment);
        tag.SetGenre((ID3V1Genre)(byte)genreByte);
        tag.Title = ByteArrayUtilities.ToAsciiString(title);
        tag.Year = ByteArrayUtilities.ToAsciiString(year);
        if (trackNumber.HasValue)
        {
            tag.TrackNumber = trackNumber;
        }

        return tag;
    }

    /// <summary>
    /// Any tag that is not an ID3V1Tag reaches WriteTag as null.
    /// </summary>
    public ValidationResult2 ConvertTag(ID3Tag tag)
    {
        return WriteTag(tag as ID3V1Tag);
    }

    public override void Clear()
    {
        if (!GetHasId3())
        {
            return;
        }
        // The tag occupies the stream's last 128 bytes.
        long tagStart = ActiveStream().Length - 128L;
        GetConverter().RemoveRange(ActiveStream(), tagStart, 128L);
    }

    public ValidationResult2 WriteTag(ID3V1Tag tag)
    {
        Guard.ThrowIfNull(tag, "tag");
        // An invalid tag is returned as its validation result without touching the stream.
        ValidationResult2 result = _validator.ReadPackage(tag);
        if (!result.IsValid())
        {
            return result;
        }
        // Removing the old tag first means rewriting replaces it instead of appending a second
        // one.
        Clear();
        ActiveStream().Seek(0L, SeekOrigin.End);
        GetConverter().WriteString(ActiveStream(), "TAG");
        // Write the title
        GetConverter().WriteBytes(ActiveStream(), WriteString(tag.Title, 30));
        GetConverter().WriteBytes(ActiveStream(), WriteString(tag.Artist, 30));
        GetConverter().WriteBytes(ActiveStream(), WriteString(tag.Album, 30));
        GetConverter().WriteBytes(ActiveStream(), WriteString(tag.Year, 4));
        // Write comment bytes
        if (tag.TrackNumber.HasValue) // write track number
        {
            // The comment shrinks to 28 bytes so that a zero byte and the track byte keep the
            // field 30 bytes long; the track is cast to byte, so 300 becomes 44.
            GetConverter().WriteBytes(ActiveStream(), WriteString(tag.Comment, 28));
            ActiveStream().WriteByte(0);
            ActiveStream().WriteByte((byte)tag.TrackNumber.Value);
        }
        else // write comment
        {
            GetConverter().WriteBytes(ActiveStream(), WriteString(tag.Comment, 30));
        }
        ActiveStream().WriteByte((byte)tag.GenreValue);
        return ValidationResult2.CreateEmpty();
    }


    /// <summary>
    /// Copies at most length encoded bytes into a zero-filled buffer, so "Rock" in a 30-byte field
    /// becomes 4 bytes plus 26 zeros and longer values are cut off.
    /// </summary>
    private byte[] WriteString(string value, int length)
    {
        byte[] encodedBytes = GetConverter().GetBytes(value);
        byte[] output = new byte[length];
        // Copy only the bytes that fit inside the field
        for (int i = Math.Min(encodedBytes.Length, length), j = 0; j < i; j++)
        {
            output[j] = encodedBytes[j];
        }
        return output;
    }
}
