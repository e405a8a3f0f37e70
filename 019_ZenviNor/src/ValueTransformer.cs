/// <summary>
/// ReadCurrent returns NextItem's result; ConvertItem passes items to bumu.Unwrap.
/// </summary>
internal sealed class ValueTransformer : ValueSequence<object>
{
	public object ReadCurrent()
	{
		return NextItem();
	}

	protected override object ConvertItem(object item)
	{
		return bumu.Unwrap(item);
	}
}
