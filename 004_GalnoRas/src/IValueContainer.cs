/// <summary>
/// Keyed value container whose value can be set or cleared.
/// </summary>
internal interface IValueContainer : IObjectHolder, ExpressionTarget
{
	void SetValue(object value);

	void Clear();

	string Key();
}
