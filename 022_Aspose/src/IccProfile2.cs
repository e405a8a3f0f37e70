/*
 * Reads an ICC profile header and tag directory from a stream and builds tag readers on demand.
 * LoadHeader wraps the stream in a big-endian reader and parses the 128-byte header and then the
 * directory. GetTag later seeks that same reader to a tag's offset, so the stream must stay open,
 * and Reset must not have run, before an unloaded tag is first requested. The two static copy
 * methods check the version through a throwaway instance before writing output.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class IccProfile2
{
    /// <summary>
    /// Kept after LoadHeader so that LoadTag can seek back into the stream; Reset sets it to null.
    /// </summary>
    private BigEndianReader3 reader;
    private ProfileHeader header;
    /// <summary>
    /// One slot per directory entry, in file order; each slot caches its reader after the first
    /// GetTag.
    /// </summary>
    private readonly List<ImageSourceSlot> tags;

    public IccProfile2()
    {
        reader = null;
        header = default(ProfileHeader);
        tags = new List<ImageSourceSlot>();
    }

    public static void CopyProfileFile(string sourcePath, string targetPath)
    {
        using (FileStream source = File.OpenRead(sourcePath))
        {
            IccProfile2 profile = new IccProfile2();
            profile.LoadHeader(source);
            if (profile.header.Version < 67108864u)
            {
                throw new ArgumentException(StringTable.DecodeString(2109573713));
            }

            // LoadHeader left the stream past the tag directory, so rewinding lets
            // CopyProfileStream parse the header again from the start.
            source.Seek(0, SeekOrigin.Begin);
            string directory = Path.GetDirectoryName(targetPath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            using (FileStream target = File.Create(targetPath))
            {
                CopyProfileStream(source, target);
            }
        }
    }

    /// <summary>
    /// Checks the header read from the source's current position. It then copies the source from
    /// PsdHeaderLayout.SignatureOffset to its end into the target, so earlier source bytes are left
    /// out. Finally it overwrites the 4 bytes at the target's ReservedOffset with 2, in the
    /// little-endian order BinaryWriter uses.
    /// </summary>
    public static void CopyProfileStream(FileStream source, FileStream target)
    {
        IccProfile2 profile = new IccProfile2();
        profile.LoadHeader(source);
        if (profile.header.Version < 67108864u)
        {
            throw new ArgumentException(StringTable.DecodeString(2109573713));
        }
        source.Seek(PsdHeaderLayout.SignatureOffset, SeekOrigin.Begin);
        byte[] buffer = new byte[32768];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            target.Write(buffer, 0, read);
        }
        target.Seek(PsdHeaderLayout.ReservedOffset, SeekOrigin.Begin);
        BinaryWriter writer = new BinaryWriter(target);
        writer.Write(2u);
    }

    public void LoadHeader(Stream stream)
    {
        reader = new BigEndianReader3(stream);
        ReadHeader();
    }

    public void Reset()
    {
        reader = null;
    }

    private void ReadHeader()
    {
        // Fields are read big-endian in a fixed order: six 4-byte values, six 2-byte date parts,
        // five 4-byte values, an 8-byte attribute field, the intent, three illuminant values, the
        // creator, 16 ID bytes and 28 reserved bytes. That comes to 128 bytes in all.
        header.Size = reader.ReadUInt32BigEndian();
        header.CmmType = reader.ReadUInt32BigEndian();
        header.Version = reader.ReadUInt32BigEndian();
        header.DeviceClass = (SignatureValue)reader.ReadUInt32BigEndian();
        header.DataColorSpace = (ColorSpace2)reader.ReadUInt32BigEndian();
        header.ConnectionSpace = (ColorSpace2)reader.ReadUInt32BigEndian();
        header.CreationDate.Year = reader.ReadUInt16BigEndian();
        header.CreationDate.Month = reader.ReadUInt16BigEndian();
        header.CreationDate.Day = reader.ReadUInt16BigEndian();
        header.CreationDate.Hour = reader.ReadUInt16BigEndian();
        header.CreationDate.Minute = reader.ReadUInt16BigEndian();
        header.CreationDate.Second = reader.ReadUInt16BigEndian();
        header.Signature = reader.ReadUInt32BigEndian();
        header.Platform = (PlatformSignature)reader.ReadUInt32BigEndian();
        header.Flags = (ProfileFlags)reader.ReadUInt32BigEndian();
        header.Manufacturer = reader.ReadUInt32BigEndian();
        header.Model = reader.ReadUInt32BigEndian();
        header.Attributes = (DeviceAttributes)reader.ReadUInt64BigEndian();
        header.Intent = (RenderingIntent)(int)reader.ReadUInt32BigEndian();
        // The raw unsigned value is divided by 65536, so 65536 gives 1.0 and 98304 gives 1.5.
        header.Illuminant.X = (float)reader.ReadUInt32BigEndian() / 65536f;
        header.Illuminant.Y = (float)reader.ReadUInt32BigEndian() / 65536f;
        header.Illuminant.Z = (float)reader.ReadUInt32BigEndian() / 65536f;
        header.Creator = reader.ReadUInt32BigEndian();
        header.ProfileId = reader.ReadBytes(16);
        header.Reserved = reader.ReadBytes(28);
        // These checks run only after all 128 bytes are read. A wrong signature, or an intent
        // outside the four listed values, throws CodecException5.
        if (header.Signature != 1633907568u)
        {
            throw new CodecException5();
        }
        if (header.Intent != RenderingIntent.AbsoluteColorimetric && header.Intent != RenderingIntent.Perceptual && header.Intent != RenderingIntent.RelativeColorimetric && header.Intent != RenderingIntent.Saturation)
        {
            throw new CodecException5(string.Format(StringTable.DecodeString(2109573730), header.Intent));
        }
        tags.Clear();
        ChannelSet entry;
        entry = new ChannelSet();
        // The directory is a big-endian count followed by 12-byte entries of signature, offset and
        // length. A count of 0 leaves tags empty.
        uint tagCount = reader.ReadUInt32BigEndian();
        for (int index = 0; index < tagCount; index++)
        {
            entry.Source = (ProfileTagSignature)(int)reader.ReadUInt32BigEndian();
            entry.Offset = reader.ReadUInt32BigEndian();
            entry.Length = reader.ReadUInt32BigEndian();
            tags.Add(new ImageSourceSlot(entry));
        }
    }

    /// <summary>
    /// Returns the reader of the first slot whose signature matches, loading it on first request
    /// and reusing it afterwards. An absent signature returns null without touching the stream.
    /// </summary>
    internal FontTableReader2 GetTag(ProfileTagSignature signature)
    {
        ImageSourceSlot found = null;
        foreach (ImageSourceSlot slot in tags)
        {
            if (slot.GetSource().Source == signature)
            {
                found = slot;
                break;
            }
        }
        if (found == null)
        {
            return null;
        }
        if (found.GetLoader() == null)
        {
            this.LoadTag(found);
        }
        return found.GetLoader();
    }

    private void LoadTag(ImageSourceSlot slot)
    {
        // The type signature at the tag offset decides which reader is created. The position is
        // then reset so that Render parses the tag from its start, including that signature.
        reader.SetStreamPosition(slot.GetSource().Offset);
        FontTableReader2 tagReader = FontTableReader2.Create((ChunkType2)(int)reader.ReadUInt32BigEndian());
        reader.SetStreamPosition(slot.GetSource().Offset);
        tagReader.Render(reader);
        ProfileTagSignature signature = slot.GetSource().Source;
        switch (signature)
        {
            // A-to-B tags map the data colour space to the connection space, and the B-to-A cases
            // below use the reverse order. Readers that are not ResourceReaderBase are left as
            // created.
            case ProfileTagSignature.AtoB0Tag:
            case ProfileTagSignature.AtoB1Tag:
            case ProfileTagSignature.AtoB2Tag:
                ResourceReaderBase deviceToConnection = tagReader as ResourceReaderBase;
                if (deviceToConnection != null)
                {
                    deviceToConnection.SetColorSpaces(GetHeader().DataColorSpace, GetHeader().ConnectionSpace);
                }
                break;
            case ProfileTagSignature.BtoA0Tag:
            case ProfileTagSignature.BtoA1Tag:
            case ProfileTagSignature.BtoA2Tag:
                ResourceReaderBase connectionToDevice = tagReader as ResourceReaderBase;
                if (connectionToDevice != null)
                {
                    connectionToDevice.SetColorSpaces(GetHeader().ConnectionSpace, GetHeader().DataColorSpace);
                }
                break;
        }
        slot.SetLoader(tagReader);
    }

    internal ProfileHeader GetHeader()
    {
        return header;
    }

    public bool IsCmyk()
    {
        return header.DataColorSpace == ColorSpace2.CmykData;
    }

    public bool IsRgb()
    {
        return header.DataColorSpace == ColorSpace2.RgbData;
    }

    public bool IsGray()
    {
        return header.DataColorSpace == ColorSpace2.GrayData;
    }
}
