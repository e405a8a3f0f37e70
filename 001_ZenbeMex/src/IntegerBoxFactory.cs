/// <summary>
/// Fills an index-based pool, whose base receives 1, by creating a BoxedInteger that holds each
/// requested index.
/// </summary>
internal sealed class IntegerBoxFactory : IndexedPoolBuilder
{
	internal IntegerBoxFactory() : base(1)
	{
	}

	protected override object CreateEntry(int index)
	{
		return new BoxedInteger(index);
	}

	private sealed class BoxedInteger : ISerializable2
	{
		private readonly int value;

		internal BoxedInteger(int value)
		{
			this.value = value;
		}
	}
}
