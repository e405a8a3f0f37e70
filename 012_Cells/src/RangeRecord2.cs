/// <summary>
/// A payload record whose constructor tags it with kind 2138.
/// </summary>
internal sealed class RangeRecord2 : PayloadRecord
{
	internal RangeRecord2()
	{
		SetKind(2138);
	}
}
