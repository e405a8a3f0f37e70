/*
 * Holds a Matrix4 payload and a BindMaterial for a parsed COLLADA element, and supplies a
 * ColladaMeshHandler as its reader.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class MaterialBinding : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
	private Matrix4 content;

	private BindMaterial bindMaterial;

	public Matrix4 GetContent()
	{
		return content;
	}

	public void SetContent(Matrix4 value)
	{
		content = value;
	}

	public BindMaterial GetBindMaterial()
	{
		return bindMaterial;
	}

	public void SetBindMaterial(BindMaterial value)
	{
		bindMaterial = value;
	}

	internal override ColladaReaderBase CreateHandler()
	{
		return new ColladaMeshHandler();
	}
}
