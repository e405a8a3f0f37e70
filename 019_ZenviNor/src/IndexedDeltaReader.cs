/// <summary>
/// Reads a list of index triples, each passed to GetLayout().eagy, after a count, a largest index
/// value and a mode byte. Before version 22 by dlwf(), the count and largest index are read with
/// dlwn().bktt; from 22 on, they are compressed integers from dlvy. Mode 0 decodes
/// sign-and-magnitude deltas, and any other mode reads raw indices whose width depends on the
/// largest index. The largest index is then passed to dlwh().ehhp.
/// </summary>
internal sealed class IndexedDeltaReader : DeltaRecordBase
{
    protected override bool IsLayoutReady()
    {
        uint count;
        uint maxIndex;
        if (this.dlwf() < 22)
        {
            if (!this.dlwn().bktt(out count))
            {
                return NumericHelpers.AlwaysFalse();
            }
            if (!this.dlwn().bktt(out maxIndex))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }
        else
        {
            if (!U3dIntegerDecoder.ReadCompressedUInt(out count, this.dlvy))
            {
                return false;
            }
            if (!U3dIntegerDecoder.ReadCompressedUInt(out maxIndex, this.dlvy))
            {
                return false;
            }
        }
        byte mode;
        if (!this.dlwn().bktt(out mode))
        {
            return NumericHelpers.AlwaysFalse();
        }
        // Mode 0 does not use maxIndex for reading and decodes all count × 3 values as deltas.
        if (mode == 0)
        {
            if (!this.DecodeDeltas((int)count))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }
        else if (maxIndex < 256)
        {
            // One three-entry array is reused for every triple, so eagy receives the same array
            // object each time with new contents.
            int[] byteIndices = new int[3];
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    byte value;
                    if (!this.dlwn().bktt(out value))
                    {
                        return NumericHelpers.AlwaysFalse();
                    }
                    byteIndices[j] = value;
                }
                this.GetLayout().eagy(byteIndices);
            }
        }
        else if (maxIndex < 65536)
        {
            int[] shortIndices = new int[3];
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    ushort value;
                    if (!this.dlwn().bktt(out value))
                    {
                        return NumericHelpers.AlwaysFalse();
                    }
                    shortIndices[j] = value;
                }
                this.GetLayout().eagy(shortIndices);
            }
        }
        else if (this.GetLayout().ehho() < 2097152 && this.dlwf() >= 22)
        {
            int[] compressedIndices = new int[3];
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    uint value;
                    if (!U3dIntegerDecoder.ReadCompressedUInt(out value, this.dlvy))
                    {
                        return false;
                    }
                    compressedIndices[j] = (int)value;
                }
                this.GetLayout().eagy(compressedIndices);
            }
        }
        else
        {
            int[] intIndices = new int[3];
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    int value;
                    if (!this.dlwn().bktt(out value))
                    {
                        return NumericHelpers.AlwaysFalse();
                    }
                    intIndices[j] = value;
                }
                this.GetLayout().eagy(intIndices);
            }
        }
        this.dlwh().ehhp((int)maxIndex);
        return true;
    }

    protected override bool TryStore(int index)
    {
        // Stores at index a validator over a RepeatLoopAction built from dlwh().ehho() and always
        // reports success.
        this.dlwk(index, new ItemSetValidator(new RepeatLoopAction(this.dlwh().ehho())));
        return true;
    }

    private bool DecodeDeltas(int count)
    {
        int total = count * 3;
        IntView values = IntView.Allocate(total);
        // All count × 3 encoded values are read at once before any triple is formed, so a failed
        // read adds no triples.
        if (!U3dIntegerDecoder.ReadIntArray(total, 1, this.dlwn(), values))
        {
            return NumericHelpers.AlwaysFalse();
        }
        int previous = 0;
        int position = 0;
        int[] indices = new int[3];
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // The low bit is the sign and the rest the magnitude, added to the previous index
                // across triples: encoded 10, 3, 4 give deltas 5, -1, 2 and indices 5, 4, 6.
                int encoded = values[position++];
                int delta = encoded >> 1;
                if ((encoded & 1) != 0)
                {
                    delta = -delta;
                }
                int index = delta + previous;
                indices[j] = index;
                previous = index;
            }
            this.GetLayout().eagy(indices);
        }
        return true;
    }
}
