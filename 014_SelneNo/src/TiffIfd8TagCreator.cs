#nullable disable
using System;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

internal sealed class TiffIfd8TagCreator : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(UInt16 id)
    {
        UInt16 tagId = id;

        return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffIfd8Type(tagId);
    }
}
