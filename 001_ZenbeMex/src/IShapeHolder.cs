/// <summary>
/// Set, get and clear methods for a single Shape value.
/// </summary>
internal interface IShapeHolder
{
	void SetShape(ZenbeMex.Drawing.Shape shape);

	ZenbeMex.Drawing.Shape GetShape();

	void ClearShape();
}
