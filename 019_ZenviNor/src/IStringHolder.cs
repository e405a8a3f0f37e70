/// <summary>
/// Holds a string value with a getter and a setter.
/// </summary>
internal interface IStringHolder
{
	string GetValue();

	void SetValue(string value);
}
