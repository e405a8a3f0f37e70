/// <summary>
/// Element5 subtype holding one int, read and replaced through GetValue and SetValue.
/// </summary>
internal sealed class IntegerValueElement : Element5
{
	private int value;

	public int GetValue()
	{
		return value;
	}

	public void SetValue(int value)
	{
		this.value = value;
	}
}
