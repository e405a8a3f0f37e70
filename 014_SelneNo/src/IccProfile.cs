/*
 * Parses a color profile from a big-endian stream. The constructor or Initialize reads a 128-byte
 * header and a tag table of three-word entries, checking a fixed signature word and the rendering
 * intent, and throws InvalidBoxException when either check fails. FindTagData reads tag bodies
 * lazily: it seeks the shared reader to a tag's offset and caches the resulting ObjectRecord on
 * that entry, so the stream must stay open and the reader attached until the needed tags are
 * loaded. Load and IsValidFor turn parse failures into null or false. The CopyFile pair copies the
 * bytes after a header offset to a new file and then writes one word.
 */
using System;
using System.Collections.Generic;
using System.IO;

sealed class IccProfile
{
    private BigEndianReader3 reader;
    private readonly List<ContextHolder7> tags;
    private Stream stream;
    private readonly FileHeader4 header;

    #region Constructors

    /// <summary>
    /// Leaves the reader null, so Initialize must run before any tag lookup; CopyFile uses this
    /// form to parse a stream it already holds.
    /// </summary>
    public IccProfile()
    {
        this.reader = null;
        this.header = new FileHeader4();
        this.tags = new List<ContextHolder7>();
    }

    public IccProfile(Stream source) : this()
    {
        Initialize(source);
    }

    #endregion

    #region Properties

    public Stream GetStream()
    {
        return stream;
    }

    private void SetStream(Stream value)
    {
        this.stream = value;
    }

    #endregion

    #region Methods

    public static IccProfile Load(Stream source)
    {
        // A null source returns null, and only InvalidBoxException becomes null; other errors,
        // such as I/O failures, propagate.
        if (source == null)
        {
            return null;
        }

        try
        {
            return new IccProfile(source);
        }
        catch (InvalidBoxException)
        {
            return null;
        }
    }

    public static bool IsValidFor(Stream source, ColorSpaceSignature signature)
    {
        try
        {
            return source != null && new IccProfile(source).GetHeader().Left == signature;
        }
        catch (InvalidBoxException)
        {
        }

        return false;
    }

    public static void CopyFile(string sourcePath, string targetPath)
    {
        using (var input = File.OpenRead(sourcePath))
        {
            // Parsing advances the stream, so it is rewound before the overload, which parses the
            // header again from the start. A Checksum field below a fixed threshold is rejected
            // with ArgumentException.
            if (new IccProfile(input).GetHeader().Checksum < 67108864u)
            {
                throw new ArgumentException(StringDecoder.DecodeString(312490904));
            }

            input.Seek(0, SeekOrigin.Begin);
            string outputDirectory = System.IO.Path.GetDirectoryName(targetPath);
            if (!string.IsNullOrEmpty(outputDirectory) && !Directory.Exists(outputDirectory))
            {
                Directory.CreateDirectory(outputDirectory);
            }

            using (var output = File.Create(targetPath))
            {
                CopyFile(input, output);
            }
        }
    }

