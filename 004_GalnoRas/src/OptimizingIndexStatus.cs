/*
 * Stateless index operation that always reports Optimizing; Copy returns a new instance.
 */
using GalnoRas.Search.Common;

internal sealed class OptimizingIndexStatus : IndexOperation
{
    public override IndexStatus GetStatus() => IndexStatus.Optimizing;

    public override IndexOperation Copy()
    {
        return new OptimizingIndexStatus();
    }
}
