/// <summary>
/// Pairs a Matrix43 model, which starts as a new default instance, with a name that starts null.
/// </summary>
internal sealed class ModelHolder
{
	private Matrix43 model;

	private string name;

	internal ModelHolder()
	{
		SetModel(new Matrix43());
	}

	internal Matrix43 GetModel()
	{
		return model;
	}

	internal void SetModel(Matrix43 value)
	{
		model = value;
	}

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string value)
	{
		name = value;
	}
}
