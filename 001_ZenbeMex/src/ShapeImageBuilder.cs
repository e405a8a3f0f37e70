/*
 * Builds the drawing for the shape node _net. Resolve registers the node's fjtu with args.erjd(),
 * may clear the current scale and rotation, and builds the content and result groups. It then adds
 * a part found by findPp: a converted metafile, a PNG or JPEG image, or a geometry shape from
 * ArrowGeometryFactory. getPpIndex reorders the result's shapes and returns the slot for that
 * part, and rasterizeChart may flatten the whole result into one image. The redrawChart overloads
 * wrap images in a group holding a single inner group, which is the layout ApplyChildTransform
 * acts on.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ShapeImageBuilder : RenderNodeBase, IContextResolver
{
	private readonly CachedFlagNode _net;

	public ShapeImageBuilder(CachedFlagNode net) : base(net)
	{
		_net = net;
		// Caches crke and crkf from the node once; crke later decides whether the transform is
		// cleared and whether isPp checks the path.
		crke = _net.agnm();
		crkf = _net.agnn();
	}

	public LayoutNode2 Resolve(LayoutContext7 args)
	{
		var archive = args.erjc() != null ? args.erjc().edne() : null;
		// Paired with the argument-less cdtc() in finally, so it is undone on both the normal and
		// the failure return.
		args.erjd().cdtc(_net.fjtu);
		try
		{
			var current = args.erjd().cdtd();
			var restoreTransform = ShapeTypeChecker.axsu(crke, null);
			double scaleX = 1, scaleY = 1, rot = 0;
			if (restoreTransform)
			{
				scaleX = current.GetScaleX();
				scaleY = current.GetScaleY();
				rot = current.GetRotation();
				// Clear transform.
				current.SetScaleX(1);
				current.SetScaleY(1);
				current.SetRotation(0);
			}
			var content = crkg(args);
			content.bqzn(true);

			var result = crkg(_net.agng(), content);
			var pp = findPp(content, archive);
			// Only a DrawingShape that passes isPp goes through the texture-to-image conversion.
			if (isPp(pp))
				pp = redrawChart(content, (DrawingShape)pp);

			var ppIndex = -1;
			// getPpIndex puts the kept shape clones at the front and returns their count, so the
			// found part is inserted right after them.
			if (pp != null)
			{
				ppIndex = getPpIndex(result);
				result.InsertChild(ppIndex, pp);
			}

			// When the transform was cleared and the result has more than one child, the result is
			// flattened into a single image.
			if (restoreTransform && result.ChildCount() > 1)
				rasterizeChart(result, ppIndex, args);

			if (restoreTransform)
			{
				current.SetScaleX(scaleX);
				current.SetScaleY(scaleY);
				current.SetRotation(rot);
			}
			crkg(args.erjd(), result);
			return LayoutPipeline.dmmg(_net.agnl(), result, args.erjc(), crkg(_net, result, content), _net.agnh().ajsp(), _net.IsProtected, false);

		}
		catch (Exception se)
		{
			// Any failure is logged as a rendering warning when a sink exists, and an empty group
			// is returned instead of the exception propagating.
			if (archive != null)
				archive.Log(LogLevel.Warning, DiagnosticCode.Rendering, string.Format(StringTable.cgza(1247153484), se.Message));
			return new GroupShape4(null);
		}
		finally
		{
			args.erjd().cdtc();
		}
	}

	/// <summary>
	/// Shapes from ppIndex onward, meaning the inserted part and everything after it, get a 0.99
	/// scale appended to their transform, with an identity transform created first if none exists.
	/// The group then goes to clt.aqny, and the returned data becomes an image sized through
	/// ByteTransform.abon and UnitConverter4.dosw. Every child is then replaced by that image
	/// nested two groups deep.
	/// </summary>
	private static void rasterizeChart(GroupShape4 chart, int ppIndex, LayoutContext7 args)
	{
		if (ppIndex >= 0)
		{
			for (var i = ppIndex; i < chart.ChildCount(); i++)
			{
				var rectangle = chart[i] as DrawingShape;
				if (rectangle != null)
				{
					if (rectangle.GetFirst() == null) rectangle.Transform(new AffineMatrix());
					rectangle.GetFirst().Scale(0.99f, 0.99f, System.Drawing.Drawing2D.MatrixOrder.Append);
				}
			}
		}

		var data = clt.aqny(chart, 96, ColorValue.azgt, 12700, args.erjc().fkoh.fcry(), System.Drawing.RectangleF.Empty);

		var wmf = ByteTransform.abon(data);

		var rect = new System.Drawing.SizeF((float)UnitConverter4.dosw(wmf.evvj()),
			(float)UnitConverter4.dosw(wmf.evvk()));

		ImageNode2 image = new ImageNode2(new System.Drawing.PointF(0, 0), rect, data);

		var group = new GroupShape4(null);
		group.AppendChild(image);

		GroupShape4 wrapper = new GroupShape4(null);
		wrapper.AppendChild(group);

		chart.RemoveAllChildren();
		chart.AppendChild(wrapper);
	}

	/// <summary>
	/// Returns false unless the node is a DrawingShape; when crke passes axsu, the path must also
	/// pass xcq.eyko. It then returns true when agnl() is null or its ctoy() is 0, or when
	/// agng().eehh() matches the string-table name ignoring case.
	/// </summary>
	private bool isPp(LayoutNode2 shape)
	{
		DrawingShape rect = shape as DrawingShape;

		if (rect == null)
			return false;

		if (ShapeTypeChecker.axsu(crke, null) && !xcq.eyko(rect.GetPath()))
			return false;

		if (_net.agnl() == null || _net.agnl().ctoy() == 0)
			return true;

		if (String.Equals(_net.agng().eehh(), StringTable.cgza(1247208258), StringComparison.OrdinalIgnoreCase))
			return true;

		return false;
	}

	/// <summary>
	/// For each DrawingShape child, a clone with its fill cleared is kept if it fails isPp. The
	/// original gets the AnchorResult.dfzc() stroke and is removed if it then passes isPp. The kept
	/// clones are inserted at the front, and their count is returned as the slot for the found
	/// part; for example, three shapes of which two clones fail isPp give index 2.
	/// </summary>
	private static int getPpIndex(GroupShape4 container)
	{
		DrawingShape rect;

		var pp = new System.Collections.Generic.List<DrawingShape>();

		DrawingShape emptyRect;
		var clippedEmpty = new List<DrawingShape>();
		for (var i = 0; i < container.ChildCount(); i++)
		{
			rect = container[i] as DrawingShape;
			if (rect != null)
			{
				emptyRect = rect.CloneShape();
				emptyRect.SetFill((StrokeStyle)null);

				rect.SetStroke(AnchorResult.dfzc());

				if (isPp(rect))
					clippedEmpty.Add(rect);

				if (!isPp(emptyRect))
					pp.Add(emptyRect);
			}
		}

		foreach (var ppi in clippedEmpty)
		{
			container.RemoveChildAt(container.IndexOfChild(ppi));
		}

		container.InsertChildren<DrawingShape>(0, pp);

		return pp.Count;
	}

	/// <summary>
	/// True when the stroke is null or its cezx() is true, and also the fill is null, the stroke is
	/// null or the fill's eiam().cezx() is true.
	/// </summary>
	private static bool isPp(DrawingShape rect)
	{
		var p = rect.GetFill() == null || rect.GetStroke() == null || rect.GetFill().eiam().cezx();

		return (rect.GetStroke() == null || rect.GetStroke().cezx()) && p;
	}

	/// <summary>
	/// Acts only on a group whose single child is a group. The outer group's GetSecond() goes
	/// through crkg with the state, and the inner group's transform, created as identity if
	/// missing, gets crkg(state, true) appended.
	/// </summary>
	protected override void ApplyChildTransform(LayoutNode2 shape, iyx state)
	{
		if (!(shape is GroupShape4)) return;

		GroupShape4 group = (GroupShape4)shape;
		if (group.ChildCount() != 1 || !(group[0] is GroupShape4)) return;

		if (group.GetSecond() != null)
			crkg(group.GetSecond(), state);

		GroupShape4 chart = (GroupShape4)group[0];
		if (chart.GetFirst() == null)
			chart.Transform(new AffineMatrix());

		chart.GetFirst().Multiply(crkg(state, true), System.Drawing.Drawing2D.MatrixOrder.Append);
	}

	/// <summary>
	/// Tries, in order, a metafile entry from aybg() when cqbe() holds, then PNG or JPEG data, then
	/// a geometry shape; a failed metafile conversion is logged and the later options are tried.
	/// </summary>
	private LayoutNode2 findPp(ShapeSource chartSettings, IWarningSink archive)
	{
		DocumentEntry metafile = _net.eysx().fajm().cqbe() ? _net.eysx().fajm().aybg()[StringTable.cgza(1247153422)] : null;
		if (metafile != null)
		{
			try
			{
				return redrawChart(metafile, chartSettings);
			}
			catch (Exception re)
			{
				if (archive != null)
					archive.Log(LogLevel.Warning, DiagnosticCode.MetafileConversion, string.Format(StringTable.cgza(1247153369), re.Message));
			}
		}

		var format = _net.eysx().fajm().cejt();
		if (format == BlockKind3.Png || format == BlockKind3.Jpeg)
		{
			var imageData = _net.eysx().fajm().ceju();
			return redrawChart(chartSettings, imageData);
		}

		return redrawChart(chartSettings);
	}

	/// <summary>
	/// Exports the embedded document at the fjtu bounds size and passes it to ClipHelper.ayte. The
	/// crop margins from readSettingsSV pick the part of the exported size that is mapped onto
	/// those bounds. The export is then wrapped in a group whose secondary path is built from the
	/// bounds, before the ByteFilter entries are applied.
	/// </summary>
	private GroupShape4 redrawChart(DocumentEntry wmf, ShapeSource chartSettings)
	{
		var doc = wmf.Metadata().ceka().fhfu();

		var data = wmf.Metadata().ceju();
		var bounds = new System.Drawing.RectangleF(new System.Drawing.PointF(0, 0), _net.fjtu.emke().Size);

		ImageExporter2 exporter;
		using (var stm = new MemoryStream(data))
			exporter = psx.dluu(stm, doc).eofn(new SizeBounds(bounds.Width, bounds.Height), null);

		GroupShape4 group = (GroupShape4)exporter.Source();

		new ClipHelper().ayte(group, 1, 12700);

		System.Drawing.SizeF size = UnitConverter4.dorp(exporter.Size());
		AffineMatrix transform = AffineMatrix.CreateRectMapping(readSettingsSV().CropRectF(new System.Drawing.RectangleF(0, 0, size.Width, size.Height)), bounds);
		group.Transform(transform);

		var content = new GroupShape4(null);
		content.SecondaryPath(Brush4.cmcr(bounds));
		content.AppendChild(group);
		content.etji(true);

		redrawChart(chartSettings, content);

		return content;
	}

	/// <summary>
	/// Collects ByteFilter entries from sev.dwyb for the node's cejz() and the chart bounds, then
	/// hands them to xpp.fbtw with the result group.
	/// </summary>
	private void redrawChart(ShapeSource chart, GroupShape4 result)
	{
		ICollection<ByteFilter> texts = sev.dwyb(_net.eysx().fajm().cejz(), chart.bqzv());
		xpp.fbtw(result, texts);
	}

	/// <summary>
	/// Raster data becomes an image at the fjtu bounds size with the crop margins, wrapped with no
	/// transform and a secondary path built from the image's own zwe() bounds.
	/// </summary>
	private LayoutNode2 redrawChart(ShapeSource chartSettings, byte[] data)
	{
		var bounds = _net.fjtu.emke();
		ImageNode2 image = new ImageNode2(new System.Drawing.PointF(0, 0), bounds.Size, data, readSettingsSV());
		sev.dwyb(image, _net.eysx().fajm().cejz(), chartSettings.bqzv());
		return redrawChart(image, null, Brush4.cmcr(image.zwe()));
	}

	private static GroupShape4 redrawChart(ImageNode2 image, AffineMatrix embeddedT, Brush4 originalBounds)
	{
		GroupShape4 data = new GroupShape4(null);
		data.AppendChild(image);
		data.Transform(embeddedT);

		GroupShape4 group = new GroupShape4(null);
		group.SecondaryPath(originalBounds);
		group.AppendChild(data);
		return group;
	}

	/// <summary>
	/// Returns null when no geometry is created. Otherwise it sets the stroke from ajsk while bkzh
	/// is forced to true, and restores the previous bkzl() value in finally even if ajsk throws.
	/// </summary>
	private DrawingShape redrawChart(ShapeSource chart)
	{
		IBoundsSource node = chart.bqzv();
		var rectangle = ArrowGeometryFactory.Create(_net.agng(), (IAnchorPoint)chart);
		if (rectangle == null) return null;

		var diagram = _net.eysx().bkzl();
		try
		{
			_net.eysx().bkzh(true);
			rectangle.SetStroke(_net.eysx().ajsk(node));
		}
		finally
		{
			_net.eysx().bkzh(diagram);
		}
		return rectangle;
	}

	/// <summary>
	/// Only a clamped texture stroke is converted; any other stroke is returned unchanged. The
	/// texture becomes an image at the chart bounds size and the stroke is cleared. The path is
	/// kept as the secondary path unless agng().eehh() equals the string-table name, and this
	/// comparison is case-sensitive, unlike the one in isPp.
	/// </summary>
	private LayoutNode2 redrawChart(ShapeSource chartSettings, DrawingShape chart)
	{
		if (chart.GetStroke() == null || chart.GetStroke().dfzd() != ShapeKind5.Texture)
			return chart;

		TextureBrush fill = (TextureBrush)chart.GetStroke();
		if (fill.ecdq() != System.Drawing.Drawing2D.WrapMode.Clamp)
			return chart;

		var bounds = chartSettings.bqzv().fbbk();
		ImageNode2 image = new ImageNode2(new System.Drawing.PointF(0, 0), bounds.Size, fill.cwpo(), readSettingsSV());
		image.zwa(true);
		chart.SetStroke(null);
		var symbolSettings = _net.agng().eehh() == StringTable.cgza(1247208258) ? null : chart.GetPath();

		AffineMatrix embeddedT = readSettings(chartSettings.bqzv(), fill);

		return redrawChart(image, embeddedT, symbolSettings);
	}

	/// <summary>
	/// Returns null when the fill has no transform or only an identity one, or when fajp().aqfv()
	/// is false. Otherwise it works on a clone of the fill transform, appends the inverse rotation
	/// about the node centre when bkzl() holds, and then appends the mapping from dorx of the node
	/// bounds to fajk().
	/// </summary>
	private AffineMatrix readSettings(IBoundsSource node, TextureBrush fill)
	{
		if (AffineMatrix.IsNullOrIdentity(fill.ecdp()))
			return null;

		if (!_net.eysx().fajp().aqfv())
			return null;

		AffineMatrix fillTransform = fill.ecdp().Clone();

		var nodeBounds = node.fbbk();
		AffineMatrix transformBackground;
		if (_net.eysx().bkzl())
		{
			var center = new System.Drawing.PointF(nodeBounds.Width / 2, nodeBounds.Height / 2);
			transformBackground = MatrixFactory.BuildRotationAboutPoint(node, center);

			transformBackground = transformBackground.Invert();
			fillTransform.Multiply(transformBackground, System.Drawing.Drawing2D.MatrixOrder.Append);
		}

		var badInverseScale = UnitConverter4.dorx(nodeBounds);
		var originalScale = _net.eysx().fajk();
		var matrix = AffineMatrix.CreateRectMapping(badInverseScale, originalScale);
		fillTransform.Multiply(matrix, System.Drawing.Drawing2D.MatrixOrder.Append);

		return fillTransform;
	}

	/// <summary>
	/// Casts aydb() to ZenbeMex.Drawing.Shape, so any other node type throws InvalidCastException,
	/// and returns that shape's ImageData crop margins.
	/// </summary>
	private CropMargins readSettingsSV()
	{
		ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)_net.aydb();
		return shape.ImageData.fehs();
	}
}
