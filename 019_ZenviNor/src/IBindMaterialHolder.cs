/*
 * Gets and sets the Collada BindMaterial element held by the implementing object.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal interface IBindMaterialHolder
{
	BindMaterial GetBindMaterial();

	void SetBindMaterial(BindMaterial value);
}
