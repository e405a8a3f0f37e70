/*
 * Applies a WMF SetMapMode record by storing its map mode, cast to the EMF map-mode enum, in the
 * state reached through the context; any other record type throws ArgumentException.
 */
using System;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetMapModeHandler : WmfRecordHandler
{
    public override void ApplyRecord(WmfObject record, bool flag, IPositionable context)
    {
        WmfSetMapMode setMapMode = record as WmfSetMapMode;
        if (setMapMode == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }

        context.__n5494c4c189119ddac4bbeb55().bxzh().MapMode = (EmfMapMode)setMapMode.MapMode;
    }
}
