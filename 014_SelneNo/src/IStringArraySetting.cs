/// <summary>
/// Setting whose value is a string array that is read and replaced whole.
/// </summary>
[TagAttribute]
internal interface IStringArraySetting
{
	string[] Values();

	void SetValues(string[] values);
}
