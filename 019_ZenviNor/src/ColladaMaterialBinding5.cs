/*
 * Holds a Matrix4 payload and a BindMaterial for a Collada element through plain accessors;
 * CreateHandler returns a new ColladaTriangleImporter on every call.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class ColladaMaterialBinding5 : ElementHolder, IPayloadHolder, IBindMaterialHolder {
	private Matrix4 content;

	private BindMaterial bindMaterial;

	[SpecialName]
	public Matrix4 GetContent()
	{
		return content;
	}

	[SpecialName]
	public void SetContent(Matrix4 value)
	{
		content = value;
	}

	[SpecialName]
	public BindMaterial GetBindMaterial()
	{
		return bindMaterial;
	}

	[SpecialName]
	public void SetBindMaterial(BindMaterial value)
	{
		bindMaterial = value;
	}

	internal override ColladaReaderBase CreateHandler()
	{
		return new ColladaTriangleImporter();
	}
}
