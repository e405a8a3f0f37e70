/*
 * Applies a WMF move-to record to a target, either setting the target's position or moving within
 * its path.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfMoveToRecordHandler : WmfRecordHandler
{
    public override void ApplyMoveTo(WmfObject record, bool setPosition, IPositionable target)
    {
        WmfMoveTo moveTo = record as WmfMoveTo;
        if (moveTo == null)
        {
            // Any other record type is a caller error and is reported with both type names.
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }

        if (setPosition)
        {
            // With setPosition the path is left untouched, because the method returns at once.
            target.SetPosition(moveTo.Point);
            return;
        }

        target.GetPath().GetCurrentFigure().MoveTo(moveTo.Point);
    }
}
