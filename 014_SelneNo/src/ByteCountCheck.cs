/// <summary>
/// Compares a shared ValueStack's current depth, read afresh on every call, against a threshold of
/// one, two or any count.
/// </summary>
internal sealed class ByteCountCheck
{
	private ValueStack stack;

	public ByteCountCheck(ValueStack stack)
	{
		this.stack = stack;
	}

	public bool HasAnyBytes()
	{
		return stack.GetDepth() > 0;
	}

	public bool HasAtLeastTwoBytes()
	{
		return (HasAtLeast(2));
	}

	public bool HasAtLeast(int count)
	{
		return stack.GetDepth() >= count;
	}
}
