/// <summary>
/// Reads FormatRecord entries from the render state's header stream, then adds each one to the
/// entity list of the item on top of the state's stack. ReadEntity first reads two flag words. Each
/// starts as one byte and can widen to two bytes and then to four. It then reads optional fields,
/// most of them gated by a bit set in both words and a few by the first word alone. Any exception
/// during reading makes it return false rather than propagate. Both methods also return false for a
/// null state or for an element that is not a FormatRecord.
/// </summary>
internal sealed class ReadContext : CodecBase4
{
    /// <summary>
    /// Size of the first packed index table; ReadEntity fills exactly these two slots from one
    /// byte.
    /// </summary>
    internal int PrimaryTableLength()
    {
        return 2;
    }
    internal int SecondaryTableLength()
    {
        return 2;
    }

    /// <summary>
    /// Supplies the empty record that ReadEntity fills; ReadEntity casts to FormatRecord and
    /// returns false for any other element type.
    /// </summary>
    internal override StyledElement CreateEntity()
    {
        return new FormatRecord();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            return false;
        }
        FormatRecord record = element as FormatRecord;
        if (record == null)
        {
            return false;
        }
        if (state.GetHeader() == null)
        {
            return false;
        }
        // Every read below sits inside this try, so a short stream or any thrown error gives false
        // and may leave the record partly filled.
        try
        {
            // The block order below is the field order in the stream; moving a block would shift
            // every later read.
            record.SetFirstIndex(state.GetHeader().ReadBytes(1)[0]);
            record.SetSecondIndex(state.GetHeader().ReadBytes(1)[0]);
            // Bit 128 of the first word decides whether both words get a second byte in bits 8 to
            // 15; for example first 0x81 then next byte 0x02 gives 0x0281.
            if ((record.GetFirstIndex() & 128L) != 0L)
            {
                record.SetFirstIndex(record.GetFirstIndex() | state.GetHeader().ReadBytes(1)[0] << 8);
            }
            if ((record.GetFirstIndex() & 128L) != 0L)
            {
                record.SetSecondIndex(record.GetSecondIndex() | state.GetHeader().ReadBytes(1)[0] << 8);
            }
            // Bit 32768 of the widened first word then decides whether both words receive a 16-bit
            // value shifted into bits 16 and up.
            if ((record.GetFirstIndex() & 32768L) != 0L)
            {
                record.SetFirstIndex(record.GetFirstIndex() | state.GetHeader().ReadInt16() << 16);
            }
            if ((record.GetFirstIndex() & 32768L) != 0L)
            {
                record.SetSecondIndex(record.GetSecondIndex() | state.GetHeader().ReadInt16() << 16);
            }
            // From here most fields need their bit in both words; for example first 0x03 and
            // second 0x01 give 0x03 & 0x01 = 0x01, so the label is read but WeightX is not.
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 1L) != 0L)
            {
                // The one-byte value, 0 to 255, is read first because it is passed as the length
                // for ReadString.
                record.SetThirdIndex(state.GetHeader().ReadBytes(1)[0]);
                record.SetLabel(state.GetHeader().ReadString(record.GetThirdIndex()));
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 2L) != 0L)
            {
                record.SetWeightX(state.GetHeader().ReadSingle());
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 2L) != 0L)
            {
                record.SetFlagA(state.GetHeader().ReadBytes(1)[0]);
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 4L) != 0L)
            {
                record.SetWeightY(state.GetHeader().ReadSingle());
                record.SetFlagB(state.GetHeader().ReadBytes(1)[0]);
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 8L) != 0L)
            {
                record.SetFlagF(state.GetHeader().ReadBytes(1)[0]);
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 16L) != 0L)
            {
                record.SetWeightZ(state.GetHeader().ReadSingle());
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 32L) != 0L)
            {
                record.SetOffsetX(state.GetHeader().ReadSingle());
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 64L) != 0L)
            {
                record.SetOffsetY(state.GetHeader().ReadSingle());
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 256L) != 0L)
            {
                record.SetOffsetZ(state.GetHeader().ReadSingle());
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 256L) != 0L)
            {
                record.SetFlagC(state.GetHeader().ReadBytes(1)[0]);
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 512L) != 0L)
            {
                record.SetScaleX(state.GetHeader().ReadSingle());
            }
            // Bit 65536 can be set only when the 16-bit extension above was read for both words.
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 65536L) != 0L)
            {
                record.SetScaleY(state.GetHeader().ReadSingle());
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 65536L) != 0L)
            {
                record.SetFlagD(state.GetHeader().ReadBytes(1)[0]);
            }
            if ((record.GetFirstIndex() & record.GetSecondIndex() & 2097152L) != 0L)
            {
                record.SetFlagE(state.GetHeader().ReadBytes(1)[0]);
            }
            // This bit is tested in the first word only. Below state index 1325 the packed byte
            // goes into both slots as is. From 1325 on, the low and high nibbles go into separate
            // slots, with 15 meaning -1, so 0xF3 yields 3 and -1.
            if ((record.GetFirstIndex() & 1048576L) != 0L)
            {
                record.SetIndexTableA(new int[PrimaryTableLength()]);
                byte packed = state.GetHeader().ReadBytes(1)[0];
                if (state.GetIndex() < 1325)
                {
                    record.GetIndexTableA()[0] = record.GetIndexTableA()[1] = packed;
                }
                else
                {
                    record.GetIndexTableA()[0] = (int)(packed & 15);
                    if (record.GetIndexTableA()[0] == 15)
                    {
                        record.GetIndexTableA()[0] = -1;
                    }
                    record.GetIndexTableA()[1] = (int)(packed >> 4 & 15);
                    if (record.GetIndexTableA()[1] == 15)
                    {
                        record.GetIndexTableA()[1] = -1;
                    }
                }
            }
            // The float and byte after the table are read only at or above the same 1325 index
            // threshold.
            if ((record.GetFirstIndex() & 1048576L) != 0L && state.GetIndex() >= 1325)
            {
                record.SetScaleZ(state.GetHeader().ReadSingle());
            }
            if ((record.GetFirstIndex() & 1048576L) != 0L && state.GetIndex() >= 1325)
            {
                record.SetFlagG(state.GetHeader().ReadBytes(1)[0]);
            }
            // The second table is always nibble-packed whatever the state index, again with 15
            // mapped to -1, and is followed by a float and a byte.
            if ((record.GetFirstIndex() & 4194304L) != 0L)
            {
                record.SetIndexTableB(new int[SecondaryTableLength()]);
                byte packedB = state.GetHeader().ReadBytes(1)[0];
                record.GetIndexTableB()[0] = (int)(packedB & 15);
                if (record.GetIndexTableB()[0] == 15)
                {
                    record.GetIndexTableB()[0] = -1;
                }
                record.GetIndexTableB()[1] = (int)(packedB >> 4 & 15);
                if (record.GetIndexTableB()[1] == 15)
                {
                    record.GetIndexTableB()[1] = -1;
                }
            }
            if ((record.GetFirstIndex() & 4194304L) != 0L)
            {
                record.SetTolerance(state.GetHeader().ReadSingle());
            }
            if ((record.GetFirstIndex() & 4194304L) != 0L)
            {
                record.SetFlagH(state.GetHeader().ReadBytes(1)[0]);
            }
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds the record to the top stack item's entities when the stack is not empty and skips that
    /// step otherwise, then always defers to the base processing.
    /// </summary>
    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
        {
            return false;
        }
        FormatRecord record = element as FormatRecord;
        if (record == null)
        {
            return false;
        }
        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().GetEntities().Add(record);
        }
        return base.ProcessEntity(state, record);
    }
}
