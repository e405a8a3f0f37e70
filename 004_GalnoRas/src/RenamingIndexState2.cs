/*
 * An index operation state that always reports Renaming. Because it has no fields, Copy simply
 * returns a new instance.
 */
using GalnoRas.Search.Common;

internal sealed class RenamingIndexState2 : IndexOperation
{
    public override IndexStatus GetStatus()
    {
        return IndexStatus.Renaming;
    }

    public override IndexOperation Copy()
    {
        return new RenamingIndexState2();
    }
}
