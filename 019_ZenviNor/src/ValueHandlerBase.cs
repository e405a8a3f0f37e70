/*
 * Handler for handle elements. ReadEntity loads a handle value from the state's header, and
 * ProcessEntity registers the handle with the current container before base processing.
 */
using System;

internal abstract class ValueHandlerBase : CodecBase4
{
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        HandleObject2 handle = element as HandleObject2;
        if (handle == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        try
        {
            // Reads one value and keeps the first. Any failure, such as an empty result, is
            // reported as false instead of being thrown.
            handle.SetHandle(state.GetHeader().ReadValues(1)[0]);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        HandleObject2 handle = element as HandleObject2;
        if (handle == null)
        {
            return false;
        }

        // With an empty stack the handle is not registered anywhere, but base processing still
        // runs.
        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().GetContainer().GetHandles().Add(handle);
        }

        return base.ProcessEntity(state, element);
    }
}
