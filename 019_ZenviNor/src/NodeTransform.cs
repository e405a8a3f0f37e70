/// <summary>
/// Pairs a GLB NodeBuilder with an optional Matrix4x4 transform that may be null.
/// </summary>
internal struct NodeTransform
{
	internal ZenviNor.FileFormats.GLB.Scenes.NodeBuilder Builder;

	internal System.Numerics.Matrix4x4? Transform;

	internal NodeTransform(ZenviNor.FileFormats.GLB.Scenes.NodeBuilder builder, System.Numerics.Matrix4x4? transform)
	{
		Builder = builder;
		Transform = transform;
	}
}
