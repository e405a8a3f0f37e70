/*
 * Parses the header and tag directory of an ICC-style colour profile from a big-endian stream, and
 * decodes each tag's payload only when it is first requested. Load reads the header and directory
 * at once. GetTagData later seeks back into that same stream, so the stream has to stay usable
 * until the needed tags have been read. Unload drops both the stream and the reader. Static
 * helpers check a stream's colour space and copy profile data between files, and both helpers
 * reject any version field below 67108864.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class IccProfile
{
    /// <summary>
    /// Load sets reader and input and Unload clears them; LoadTag reads tag payloads through them.
    /// </summary>
    private BigEndianReader2 reader;
    private Stream input;
    private readonly DocumentHeader header;
    /// <summary>
    /// Holds one entry per directory record, in file order, and each entry caches its decoded codec
    /// once it has been read.
    /// </summary>
    private readonly List<ContextHolder2> tags;

    public IccProfile()
    {
        reader = null;
        header = new DocumentHeader();
        tags = new List<ContextHolder2>();
    }

    public IccProfile(Stream stream)
        : this()
    {
        Load(stream);
    }

    /// <summary>
    /// A null stream or a different colour space gives false. A RecordParseException during parsing
    /// also gives false, but any other exception propagates.
    /// </summary>
    public static bool IsValid(Stream stream, ColorSpaceKind colorSpace)
    {
        bool result = false;
        try
        {
            result = stream != null && new IccProfile(stream).GetHeader().ColorSpace == colorSpace;
        }
        catch (RecordParseException)
        {
        }

        return result;
    }

    public static void ExtractProfile(string sourcePath, string targetPath)
    {
        using (FileStream source = File.OpenRead(sourcePath))
        {
            if (new IccProfile(source).GetHeader().ProfileVersion < 67108864u)
            {
                throw new ArgumentException(StringTable.GetString(1522886615));
            }

            // Seeks back to the start so that CopyProfileData can parse the header again from
            // offset 0.
            source.Seek(0, SeekOrigin.Begin);
            string directory = Path.GetDirectoryName(targetPath);
            // A bare file name has an empty directory part and skips creation; otherwise the
            // folder is created only if it is missing.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            using (FileStream target = File.Create(targetPath))
            {
                CopyProfileData(source, target);
            }
        }
    }

    /// <summary>
    /// After the version check, copies every byte from SectionOffset01 to the end in 32 KiB chunks.
    /// It then overwrites the 4 bytes at SectionOffset03 in the target with the value 2.
    /// </summary>
    public static void CopyProfileData(FileStream source, FileStream target)
    {
        IccProfile profile = new IccProfile();
        profile.Load(source);
        if (profile.header.ProfileVersion < 67108864u)
        {
            throw new ArgumentException(StringTable.GetString(1522886615));
        }

        source.Seek(OffsetLayout.SectionOffset01, SeekOrigin.Begin);
        byte[] buffer = new byte[32768];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            target.Write(buffer, 0, read);
        }

        target.Seek(OffsetLayout.SectionOffset03, SeekOrigin.Begin);
        new BinaryWriter(target).Write(2u);
    }

    public void Load(Stream stream)
    {
        input = stream;
        reader = new BigEndianReader2(stream);
        ReadHeader();
    }

    public void Unload()
    {
        reader = null;
        input = null;
    }

    private void ReadHeader()
    {
        header.MajorVersion = reader.ReadUInt32();
        header.MinorVersion = reader.ReadUInt32();
        header.ProfileVersion = reader.ReadUInt32();
        header.DeviceClass = (ProfileClass)reader.ReadUInt32();
        header.ColorSpace = (ColorSpaceKind)reader.ReadUInt32();
        header.ConnectionSpace = (ColorSpaceKind)reader.ReadUInt32();
        header.Created.Year = reader.ReadUInt16();
        header.Created.Month = reader.ReadUInt16();
        header.Created.Day = reader.ReadUInt16();
        header.Created.Hour = reader.ReadUInt16();
        header.Created.Minute = reader.ReadUInt16();
        header.Created.Second = reader.ReadUInt16();
        header.Signature = reader.ReadUInt32();
        header.Platform = (PlatformId)reader.ReadUInt32();
        header.Flags = (ProfileFlags)reader.ReadUInt32();
        header.Manufacturer = reader.ReadUInt32();
        header.Model = reader.ReadUInt32();
        header.Attributes = (MediaFlags)reader.ReadUInt64();
        header.Intent = (RenderingIntent)reader.ReadUInt32();
        // The illuminant values are 16.16 fixed point, so a raw 98304 divided by 65536 gives 1.5.
        header.Illuminant.X = reader.ReadUInt32() / 65536f;
        header.Illuminant.Y = reader.ReadUInt32() / 65536f;
        header.Illuminant.Z = reader.ReadUInt32() / 65536f;
        header.Creator = reader.ReadUInt32();
        header.ProfileId = reader.ReadBytes(16);
        header.Reserved = reader.ReadBytes(28);

        // A header is accepted only with the expected signature and one of the four listed
        // rendering intents. Anything else throws RecordParseException, which IsValid turns into
        // false.
        if (header.Signature != 1633907568u)
        {
            throw new RecordParseException();
        }

        if (header.Intent != RenderingIntent.AbsoluteColorimetric
            && header.Intent != RenderingIntent.Perceptual
            && header.Intent != RenderingIntent.RelativeColorimetric
            && header.Intent != RenderingIntent.Saturation)
        {
            throw new RecordParseException(string.Format(StringTable.GetString(1522886586), header.Intent));
        }

        // Clearing first means a second Load replaces the directory instead of appending to it.
        tags.Clear();
        TagEntry entry = default(TagEntry);
        uint count = reader.ReadUInt32();
        // Each directory record takes 12 bytes, so a count that cannot fit in the stream is
        // rejected before the loop; a 1200-byte stream allows at most 100 records. Streams that
        // cannot seek skip this check.
        if (input != null && input.CanSeek && count > input.Length / 12L)
        {
            throw new RecordParseException();
        }

        for (int i = 0; i < count; i++)
        {
            entry.Tag = (ProfileTag)reader.ReadUInt32();
            entry.Offset = reader.ReadUInt32();
            entry.Length = reader.ReadUInt32();
            tags.Add(new ContextHolder2(entry));
        }
    }

    /// <summary>
    /// Returns null when no record carries the tag, and returns the first match otherwise, decoding
    /// it on the first request and reusing the cached codec afterwards.
    /// </summary>
    internal BlockCodec GetTagData(ProfileTag tag)
    {
        ContextHolder2 holder = null;
        foreach (ContextHolder2 item in tags)
        {
            if (item.GetOwner().Tag == tag)
            {
                holder = item;
                break;
            }
        }

        if (holder == null)
        {
            return null;
        }

        if (holder.GetContext() == null)
        {
            LoadTag(holder);
        }

        return holder.GetContext();
    }

    private void LoadTag(ContextHolder2 holder)
    {
        // Rejects an offset that leaves less than 4 bytes for the type signature, and casting to
        // long stops offset + 4 from overflowing uint.
        if (input != null && input.CanSeek && (long)holder.GetOwner().Offset + 4L > input.Length)
        {
            throw new RecordParseException();
        }

        reader.SetPosition(holder.GetOwner().Offset);
        // Reads the type signature to pick a codec, then seeks back so that Render starts at the
        // beginning of the tag, signature included.
        BlockCodec codec = BlockCodec.Create((HeaderMagic)reader.ReadUInt32());
        reader.SetPosition(holder.GetOwner().Offset);
        codec.Render(reader);

        ChannelSetBase channels;
        // AToB tags give SetUnknownData the colour space and then the connection space, BToA tags
        // give them swapped, and other tags or codecs that are not ChannelSetBase get neither.
        switch (holder.GetOwner().Tag)
        {
            case ProfileTag.AToB0:
            case ProfileTag.AToB1:
            case ProfileTag.AToB2:
                channels = codec as ChannelSetBase;
                if (channels != null)
                {
                    channels.SetUnknownData(GetHeader().ColorSpace, GetHeader().ConnectionSpace);
                }
                break;
            case ProfileTag.BToA0:
            case ProfileTag.BToA1:
            case ProfileTag.BToA2:
                channels = codec as ChannelSetBase;
                if (channels != null)
                {
                    channels.SetUnknownData(GetHeader().ConnectionSpace, GetHeader().ColorSpace);
                }
                break;
        }

        holder.SetContext(codec);
    }

    internal DocumentHeader GetHeader()
    {
        return header;
    }

    public bool IsCmyk()
    {
        return header.ColorSpace == ColorSpaceKind.CmykData;
    }

    public bool IsRgb()
    {
        return header.ColorSpace == ColorSpaceKind.RgbData;
    }

    public bool IsGray()
    {
        return header.ColorSpace == ColorSpaceKind.GrayData;
    }

    public int GetChannelCount()
    {
        return ColorMath.GetChannelCount(header.ColorSpace);
    }
}
