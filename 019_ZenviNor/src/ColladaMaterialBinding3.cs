/*
 * Holds a Matrix4 payload and a BindMaterial reference for a parsed COLLADA element, and hands the
 * reading of that element to a handler.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class ColladaMaterialBinding3 : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
	private Matrix4 content;

	public Matrix4 GetContent()
	{
		return this.content;
	}

	public void SetContent(Matrix4 value)
	{
		this.content = value;
	}

	private ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial bindMaterial;

	public ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial GetBindMaterial()
	{
		return this.bindMaterial;
	}

	public void SetBindMaterial(ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial value)
	{
		this.bindMaterial = value;
	}

	/// <summary>
	/// Each call builds a new ConvexMeshHandler, so handlers share no state.
	/// </summary>
	internal override ColladaReaderBase CreateHandler()
	{
		return new ConvexMeshHandler();
	}
}
