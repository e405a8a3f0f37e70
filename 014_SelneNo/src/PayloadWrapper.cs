/// <summary>
/// Stores one object in a field and passes it unchanged through the base slot getter and setter.
/// </summary>
internal sealed class PayloadWrapper : ValueSlotBase
{
	private object value;
	[System.Runtime.CompilerServices.SpecialName]
	public override object GetSlotA()
	{
		return this.value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override void SetSlotA(object value)
	{
		this.value = value;
	}
}
