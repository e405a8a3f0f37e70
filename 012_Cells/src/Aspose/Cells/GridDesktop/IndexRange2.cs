/*
 * Immutable pair of integers, Start and End, fixed when the instance is built.
 */
namespace Aspose.Cells.GridDesktop
{
    internal sealed class IndexRange2
    {
        internal readonly int Start;
        internal readonly int End;

        internal IndexRange2(int start, int end)
        {
            this.Start = start;
            this.End = end;
        }
    }
}
