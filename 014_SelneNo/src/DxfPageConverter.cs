/*
 * Converts only the first page: it renders that page into shape blocks, turns their polylines into
 * table settings, and builds the result from those tables, the page and the same options.
 */
using System;
using SelneNo.ImageOptions;
using Aspose.Rendering;

[Label]
internal sealed class DxfPageConverter : RenderVisitor
{
	private INodeBase[][] pageNodes;

	private GarmenixPage[] pages;

	public DxfPageConverter(GarmenixPage[] pages)
	{
		this.pages = pages;
		this.pageNodes = new INodeBase[pages.Length][];
	}

	public EldeTix Convert(DxfOptions dxfOptions)
	{
		DxfRenderer renderer = new DxfRenderer(dxfOptions);
		ShapeDataPair[] blocks = renderer.RenderToArray(this.pages[0]);
		PolylineConverter converter = new PolylineConverter();
		IDocumentSettings[] tables = converter.ConvertPolylines(blocks);
		EldeTixBuilder builder = new EldeTixBuilder();
		return builder.Build(tables, this.pages[0], dxfOptions);
	}
}
