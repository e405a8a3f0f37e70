/*
 * Turns a WMF pen-creation record into an entry in the object table of the context's state, keyed
 * by the record's index.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class PenCreateRecordHandler : WmfRecordHandler
{
    public override void Apply(WmfObject wmfObject, bool flag, IPositionable context)
    {
        WmfCreatePenInDirect createPenInDirect = wmfObject as WmfCreatePenInDirect;
        if (createPenInDirect == null)
        {
            // Any record type other than WmfCreatePenInDirect is rejected, and the message names
            // both the handler and the received type.
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + wmfObject.GetType().Name);
        }

        context.GetState().GetObjectTable().AddPen(createPenInDirect.Index, createPenInDirect.LogPen);
    }
}
