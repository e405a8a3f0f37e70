/// <summary>
/// Always accepts, enabling the accessor's index map. BuildIndices writes the count, then 0 to
/// count-1, so 3 gives 3,0,1,2.
/// </summary>
internal sealed class RepeatLoopAction : IndexResultCollector
{
	private int count;

	public RepeatLoopAction(int repeatCount)
	{
		count = repeatCount;
	}

	public override bool IsSupported(DataAccessor accessor)
	{
		accessor.SetIndexMapEnabled(true);
		return true;
	}

	protected override bool BuildIndices()
	{
		indexBuffer.bwwc(count);
		for (int i = 0; i < count; i++)
		{
			indexBuffer.bwwd(i);
		}
		return true;
	}
}
