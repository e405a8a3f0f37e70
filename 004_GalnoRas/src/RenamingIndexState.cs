/*
 * An index operation that reports Renaming status; Copy returns a new instance because the class
 * holds no state.
 */
using GalnoRas.Search.Common;

internal sealed class RenamingIndexState : IndexOperation
{
	public override IndexStatus GetStatus() { return IndexStatus.Renaming; }

    public override IndexOperation Copy() { return new RenamingIndexState(); }
}
