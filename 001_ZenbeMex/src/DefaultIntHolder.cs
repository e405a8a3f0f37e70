/// <summary>
/// The getter always returns 0 and the setter discards its value.
/// </summary>
internal sealed class DefaultIntHolder : IIntValueHolder
{
	public DefaultIntHolder()
	{
	}

	int IIntValueHolder.amkj()
	{
		return 0;
	}

	void IIntValueHolder.amkj(int value)
	{
	}
}
