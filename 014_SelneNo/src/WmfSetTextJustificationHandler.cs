/*
 * Applies a WMF set-text-justification record by copying its break count and break extra into the
 * graphics state reached through the context.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetTextJustificationHandler : WmfRecordHandler
{
    public override void ApplyRecord(WmfObject record, bool flag, IPositionable context)
    {
        var justification = record as WmfSetTextJustification;
        if (justification == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);

        var state = context.__n5494c4c189119ddac4bbeb55().bxzh();
        // A new info object replaces the state's earlier justification entirely rather than
        // editing it.
        var info = new GraphicsState6.TextJustificationInfo();
        info.NBreakCount = justification.BreakCount;
        info.NBreakExtra = justification.BreakExtra;
        state.TextJustification = info;
    }
}
