using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Audio;

/// <summary>
/// Represents metadata manipulator for the ID3V2 information.
/// </summary>
internal class Id3v2Reader : BigEndianMetadataReader, yh, IId3Source, IAtomContainer
{
    #region Fields

    protected readonly Id3Detector id3Detector;

    private readonly ITagReader frameIdReader;
    private readonly IPackageReader validator;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="Id3v2Reader"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    internal Id3v2Reader(Stream stream) : base(MetadataType.ID3V2, stream, _encoder)
    {
        this.id3Detector = new Id3Detector(this.GetConverter());
        this.frameIdReader = new Id3FrameFactory2(this.GetConverter());
        this.validator = new Id3v2Validator();
    }

    #endregion

    #region Methods
    /// <summary>
    /// Being static, this is initialized before the constructor above passes it to the base class.
    /// </summary>
    private static readonly Encoding _encoder = new UTF8Encoding();

    /// <summary>
    /// Determines whether this instance has ID3V2 metadata.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance has ID3V2 metadata; otherwise, <c>false</c>.
    /// </returns>
    public bool GetHasId3() => this.id3Detector.HasId3v2Header(this.ActiveStream());

    /// <summary>
    /// Writes the specified <paramref name="tag"/> to the stream.
    /// </summary>
    /// <param name="tag">Tag to write.</param>
    /// <returns>Result of the tag validation.</returns>
    public ValidationResult2 __n3d659493eb4732d7edaceb0b(ID3Tag tag) => this.WriteTag((ID3V2Tag)tag);

    /// <summary>
    /// Reads ID3V2Tag metadata header from current stream position.
    /// </summary>
    /// <returns>
    /// Header of the ID3V2 tag, or <c>null</c> if the stream has no ID3V2 tag.
    /// </returns>
    public Id3Version ReadHeader()
    {
        // Returns null when no ID3v2 header is detected, and callers read null as "no tag".
        if(!GetHasId3())
            return null;
        
        var id3Identifier = GetConverter().arhb(ActiveStream(), 2);
        // The first version byte is the major version, and only 3 and 4 pass ValidateVersion.
        int version = id3Identifier[0];
        this.ValidateVersion(version);
        int headerFlags = ActiveStream().ReadByte();
        
        int size;
        bool hasExtendedHeader, hasUnsynchronisation, hasFooter;
        
        hasUnsynchronisation = GetConverter().sow(headerFlags, 8);
        hasExtendedHeader = GetConverter().sow(headerFlags, 7);
        var isExperimental = GetConverter().sow(headerFlags, 6);
        // Only version 4 defines a footer flag, so for version 3 hasFooter is always false.
        if(version == 4)
            hasFooter = GetConverter().sow(headerFlags, 5);
        else
            hasFooter = false;
       
        // ID3v2 stores sizes sync-safe, using 7 bits per byte. For example, the bytes 00 00 02 01
        // give 2*128 + 1 = 257.
        var headerDataSize = Id3SizeCodec.DecodeSyncSafe(GetConverter().arhb(ActiveStream(), 4));
        if (hasExtendedHeader)
        {
            size = Id3SizeCodec.DecodeSyncSafe(GetConverter().arhb(ActiveStream(), 4));
            // In version 4 the extended header size includes its own 4 size bytes. Those bytes
            // were already read, so they are subtracted before the skip.
            if (version == 4)
                size -= 4;
            ActiveStream().Position += size;
        }
        // The size field excludes the 10-byte header and the optional 10-byte footer. A 257-byte
        // body with a footer gives 277.
        var headerSize = headerDataSize + 10;
        if (hasFooter)
        {
            headerSize += 10;
        }
        
        return new Id3Version(id3Identifier, new Id3Flags
        {
            cbby = isExperimental,
            IsItalic = hasExtendedHeader,
            IsBold = hasUnsynchronisation,
            IsStrikethrough = hasFooter
        }, headerSize);
    }

