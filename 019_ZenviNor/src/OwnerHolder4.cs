/// <summary>
/// Stores one PropertyValueEntry owner; the private object-typed pair wraps it, and its setter's
/// cast rejects any other non-null type.
/// </summary>
internal sealed class OwnerHolder4 : ComponentBase2
{
	private PropertyValueEntry owner;

	public PropertyValueEntry GetOwner()
	{
		return owner;
	}

	public void SetOwner(PropertyValueEntry value)
	{
		owner = value;
	}

	private object GetOwnerObject()
	{
		return GetOwner();
	}

	private void SetOwnerObject(object value)
	{
		SetOwner((PropertyValueEntry)value);
	}
}
