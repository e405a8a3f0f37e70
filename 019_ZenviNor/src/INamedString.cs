/// <summary>
/// Holds a string value with get and set access.
/// </summary>
internal interface INamedString
{
	string GetValue();

	void SetValue(string value);
}