    /// <summary>
    /// Reads ID3V2Tag metadata from current stream position.
    /// </summary>
    /// <returns>
    /// ID3V2Tag for the stream specified when this manipulator was created.
    /// </returns>
    public ID3Tag GetId3Tag()
    {
        var header = ReadHeader();
        if(null == header)
            return null;
        
        long tagSize = header.Revision();
        // The footer is excluded so the frame loop stops before it.
        if (header.Header().IsStrikethrough)
            tagSize -= 10;
        var frames = new List<ID3V2TagFrame>();
        Stream input;
        // A version 3 tag with the unsynchronisation flag is copied into memory and
        // de-unsynchronised first. Its frames are read from that copy, and tagSize becomes the
        // copy's length.
        if (3 == header.VersionBytes()[0] && header.Header().IsBold)
        {
            long remaining = ActiveStream().Length - ActiveStream().Position;
            // The length is clamped to zero and to the bytes left in the stream, so a truncated
            // file gives a shorter buffer instead of a negative length.
            long bufferLength = Math.Max(0L, Math.Min(tagSize - ActiveStream().Position, remaining));
            var buffer = new byte[bufferLength];
            ActiveStream().Read(buffer, 0, buffer.Length);
            input = new MemoryStream(Id3SizeCodec.RemoveUnsynchronization(buffer));
            tagSize = input.Length;
        }
        else
            input = ActiveStream();
        while (input.Position < tagSize)
        {
            ID3V2TagFrame id3V2TagFrame = this.frameIdReader.ReadFrame(input, header);
            // A null frame ends parsing, and the frames read so far are kept.
            if(null == id3V2TagFrame)
                break;
            frames.Add(id3V2TagFrame);
        }
        // Only the in-memory copy is disposed, and the active stream is left open.
        if (input != ActiveStream())
            input.Dispose();
        return new ID3V2Tag(header, frames.ToArray());
    }

    /// <summary>
    /// Removes ID3V2 metadata from current stream position.
    /// </summary>
    public override void Clear()
    {
        Id3Version id3V2TagHeader = this.ReadHeader();
        if (null == (object)id3V2TagHeader)
            return;
        // Revision() is the full tag size from ReadHeader, including the header and any footer.
        this.GetConverter().arhb(this.ActiveStream(), 0L, id3V2TagHeader.Revision());
    }

    /// <summary>
    /// Writes the specified <paramref name="tag" /> to the stream.
    /// </summary>
    /// <param name="tag">Tag to write.</param>
    /// <returns>
    /// Result of the tag validation.
    /// </returns>
    public ValidationResult2 WriteTag(ID3V2Tag tag)
    {
        Guard.ThrowIfNull(tag, "metadata");
        var header = tag.GetSource();
        var frames = tag.ToList();
        this.ValidateVersion((int)header.VersionBytes()[0]);
        // Validation runs before anything is cleared, so an invalid tag leaves the stream
        // untouched.
        var validationResult = this.validator.ReadPackage(tag);
        if (!validationResult.IsValid())
            return validationResult;
        if(GetHasId3())
            Clear();
        // With no frames, the old tag is already removed and nothing is written back.
        if (0 == frames.Count)
            return ValidationResult2.CreateEmpty();
        using (var output = new MemoryStream())
        {
            GetConverter().arhb(output, eyz.Empty);
            GetConverter().arhb(output, header.VersionBytes());
            var buffer = GetFlagsByte(header.Header());
            output.WriteByte(buffer);
            var byteList = new List<byte>();
            var frameSerializer = new Id3FrameSerializer(GetConverter(), header);
            foreach (ID3V2TagFrame id3V2TagFrame in frames)
            {
                var flatByteArray = frameSerializer.SerializeFrame(id3V2TagFrame);
                byteList.AddRange((IEnumerable<byte>)flatByteArray);
            }
            // The size counts the frame bytes only, not the 10 header bytes written above.
            byte[] integerByte = Id3SizeCodec.EncodeSyncSafe(byteList.Count);
            GetConverter().arhb(output, integerByte);
            GetConverter().arhb(output, byteList.ToArray());
            GetConverter().arhb(this.ActiveStream(), 0L, output.ToArray());
            return validationResult;
        }
    }

    /// <summary>
    /// Only the experimental flag is carried over, as bit 0x20, and every other flag is written as
    /// 0. This matches a body written with no extended header or footer.
    /// </summary>
    private byte GetFlagsByte(Id3Flags headerFlags)
    {
        byte num = 0;
        if (headerFlags.cbby)
            num |= (byte)32;
        return num;
    }

    /// <exception cref="GalnoRasMetadataException"></exception>
    private void ValidateVersion(int id3Version)
    {
        if (id3Version < 3 || id3Version > 4)
        {
            throw new GalnoRasMetadataException(
                string.Format("Invalid ID3v2 version: {0}. Only versions 3 and 4 are supported", id3Version));
        }
    }

    #endregion
}
