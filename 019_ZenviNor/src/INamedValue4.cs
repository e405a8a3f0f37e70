/// <summary>
/// Named value with a changeable name, a drawing-style value and a settings kind.
/// </summary>
[StringValue]
internal interface INamedValue4
{
	string GetName();

	void SetName(string value);

	IDrawingStyle GetValue();

	ISettings GetKind();
}
