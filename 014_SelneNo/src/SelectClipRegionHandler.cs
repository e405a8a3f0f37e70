/*
 * Reads and writes the single 16-bit object index of a WmfSelectClipRegion. Any other WmfObject is
 * rejected with an ArgumentException naming both the handler type and the object type.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SelectClipRegionHandler : WmfRecordHandler2
{
    public override void ApplyClipRegionIndex(WmfObject o, WmfReader br, WmfRecord record)
    {
        var wmfSelectClipRegion = o as WmfSelectClipRegion;
        if (wmfSelectClipRegion == null)
        {
            throw new ArgumentException(base.GetType().Name + " is unable to deal with " + o.GetType().Name);
        }

        wmfSelectClipRegion.ObjectIndex = br.ReadUInt16();
    }

    public override void ReplayClipRegionIndex(WmfObject o, BinaryStreamWriter bw)
    {
        WmfSelectClipRegion wmfSelectClipRegion;
        if ((wmfSelectClipRegion = o as WmfSelectClipRegion) == null)
        {
            throw new ArgumentException(base.GetType().Name + " is unable to deal with " + o.GetType().Name);
        }
        // Writes the index back as one word, matching the single UInt16 the read side consumes, so
        // a read followed by a write keeps the value.
        bw.WriteWord(wmfSelectClipRegion.ObjectIndex);
    }
}
