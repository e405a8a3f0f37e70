/*
 * Recognises and parses a PSD section divider resource. IsValidHeader reads the first eight bytes
 * and accepts only the expected signature and key. ReadHeader then seeks past those eight bytes,
 * reads a big-endian length and that many payload bytes, and fills a BlendModeSection from them.
 * The section type is always read; the blend-mode key is read only when the payload reaches 12
 * bytes, and the subtype only from 16 bytes.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Reads the section divider setting resource.
/// </summary>
[Tag]
internal sealed class PsdFormatHandler4 : IStreamProbe
{
    public bool IsValidHeader(StreamContainer stream, int blockHeader)
    {
        var isValid = false;
        var header = new byte[8];
        // A short read leaves isValid false without inspecting the bytes.
        if (stream.Read(header) == 8)
        {
                int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
                var key = ByteOrderConverter.ReadInt32BigEndian(header, 4);

                isValid = signature == 943868237 // 8BIM
                          && 1819501428 == key; // lsct
        }

        return isValid;
    }

    public ResourceBase ReadHeader(StreamContainer stream, int blockHeader)
    {
        stream.Seek(8L, SeekOrigin.Begin);
        var data = PsdIoHelpers.ReadBytes(stream, 4);
        int length = ByteOrderConverter.ReadInt32BigEndian(data, 0);

        data = PsdIoHelpers.ReadBytes(stream, length);

        var section = new BlendModeSection();
        int sectionType = ByteOrderConverter.ReadInt32BigEndian(data, 0);
        section.SectionType = (SectionType)sectionType;

        if (length >= 12)
        {
            // 8BIM
            if (ByteOrderConverter.ReadInt32BigEndian(data, 4) != 943868237)
            {
                // A payload of 12 bytes or more whose second word is not the expected signature is
                // rejected with an exception.
                throw new PsdImageException(StringDecoder.DecodeString(312893429));
            }

            var blendMode = (BlendModeKind)ByteOrderConverter.ReadUInt32BigEndian(data, 8);
            section.SetBlendModeKey(blendMode);

            if (length >= 16)
            {
                var subtype = ByteOrderConverter.ReadInt32BigEndian(data, 12);
                section.SetSubtype((BlockFlag)subtype);
            }
        }

        return section;
    }
}
