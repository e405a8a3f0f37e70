/// <summary>
/// Holds an EncodingState and builds an int array from its input buffer. ReadValues sizes the
/// result to the buffer length and seeds the first slot. Then, for a non-empty readable buffer, it
/// copies the first half plus one of the buffer's bytes into the result, comparing each byte with
/// the matching value of the state's result filter. SetStream swaps the state that later calls use.
/// </summary>
internal sealed class StreamDataReader
{
    private EncodingState _sectionHeader;

    internal StreamDataReader(EncodingState subSectionHeader)
    {
        this._sectionHeader = subSectionHeader;
    }

    /// <summary>
    /// The first slot holds offset plus length before being overwritten by the loop; an empty input
    /// buffer leaves no first slot to set.
    /// </summary>
    internal int[] ReadValues(uint epsOffset, uint epsLength)
    {
        int[] result = new int[(int)this._sectionHeader.GetInputBuffer().Length];
        if (result.Length > 0)
        {
            result[0] = (int) (epsOffset + epsLength);
        }

        if (_sectionHeader.GetInputBuffer().Length > 0 && _sectionHeader.GetInputBuffer().CanRead)
        {
            // For example, a 10-byte buffer gives 6 copied bytes; slots 6 to 9 stay 0.
            int headerLength = (int)_sectionHeader.GetInputBuffer().Length/2 + 1;
            byte[] headerStructure = _sectionHeader.GetInputBuffer().ToArray();
            for (int i = 0; i < headerLength; i++)
            {
                if (headerStructure[i] != (byte)_sectionHeader.GetResultFilter().GetValues()[i])
                {
                    DebugAssist.Assert(150);
                }
                result[i] = headerStructure[i];
            }
            DebugAssist.Assert(false);
        }

        return result;
    }

    internal EncodingState GetStream()
    {
        return this._sectionHeader;
    }

    internal void SetStream(EncodingState subSectionHeader)
    {
        this._sectionHeader = subSectionHeader;
    }

}
