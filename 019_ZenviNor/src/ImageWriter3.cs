/*
 * Builds, masks and writes a fixed-layout header from document state when Close runs. Close
 * encodes the file name at the front, fills from offset 16 with 4- and 8-byte fields, and stores a
 * CRC at offset 104. It then XORs the first 108 bytes with noiseTable and writes the result at
 * offset 128, followed by 20 table bytes and a second copy. WriteLine forwards a line entity to
 * CadObjectFactory9 with the header's version.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class ImageWriter3 : ICloseable
{
    private EldeTix eldeTix;
    private BitWriter5 header;
    private DimensionData classes;
    private Stream stream;
    private DwgDocumentState documentState;
    private byte[] headerBytes;

    private static readonly byte[] noiseTable = PseudoRandomTable.CreateNoiseTable();

    public ImageWriter3(Stream stream, EldeTix image, ObjectHeader objectHeader)
    {
        this.stream = stream;
        SetEldeTix(image);
        documentState = objectHeader.GetContext();
        SetClasses(objectHeader.GetOwner());
    }

    /// <summary>
    /// Gets a <see cref="EldeTix"/> instance
    /// </summary>
    protected EldeTix GetEldeTix()
    {
        return eldeTix;
    }

    private void SetEldeTix(EldeTix value)
    {
        eldeTix = value;
    }

    protected BitWriter5 GetHeader()
    {
        return header;
    }

    protected DimensionData GetClasses()
    {
        return classes;
    }

    private void SetClasses(DimensionData value)
    {
        classes = value;
    }

    public void Close()
    {
        MemoryStream ms = new MemoryStream();

        // The file name is encoded with the style from GetClasses() and the default code page; any
        // bytes past offset 16 are overwritten by the fields below.
        byte[] versionsBytes = ByteConverter.EncodeString(documentState.GetFileName(), GetClasses().GetStyle(), CodePages.Default);
        ms.Write(versionsBytes, 0, versionsBytes.Length);

        // Seven 4-byte values, two 8-byte times, six 4-byte values, an 8-byte size and four 4-byte
        // values fill offsets 16 to 107, so the last zero lands at 104.
        ms.Seek(16, SeekOrigin.Begin);
        ByteConverter.WriteInteger(ms, 108, 4);
        ByteConverter.WriteInteger(ms, 4, 4);
        ByteConverter.WriteInteger(ms, 0, 4);
        ByteConverter.WriteInteger(ms, 0, 4);
        ByteConverter.WriteInteger(ms, 0, 4);
        ByteConverter.WriteInteger(ms, 1, 4);
        ByteConverter.WriteInteger(ms, documentState.GetCodePage(), 4);
        ByteConverter.WriteInt64(documentState.GetCreatedTime(), ms);
        ByteConverter.WriteInt64(documentState.GetModifiedTime(), ms);
        ByteConverter.WriteInteger(ms, 0, 4);
        ByteConverter.WriteInteger(ms, documentState.GetMajorVersion(), 4);
        ByteConverter.WriteInteger(ms, 32, 4);
        ByteConverter.WriteInteger(ms, 128, 4);
        ByteConverter.WriteInteger(ms, 64, 4);
        ByteConverter.WriteInteger(ms, documentState.GetMinorVersion(), 4);
        // The stored size excludes the first 256 bytes, so a 10,000-byte file stores 9,744.
        ByteConverter.WriteInt64(documentState.GetFileSize() - 256, ms);
        ByteConverter.WriteInteger(ms, documentState.GetRecordCount(), 4);
        ByteConverter.WriteInteger(ms, documentState.GetFlags(), 4);
        ByteConverter.WriteInteger(ms, 0, 4);
        ByteConverter.WriteInteger(ms, 0, 4);

        ms.Seek(104, SeekOrigin.Begin);
        // The CRC covers the whole buffer while its own slot at 104 still holds the zero written
        // above; the CRC then replaces that zero.
        ByteConverter.WriteInteger(ms, CalculateCrc(ms.ToArray()), 4);
        headerBytes = ms.ToArray();

        // Masking happens after the CRC, so the checksum describes the unmasked bytes.
        ApplyMask();

        // write two copies
        stream.Seek(128, SeekOrigin.Begin);
        stream.Write(headerBytes, 0, headerBytes.Length);
        byte[] nextHeader2Part = GetHeaderTail();
        stream.Write(nextHeader2Part, 0, nextHeader2Part.Length);
        stream.Seek(documentState.GetModifiedTime(), SeekOrigin.Begin);
        stream.Write(headerBytes, 0, headerBytes.Length);
    }

    private void ApplyMask()
    {
        for (int i = 0; (i < 108); i++)
        {
            headerBytes[i] = (byte)(headerBytes[i] ^ noiseTable[i]);
        }
    }

    private int CalculateCrc(byte[] data)
    {
        Crc32Calculator crc = new Crc32Calculator();
        return (int)crc.ComputeChecksum(data, 0u);
    }

    private byte[] GetHeaderTail()
    {
        byte[] nextHeader2Part = new byte[20];
        // This reads noiseTable[236..255], so the table must hold at least 256 bytes.
        System.Array.Copy(noiseTable, 236, nextHeader2Part, 0, 20);
        return nextHeader2Part;
    }

    /// <summary>
    /// Writes cad line
    /// </summary>
    /// <param name="entity"><see cref="CadLine"/> instance</param>
    public void WriteLine(CadLine entity)
    {
        // The created object is closed right after creation, and no reference to it is kept.
        CadAcadVersion version = GetEldeTix().Header.AcadVersion;

        CadObjectFactory9.CreateObject(version, this.GetHeader(), entity).Close();
    }

    /// <summary>
    /// returns true type for entity
    /// </summary>
    /// <param name="type">type of entity</param>
    /// <returns>true type for entity</returns>
    protected AcDbObjectType ParseObjectType(CadEntityTypeName type)
    {
        // Maps by member name; Enum.Parse throws ArgumentException when AcDbObjectType has no
        // member with that name.
        return (AcDbObjectType)Enum.Parse(typeof(AcDbObjectType), type.ToString());
    }
}
