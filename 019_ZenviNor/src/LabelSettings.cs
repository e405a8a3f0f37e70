/// <summary>
/// Holds a label string, a RenderSettings6 style and an optional level, each with typed get and set
/// methods. The private object-typed pairs cast through to those methods, so a value of the wrong
/// type throws InvalidCastException; null passes for the label and the level.
/// </summary>
internal sealed class LabelSettings : ComponentBase2
{
	private string label;
	private RenderSettings6 style;
	private int? level;

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public RenderSettings6 GetStyle()
	{
		return style;
	}

	public void SetStyle(RenderSettings6 value)
	{
		style = value;
	}

	public int? GetLevel()
	{
		return level;
	}

	public void SetLevel(int? value)
	{
		level = value;
	}

	private object GetLabelValue()
	{
		return GetLabel();
	}

	private void SetLabelValue(object value)
	{
		SetLabel((string) value);
	}

	private object GetStyleValue()
	{
		return GetStyle();
	}

	private void SetStyleValue(object value)
	{
		SetStyle((RenderSettings6) value);
	}

	private object GetLevelValue()
	{
		return GetLevel();
	}

	private void SetLevelValue(object value)
	{
		SetLevel((int?) value);
	}
}
