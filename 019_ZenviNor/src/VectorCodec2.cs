/*
 * Reads and registers an ArrayCopyRecord. CreateEntity makes the record, and ReadEntity fills it
 * from the state's header. ProcessEntity adds the record to the children of the element on top of
 * the state's stack, then hands it to the base processing.
 */
using System;

internal sealed class VectorCodec2 : CodecBase4
{
    internal int GetFloatCount()
    {
        return 3;
    }

    internal override StyledElement CreateEntity()
    {
        return new ArrayCopyRecord();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
    {
        // A null state throws, while a wrong entity type or a missing header returns false.
        if (state == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        ArrayCopyRecord record = entity as ArrayCopyRecord;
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
            // The read order is one flag byte, three floats, then one scale float. If bit 0 of the
            // flag is set, two more groups of three floats follow, so flag 1 reads ten floats and
            // flag 0 reads four.
            record.SetFirstArray(new float[GetFloatCount()]);
            record.SetFlag(state.GetHeader().ReadBytes(1)[0]);
            for (int i = 0; i < GetFloatCount(); i++)
            {
                record.GetFirstArray()[i] = state.GetHeader().ReadSingle();
            }

            record.SetScale(state.GetHeader().ReadSingle());
            if ((record.GetFlag() & 1) != 0)
            {
                record.SetSecondArray(state.GetHeader().ReadSingles(GetFloatCount()));
                record.SetThirdArray(state.GetHeader().ReadSingles(GetFloatCount()));
            }
        }
        catch (Exception)
        {
            // Any exception during reading returns false and leaves the record holding whatever
            // was set before the failure.
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement entity)
    {
        if (state == null)
        {
            return false;
        }

        ArrayCopyRecord record = entity as ArrayCopyRecord;
        if (record == null)
        {
            return false;
        }

        // With an empty stack the record gets no parent but still goes to the base processing.
        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().GetChildren().Add(record);
        }

        return base.ProcessEntity(state, record);
    }
}
