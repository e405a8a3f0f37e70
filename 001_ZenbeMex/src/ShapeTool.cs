/*
 * Builds charts as DrawingML group shapes from a format proxy. CreateChartShape lays the chart out
 * through ShapeLayoutBuilder3 and wraps each resulting text frame in a child shape. ApplyShape
 * stores that result on the section node. RenderShape reuses a stored shape when one exists before
 * converting it with ShapeNodeConverter.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;
internal sealed class ShapeTool : IBuilder
{

	private readonly TopLevelFormatProxy proxy;

	internal ShapeTool(TopLevelFormatProxy builder)
	{
		this.proxy = builder;
	}

	public void ApplyShape(BuildInput sender)
	{
		ZenbeMex.Drawing.ShapeBase shape_base = this.CreateChartShape(sender);
		if (shape_base != null)
		{
			this.proxy.GetSectionNode().bfjp(shape_base);
			this.proxy.GetSectionNode().bfjp(true);
		}
	}

	public Drawable RenderShape(BuildInput sender)
	{
		if (this.proxy.GetSectionNode() == null)
		{
			// A missing section node yields an empty group rather than null.
			return new ShapeGroup(null);
		}
		ShapeBase shapeBase = this.proxy.GetSectionNode().bfjr();
		// A stored shape is converted with the flag !bfjs(), while a freshly built one always gets
		// false.
		bool cachedLimitedToConvexPolygon = !this.proxy.GetSectionNode().bfjs();
		if (shapeBase == null)
		{
			shapeBase = this.CreateChartShape(sender);
			cachedLimitedToConvexPolygon = false;
		}
		if (shapeBase == null)
		{
			return new ShapeGroup(null);
		}
		ShapeNodeConverter converter = new ShapeNodeConverter(this.proxy);
		return converter.ConvertShape(sender, shapeBase, cachedLimitedToConvexPolygon);
	}

	private ShapeBase CreateChartShape(BuildInput input)
	{
		// If any of these proxy parts is missing, no shape is built.
		if (this.proxy.GetSectionNode() == null || this.proxy.GetDocumentState() == null || this.proxy.GetListFormat() == null || this.proxy.GetStyleCollection() == null)
		{
			return null;
		}
		ContextSource context = new ContextSource(input, this.proxy);
		if (NameValidator.IsUnrecognized(context.bgzg()))
		{
			context.bgyq().bruo().Emit(LogLevel.Warning, LogCategory.Rendering, "ScatterChart divider shape uses old TIFF and is not supported");
			return null;
		}
		// This case only logs at Info level and then keeps building.
		if (NameValidator.IsTypeTwo(context.bgzg()))
		{
			context.bgyq().bruo().Emit(LogLevel.Info, LogCategory.Rendering, "BubbleChart divider shape uses old TIFF and is not supported");
		}
		context.bgzc().anxq(!this.proxy.GetTopLevelFlag());
		ShapeBase result;
		try
		{
			ShapeLayoutBuilder3 layoutBuilder = new ShapeLayoutBuilder3(context);
			ItemKey layout = layoutBuilder.doig();
			context.bgzd().exaa(context.bgyo(), layout);
			// The coordinate space comes from the layout's width and height anchors, read after
			// cpux().enrz() and before layout.azok receives it.
			layout.cpux().enrz();
			AnchorPoint widthAnchor = layout.cpuj(OpCode3.Width);
			AnchorPoint heightAnchor = layout.cpuj(OpCode3.Height);
			System.Drawing.SizeF coordinateSpaceSize = new System.Drawing.SizeF(widthAnchor.dviu(), heightAnchor.dviu());
			layout.cpuj();
			layout.azok(coordinateSpaceSize);
			ShapeCollection3 shapes = new ShapeCollection3();
			layout.azok(shapes);
			result = ShapeTool.BuildGroupShape(shapes, context);
		}
		catch (Exception ex)
		{
			context.bgyq().bruo().Emit(LogLevel.Warning, LogCategory.Rendering, "Unable to render chart as divide shapes as DrawingML: ");
			context.bgzc().anxq(ex);
			result = null;
		}
		return result;
	}

	private static ShapeBase BuildGroupShape(ShapeCollection3 shapes, ContextSource context)
	{
		GroupShape groupShape = new GroupShape(context.bgyr(), ShapeMarkupLanguage.Dml);
		groupShape.femx(new wzs(ShapeType2.Group));
		// Each text frame becomes its own Dml shape, added under the group in enumeration order.
		foreach (TextFrameShape frame in shapes.efyd())
		{
			Shape shape = new Shape(context.bgyr(), ShapeMarkupLanguage.Dml);
			shape.femx(frame);
			groupShape.GetChildNodes(NodeType.Any, false).Add(shape);
		}
		return groupShape;
	}
}
