/*
 * Reads and writes the WMF InvertRgn record, whose only field is one 16-bit region index held in
 * WmfInvertRegion.RegionIndex.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// WMF InvertRgn record handler.
/// </summary>
internal sealed class WmfInvertRegionHandler : WmfRecordHandler2
{
    public override void ReadInvertRegion(WmfObject wmfObject, WmfReader reader, WmfRecord recordType)
    {
        var invertRegion = wmfObject as WmfInvertRegion;
        // Any other object type throws ArgumentException naming this handler and the object's
        // type, before anything is read.
        if (invertRegion == null)
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }
        invertRegion.RegionIndex = reader.ReadUInt16();
    }

    public override void WriteInvertRegion(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        var invertRegion = wmfObject as WmfInvertRegion;
        if (invertRegion == null)
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }
        // Written with the same word width that ReadInvertRegion reads.
        writer.WriteWord(invertRegion.RegionIndex);
    }
}
