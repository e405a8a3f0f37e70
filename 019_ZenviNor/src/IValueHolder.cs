/// <summary>
/// Gets and sets an untyped object value.
/// </summary>
internal interface IValueHolder
{
	object GetValue();

	void SetValue(object value);
}
