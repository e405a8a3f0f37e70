/*
 * Renders fixed-size vector images through rasterization options. Each call to CreateOptions
 * returns a fresh options object. CreatePage passes the renderer, options, rectangle and canvas as
 * one array to a shared script engine and casts the result to a page.
 */
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.ImageOptions;
using Aspose.Rendering;

internal sealed class VectorRasterizationRenderer : VectorPageRenderer<FixedSizeVectorImage, VectorRasterizationOptions>
{
	public VectorRasterizationRenderer(FixedSizeVectorImage a, ExportMode b)
		: base(a, b)
	{
	}

	[SpecialName]
	protected override VectorRasterizationOptions CreateOptions()
	{
		return new VectorRasterizationOptions();
	}

	public override GarmenixPage CreatePage(VectorRasterizationOptions a, Rectangle b, GarmenixCanvas c)
	{
		object[] array = new object[4] { this, a, b, c };
		object obj = ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", array);
		return (GarmenixPage)obj;
	}
}
