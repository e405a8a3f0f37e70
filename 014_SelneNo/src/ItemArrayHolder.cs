/// <summary>
/// Holds one ParameterBlock array by reference; the getter returns that same array, or null until
/// it is set.
/// </summary>
internal sealed class ItemArrayHolder
{
	private ParameterBlock[] m_values;

	public ItemArrayHolder()
	{
	}

	public ParameterBlock[] GetItems()
	{
		return m_values;
	}

	public void SetItems(ParameterBlock[] value)
	{
		m_values = value;
	}
}
