/// <summary>
/// Abstract transform base whose ResetState calls IRangeSource.npd, zeroes the counter, sets the
/// marker to -1 and marks both first and last block; it reports itself non-reusable, without
/// read-ahead and not needing full blocks.
/// </summary>
internal abstract class TransformBase3 : TransformBase
{
	protected bool IsFirstBlock;

	protected bool IsLastBlock;

	protected int Counter;

	protected int Marker;

	public override void ResetState()
	{
		IRangeSource.npd();
		Counter = 0;
		Marker = -1;
		IsFirstBlock = true;
		IsLastBlock = true;
	}

	public override int Position()
	{
		return Counter;
	}

	public override int LastMarker()
	{
		return Marker;
	}

	public override bool IsReusable()
	{
		return false;
	}

	public override bool CanReadAhead()
	{
		return false;
	}

	public override bool RequiresFullBlock()
	{
		return false;
	}
}
