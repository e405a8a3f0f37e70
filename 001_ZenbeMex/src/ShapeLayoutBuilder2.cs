/*
 * Turns a shape group into a new group of drawing shapes. Build creates a one-use builder whose
 * fields carry the inputs between steps. BuildCore moves the source transform onto the new result
 * group and clears it on the source. BuildShapes then flattens the group, attaches transforms and
 * converts it inside the given bounds. When the given bounds are empty, the group's computed
 * bounds are used instead.
 */
using System;
using System.Drawing;

internal sealed class ShapeLayoutBuilder2 {
	private ShapeGroup group;
	private RectangleF bounds;
	private IFontFactory fontFactory;
	private ILogSink log;
	public ShapeLayoutBuilder2() {
	}
	internal static ShapeGroup Build(ShapeGroup source, PathFigure[] figures, RectangleF bounds, IFontFactory fontFactory, ILogSink log) {
		ShapeLayoutBuilder2 builder = new ShapeLayoutBuilder2();
		return builder.BuildCore(source, figures, bounds, fontFactory, log);
	}
	private ShapeGroup BuildCore(ShapeGroup source, PathFigure[] figures, RectangleF bounds, IFontFactory fontFactory, ILogSink log) {
		group = source;
		this.bounds = bounds;
		this.fontFactory = fontFactory;
		this.log = log;
		ShapeGroup result = new ShapeGroup(null);
		result.SetTransform(source.GetTransform());
		source.SetTransform(null);
		result.AddChildren(this.BuildShapes(figures));
		return result;
	}
	private DrawingShape[] BuildShapes(PathFigure[] figures) {
		group = ShapeFlattener.Flatten(group, true, fontFactory, log);
		TransformVisitor.Attach(group, true, false, false);
		RectangleF area = bounds.IsEmpty ? BoundsCalculator.GetBounds(group) : bounds;
		// The figures array must hold at least two entries; only the first two are passed to the
		// converter.
		return ShapeConverter.Convert(group, area, figures[0], figures[1]);
	}
}
