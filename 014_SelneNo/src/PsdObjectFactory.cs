/*
 * Accepts a box only when type and version equal two fixed constants. It creates Data2 linked
 * files as RawDataBlock2 and wraps linked-file arrays in TypeCodeProvider.
 */
using System;

[TagAttribute]
internal sealed class PsdObjectFactory : BoxReader
{
    internal override bool IsSupportedBox(int type, int version)
    {
        return type == 0x3842494D && 0x6C6E6B33 == version;
    }

    internal override LinkedFileBase CreateBox(BoxType2 linkedFileType, int version, Guid uniqueId, string originalFileName, string fileType, string fileCreator)
    {
        // Every other kind throws ResourceException2.
        if (linkedFileType != BoxType2.Data2)
            throw new ResourceException2("LinkFile only supports 'liFD' creation.");
        return new RawDataBlock2(version, uniqueId, originalFileName, fileType, fileCreator);
    }

    internal override DataSourceContainer CreateBlock()
    {
        // The parameterless overload passes a null array.
        return new TypeCodeProvider((LinkedFileBase[])null);
    }

    internal override DataSourceContainer CreateBlock(LinkedFileBase[] infos)
    {
        return new TypeCodeProvider(infos);
    }
}
