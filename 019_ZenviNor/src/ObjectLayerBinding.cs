/// <summary>
/// Binds an object value to a layer value.
/// </summary>
internal sealed class ObjectLayerBinding : ComponentBase2
{
	private ListHolder objectValue;

	private NumericRecord2 layerValue;

	/// <summary>
	/// Gets the object value.
	/// </summary>
	public ListHolder GetObjectValue()
	{
		return objectValue;
	}

	/// <summary>
	/// Sets the object value.
	/// </summary>
	public void SetObjectValue(ListHolder value)
	{
		objectValue = value;
	}

	/// <summary>
	/// Gets the layer value.
	/// </summary>
	public NumericRecord2 GetLayerValue()
	{
		return layerValue;
	}

	/// <summary>
	/// Sets the layer value.
	/// </summary>
	public void SetLayerValue(NumericRecord2 value)
	{
		layerValue = value;
	}

	/// <summary>
	/// The boxed accessors let values be read and written as object. A set throws
	/// InvalidCastException for a value of another type.
	/// </summary>
	private object GetObjectValueBoxed()
	{
		return GetObjectValue();
	}

	private void SetObjectValueBoxed(object value)
	{
		SetObjectValue((ListHolder)value);
	}

	private object GetLayerValueBoxed()
	{
		return GetLayerValue();
	}

	private void SetLayerValueBoxed(object value)
	{
		SetLayerValue((NumericRecord2)value);
	}
}
