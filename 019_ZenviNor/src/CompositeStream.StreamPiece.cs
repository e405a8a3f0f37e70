/*
 * Holds a piece's start and end offsets within the composite stream, alongside the BackingRange
 * that supplies its bytes. These offsets are composite positions, while the range holds positions
 * in the source.
 */
#pragma warning disable CS1718, CS1720, CS0169, CS8601, CS8602, CS8604, CS8618, CS0162, CS0414, CS8321, CS8625, CS8632, CS1591, CS8622, CS8524, CS8509, CS8600, CS1570, CS1571
#pragma warning disable 1591
internal sealed partial class CompositeStream
{
    internal sealed class StreamPiece
    {
        private readonly CompositeStream.BackingRange range;

        private int start;

        private int end;
        public StreamPiece(int start, int end, CompositeStream.BackingRange range)
        {
            this.range = range;
            this.start = start;
            this.end = end;
        }

        public CompositeStream.BackingRange GetRange()
        {
            return range;
        }

        public int GetStart()
        {
            return start;
        }

        public void SetStart(int value)
        {
            start = value;
        }

        public int GetEnd()
        {
            return end;
        }

        public void SetEnd(int value)
        {
            // As in BackingRange, lowering the end below the start pulls the start down with it;
            // SetStart does no such check.
            if (value < start)
            {
                start = value;
            }

            end = value;
        }
    }
}
