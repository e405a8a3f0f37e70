/// <summary>
/// Holds one ExporterOptionsBag and registers a binding in the inherited entries whose getter and
/// setter read and write it.
/// </summary>
internal sealed class ValueBinding3 : PropertyContainer
{
	private ExporterOptionsBag options;

	public ValueBinding3()
	{
		entries.Add(new ActionBinding(() => GetValue(), SetValueFromObject, typeof(ExporterOptionsBag), new string[] { StringTable.GetString(1522741136), string.Empty }));
	}

	public ExporterOptionsBag GetValue()
	{
		return options;
	}

	public void SetValue(ExporterOptionsBag value)
	{
		options = value;
	}

	private void SetValueFromObject(object value)
	{
		// A value of any other type throws InvalidCastException; null is accepted.
		SetValue((ExporterOptionsBag)value);
	}
}
