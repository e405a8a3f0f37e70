/*
 * Recognises one kind of box from its two header values and builds its objects. CreateBox returns
 * PsdMetadata only for External boxes. The CreateBlock overloads wrap either no boxes or the given
 * boxes in a DrawingObjectCollection.
 */
using System;

[Tag]
internal sealed class BlockFactory : BoxReader
{
    internal override bool IsSupportedBox(int header1, int header2)
    {
        // The header is accepted only when header1 is one of these two values and header2 also
        // matches the fixed value.
        if (header1 == 943868237 || header1 == 943863348)
        {
            return 1819175749 == header2;
        }

        return false;
    }

    internal override LinkedFileBase CreateBox(BoxType2 type, int code, Guid uid, string startTag, string attrTag, string endTag)
    {
        if (type != BoxType2.External)
        {
            // Any box type other than External throws instead of returning null.
            throw new ResourceException2(StringDecoder.DecodeString(312893024));
        }

        return new PsdMetadata(code, uid, startTag, attrTag, endTag);
    }

    internal override DataSourceContainer CreateBlock()
    {
        return new DrawingObjectCollection((LinkedFileBase[])null);
    }

    internal override DataSourceContainer CreateBlock(LinkedFileBase[] blocksToWrite)
    {
        return new DrawingObjectCollection(blocksToWrite);
    }
}
