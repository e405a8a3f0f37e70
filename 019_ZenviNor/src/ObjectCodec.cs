/*
 * Reads a data buffer from the state's header as a count followed by that many units read through
 * Read. A missing state, a wrong element type, a missing header or any exception yields false.
 * Processing always succeeds.
 */
using System;

internal sealed class ObjectCodec : CodecBase4
{
    internal override StyledElement CreateElement()
    {
        return new DataBuffer();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            return false;
        }

        DataBuffer buffer = element as DataBuffer;
        if (buffer == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        try
        {
            buffer.SetCount(state.GetHeader().ReadCount());
            buffer.SetData(state.GetHeader().Read(buffer.GetCount()));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        return true;
    }
}
