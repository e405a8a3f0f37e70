/*
 * Plays a WMF fill-region record: it checks the record type, converts the region index into a
 * region through the player, and passes that region with the brush index to byaa.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class FillRegionHandler : WmfRecordHandler
{
    public override void PlayFillRegion(WmfObject record, bool option, IPositionable player)
    {
        WmfFillRegion wmfFillRegion = record as WmfFillRegion;
        if (wmfFillRegion == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }

        player.__n5494c4c189119ddac4bbeb55().byaa(RegionConverter3.ConvertRegion(wmfFillRegion.RegionIndex, player), wmfFillRegion.BrushIndex);
    }
}