    public static void CopyFile(FileStream input, FileStream output)
    {
        IccProfile profile = new IccProfile();
        profile.Initialize(input);
        if (profile.GetHeader().Checksum < 67108864u)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312490904));
        }

        // Bytes before OffsetTable.HeaderOffset are not copied; the rest of the input is streamed
        // in 32 KB chunks until Read returns 0.
        input.Seek(OffsetTable.HeaderOffset, SeekOrigin.Begin);
        var buffer = new byte[32768];
        int read;
        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, read);
        }

        // After the copy, the output is rewound to OffsetTable.RecordCountOffset and the 32-bit
        // value 2 is written at that position.
        output.Seek(OffsetTable.RecordCountOffset, SeekOrigin.Begin);
        new BinaryWriter(output).Write(2u);
    }

    #endregion

    public void Initialize(Stream source)
    {
        // SetStream has to come before ReadHeader, which uses GetStream to check the tag count
        // against the stream length. Calling Initialize again rereads the header and replaces the
        // tag list.
        this.reader = new BigEndianReader3(source);
        this.SetStream(source);
        this.ReadHeader();
    }

    /// <summary>
    /// Releases the reader over the underlying stream
    /// </summary>
    public void Detach()
    {
        // Only the reader is dropped and GetStream still returns the stream, so any tag
        // FindTagData has not yet loaded must be fetched before this call.
        this.reader = null;
    }

    private void ReadHeader()
    {
        // Reads the header fields in a fixed order, 128 bytes in all (sixteen 32-bit words, six
        // 16-bit values, one 64-bit value, then 16 and 28 raw bytes), so the tag count that
        // follows starts at byte 128.
        this.GetHeader().bjxe = this.reader.ReadUInt32();
        this.GetHeader().Flags = this.reader.ReadUInt32();
        this.GetHeader().Checksum = this.reader.ReadUInt32();
        this.GetHeader().Origin = (AlgorithmTag)this.reader.ReadUInt32();
        this.GetHeader().Left = (ColorSpaceSignature)this.reader.ReadUInt32();
        this.GetHeader().Right = (ColorSpaceSignature)this.reader.ReadUInt32();
        this.GetHeader().Mode.accq = reader.ReadUInt16();
        this.GetHeader().Mode.accr = reader.ReadUInt16();
        this.GetHeader().Mode.accs = reader.ReadUInt16();
        this.GetHeader().Mode.acct = reader.ReadUInt16();
        this.GetHeader().Mode.accu = reader.ReadUInt16();
        this.GetHeader().Mode.accv = reader.ReadUInt16();
        this.GetHeader().Tag = this.reader.ReadUInt32();
        this.GetHeader().Owner = (PlatformVendor)this.reader.ReadUInt32();
        this.GetHeader().Source = (IccProfileFlags)this.reader.ReadUInt32();
        this.GetHeader().Offset = this.reader.ReadUInt32();
        this.GetHeader().Length = this.reader.ReadUInt32();
        this.GetHeader().Index = (TagFlags)this.reader.ReadUInt64();
        this.GetHeader().Kind = (RenderingIntent)(int)this.reader.ReadUInt32();
        // Each range value is a 32-bit word read as 16.16 fixed point: dividing by 65536 turns
        // 0x00018000 into 1.5.
        this.GetHeader().Range.anaw = (float)this.reader.ReadUInt32() / 65536;
        this.GetHeader().Range.anax = (float)this.reader.ReadUInt32() / 65536;
        this.GetHeader().Range.anay = (float)this.reader.ReadUInt32() / 65536;
        this.GetHeader().ItemCount = reader.ReadUInt32();
        this.GetHeader().Payload = reader.ReadBytes(16);

        this.GetHeader().Trailer = reader.ReadBytes(28);

        // The Tag word must equal a fixed value; otherwise the stream is rejected.
        if (this.GetHeader().Tag != 1633907568u)
        {
            throw new InvalidBoxException();
        }

        // Only four rendering intents pass; any other value throws with that value in the message.
        if (this.GetHeader().Kind != RenderingIntent.AbsoluteColorimetric
            && this.GetHeader().Kind != RenderingIntent.Undefined
            && this.GetHeader().Kind != RenderingIntent.RelativeColorimetric && this.GetHeader().Kind != RenderingIntent.Saturation)
        {
            throw new InvalidBoxException(string.Format(StringDecoder.DecodeString(312490829), GetHeader().Kind));
        }

        this.tags.Clear();
        PlacementInfo entry = default(PlacementInfo);
        uint count = this.reader.ReadUInt32();
        Stream source = this.GetStream();
        // Each tag entry takes three 32-bit words, or 12 bytes, so a count that could not fit in
        // the stream is rejected before the loop. The long cast keeps count * 12 from overflowing,
        // e.g. 400000000 tags need 4800000000 bytes. Streams that cannot seek skip this check.
        if (source != null && source.CanSeek && (long)count * 12 > source.Length)
        {
            throw new InvalidBoxException();
        }

        for (var i = 0; i < count; i++)
        {
            entry.anchor = (TagSignature)(int)this.reader.ReadUInt32();
            entry.advanceX = this.reader.ReadUInt32();
            entry.advanceY = this.reader.ReadUInt32();
            this.tags.Add(new ContextHolder7(entry));
        }
    }

    internal ObjectRecord FindTagData(TagSignature signature)
    {
        ContextHolder7 found = null;
        // Takes the first entry whose signature matches, and the method returns null when none
        // does. A tag's record is loaded on its first request and cached on the entry, so later
        // calls do not touch the stream.
        foreach (var tag in this.tags)
        {
            if (tag.GetContext().anchor != signature)
            {
                continue;
            }

            found = tag;
            break;
        }

        if (found == null)
        {
            return null;
        }

        if (found.GetHandler() == null)
        {
            this.LoadTagData(found);
        }

        return found.GetHandler();
    }

    private void LoadTagData(ContextHolder7 tag)
    {
        PixelProcessor2 processor;
        // Seeks to the tag offset to read the type word that picks the record class, then seeks
        // back so that ProcessRecord reads the record from its start, type word included.
        this.reader.SetPosition(tag.GetContext().advanceX);
        ObjectRecord record = ObjectRecord.Create((BoxType3)(int)this.reader.ReadUInt32());
        this.reader.SetPosition(tag.GetContext().advanceX);
        record.ProcessRecord(this.reader);
        TagSignature signature = tag.GetContext().anchor;
        switch (signature)
        {
            // AToB tags get their data types in the order Left then Right from the header, and
            // BToA tags get them reversed. Records that are not PixelProcessor2, and all other
            // tags, are kept as read.
            case TagSignature.AToB0Tag:
            case TagSignature.AToB1Tag:
            case TagSignature.AToB2Tag:
                if ((processor = record as PixelProcessor2) != null)
                {
                    processor.SetDataTypes(this.GetHeader().Left, this.GetHeader().Right);
                }

                break;
            default:
                if (signature == TagSignature.BToA0Tag || signature == TagSignature.BToA1Tag || signature == TagSignature.BToA2Tag)
                {
                    PixelProcessor2 reverse = record as PixelProcessor2;
                    if (reverse != null)
                    {
                        reverse.SetDataTypes(this.GetHeader().Right, this.GetHeader().Left);
                    }
                }

                break;
        }

        tag.SetHandler(record);
    }

    public bool IsCmyk()
    {
        return this.GetHeader().Left == ColorSpaceSignature.CmykData;
    }

    public bool IsRgb()
    {
        return this.GetHeader().Left == ColorSpaceSignature.RgbData;
    }

    public bool IsGray()
    {
        return this.GetHeader().Left == ColorSpaceSignature.GrayData;
    }

    public int GetChannelCount()
    {
        // The channel count is derived from the header's Left color space by ColorMath2.
        return ColorMath2.GetComponentCount(this.GetHeader().Left);
    }

    public ColorSpaceSignature GetDataType()
    {
        return this.GetHeader().Left;
    }

    internal FileHeader4 GetHeader()
    {
        return header;
    }
}
