/*
 * Index operation state that reports CheckingSegments; it holds no fields, so Copy returns a fresh
 * instance.
 */
using GalnoRas.Search.Common;

internal sealed class CheckingSegmentsState : IndexOperation
{
	public override IndexStatus GetStatus()
	{
		return IndexStatus.CheckingSegments;
	}

	public override IndexOperation Copy()
	{
		return new CheckingSegmentsState();
	}
}
