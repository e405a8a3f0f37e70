/// <summary>
/// A mutable holder for name, weight, height, code, label and tag. Each value is read and written
/// through a plain get/set pair with no checks. It also holds a DrawingDefaults created once in the
/// constructor and never replaced, so every GetConfig call returns that same instance.
/// </summary>
internal class ItemRecord
{
	private string name;

	private double weight;

	private double height;

	private string code;

	private string label;

	private string tag;

	private readonly DrawingDefaults config;

	internal ItemRecord()
	{
		config = new DrawingDefaults();
	}

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string value)
	{
		name = value;
	}

	internal double GetWeight()
	{
		return weight;
	}

	internal void SetWeight(double value)
	{
		weight = value;
	}

	internal double GetHeight()
	{
		return height;
	}

	internal void SetHeight(double value)
	{
		height = value;
	}

	internal string GetCode()
	{
		return code;
	}

	internal void SetCode(string value)
	{
		code = value;
	}

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal string GetTag()
	{
		return tag;
	}

	internal void SetTag(string value)
	{
		tag = value;
	}

	internal DrawingDefaults GetConfig()
	{
		return config;
	}
}
