/*
 * Reads a PlaneRectangle from the state's header stream. It reads one alignment byte, then 11
 * floats, then up to three more floats at slots 11, 12 and 13 when bits 4, 8 and 16 of that byte
 * are set. The filled rectangle is handed to state.SetMode.
 */
using System;

internal class VertexFormatReader : CodecBase4
{
    internal int BaseComponentCount()
    {
        return 11;
    }

    internal int Flag4Index()
    {
        // The optional slots start right after the 11 base components, so slot 11 is the first
        // extra value.
        return 11;
    }

    internal int Flag8Index()
    {
        return 12;
    }

    internal int Flag16Index()
    {
        return 13;
    }

    internal override StyledElement CreateEntity()
    {
        return new PlaneRectangle();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
    {
        if (state == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        var rectangle = entity as PlaneRectangle;
        if (rectangle == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        try
        {
            rectangle.SetAlignment(state.GetHeader().ReadBytes(1)[0]);
            for (int index = 0; index < BaseComponentCount(); index++)
            {
                // Each value is four bytes decoded by BitConverter, which uses the byte order of
                // the running machine.
                rectangle.GetCoordinates()[index] = BitConverter.ToSingle(state.GetHeader().ReadBytes(4), 0);
            }

            if ((rectangle.GetAlignment() & 4) != 0)
            {
                rectangle.GetCoordinates()[Flag4Index()] = BitConverter.ToSingle(state.GetHeader().ReadBytes(4), 0);
            }

            if ((rectangle.GetAlignment() & 8) != 0)
            {
                rectangle.GetCoordinates()[Flag8Index()] = BitConverter.ToSingle(state.GetHeader().ReadBytes(4), 0);
            }

            if ((rectangle.GetAlignment() & 16) != 0)
            {
                rectangle.GetCoordinates()[Flag16Index()] = BitConverter.ToSingle(state.GetHeader().ReadBytes(4), 0);
            }

            state.SetMode(rectangle);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
