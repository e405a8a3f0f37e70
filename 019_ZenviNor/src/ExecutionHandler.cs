/*
 * CodecBase4 subclass that creates DeleteCode entities. ReadEntity returns true only when the
 * state and its header exist, the entity is a DeleteCode and the header's Validate call throws
 * nothing.
 */
using System;

internal sealed class ExecutionHandler : CodecBase4
{
    internal override StyledElement CreateEntity()
    {
        return new DeleteCode();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
    {
        if (state == null)
        {
            return false;
        }
        if (!(entity is DeleteCode))
        {
            return false;
        }
        if (state.GetHeader() == null)
        {
            return false;
        }
        try
        {
            state.GetHeader().Validate();
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }
}
