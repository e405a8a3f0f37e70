/*
 * Reads a FloatDataState from an element's header and attaches it to the top entry of the
 * element's stack. ReadEntity passes valueCount (6) to the header method and stores the result
 * through SetValues. It reports false when the instance has the wrong type, the header is missing
 * or that call throws, and it throws only for a null element. ProcessEntity adds the state to the
 * top entry, if any, before the base processing runs.
 */
using System;

internal sealed class ItemBuilder : CodecBase4
{
    private int valueCount = 6;

    public ItemBuilder()
    {
    }

    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new FloatDataState();
    }

    internal override bool ReadEntity(IRenderState2 element, StyledElement instance)
    {
        if (element == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        FloatDataState g = instance as FloatDataState;
        if (g == null)
        {
            return false;
        }

        if (element.GetHeader() == null)
        {
            return false;
        }

        try
        {
            g.SetValues(element.GetHeader().__ne72e56a37e6939219efab4b5(valueCount));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 element, StyledElement instance)
    {
        FloatDataState g = instance as FloatDataState;
        if (element == null || g == null)
        {
            return false;
        }

        if (element.GetStack().Count > 0)
        {
            element.GetStack().Peek().emlr().Add(g);
        }

        return base.ProcessEntity(element, instance);
    }
}
