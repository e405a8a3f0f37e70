/*
 * Box reader that accepts one fixed signature and key pair, creates raw data blocks for data boxes
 * and wraps such items in an ItemCollection3.
 */
using System;

[Tag]
internal sealed class EmfResourceFactory : BoxReader
{
    internal override bool IsSupportedBox(int signature, int key)
    {
        if (signature != 943868237)
            return false;

        return 1819175730 == key;
    }

    internal override LinkedFileBase CreateBox(BoxType2 type, int id, System.Guid guid, string name, string fileType, string creator)
    {
        // Only BoxType2.Data2 is accepted; any other type throws.
        if (type != BoxType2.Data2)
            throw new ResourceException2(StringDecoder.DecodeString(312893172));

        return new RawDataBlock2(id, guid, name, fileType, creator);
    }

    internal override DataSourceContainer CreateBlock()
    {
        // This overload passes a null item array.
        return new ItemCollection3((LinkedFileBase[])null);
    }

    internal override DataSourceContainer CreateBlock(LinkedFileBase[] items)
    {
        return new ItemCollection3(items);
    }
}
