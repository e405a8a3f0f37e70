/*
 * Index operation that always reports Deleting; Copy returns a fresh instance, since it holds no
 * state.
 */
using GalnoRas.Search.Common;
#pragma warning disable 1591

internal sealed class DeletingStatus : IndexOperation
{
    public override IndexStatus GetStatus()
    {
        return IndexStatus.Deleting;
    }

    public override IndexOperation Copy()
    {
        return new DeletingStatus();
    }
}
