/*
 * Parses an ICC profile header and tag table from a big-endian stream, then reads tag data lazily.
 * Load keeps the reader and ReadProfile fills the header in file order, checks its signature and
 * rendering intent, and records one entry per tag. On first request, GetTagData seeks back into
 * the stream, builds a ChunkBase for the tag and caches it on the entry. The reader must still be
 * present then, and Unload drops it. HasColorSpace and CopyWithHeader are static helpers built on
 * Load.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class IccProfile
{
    private const uint ProfileSignature = 0x61637370u;

    private const uint Version4 = 0x04000000u;

    /// <summary>
    /// Null before Load and after Unload. GetTagData seeks through it, so an uncached tag can be
    /// read only while it is set.
    /// </summary>
    private BinaryStreamReader iccProfileReader;

    private readonly IccHeader iccProfileHeader;

    /// <summary>
    /// One record per tag table row, in file order. The tag data stays empty until GetTagData first
    /// asks for it.
    /// </summary>
    private readonly List<TagRecord> iccTagTable;

    public IccProfile()
    {
        iccProfileReader = null;
        iccProfileHeader = new IccHeader();
        iccTagTable = new List<TagRecord>();
    }

    public IccProfile(Stream stream) : this()
    {
        Load(stream);
    }

    public static bool HasColorSpace(Stream stream, ColorSpace2 colorSpace)
    {
        var result = false;
        try
        {
            if (stream != null)
            {
                // Only ChunkFormatException2 is caught and turned into false. Other exceptions,
                // such as I/O errors, propagate.
                result = new IccProfile(stream).GetHeader().colorSpace == colorSpace;
            }
        }
        catch (ChunkFormatException2)
        {
        }

        return result;
    }

    public static void ConvertFile(string inputPath, string outputPath)
    {
        using (var inputStream = File.OpenRead(inputPath))
        {
            // GetDirectoryName gives an empty string or null for a bare file name, and then no
            // directory is created.
            var outputDir = Path.GetDirectoryName(outputPath);
            if (!string.IsNullOrEmpty(outputDir) && !Directory.Exists(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }

            using (var outputStream = File.Create(outputPath))
            {
                CopyWithHeader(inputStream, outputStream);
            }
        }
    }

    public static void CopyWithHeader(FileStream inputFileStream, FileStream outputFileStream)
    {
        var profile = new IccProfile();
        profile.Load(inputFileStream);
        // Profiles with a version below Version4 are rejected with ArgumentException before any
        // bytes are written.
        if (profile.iccProfileHeader.version < Version4)
        {
            throw new ArgumentException(ResourceCache.Lookup(596707954));
        }

        // Everything from HeaderOffsets.Size to the end of the input is copied in 32 KB chunks,
        // starting at the output's current position.
        inputFileStream.Seek((long) HeaderOffsets.Size, SeekOrigin.Begin);
        var buffer = new byte[32768];
        int bytesToWrite;
        while ((bytesToWrite = inputFileStream.Read(buffer, 0, buffer.Length)) > 0)
        {
            outputFileStream.Write(buffer, 0, bytesToWrite);
        }

        // BinaryWriter writes the uint 2 as four little-endian bytes at HeaderOffsets.Version.
        outputFileStream.Seek((long) HeaderOffsets.Version, SeekOrigin.Begin);
        var binaryWriter = new BinaryWriter(outputFileStream);
        binaryWriter.Write(2u);
    }

    public void Load(Stream stream)
    {
        iccProfileReader = new BinaryStreamReader(stream);
        ReadProfile();
    }

    public void Unload()
    {
        iccProfileReader = null;
    }

    private void ReadProfile()
    {
        // Each field is big-endian. The header fields add up to 128 bytes, and the tag count that
        // follows ends at byte 132, which the size check below uses.
        iccProfileHeader.profileSize = iccProfileReader.ReadUInt32Be();
        iccProfileHeader.cmmType = iccProfileReader.ReadUInt32Be();
        iccProfileHeader.version = iccProfileReader.ReadUInt32Be();
        iccProfileHeader.deviceClass = (ProfileClass) iccProfileReader.ReadUInt32Be();
        iccProfileHeader.colorSpace = (ColorSpace2) iccProfileReader.ReadUInt32Be();
        iccProfileHeader.connectionSpace = (ColorSpace2) iccProfileReader.ReadUInt32Be();
        iccProfileHeader.creationTimeStamp.year = iccProfileReader.ReadUInt16Be();
        iccProfileHeader.creationTimeStamp.month = iccProfileReader.ReadUInt16Be();
        iccProfileHeader.creationTimeStamp.day = iccProfileReader.ReadUInt16Be();
        iccProfileHeader.creationTimeStamp.hour = iccProfileReader.ReadUInt16Be();
        iccProfileHeader.creationTimeStamp.minutes = iccProfileReader.ReadUInt16Be();
        iccProfileHeader.creationTimeStamp.seconds = iccProfileReader.ReadUInt16Be();
        iccProfileHeader.signature = iccProfileReader.ReadUInt32Be();
        iccProfileHeader.primaryPlatform = (PlatformSignature) iccProfileReader.ReadUInt32Be();
        iccProfileHeader.profileFlags = (ProfileFlags) iccProfileReader.ReadUInt32Be();
        iccProfileHeader.deviceManufacturer = iccProfileReader.ReadUInt32Be();
        iccProfileHeader.deviceModel = iccProfileReader.ReadUInt32Be();
        iccProfileHeader.deviceAttributes = (DeviceAttributes) iccProfileReader.ReadUInt64Be();
        iccProfileHeader.renderingIntent = (RenderingIntent) (int) iccProfileReader.ReadUInt32Be();
        // Each component is a 16.16 fixed-point value, so 0x00018000 becomes 1.5.
        iccProfileHeader.illuminant.X = iccProfileReader.ReadUInt32Be() / 65536f;
        iccProfileHeader.illuminant.Y = iccProfileReader.ReadUInt32Be() / 65536f;
        iccProfileHeader.illuminant.Z = iccProfileReader.ReadUInt32Be() / 65536f;
        iccProfileHeader.profileCreator = iccProfileReader.ReadUInt32Be();
        iccProfileHeader.profileId = iccProfileReader.ReadBytes(16);
        iccProfileHeader.profileReserved = iccProfileReader.ReadBytes(28);
        // The signature is checked only after the whole header is read. A mismatch throws
        // ChunkFormatException2, which HasColorSpace turns into false.
        if (iccProfileHeader.signature != ProfileSignature)
        {
            throw new ChunkFormatException2();
        }

        // Four intents are accepted: 0, RelativeColorimetric, Saturation and AbsoluteColorimetric.
        // Any other value throws, with the value formatted into the message.
        if (iccProfileHeader.renderingIntent != RenderingIntent.AbsoluteColorimetric &&
            iccProfileHeader.renderingIntent != 0 &&
            iccProfileHeader.renderingIntent != RenderingIntent.RelativeColorimetric &&
            iccProfileHeader.renderingIntent != RenderingIntent.Saturation)
        {
            throw new ChunkFormatException2(
                string.Format(ResourceCache.Lookup(596707911), iccProfileHeader.renderingIntent));
        }

        iccTagTable.Clear();
        // IccTag is a value type reused on every pass, so each TagRecord gets its own copy of the
        // fields.
        var iccTag = default(IccTag);
        var numTags = iccProfileReader.ReadUInt32Be();
        // The table needs 132 bytes plus 12 per tag, and computing this in ulong avoids overflow.
        // For example, 10 tags need 252 bytes, so a profileSize of 200 is rejected.
        if ((ulong) numTags * 12UL + 132UL > iccProfileHeader.profileSize)
        {
            throw new ChunkFormatException2();
        }

        for (var i = 0; i < numTags; i++)
        {
            iccTag.signature = (TagSignature) (int) iccProfileReader.ReadUInt32Be();
            iccTag.offset = iccProfileReader.ReadUInt32Be();
            iccTag.size = iccProfileReader.ReadUInt32Be();
            iccTagTable.Add(new TagRecord(iccTag));
        }
    }

    internal ChunkBase GetTagData(TagSignature signature)
    {
        TagRecord entry = null;
        foreach (var tag in iccTagTable)
        {
            // If a signature repeats, the first matching entry wins.
            if (tag.GetTagEntry().signature == signature)
            {
                entry = tag;
                break;
            }
        }

        if (entry == null)
        {
            return null;
        }

        // The tag is read once and then cached on the entry.
        if (entry.GetTagData() == null)
        {
            ProcessData(entry);
        }

        return entry.GetTagData();
    }

    private void ProcessData(TagRecord entry)
    {
        iccProfileReader.SetPosition(entry.GetTagEntry().offset);
        // The first four bytes at the tag offset choose the ChunkBase subtype. The reader then
        // rewinds so that Read sees those bytes too.
        var iccTypeResult = ChunkBase.Create((ChunkId) (int) iccProfileReader.ReadUInt32Be());
        iccProfileReader.SetPosition(entry.GetTagEntry().offset);
        iccTypeResult.Read(iccProfileReader);
        var signature = entry.GetTagEntry().signature;

        // The unsigned subtraction matches AToB0 and the two signatures 1 and 2 above it. A
        // signature below AToB0 wraps to a large value and fails the check.
        if ((uint) (signature - TagSignature.AToB0) <= 2U)
        {
            // A-to-B tags map the device color space to the connection space, and B-to-A tags map
            // the reverse. Tag types that are not HeaderBase are skipped.
            var lutType = iccTypeResult as HeaderBase;
            lutType?.SetSpaces(GetHeader().colorSpace, GetHeader().connectionSpace);
        }
        else if ((uint) (signature - TagSignature.BToA0) <= 2U)
        {
            var lutType = iccTypeResult as HeaderBase;
            lutType?.SetSpaces(GetHeader().connectionSpace, GetHeader().colorSpace);
        }

        entry.AssignTagData(iccTypeResult);
    }

    internal IccHeader GetHeader()
    {
        return iccProfileHeader;
    }

    public bool IsCmyk()
    {
        return iccProfileHeader.colorSpace == ColorSpace2.CmykData;
    }

    public bool IsRgb()
    {
        return iccProfileHeader.colorSpace == ColorSpace2.RgbData;
    }

    public bool IsGray()
    {
        return iccProfileHeader.colorSpace == ColorSpace2.GrayData;
    }

    public int GetChannelCount()
    {
        return CurveMath.GetComponentCount(iccProfileHeader.colorSpace);
    }
}
