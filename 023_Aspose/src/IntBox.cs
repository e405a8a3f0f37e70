/// <summary>
/// Holds one mutable int, starting at zero, that is read and replaced through GetValue and
/// SetValue.
/// </summary>
internal sealed class IntBox
{
	private int value;
	
	public IntBox() : base()
	{
	}
	
	public int GetValue() 
	{
		return this.value;
	}
	
	public void SetValue(int value) 
	{
		this.value = value;
	}
}
