/// <summary>
/// Stores a NibbleRecord and two integers, all readonly and fixed at construction.
/// </summary>
internal sealed class ScopedContext2 : IBufferFilter
{
	private readonly int firstValue;

	private readonly NibbleRecord record;

	private readonly int secondValue;

	public ScopedContext2(NibbleRecord record, int firstValue, int secondValue)
	{
		this.record = record;
		this.firstValue = firstValue;
		this.secondValue = secondValue;
	}
}
