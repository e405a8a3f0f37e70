/// <summary>
/// Recognizes CMX data from a header of at least 12 bytes. One fixed 32-bit signature alone is
/// accepted, while two other leading signatures also need a matching tag at offset 8. Streams are
/// checked by reading a header first.
/// </summary>
internal sealed class CmxFormatDetector : ImageLoaderDescriptorBase
{
    public override SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Cmx;
        }
    }

    public override bool CanDecodeBytes(byte[] data)
    {
        // Offset 8 is read as four bytes, so shorter input can never match and is rejected up
        // front.
        if (data.Length < 12)
        {
            return false;
        }
        uint signature = System.BitConverter.ToUInt32(data, 0);
        if (signature == 861424963u)
        {
            return true;
        }
        switch (signature)
        {
            case 1179011410:
            case 1481001298:
                if (System.BitConverter.ToInt32(data, 8) == 1481786435)
                {
                    return true;
                }
                // The fallback compares three bytes at offset 8 as UTF-8 text, ignoring case.
                return string.Equals(System.Text.Encoding.UTF8.GetString(data, 8, 3), StringTable.GetString(1522911088), System.StringComparison.OrdinalIgnoreCase);
        }
        return false;
    }

    public override bool CanDecodeStream(System.IO.Stream stream)
    {
        byte[] header;
        return ImageLoaderDescriptorBase.TryReadHeader(stream, out header) && CanDecodeBytes(header);
    }
}
