/*
 * Converts between raw resource blocks and path resources. An end-code block id selects a
 * name-only layout, meaning a length byte followed by UTF-8 text. Any other id carries path
 * records through VectorPathRecordSerializer. Both directions check for null and choose the layout
 * the same way.
 */
using System;
using SelneNo.FileFormats.Tiff.PathResources;

internal static class PathResourceCodec
{
    public static PathResource ToPathResource(ResourceBlock irblock)
    {
        if (irblock == null)
        {
            throw new ArgumentNullException("irblock");
        }

        if (!PathResourceHelper.IsEndCode(irblock.GetResourceId()))
        {
            return ReadRecordsResource(irblock);
        }

        return ReadNameResource(irblock);
    }

    public static ResourceBlock ToBlockRecord(PathResource pathResource)
    {
        if (pathResource == null)
        {
            throw new ArgumentNullException("pathResource");
        }

        if (!PathResourceHelper.IsEndCode(pathResource.BlockId))
        {
            return WriteRecordsBlock(pathResource);
        }

        return WriteNameBlock(pathResource);
    }

    private static PathResource ReadNameResource(ResourceBlock irBlock)
    {
        // The first payload byte gives the name length in bytes, so a payload of [3, 'a', 'b',
        // 'c', ...] yields "abc".
        byte nameLen = irBlock.GetPayload()[0];
        string name = System.Text.Encoding.UTF8.GetString(irBlock.GetPayload(), 1, nameLen);
        return new PathResource()
        {
            BlockId = irBlock.GetResourceId(),
            Name = name
        };
    }

    private static PathResource ReadRecordsResource(ResourceBlock irBlock)
    {
        PathResource pnr = new PathResource();
        pnr.BlockId = irBlock.GetResourceId();
        pnr.Name = irBlock.GetResourceName();
        pnr.Records = VectorPathRecordSerializer.FromBytes(irBlock.GetPayload());
        return pnr;
    }

    private static ResourceBlock WriteNameBlock(PathResource pnr)
    {
        byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(pnr.Name);
        // The length must fit in one byte, so names longer than 255 bytes are cut.
        byte strLen = (byte)Math.Min(nameBytes.Length, byte.MaxValue);
        // Bytes of the form 10xxxxxx continue a multi-byte UTF-8 character. Stepping back past
        // them moves the cut to a character boundary, so no partial character is kept.
        while (strLen < nameBytes.Length && (nameBytes[strLen] & 0xC0) == 0x80)
        {
            strLen--;
        }
        // The block holds one length byte, the name bytes and six trailing zero bytes, and it is
        // given an empty resource name.
        byte[] rawName = new byte[1 + strLen + 6];
        rawName[0] = strLen;
        Array.Copy(nameBytes, 0, rawName, 1, strLen);
        return new ResourceBlock(pnr.BlockId, string.Empty, rawName);
    }

    private static ResourceBlock WriteRecordsBlock(PathResource pnr)
    {
        return new ResourceBlock(pnr.BlockId, pnr.Name, VectorPathRecordSerializer.ToBytes(pnr.Records));
    }
}
