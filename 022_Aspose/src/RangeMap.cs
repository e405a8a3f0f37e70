/// <summary>
/// Stores two channel identifiers in an order chosen by primaryFirst, pairs the limit 25500 with
/// the primary channel either way, and sizes the value array one longer than count.
/// </summary>
internal class RangeMap
{
	protected readonly int[] primaryOrder;
	protected int[] values;
	protected int index;
	protected int length;
	private readonly int[] limits;

	public RangeMap(int count, bool primaryFirst)
	{
		if (primaryFirst)
		{
			primaryOrder = new int[] { ColorConstants.GetPrimaryChannel(), ColorConstants.GetSecondaryChannel() };
			limits = new int[] { 25500, 0 };
		}
		else
		{
			primaryOrder = new int[] { ColorConstants.GetSecondaryChannel(), ColorConstants.GetPrimaryChannel() };
			limits = new int[] { 0, 25500 };
		}

		values = new int[count + 1];
	}
}
