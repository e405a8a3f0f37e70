/// <summary>
/// Writes the header's app-info block into the given bit writer. Close picks the layout from the
/// runtime type of AppInfo: AppInfoData21 gets integers, raw byte blocks and flagged strings, and
/// AppInfoData18 gets length-prefixed UTF-16 strings and a raw integer. Any other type writes
/// nothing.
/// </summary>
internal sealed class AppInfoWriter : CadObjectWriter
{
    private readonly ZenviNor.FileFormats.Cad.Dwg.AppInfo.AppInfoData appInfo;

    public AppInfoWriter(BitWriter5 writer, ZenviNor.FileFormats.Cad.EldeTix image, DimensionData data) : base(data)
    {
        SetBuffer(writer);
        appInfo = image.Header.AppInfo;
    }

    public override void Close()
    {
        if (appInfo is ZenviNor.FileFormats.Cad.Dwg.AppInfo.AppInfoData21)
        {
            WriteAppInfo21();
            return;
        }

        WriteAppInfo18();
    }

    private void WriteAppInfo21()
    {
        ZenviNor.FileFormats.Cad.Dwg.AppInfo.AppInfoData21 info = appInfo as ZenviNor.FileFormats.Cad.Dwg.AppInfo.AppInfoData21;
        if (info == null)
        {
            return;
        }

        WriteInt32((int)info.Unknown1);
        // Trailing NUL characters are trimmed from every string before it is written.
        WriteStringFlag(info.AppInfoName.TrimEnd('\u0000'), false);
        WriteInt32((int)info.Unknown2);
        // Unknown2 decides how many data and string pairs follow. 1 writes only the product; 2
        // puts the comment before it; 3 also puts the version before the comment. Any other value
        // writes nothing after Unknown2.
        switch (info.Unknown2)
        {
            case 1:
                WriteBytes(info.ProductData);
                WriteStringFlag(info.Product.TrimEnd('\u0000'), false);
                WriteStringFlag(info.AppInfoVersion.TrimEnd('\u0000'), false);
                return;
            case 2:
                WriteBytes(info.CommentData);
                WriteStringFlag(info.Comment.TrimEnd('\u0000'), false);
                WriteBytes(info.ProductData);
                WriteStringFlag(info.Product.TrimEnd('\u0000'), false);
                WriteStringFlag(info.AppInfoVersion.TrimEnd('\u0000'), false);
                return;
            case 3:
                WriteBytes(info.VersionData);
                WriteStringFlag(info.Version.TrimEnd('\u0000'), false);
                WriteBytes(info.CommentData);
                WriteStringFlag(info.Comment.TrimEnd('\u0000'), false);
                WriteBytes(info.ProductData);
                WriteStringFlag(info.Product.TrimEnd('\u0000'), false);
                WriteStringFlag(info.AppInfoVersion.TrimEnd('\u0000'), false);
                return;
        }
    }

    private void WriteAppInfo18()
    {
        ZenviNor.FileFormats.Cad.Dwg.AppInfo.AppInfoData18 info = appInfo as ZenviNor.FileFormats.Cad.Dwg.AppInfo.AppInfoData18;
        if (info == null)
        {
            return;
        }

        WriteUnicodeString(info.AppInfoName);
        WriteRawInt32((int)info.Unknown1);
        WriteUnicodeString(info.Unknown2);
        WriteUnicodeString(info.ProductXml);
        WriteUnicodeString(info.AppInfoVersion);
    }

    protected void WriteUnicodeString(string value)
    {
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(value);
        // The prefix counts bytes, not characters: "AB" encodes to 4 bytes, so the prefix is 4.
        // The cast keeps only 16 bits of the length.
        byte[] lengthBytes = ByteConverter.ConvertInt16ToBytes((short)bytes.Length);
        GetBuffer().AppendBits(new BitBuffer(lengthBytes, false));
        GetBuffer().AppendBits(new BitBuffer(bytes, false));
    }

    protected void WriteRawInt32(int value)
    {
        byte[] bytes = ByteConverter.ConvertInt32ToBytes(value);
        // The bytes from ByteConverter are appended unchanged, unlike the WriteInt32 path used for
        // version 21.
        GetBuffer().AppendBits(new BitBuffer(bytes, false));
    }
}
