/// <summary>
/// Saves an IFC image as vector output by building a winding-fill build context for it and handing
/// that to RenderPages.
/// </summary>
internal sealed class IfcImageSaver : VectorImageExporter
{
	[System.Runtime.CompilerServices.SpecialName]
	public override System.Type GetImageType()
	{
		return typeof(ZenviNor.FileFormats.Ifc.IfcImage);
	}

	public override void Export(ZenviNor.Image image, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase options, ZenviNor.Rectangle bounds)
	{
		ZenviNor.FileFormats.Ifc.IfcImage ifcImage = image as ZenviNor.FileFormats.Ifc.IfcImage;
		// Only IfcImage instances are accepted; null or any other image type throws
		// ArgumentException.
		if (ifcImage == null)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-923314817));
		}
		BuildContext context = new BuildContext(ifcImage, FillMode.Winding);
		RenderPages(image, context, stream, options, bounds);
	}
}
