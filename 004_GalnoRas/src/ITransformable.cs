/// <summary>
/// Applies a TransformMatrix to the implementing object.
/// </summary>
internal interface ITransformable
{
	void Transform(TransformMatrix graphics);
}
