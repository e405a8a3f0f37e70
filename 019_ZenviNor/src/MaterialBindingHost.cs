/// <summary>
/// Holds a Matrix4 payload and a bind-material element as plain get/set pairs with no validation.
/// The bind material stays null until set. Each request for a handler returns a new
/// BrepElementWalker.
/// </summary>
internal sealed class MaterialBindingHost : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
	private Matrix4 content;
	[System.Runtime.CompilerServices.SpecialName]
	public Matrix4 GetContent()
	{
		return content;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetContent(Matrix4 value)
	{
		content = value;
	}
	private ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial bindMaterial;
	[System.Runtime.CompilerServices.SpecialName]
	public ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial GetBindMaterial()
	{
		return bindMaterial;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetBindMaterial(ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial value)
	{
		bindMaterial = value;
	}
	/// <inheritdoc/>
	internal override ColladaReaderBase CreateHandler()
	{
		return new BrepElementWalker();
	}
}
