/*
 * Reads and writes a drawing's application info record in one of two layouts, chosen by the
 * owner's depth value. For reading, the raw bytes are kept in data and parsed by direct indexing
 * from the inherited position. Each helper advances position past what it consumed, and the
 * finished record is stored on the document. For writing, the record set through SetAppInfo or the
 * second constructor is serialized by Process through the inherited reader. Fields go out in the
 * order the matching read method expects.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AppInfo;

internal sealed class AppInfoReader : BitStreamReader
{
    /// <summary>
    /// Raw record bytes; the read helpers index this array directly instead of reading through the
    /// bit stream.
    /// </summary>
    private readonly byte[] data;
    private readonly ObjectHeader header;
    private readonly CadDocument2 document;
    private AppInfoData appInfo;

    /// <summary>
    /// Read-side constructor: keeps the bytes both raw and wrapped in a bit buffer, plus the header
    /// that picks the layout and the document that receives the result.
    /// </summary>
    public AppInfoReader(byte[] a, CadDocument2 b, ObjectHeader c)
    {
        data = a;
        SetStream(new BitBuffer(a, false));
        header = c;
        document = b;
    }

    /// <summary>
    /// Write-side constructor: stores the record to serialize and sets none of data, header or
    /// document.
    /// </summary>
    public AppInfoReader(AppInfoData a, DimensionData b)
        : base(b)
    {
        SetAppInfo(a);
    }

    public AppInfoData AppInfo()
    {
        return appInfo;
    }

    public void SetAppInfo(AppInfoData a)
    {
        appInfo = a;
    }

    /// <summary>
    /// A depth of 21 or above selects the 21 layout; anything lower, such as 18, falls back to the
    /// 18 layout.
    /// </summary>
    private AppInfoData CreateAppInfo()
    {
        AppInfoData result = new AppInfoData18();
        if (header.GetOwner().GetDepth() >= 21)
        {
            result = new AppInfoData21();
        }

        return result;
    }

    public override void ReadBody()
    {
        SetAppInfo(CreateAppInfo());
        // Parsing always starts at the first byte of data, wherever the stream stood before.
        SetPosition(0L);
        if (AppInfo() is AppInfoData18)
        {
            ReadAppInfo18();
        }
        else
        {
            try
            {
                ReadAppInfo21();
            }
            catch
            {
                // A damaged app info section is left out; the drawing still loads.
                return;
            }
        }

        document.SetAppInfo(AppInfo());
    }

    /// <summary>
    /// Unknown2 decides how many pairs of a 16-byte block and a string come before the version
    /// string. A value of 1 gives product only, 2 gives comment then product, and 3 gives version,
    /// comment, product. Any other value stops after Unknown2 and leaves the remaining fields
    /// unset.
    /// </summary>
    private void ReadAppInfo21()
    {
        var appInfoData = (AppInfoData21) AppInfo();
        appInfoData.Unknown1 = (uint) ReadUInt32Value();
        appInfoData.AppInfoName = ReadSizedUnicodeString();
        appInfoData.Unknown2 = (uint) ReadUInt32Value();
        switch (appInfoData.Unknown2)
        {
            case 1U:
                appInfoData.ProductData = ReadBytes(16);
                appInfoData.Product = ReadSizedUnicodeString();
                appInfoData.AppInfoVersion = ReadSizedUnicodeString();
                return;

            case 2U:
                appInfoData.CommentData = ReadBytes(16);
                appInfoData.Comment = ReadSizedUnicodeString();
                appInfoData.ProductData = ReadBytes(16);
                appInfoData.Product = ReadSizedUnicodeString();
                appInfoData.AppInfoVersion = ReadSizedUnicodeString();
                return;

            case 3U:
                appInfoData.VersionData = ReadBytes(16);
                appInfoData.Version = ReadSizedUnicodeString();
                appInfoData.CommentData = ReadBytes(16);
                appInfoData.Comment = ReadSizedUnicodeString();
                appInfoData.ProductData = ReadBytes(16);
                appInfoData.Product = ReadSizedUnicodeString();
                appInfoData.AppInfoVersion = ReadSizedUnicodeString();
                return;
        }
    }

    /// <summary>
    /// Copies a bytes starting at position and advances past them; reading beyond the end of data
    /// throws, which ReadBody turns into a skipped section for the 21 layout.
    /// </summary>
    private byte[] ReadBytes(int a)
    {
        var array = new byte[a];
        for (var i = 0; i < a; i++) array[i] = data[position + i];
        position += a;
        return array;
    }

    private void ReadAppInfo18()
    {
        var appInfoData18 = (AppInfoData18) AppInfo();
        appInfoData18.AppInfoName = ReadUnicodeString();
        appInfoData18.Unknown1 = (uint) ReadUInt32Value();
        appInfoData18.Unknown2 = ReadUnicodeString();
        appInfoData18.ProductXml = ReadUnicodeString();
        appInfoData18.AppInfoVersion = ReadUnicodeString();
    }

    /// <summary>
    /// The 16-bit length counts UTF-16 characters, so a length of 5 consumes 2 + 10 bytes.
    /// </summary>
    protected string ReadSizedUnicodeString()
    {
        int num;
        byte[] array;
        num = ByteConverter.ReadInt16At(data, (int) position);
        position += 2L;
        array = new byte[num * 2];
        Array.Copy(data, position, array, 0L, num * 2);
        var result = Encoding.Unicode.GetString(array);
        position += num * 2;
        return result;
    }

    /// <summary>
    /// Here the 16-bit length counts bytes, not characters: a length of 10 yields 5 characters and
    /// consumes 12 bytes in all.
    /// </summary>
    protected string ReadUnicodeString()
    {
        var num = ByteConverter.ReadInt16At(data, (int) position);
        position += 2L;
        var array = new byte[num];
        Array.Copy(data, position, array, 0L, num);
        var result = Encoding.Unicode.GetString(array);
        position += num;
        return result;
    }

    /// <summary>
    /// Emits the byte count and then the UTF-16 bytes, the same shape that ReadUnicodeString
    /// parses.
    /// </summary>
    protected void WriteUnicodeString(string a)
    {
        var bytes = Encoding.Unicode.GetBytes(a);
        var bytes2 = ByteConverter.ConvertInt16ToBytes((short) bytes.Length);
        reader.GetBuffer().AppendBits(new BitBuffer(bytes2, false));
        reader.GetBuffer().AppendBits(new BitBuffer(bytes, false));
    }

    protected long ReadUInt32Value()
    {
        var result = ByteConverter.ReadInt32At(data, (int) position);
        position += 4L;
        return result;
    }

    protected void WriteInt32(int a)
    {
        var buffer = ByteConverter.ConvertInt32ToBytes(a);
        reader.GetBuffer().AppendBits(new BitBuffer(buffer, false));
    }

    /// <summary>
    /// Chooses the writer by the record's runtime type rather than by depth, so the layout written
    /// is the one the record was read or built with.
    /// </summary>
    public override void Process(BitWriter5 a)
    {
        if (appInfo is AppInfoData21)
        {
            WriteAppInfo21(a);
            return;
        }

        WriteAppInfo18(a);
    }

    private void WriteAppInfo18(BitWriter5 a)
    {
        var appInfoData = AppInfo() as AppInfoData18;
        WriteUnicodeString(appInfoData.AppInfoName);
        WriteInt32((int) appInfoData.Unknown1);
        WriteUnicodeString(appInfoData.Unknown2);
        WriteUnicodeString(appInfoData.ProductXml);
        WriteUnicodeString(appInfoData.AppInfoVersion);
    }

    private void WriteAppInfo21(BitWriter5 a)
    {
        var appInfoData = appInfo as AppInfoData21;
        reader.WriteInt32((int) appInfoData.Unknown1);
        // TrimEnd with a single default char strips trailing NUL characters before each string is
        // written.
        reader.WriteStringFlag(appInfoData.AppInfoName.TrimEnd(new char[1]), false);
        reader.WriteInt32((int) appInfoData.Unknown2);
        // Blocks go out as version, comment, product, the order ReadAppInfo21 reads them. Unknown2
        // of 3 or more writes all three, 2 skips version, and lower values write only product.
        if (appInfoData.Unknown2 >= 3U)
        {
            reader.WriteBytes(appInfoData.VersionData);
            reader.WriteStringFlag(appInfoData.Version.TrimEnd(new char[1]), false);
        }

        if (appInfoData.Unknown2 >= 2U)
        {
            reader.WriteBytes(appInfoData.CommentData);
            reader.WriteStringFlag(appInfoData.Comment.TrimEnd(new char[1]), false);
        }
        reader.WriteBytes(appInfoData.ProductData);
        reader.WriteStringFlag(appInfoData.Product.TrimEnd(new char[1]), false);
        reader.WriteStringFlag(appInfoData.AppInfoVersion.TrimEnd(new char[1]), false);
    }
}
