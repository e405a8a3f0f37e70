/*
 * Applies a WMF stretch-mode record by casting its mode to the EMF stretch-mode enum and storing
 * it on the object the context returns. Any other record type throws an ArgumentException naming
 * the handler, the expected type and the actual type.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetStretchBltModeHandler : WmfRecordHandler
{
    public override void ApplyRecord(WmfObject record, bool flag, IPositionable context)
    {
        WmfSetStretchbltMode setStretchbltMode = record as WmfSetStretchbltMode;
        if (setStretchbltMode == null)
            throw new ArgumentException(this.GetType().Name + " handler supports only " + typeof(WmfSetStretchbltMode).Name + " but not " + record.GetType().Name);
        context.__n5494c4c189119ddac4bbeb55().bxzh().StretchBltMode = (SelneNo.FileFormats.Emf.Emf.Consts.EmfStretchMode)setStretchbltMode.StretchMode;
    }
}
