/// <summary>
/// Maps a PropertyBag4 to a ShapeBase.
/// </summary>
internal interface IShapeResolver
{
	ZenbeMex.Drawing.ShapeBase ResolveShape(PropertyBag4 properties);
}
