/*
 * Applies a WMF set-text-char-extra record by copying its CharExtra value into the target's state;
 * any other record type raises ArgumentException naming both types.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class SetTextCharExtraHandler : WmfRecordHandler {
    public override void ProcessRecord(WmfObject record, bool playback, IPositionable target) {
        WmfSetTextCharExtra rec;
        if ((rec = record as WmfSetTextCharExtra) == null) {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) +
                record.GetType().Name);
        }

        target.GetState().SetCharExtra(rec.CharExtra);
    }
}
