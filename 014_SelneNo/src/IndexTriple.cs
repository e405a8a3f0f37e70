/// <summary>
/// Extends a two-value pair with a third value, which the constructor sets once and GetValue reads
/// back.
/// </summary>
internal sealed class IndexTriple<T1, T2, T3> : Pair2<T1, T2>
{
	private T3 third;

	internal IndexTriple(T1 item1, T2 item2, T3 item3)
		: base(item1, item2)
	{
		SetThird(item3);
	}

	internal T3 GetValue()
	{
		return third;
	}

	private void SetThird(T3 item3)
	{
		third = item3;
	}
}
