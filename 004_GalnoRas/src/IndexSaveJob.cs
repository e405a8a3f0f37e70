/*
 * An index operation that reports the saving status. It holds no state, so Copy just creates a new
 * instance.
 */
using GalnoRas.Search.Common;

internal sealed class IndexSaveJob : IndexOperation
{
    public override IndexStatus GetStatus()
    {
        return IndexStatus.SavingTheIndex;
    }

    public override IndexOperation Copy()
    {
        return new IndexSaveJob();
    }
}
