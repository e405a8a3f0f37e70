/*
 * Turns a stream size from FileHelper3.GetStreamSizeMb into a count of 20-unit blocks, rounding
 * up: 40 gives 2, 41 gives 3.
 */
using System.IO;

#nullable enable
internal static class BlockCounter
{
    internal static long CountBlocks(System.IO.Stream stream_)
    {
        return CeilingBlocks(FileHelper3.GetStreamSizeMb(stream_));
    }

    internal static long CeilingBlocks(double value_)
    {
        long val_ = (long) (value_ / 20);
        if(20 * val_ < value_)
        {
            val_++;
        }

        return val_;
    }
}
