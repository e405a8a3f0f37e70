/*
 * Copies the header offset from the render state into an OffsetRecord element. It returns false
 * instead of throwing when the state, the record type or the header is missing, or when the copy
 * fails.
 */
using System;

internal abstract class ValueApplierBase : CodecBase4
{
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            return false;
        }

        OffsetRecord record = element as OffsetRecord;
        if (record == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        try
        {
            record.SetOffset(state.GetHeader().GetOffset());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
