/*
 * The failed state of an index operation. It reports Failed, allows pausing but not cancelling,
 * and answers every conflict check with the same reload message, whatever status is passed.
 */
using GalnoRas.Search.Common;

internal sealed class FailedIndexState : IndexOperation
{
    [System.Runtime.CompilerServices.SpecialName]
    public override IndexStatus GetStatus() => IndexStatus.Failed;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool CanPause() => true;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool CanCancel() => false;

    public override string CheckConflict(IndexOperation status) => "The operation can not be performed. Reload index to continue working.";

    public override IndexOperation Copy() => new FailedIndexState();
}
