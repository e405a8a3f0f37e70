/*
 * Reads and writes a fill-region record as two 16-bit words, region index then brush index, in the
 * same order both ways.
 */
#nullable disable
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfFillRegionHandler : WmfRecordHandler2
{
  public override void ReadRecord(
    WmfObject obj,
    WmfReader dataObj,
    WmfRecord record)
  {
    // Any object that is not a WmfFillRegion is rejected with an ArgumentException naming both
    // types; a null obj instead throws NullReferenceException from GetType.
    if (!(obj is WmfFillRegion wmfFillRegion))
      throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
    wmfFillRegion.RegionIndex = dataObj.ReadUInt16();
    wmfFillRegion.BrushIndex = dataObj.ReadUInt16();
  }

  public override void WriteRecord(WmfObject obj, BinaryStreamWriter recordData)
  {
    WmfFillRegion wmfFillRegion;
    if ((wmfFillRegion = obj as WmfFillRegion) == null)
      throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
    recordData.WriteWord(wmfFillRegion.RegionIndex);
    recordData.WriteWord(wmfFillRegion.BrushIndex);
  }
}
