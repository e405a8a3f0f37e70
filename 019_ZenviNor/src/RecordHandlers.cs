/*
 * These two handlers turn records into elements. CreateElement makes an empty holder, ReadEntity
 * fills it from the state's header stream, and ProcessEntity attaches it to the target on top of
 * the state's stack before passing it to the base class. Every step returns false when the state
 * is null or the element has the wrong type. ReadEntity also returns false when there is no header
 * or a read throws.
 */
using System;

internal sealed class CcrHandler : CodecBase4
{
    internal override StyledElement CreateElement()
    {
        return new LongValueRecord();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            return false;
        }

        LongValueRecord record = element as LongValueRecord;
        if (record == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        // Any exception thrown by the read is turned into a false result, so a short or broken
        // stream never propagates out of the handler.
        try
        {
            record.SetLongValue(state.GetHeader().ReadInt32());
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
            return false;
        }

        LongValueRecord record = element as LongValueRecord;
        if (record == null)
        {
            return false;
        }

        // With an empty stack the record is attached nowhere, but base processing still runs.
        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().GetTarget().AddLongValue(record);
        }

        return base.ProcessEntity(state, record);
    }
}

internal sealed class PofHandler : CodecBase4
{
    internal override StyledElement CreateElement()
    {
        return new MeshDataHolder();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            return false;
        }

        MeshDataHolder mesh = element as MeshDataHolder;
        if (mesh == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        // The reads are sequential, and the coordinate count depends on the count read first. For
        // example, a count of 4 reads 12 floats and then one mode byte. If a later read throws,
        // the count already set on the mesh stays.
        try
        {
            mesh.SetCount(state.GetHeader().ReadInt32());
            mesh.SetCoordinates(state.GetHeader().ReadFloats(mesh.GetCount() * 3));
            mesh.SetMode(state.GetHeader().ReadBytes(1)[0]);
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
            return false;
        }

        MeshDataHolder mesh = element as MeshDataHolder;
        if (mesh == null)
        {
            return false;
        }

        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().GetTarget().AddMeshData(mesh);
        }

        // The element passed on is the same object as mesh.
        return base.ProcessEntity(state, element);
    }
}
