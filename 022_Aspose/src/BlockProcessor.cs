/// <summary>
/// Handles one read per step, with its reader cast to the BinaryConverter that CreateIterator
/// creates for the buffer. The current item's flag is cleared first when that item is an
/// IFlagSetter. The mode from ojg chooses the read: a string goes to the current item's rcw, or to
/// ReportOnce when it is null, while Value and Reference results go to pathSet.aeul. Other modes
/// read nothing. Afterwards the aupe bytes between the aupc values taken before and after the read
/// are copied into the setter's sxt stream, when it has one.
/// </summary>
internal sealed class BlockProcessor : ProcessorBase
{
    protected override void ProcessStep(ByteReaderBase reader)
    {
        BinaryConverter converter = (BinaryConverter)reader;
        IFlagSetter flagSetter = base.GetCurrentItem() as IFlagSetter;
        int start = converter.aupc();
        if (flagSetter != null)
        {
            flagSetter.SetFlag(false);
        }

        switch (converter.ojg())
        {
            case ReadMode.String:
            {
                string s = converter.aqjw();
                if (s == null)
                {
                    ReportOnce(s);
                }
                else
                {
                    GetCurrentItem().rcw(s);
                }

                break;
            }

            case ReadMode.Value:
            {
                base.pathSet.aeul(converter.aqju());
                break;
            }

            case ReadMode.Reference:
            {
                base.pathSet.aeul(converter.aqjv());
                break;
            }
        }

        int end = converter.aupc();
        if (flagSetter != null && flagSetter.sxt() != null)
        {
            int i = start;
            while (i < end)
            {
                flagSetter.sxt().WriteByte(converter.aupe()[i]);
                i++;
            }
        }
    }

    protected override ByteReaderBase CreateIterator(ByteBuffer buffer)
    {
        return new BinaryConverter(buffer);
    }
}
