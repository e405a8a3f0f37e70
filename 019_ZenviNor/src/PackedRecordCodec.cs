/*
 * Reads a TypedRecord2 from the state's header in a fixed order: a length byte, a label of that
 * length, two 32-bit integers and a flags byte. Any read exception or wrong entity type yields
 * false.
 */
using System;
internal sealed class PackedRecordCodec : CodecBase4
{
    internal override StyledElement CreateEntity()
    {
        return new TypedRecord2();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
    {
        if (state != null)
        {
            TypedRecord2 record = entity as TypedRecord2;
            if (record == null)
            {
                return false;
            }
            if (state.GetHeader() != null)
            {
                try
                {
                    int n = state.GetHeader().ReadBytes(1)[0];
                    // A zero length skips the label read, so the record keeps the label it was
                    // created with.
                    if (n > 0)
                    {
                        record.SetLabel(state.GetHeader().ReadString(n));
                    }
                    record.SetFirstValue(state.GetHeader().ReadInt32());
                    record.SetSecondValue(state.GetHeader().ReadInt32());
                    record.SetFlags(state.GetHeader().ReadBytes(1)[0]);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        // A null state throws, unlike the other failures, which return false.
        throw new Exception(ResourceStrings2.GetString(-923393497));
    }
}
