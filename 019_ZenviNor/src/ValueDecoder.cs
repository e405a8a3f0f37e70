/*
 * Decodes an entity's owner kind and slot from the state's header stream into a StyledEntity2. A
 * null state throws. A non-StyledEntity2 element or a missing header returns false. Any read or
 * conversion failure inside the outer try also returns false.
 */
using System;

internal abstract class ValueDecoder : ScopedDeclarationTracker
{
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
            throw new System.Exception(ResourceStrings2.GetString(-923393497));
        var entity = element as StyledEntity2;

        if (entity == null)
        {
            return false;
        }

        if (state.GetHeader() == null)
        {
            return false;
        }

        try
        {
            // The owner is one to four bytes. A set top bit in the highest byte read so far pulls
            // in the next byte, and the flag bits stay in the value. For example, 0x85 then 0x01
            // gives 0x0185.
            byte code = state.GetHeader().ReadBytes(1)[0];
            int value = code;
            if ((value & 0x80) != 0)
            {
                value |= state.GetHeader().ReadBytes(1)[0] << 8;
            }
            if ((value & 0x8000) != 0)
            {
                value |= state.GetHeader().ReadBytes(1)[0] << 16;
            }
            if ((value & 0x800000) != 0)
            {
                value |= state.GetHeader().ReadBytes(1)[0] << 24;
            }

            try
            {
                entity.SetOwner((DrawableKind)(uint)value);
            }
            catch
            {
                throw new System.Exception(ResourceStrings2.GetString(-923393474));
            }
            // The style sets the slot width: one byte for IndexedColor, 16 bits for
            // GreyscaledColor. Other styles throw, as does a failed owner cast, and the outer
            // catch turns both into false.
            switch (entity.CreateStyle())
            {
                case Pen3.IndexedColor:
                    entity.SetSlot(state.GetHeader().ReadBytes(1)[0]);
                    break;
                case Pen3.GreyscaledColor:
                    entity.SetSlot(state.GetHeader().ReadUInt16());
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
        catch (System.Exception)
        {
            return false;
        }

        return true;
    }
}
