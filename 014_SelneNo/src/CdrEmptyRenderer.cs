using SelneNo.FileFormats.Cdr.Objects;
using Aspose.Rendering;

/// <summary>
/// Renderer that draws nothing and has no clip path.
/// </summary>
internal sealed class CdrEmptyRenderer : CdrClipPathBase
{
	public CdrEmptyRenderer() : base()
	{
	}

	internal override void EndObject(CdrRasterizer rasterizer, CdrObject cdrObject)
	{
	}

	protected override GarmenixPath CreateClipPath(CdrObject cdrObject, CdrRasterizer rasterizer)
	{
		return null;
	}
}
