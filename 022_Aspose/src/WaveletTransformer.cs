/// <summary>
/// Reduces a block of shorts in place. It first sums pairs of values along each row of dy values,
/// then sums pairs of rows and shifts right by 2 to average each 2×2 group.
/// </summary>
internal sealed class WaveletTransformer : IShortBufferWriter
{
    public WaveletTransformer()
    {
    }

    public void WriteShorts( short[] data, int index, int length, int dy )
    {
        int in1, in2, out_, jump, count;
        int wordLength = length / dy;
        int nHalfDelta = (dy >> 1);
        count = wordLength >> 1;

        in1 = index;
        for ( int i = 0; i < wordLength; i++ )
        {
            in2 = 0;
            // Writing position j while reading 2j and 2j+1 works in place, because the reads never
            // fall behind the writes.
            for ( int j = 0; j < nHalfDelta; j++ )
            {
                data[in1 + j] = (short)(data[in1 + in2] + data[in1 + in2 + 1]);
                in2 = in2 + 2;
            }
            in1 = in1 + dy;
        }
        out_ = index;
        jump = index;
        for ( int i = 0; i < count; i++ )
        {
            for ( int j = 0; j < nHalfDelta; j++ )
            {
                // With dy 4, for example, rows [1,2,3,4] and [5,6,7,8] become the sums 3,7 and
                // 11,15. Then (3+11)>>2 gives 3 and (7+15)>>2 gives 5.
                data[out_ + j] = (short)((data[jump + j] + data[jump + dy + j]) >> 2);
            }
            out_ = out_ + dy;
            jump = jump + (dy << 1);
        }
    }
}
