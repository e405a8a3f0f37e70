/*
 * Reads a profile from a stream. Load wraps the stream in a big-endian reader, parses the fixed
 * header and then the tag table into entries, each holding a tag, a RowCount value later used as a
 * seek position and a ColumnCount value. GetTagData decodes tag payloads lazily through that same
 * reader, so the stream must stay open and Close must not have run. ConvertFile and ConvertStreams
 * check the version, copy the stream from HeaderOffset1 onward and overwrite four bytes at
 * HeaderOffset3 with 2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Text;

internal sealed class IccProfile2
{
    private BinaryStreamReader6 reader;

    private IccHeader header;

    private readonly List<ObjectContext> entries;

    public IccProfile2()
    {
        reader = null;
        header = default(IccHeader);
        entries = new List<ObjectContext>();
    }

    /// <summary>
    /// The header is loaded here so that low versions are rejected before any output file is
    /// created. The stream is then rewound so ConvertStreams sees it at offset 0, as this Load did.
    /// </summary>
    public static void ConvertFile(string inputFile, string outputFile)
    {
        using (var fileStream = File.OpenRead(inputFile))
        {
            var profile = new IccProfile2();
            profile.Load(fileStream);
            if (profile.header.Version < 67108864u)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923704832));
            }

            fileStream.Seek(0, SeekOrigin.Begin);
            var directoryName = Path.GetDirectoryName(outputFile);
            if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            using (var stream = File.Create(outputFile))
            {
                ConvertStreams(fileStream, stream);
            }
        }
    }

    /// <summary>
    /// Expects source positioned at the profile start, and repeats the version check so direct
    /// callers are covered. The copy runs from HeaderOffset1 to the end in 32768-byte reads,
    /// writing only the count actually read each time.
    /// </summary>
    public static void ConvertStreams(FileStream source, FileStream destination)
    {
        int count;
        var profile = new IccProfile2();
        profile.Load(source);
        if (profile.header.Version < 67108864u)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923704832));
        }

        source.Seek(HeaderWriter11.HeaderOffset1, SeekOrigin.Begin);
        var buffer = new byte[32768];
        while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, count);
        }

        // BinaryWriter writes the 2 as four little-endian bytes, replacing whatever was copied to
        // that position.
        destination.Seek(HeaderWriter11.HeaderOffset3, SeekOrigin.Begin);
        new BinaryWriter(destination).Write(2u);
    }

    public void Load(Stream stream)
    {
        reader = new BinaryStreamReader6(stream);
        ReadHeader();
    }

    /// <summary>
    /// After this, tags that GetTagData has not yet decoded can no longer be loaded, because
    /// loading reads through reader; tags it already decoded stay cached.
    /// </summary>
    public void Close()
    {
        reader = null;
    }

    private void ReadHeader()
    {
        // Fields are read strictly in sequence and each read advances the reader, so reordering
        // these lines would shift every later field.
        header.ProfileSize = reader.ReadBigEndianUInt32();
        header.CmmType = reader.ReadBigEndianUInt32();
        header.Version = reader.ReadBigEndianUInt32();
        header.DeviceClass = (ColorSpaceTag)reader.ReadBigEndianUInt32();
        header.DataColorSpace = (ColorSpaceKind)reader.ReadBigEndianUInt32();
        header.ConnectionSpace = (ColorSpaceKind)reader.ReadBigEndianUInt32();
        header.CreationDate.Year = reader.ReadBigEndianUInt16();
        header.CreationDate.Month = reader.ReadBigEndianUInt16();
        header.CreationDate.Day = reader.ReadBigEndianUInt16();
        header.CreationDate.Hour = reader.ReadBigEndianUInt16();
        header.CreationDate.Minute = reader.ReadBigEndianUInt16();
        header.CreationDate.Second = reader.ReadBigEndianUInt16();
        header.Signature = reader.ReadBigEndianUInt32();
        header.Platform = (PlatformKind)reader.ReadBigEndianUInt32();
        header.Flags = (ColorProfileFlags)reader.ReadBigEndianUInt32();
        header.Manufacturer = reader.ReadBigEndianUInt32();
        header.Model = reader.ReadBigEndianUInt32();
        header.Attributes = (DeviceAttributes)reader.ReadBigEndianUInt64();
        header.RenderingIntent = (RenderingIntent)reader.ReadBigEndianUInt32();
        // Each component is unsigned 16.16 fixed point: a raw 98304 divided by 65536 gives 1.5.
        header.Illuminant.X = (float)reader.ReadBigEndianUInt32() / 65536f;
        header.Illuminant.Y = (float)reader.ReadBigEndianUInt32() / 65536f;
        header.Illuminant.Z = (float)reader.ReadBigEndianUInt32() / 65536f;
        header.Creator = reader.ReadBigEndianUInt32();
        header.ProfileId = reader.ReadBytes(16);
        header.Reserved = reader.ReadBytes(28);
        if (header.Signature != 1633907568)
        {
            throw new InvalidFormatException();
        }

        // Only these four intents pass; any other raw value throws, and that value is formatted
        // into the message.
        if (header.RenderingIntent != RenderingIntent.AbsoluteColorimetric && header.RenderingIntent != RenderingIntent.Perceptual && header.RenderingIntent != RenderingIntent.RelativeColorimetric && header.RenderingIntent != RenderingIntent.Saturation)
        {
            throw new InvalidFormatException(string.Format(ResourceStrings2.GetString(-923704333), header.RenderingIntent));
        }

        entries.Clear();
        var num = reader.ReadBigEndianUInt32();
        // The count is a uint and the index a long, so the checked increment cannot overflow. A
        // count of 0 leaves entries empty, and each entry consumes three uints, 12 bytes.
        for (var i = 0L; i < num; i = checked(i + 1))
        {
            var value = default(GridLocation);
            value.Position = (ColorantTags)reader.ReadBigEndianUInt32();
            value.RowCount = reader.ReadBigEndianUInt32();
            value.ColumnCount = reader.ReadBigEndianUInt32();
            entries.Add(new ObjectContext(value));
        }
    }

    /// <summary>
    /// Takes the first entry whose tag matches, or returns null. The decoded object is built on
    /// first request and cached on the entry, so later calls return it without touching the stream.
    /// </summary>
    internal DecoderBase GetTagData(ColorantTags sectionName)
    {
        ObjectContext found = null;
        foreach (var item in entries)
        {
            if (item.GetContext().Position == sectionName)
            {
                found = item;
                break;
            }
        }

        if (found == null)
        {
            return null;
        }

        if (found.GetExtraData() == null)
        {
            LoadTagData(found);
        }

        return found.GetExtraData();
    }

    /// <summary>
    /// Seeks to the RowCount value and reads the 4-byte type signature to choose a decoder, then
    /// seeks back so Process reads the element from its start.
    /// </summary>
    private void LoadTagData(ObjectContext entry)
    {
        reader.SetPosition(entry.GetContext().RowCount);
        var section = DecoderBase.Create((ColorSpaceTag2)reader.ReadBigEndianUInt32());
        reader.SetPosition(entry.GetContext().RowCount);
        section.Process(reader);
        // AToB tables are set from data space to connection space and BToA tables the reverse;
        // other tags, and decoders that are not PixelDataBase, get no color spaces.
        switch (entry.GetContext().Position)
        {
            case ColorantTags.AToB0:
            case ColorantTags.AToB1:
            case ColorantTags.AToB2:
                {
                    if (section is PixelDataBase forwardData)
                    {
                        forwardData.SetColorSpaces(GetHeader().DataColorSpace, GetHeader().ConnectionSpace);
                    }

                    break;
                }
            case ColorantTags.BToA0:
            case ColorantTags.BToA1:
            case ColorantTags.BToA2:
                {
                    if (section is PixelDataBase backwardData)
                    {
                        backwardData.SetColorSpaces(GetHeader().ConnectionSpace, GetHeader().DataColorSpace);
                    }

                    break;
                }
        }

        entry.SetExtraData(section);
    }

    internal IccHeader GetHeader()
    {
        return header;
    }

    public bool IsCmykData()
    {
        return header.DataColorSpace == ColorSpaceKind.CmykData;
    }

    public bool IsRgbData()
    {
        return header.DataColorSpace == ColorSpaceKind.RgbData;
    }

    public bool IsGrayData()
    {
        return header.DataColorSpace == ColorSpaceKind.GrayData;
    }
}
