#nullable disable
using System;
using System.Drawing;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

internal sealed class DibStretchBltHandler : WmfRecordHandler2
{
    public sealed override void ExecuteRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfDibStrechBlt stretchBlt = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfDibStrechBlt;
        if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfDibStrechBlt))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }
        stretchBlt.RasterOperation = (SelneNo.FileFormats.Wmf.Consts.WmfTernaryRasterOperation)reader.ReadInt32();
        stretchBlt.SrcHeight = reader.ReadInt16();
        stretchBlt.SrcWidth = reader.ReadInt16();
        stretchBlt.YSrc = reader.ReadInt16();
        stretchBlt.XSrc = reader.ReadInt16();
        stretchBlt.DestHeight = reader.ReadInt16();
        stretchBlt.DestWidth = reader.ReadInt16();
        stretchBlt.YDest = reader.ReadInt16();
        stretchBlt.XDest = reader.ReadInt16();
        WmfDibSerializer.ReadDeviceIndependentBitmap(stretchBlt.SourceBitmap, reader, SelneNo.FileFormats.Wmf.Consts.WmfColorUsageEnum.DIB_RGB_COLORS, record.Size);
    }

    public sealed override void WriteRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamWriter writer)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfDibStrechBlt stretchBlt = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfDibStrechBlt;
        if (stretchBlt == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }
        writer.WriteDword((int)stretchBlt.RasterOperation);
        writer.WriteShort(stretchBlt.SrcHeight);
        writer.WriteShort(stretchBlt.SrcWidth);
        writer.WriteShort(stretchBlt.YSrc);
        writer.WriteShort(stretchBlt.XSrc);
        writer.WriteShort(stretchBlt.DestHeight);
        writer.WriteShort(stretchBlt.DestWidth);
        writer.WriteShort(stretchBlt.YDest);
        writer.WriteShort(stretchBlt.XDest);
        WmfDibSerializer.WriteDeviceIndependentBitmap(stretchBlt.SourceBitmap, writer);
    }
}
