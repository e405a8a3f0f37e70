/*
 * Two readers derived from CodecBase4 each create their own element type, fill it from the
 * context's header, and attach it to the element on top of the context's stack. ValueNodeReader
 * reads a tag, then a length, then three values per unit of that length. IndexedNodeReader reads a
 * fixed count of six values. Both return false for a wrong element type, a missing header or any
 * exception during reading. Both skip attaching when the stack is empty but still run the base
 * processing.
 */
using System;

internal sealed class ValueNodeReader : CodecBase4
{
    /// <summary>
    /// Supplies a new MarkerOneSource, the only element type that ReadEntity and ProcessEntity
    /// accept.
    /// </summary>
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new MarkerOneSource();
    }

    internal override bool ReadEntity(IRenderState2 context, StyledElement obj)
    {
        MarkerOneSource marker;
        if (context == null)
        {
            return false;
        }

        if ((marker = obj as MarkerOneSource) == null)
        {
            return false;
        }

        if (context.GetHeader() == null)
        {
            return false;
        }

        // Any exception from these reads turns into a false result, including an empty result on
        // the tag read. If a later read fails, the marker may keep its tag without values.
        try
        {
            marker.SetTag(context.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
            int dataLength = context.GetHeader().__nb8657ea6b4170abd9ef9976c();
            // The value count is three times the length read just before. For example, a length of
            // 4 requests 12 values.
            marker.SetValues(context.GetHeader().__ne72e56a37e6939219efab4b5(dataLength * 3));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 context, StyledElement obj)
    {
        MarkerOneSource marker;
        if (context == null)
        {
            return false;
        }

        if ((marker = obj as MarkerOneSource) == null)
        {
            return false;
        }

        // With an empty stack the marker is not attached, but base processing still runs.
        if (context.GetStack().Count > 0)
        {
            context.GetStack().Peek().emkw().awof(marker);
        }

        return base.ProcessEntity(context, obj);
    }
}

internal sealed class IndexedNodeReader : CodecBase4
{
    /// <summary>
    /// The fixed number of float values read for every shape.
    /// </summary>
    private int _valueCount = 6;

    public IndexedNodeReader()
    {
    }

    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new ShapeWithFloats();
    }

    internal override bool ReadEntity(IRenderState2 context, StyledElement obj)
    {
        ShapeWithFloats shape;
        if (context == null)
        {
            // Unlike ProcessEntity, which returns false, a null context throws here.
            throw new System.Exception(ResourceStrings2.GetString(-923393497));
        }

        if ((shape = obj as ShapeWithFloats) == null)
        {
            return false;
        }

        if (context.GetHeader() == null)
        {
            return false;
        }

        try
        {
            shape.SetFloatValues(context.GetHeader().__ne72e56a37e6939219efab4b5(_valueCount));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 context, StyledElement obj)
    {
        ShapeWithFloats shape;
        if (context == null)
        {
            return false;
        }

        if ((shape = obj as ShapeWithFloats) == null)
        {
            return false;
        }

        if (context.GetStack().Count > 0)
        {
            // The shape is added to the list returned by the top element's emlr, whereas
            // ValueNodeReader hands its marker to awof instead.
            context.GetStack().Peek().emlr().Add(shape);
        }

        return base.ProcessEntity(context, obj);
    }
}
