/*
 * Writes document shapes through an OdtWriter during a visitor walk: VisitShape runs when a shape
 * is entered and WriteShapeProperties when it is left. On entry a shape is written as raw markup,
 * skipped, passed to the page writer in text mode, scanned for dash and arrow styles in
 * content-repository mode, or exported as a group, line, connector, rectangle, ellipse, custom
 * shape or frame. The exit side repeats the same skip, mode and kind tests in the same order, so
 * that each ensd call it makes uses the string-table entry that the entry side passed to ensc.
 * Every exported kind receives its id, anchor, rotation transform and z-order through
 * WriteCommonAttributes.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;

internal sealed class ShapeHelper
{
	[ZenbeMex.XAttr.xzi]
	private readonly OdtWriter writer;
	private readonly InlineExporter inlineExporter;
	private readonly PageWriter pageWriter;
	private readonly IdProvider idProvider;
	private readonly ShapeImageEmbedder imageEmbedder;
	private readonly OleObjectWriter2 oleWriter;

	internal ShapeHelper(OdtWriter odtWriter, InlineExporter exporter, PageWriter page, IdProvider ids, ShapeImageEmbedder embedder)
	{
		writer = odtWriter;
		inlineExporter = exporter;
		pageWriter = page;
		idProvider = ids;
		imageEmbedder = embedder;

		oleWriter = new OleObjectWriter2(writer);
	}

    /// <summary>
    /// Called when a ShapeBase node is encountered in the document.
    /// </summary>
    internal VisitorAction VisitShape(ShapeBase shapeBase)
	{
		// A raw-XML shape is written completely by TryWriteRawXml, and the method returns
		// SkipThisNode instead of Continue.
		if (TryWriteRawXml(shapeBase))
		{
			return VisitorAction.SkipThisNode;
		}

		if (IsSkipped(shapeBase))
		{
			return VisitorAction.Continue;
		}

		// Text mode and content-repository mode open no shape element here, which is why
		// WriteShapeProperties returns early in both modes.
		if (writer.IsTextMode())
		{
			WriteShapeToPage(shapeBase);
		}
		else if (writer.GetSaveMode() == ExportMode.ContentRepository)
		{
			RegisterShapeStyles(shapeBase);
		}
		else
		{
			ExportShape(shapeBase);
		}

		// Text-path paragraphs are written after each of the three branches, in text and
		// repository mode as well.
		WriteTextPathParagraphs(shapeBase);

		return VisitorAction.Continue;
	}

	private void ExportShape(ShapeBase shapeBase)
	{
		// The same NeedsParagraphWrapper test decides whether WriteShapeProperties calls
		// EndParagraph, so each BeginParagraph gets its match.
		if (NeedsParagraphWrapper(shapeBase))
		{
			inlineExporter.BeginParagraph();
		}

		// The order of these tests matters. A Rectangle that has a text box and child nodes fails
		// IsPlainRectangle, and IsCustomGeometry lists Rectangle as false, so such a shape ends up
		// as a frame. A StraightConnector1 would pass IsCustomGeometry, but the connector test
		// catches it first.
		if (shapeBase is GroupShape)
		{
			WriteGroup(shapeBase);
		}
		else if (shapeBase.ShapeType == ShapeType.Line)
		{
			WriteLine((Shape) shapeBase, StringTable.cgza(1247323041));
		}
		else if (IsStraightConnector(shapeBase.ShapeType))
		{
			WriteLine((Shape) shapeBase, StringTable.cgza(1247323025));
		}
		else if (IsPlainRectangle(shapeBase))
		{
			WriteSimpleShape((Shape) shapeBase, StringTable.cgza(1247323012));
		}
		else if (shapeBase.ShapeType == ShapeType.Ellipse)
		{
			WriteSimpleShape((Shape) shapeBase, StringTable.cgza(1247322996));
		}
		else if (IsCustomGeometry(shapeBase))
		{
			WriteCustomShape((Shape) shapeBase);
		}
		// Everything else is a frame.
		else if (!IsImageInGroupedTextBox(shapeBase))
		{
			WriteFrame(shapeBase);
		}

		// Both calls run for every kind of shape, including an image that received no element
		// above.
		WriteTextBoxProperties(shapeBase);
		EmbedShapeData(shapeBase);
	}

	private void EmbedShapeData(ShapeBase shapeBase)
	{
		Shape shape = shapeBase as Shape;

		if (shape == null)
		{
			return;
		}

		// The fevl test wins, so a shape that also meets the image conditions goes only to the OLE
		// writer.
		if (shape.fevl())
		{
			oleWriter.clkq(shape);
		}
		else if (shape.IsImage || shape.femh() || shape.fepu())
		{
			imageEmbedder.EmbedShapeImage(StringTable.cgza(1247750974), shape);
		}
	}

	private void WriteShapeToPage(ShapeBase shapeBase)
	{
		// The two conditions are independent, so the same shape can be passed to the page writer
		// twice, first with true and then with false.
		if (NeedsParagraphWrapper(shapeBase))
		{
			pageWriter.WriteShape(shapeBase, true);
		}
		if (ShouldWriteToPage(shapeBase))
		{
			pageWriter.WriteShape(shapeBase, false);
		}
	}

	private void WriteTextBoxProperties(ShapeBase shapeBase)
	{
		// A text box whose only content is an image inside a group is excluded here;
		// WriteShapeProperties applies the same test before calling brdp.
		if (!IsStandaloneTextBox(shapeBase))
		{
			return;
		}

		MarkupWriter markup = writer.GetContentWriter();
		markup.brdo(StringTable.cgza(1247325909));

		if (HasFixedHeight(shapeBase))
		{
			markup.eycp(StringTable.cgza(1247325881), writer.FormatDimension(shapeBase.SizeInPoints.Height));
		}

		// HasFixedHeight needs a positive height, so at most one of these two height writes
		// happens. A non-positive height or width writes the unit name instead of a measured
		// value.
		if (shapeBase.SizeInPoints.Height <= 0.0f)
		{
			markup.eycp(StringTable.cgza(1247325881), writer.GetUnitName());
		}

		if (shapeBase.SizeInPoints.Width <= 0.0f)
		{
			markup.eycp(StringTable.cgza(1247325869), writer.GetUnitName());
		}
	}

	private static double GetStrokeWidth(ShapeBase shapeBase)
	{
		Shape shape = shapeBase as Shape;
		var isRotated = !MathUtil.adyp(shapeBase.Rotation);

		// Rotated shapes, unstroked shapes and non-Shape nodes contribute no stroke width, so
		// their frame position and size are not widened.
		if (shape == null || !shape.Stroked || isRotated)
		{
			return 0.0;
		}

		return shape.StrokeWeight;
	}

	private static bool HasFixedHeight(ShapeBase shapeBase)
	{
		ShapeAttributes attributes = shapeBase.fevz();

		// The height counts as fixed only when attribute 190 is true, attribute 4132 is present
		// and the height is positive.
		if ((bool?) attributes.eekw(190) == true && attributes.eekw(4132) != null)
		{
			return shapeBase.SizeInPoints.Height > 0.0f;
		}

		return false;
	}

	private void WriteFrame(ShapeBase shapeBase)
	{
		MarkupWriter markup = writer.GetContentWriter();

		// The link wrapper is written before the frame element; WriteShapeProperties closes the
		// frame first and then the link. Shapes whose parent is a group never get a link here.
		if (HasHyperlink(shapeBase))
		{
			markup.ensc(StringTable.cgza(1247339193));
			markup.ensb(StringTable.cgza(1247326389), StringTable.cgza(1247802135));
			markup.ensb(StringTable.cgza(1247210880), shapeBase.HRef);
			markup.ensc(StringTable.cgza(1247326372), shapeBase.Target);
		}

		WriteFrameElement(shapeBase, StringTable.cgza(1247325961));
	}

	private static bool HasHyperlink(ShapeBase shapeBase)
	{
		return StringHelper.dwlf(shapeBase.HRef) && !(shapeBase.ParentNode is GroupShape);
	}

	private bool TryWriteRawXml(ShapeBase shapeBase)
	{
		if (!IsRawXmlShape(shapeBase))
		{
			return false;
		}

		MarkupWriter markup = writer.GetContentWriter();
		// The whole shape goes out between ensc and ensd calls on the same entry, with the content
		// from fenn in between.
		markup.ensc(StringTable.cgza(1247322969));
		markup.ensc(StringTable.cgza(1247322959), StringTable.cgza(1247322929));

		markup.brdt(((Shape) shapeBase).fenn());
		markup.ensd(StringTable.cgza(1247322969));

		return true;
	}

	private bool IsRawXmlShape(ShapeBase shapeBase)
	{
		Shape shape = shapeBase as Shape;
		object flag = shapeBase.fevz().eekw(952);
		// All five conditions are needed: a Shape, not text mode, not content-repository mode,
		// attribute 952 set to true, and feno equal to a string-table entry.
		return shape != null && !writer.IsTextMode() && writer.GetSaveMode() != ExportMode.ContentRepository &&
		       flag != null && (bool) flag && shape.feno() == StringTable.cgza(1247342008);
	}

    /// <summary>
    /// Exports the text of the shape as a text:p text frame inside the shape.
    /// </summary>
    private void WriteTextPathParagraphs(ShapeBase shapeBase)
	{
		if (!HasTextPath(shapeBase))
		{
			return;
		}

        var wmlText = ((Shape) shapeBase).TextPath.Text;
	    // Each '\n'-separated piece becomes its own paragraph. Consecutive or trailing newlines
	    // give empty paragraphs, and '\r' characters stay in the text.
	    var paragraphs = wmlText.Split('\n');

		foreach (var text in paragraphs)
		{
			var paragraph = new Paragraph(writer.GetDocument());
			paragraph.fhfz(shapeBase);
			paragraph.Runs.Add(new Run(writer.GetDocument(), text));
			// Each new paragraph is visited by the same writer, so it goes through the writer's
			// normal paragraph export.
			paragraph.Accept(writer);
		}
	}

	private static bool HasTextPath(ShapeBase shapeBase)
	{
		Shape shape = shapeBase as Shape;

		// Only custom-geometry shapes with the text path turned on, and with text that dwlf
		// accepts, produce text-path paragraphs.
		return shape != null && IsCustomGeometry(shapeBase) && shape.TextPath.On && StringHelper.dwlf(shape.TextPath.Text);
	}

	private void WriteCustomShape(Shape shape)
	{
		// This flag stays set until WriteShapeProperties reaches its custom-geometry branch and
		// clears it.
		writer.SetIsInFootnote(true);

		ShapeXmlWriter2 shapeWriter = new ShapeXmlWriter2(writer);

		// The frame element and its common attributes come first; ShapeXmlWriter2 then writes the
		// shape itself.
		WriteFrameElement(shape, StringTable.cgza(1247746250));
		shapeWriter.WriteShape(shape);
	}

	private bool IsSkipped(ShapeBase shapeBase)
	{
		// QuickStyle mode skips every shape.
		if (writer.GetSaveMode() == ExportMode.QuickStyle)
		{
			return true;
		}

		// A group is skipped only when none of its child shapes survives; nested groups recurse
		// through IsSkipped.
		if (AreAllChildrenSkipped(shapeBase))
		{
			return true;
		}

		// In top-level mode, shapes outside the main text are skipped.
		if (!OdtWriter.IsInMainText(shapeBase) && writer.IsTopLevelMode())
		{
			return true;
		}

		if (shapeBase.GetAncestor(NodeType.Comment) != null)
		{
			return true;
		}

		if (shapeBase is Shape)
		{
			Shape shape = (Shape) shapeBase;

			if (IsUnsupported(shape))
			{
				return true;
			}

			if (!HasUsableImage(shape))
			{
				return true;
			}

			// A pending break skips plain shapes only, not groups.
			if (writer.GetHasPendingBreak())
			{
				return true;
			}
		}

		return false;
	}

	private bool AreAllChildrenSkipped(ShapeBase shapeBase)
	{
		if (!(shapeBase is GroupShape))
		{
			return false;
		}

		// Non-shape children are ignored, so a group with no child shapes counts as entirely
		// skipped.
		foreach (Node obj in shapeBase.GetChildNodes(NodeType.Any, false))
		{
			if (obj is ShapeBase && !IsSkipped((ShapeBase) obj))
			{
				return false;
			}
		}

		return true;
	}

	private static bool HasUsableImage(Shape shape)
	{
		ImageData imageData = shape.ImageData;

		// A shape that is neither IsImage nor fevk always counts as usable. An image whose fehv
		// check fails is kept only if its image is a link.
		if (shape.IsImage || shape.fevk())
		{
			if (!imageData.fehv())
			{
				return imageData.IsLink;
			}
		}

		return true;
	}

	private void RegisterShapeStyles(ShapeBase shapeBase)
	{
		ShapeAttributes attributes = shapeBase.fevz();

		// Walks every stored attribute by index and acts only on ids 462, 464 and 465 with
		// non-null values. The style names returned by GetArrowStyleName are not used here.
		for (int i = 0; i < attributes.bedi(); i++)
		{
			int propertyId = attributes.bedq(i);
			object propertyValue = attributes.bedp(i);

			if (propertyValue == null)
			{
				continue;
			}

			switch (propertyId)
			{
				case 462:
					RegisterDashStyle(shapeBase, propertyValue);
					break;
				case 464:
					writer.GetArrowStyleName(attributes, (ArrowType) propertyValue, true);
					break;
				case 465:
					writer.GetArrowStyleName(attributes, (ArrowType) propertyValue, false);
					break;
			}
		}
	}

	private void RegisterDashStyle(ShapeBase shapeBase, object value)
	{
		DashStyle dashStyle = (DashStyle) value;

		DashSettings dashSettings = DocumentCodeTables.BuildDashPattern(shapeBase, writer.GetNamedStyles().eyoh());

		// The dash pattern is built in every case but added only when it is not Solid and no named
		// style is already found under its key, so later shapes with the same pattern add nothing.
		if (dashStyle != DashStyle.Solid &&
		    writer.GetNamedStyles()[dashSettings.dvuv(), null, false, false] == null)
		{
			writer.GetNamedStyles().eyog(dashSettings, false, false);
		}
	}

	private static bool IsStraightConnector(ShapeType shapeType)
	{
		return shapeType == ShapeType.StraightConnector1;
	}

    private static bool IsUnsupported(Shape shape)
	{
		return !IsSupported(shape);
	}

    private static bool IsSupported(Shape shape)
	{
		var shapeType = shape.ShapeType;

		if (shapeType == ShapeType.Line ||
		    shapeType == ShapeType.Rectangle ||
		    shapeType == ShapeType.Ellipse)
		{
			return true;
		}

		// HasUsableImage is true for every shape that is neither IsImage nor fevk, so the tests
		// after it decide only for those image shapes.
		if (IsTextBox(shape) || HasUsableImage(shape) || shape.femh())
		{
			return true;
		}

		if (shape.fevl() || IsStraightConnector(shapeType))
		{
			return true;
		}

		if (IsCustomGeometry(shape))
		{
			return true;
		}

		return false;
	}

	private static bool IsCustomGeometry(ShapeBase shapeBase)
	{

		var shapeType = shapeBase.ShapeType;

		// Any type not listed counts as custom geometry, except a Shape for which femh is true;
		// the listed types fall through to false.
		switch (shapeType)
		{
			default:
				if (shapeBase is Shape && ((Shape) shapeBase).femh())
				{
					return false;
				}
				return true;
			case ShapeType.OleObject:
			case ShapeType.Group:
			case ShapeType.Rectangle:
			case ShapeType.Ellipse:
			case ShapeType.Line:
			case ShapeType.TextSimple:
			case ShapeType.TextOctagon:
			case ShapeType.TextHexagon:
			case ShapeType.TextCurve:
			case ShapeType.TextWave:
			case ShapeType.TextRing:
			case ShapeType.TextOnCurve:
			case ShapeType.TextOnRing:
			case ShapeType.CurvedConnector2:
			case ShapeType.Image:
			case ShapeType.ActionButtonBlank:
			case ShapeType.ActionButtonHome:
			case ShapeType.ActionButtonHelp:
			case ShapeType.ActionButtonInformation:
			case ShapeType.ActionButtonForwardNext:
			case ShapeType.ActionButtonBackPrevious:
			case ShapeType.ActionButtonEnd:
			case ShapeType.ActionButtonBeginning:
			case ShapeType.ActionButtonReturn:
			case ShapeType.ActionButtonDocument:
			case ShapeType.ActionButtonSound:
			case ShapeType.ActionButtonMovie:
			case ShapeType.OleControl:
			case ShapeType.TextBox:
				break;
		}

		return false;

	}

    /// <summary>
    /// Rectangle and TextBox are listed as false in IsCustomGeometry, so a rectangle counts as
    /// picture-like only through IsImage or fewb.
    /// </summary>
    internal static bool IsPictureLike(Shape shape)
	{
		// Picture shapes
		return shape.IsImage || shape.fewb() ||
		       // Primitive shapes
		       shape.ShapeType == ShapeType.Line || shape.ShapeType == ShapeType.Ellipse ||
		       IsCustomGeometry(shape);
	}

	private static bool IsTextBox(Shape shape)
	{
		// A shape with a TextBox object also counts as a text box when it is not picture-like and
		// has children. A Rectangle holding a paragraph is an example.
		return !shape.HasImage &&
		       !shape.fepu() &&
		       (shape.ShapeType == ShapeType.TextBox ||
		        shape.TextBox != null && !IsPictureLike(shape) && shape.HasChildNodes);
	}

	private void WriteAnchorType(ShapeBase shapeBase)
	{
		MarkupWriter markup = writer.GetContentWriter();

		// Inline is tested first, then both relative positions equal to Page, then frame-like
		// shapes; any other shape gets no anchor attribute.
		if (shapeBase.IsInline)
		{
			markup.ensb(StringTable.cgza(1247339235), StringTable.cgza(1247748258));
		}
		else if (IsPageAnchored(shapeBase))
		{
			markup.ensb(StringTable.cgza(1247339235), StringTable.cgza(1247259847));
		}
		else if (IsFrameLike(shapeBase))
		{
			markup.ensb(StringTable.cgza(1247339235), StringTable.cgza(1247194456));
		}
	}

	private static bool IsPageAnchored(ShapeBase shapeBase)
	{
		return shapeBase.RelativeVerticalPosition == RelativeVerticalPosition.Page && shapeBase.RelativeHorizontalPosition == RelativeHorizontalPosition.Page;
	}

	private static bool IsFrameLike(ShapeBase shapeBase)
	{
		return shapeBase.IsImage || shapeBase.fevl() || shapeBase is Shape && IsTextBox((Shape) shapeBase);
	}

	internal VisitorAction WriteShapeProperties(ShapeBase shapeBase)
	{
		if (IsSkipped(shapeBase))
		{
			return VisitorAction.Continue;
		}

		if (writer.IsTextMode() || writer.GetSaveMode() == ExportMode.ContentRepository)
		{
			return VisitorAction.Continue;
		}

		MarkupWriter markup = writer.GetContentWriter();

		// brdp is called with the same entry that WriteTextBoxProperties passed to brdo. Title and
		// alternative text are written before the shape's own element is closed.
		if (IsStandaloneTextBox(shapeBase))
		{
			markup.brdp(StringTable.cgza(1247325909));
		}
		if (StringHelper.dwlf(shapeBase.Title))
		{
			markup.brdm(StringTable.cgza(1247322912), shapeBase.Title);
		}
		if (StringHelper.dwlf(shapeBase.AlternativeText))
		{
			markup.brdm(StringTable.cgza(1247322896), shapeBase.AlternativeText);
		}

		// These branches must keep the same tests and order as ExportShape, otherwise an ensd call
		// would not match the ensc call written on entry.
		if (shapeBase is GroupShape)
		{
			markup.ensd(StringTable.cgza(1247743922));
		}
		else if (shapeBase.ShapeType == ShapeType.Line)
		{
			markup.ensd(StringTable.cgza(1247323041));
		}
		else if (IsStraightConnector(shapeBase.ShapeType))
		{
			markup.ensd(StringTable.cgza(1247323025));
		}
		else if (IsPlainRectangle(shapeBase))
		{
			markup.ensd(StringTable.cgza(1247323012));
		}
		else if (shapeBase.ShapeType == ShapeType.Ellipse)
		{
			markup.ensd(StringTable.cgza(1247322996));
		}
		else if (IsCustomGeometry(shapeBase))
		{
			markup.ensd(StringTable.cgza(1247746250));
			writer.SetIsInFootnote(false);
		}
		else if (!IsImageInGroupedTextBox(shapeBase))
		{
			// Everything else
			markup.ensd(StringTable.cgza(1247325961));

			if (HasHyperlink(shapeBase))
			{
				// The frame is closed first, because WriteFrame wrote the link before it.
				markup.ensd(StringTable.cgza(1247339193));
			}
		}

		if (NeedsParagraphWrapper(shapeBase))
		{
			inlineExporter.EndParagraph();
		}
		return VisitorAction.Continue;
	}

	private void WriteCommonAttributes(ShapeBase shapeBase, System.Drawing.SizeF size)
	{
		// Each exported element gets a fresh id from ahca. A negative ZOrder is clamped, so -3 is
		// written as "0".
		writer.GetContentWriter().ensb(StringTable.cgza(1247326529), idProvider.ahca());

		WriteAnchorType(shapeBase);
		WriteTransform(shapeBase, size);
		writer.GetContentWriter().ensc(StringTable.cgza(1247325920),
		                   (shapeBase.ZOrder < 0 ? 0 : shapeBase.ZOrder).ToString());
	}

	private void WriteTransform(ShapeBase shapeBase, System.Drawing.SizeF size)
	{
		// This uses the same rotation test that makes WriteSimpleShape and WriteFrameElement write
		// the unit name instead of a position, so for rotated shapes the position is carried by
		// the transform.
		if (MathUtil.adyp(shapeBase.Rotation))
		{
			return;
		}

		System.Drawing.PointF location = ToRootCoordinates(shapeBase, new System.Drawing.PointF((float) shapeBase.Left, (float) shapeBase.Top));
		float xCenter = size.Width / 2;
		float yCenter = size.Height / 2;
		string shiftX = writer.FormatDimension(-xCenter);
		string shiftY = writer.FormatDimension(-yCenter);
		// Degrees become negated radians: 90 gives -π/2, about -1.5708.
		string angle = FormatHelper.FormatDoubleNinePlaces(Math.PI * -shapeBase.Rotation / 180);
		// The shape is shifted so its centre sits at the origin, rotated, and moved back. For
		// example, left 10, top 20 and size 100 by 50 give a shift of -50,-25 and a centre at
		// 60,45.
		string xNew = writer.FormatDimension(location.X + xCenter);
		string yNew = writer.FormatDimension(location.Y + yCenter);
		writer.GetContentWriter().ensb(StringTable.cgza(1247322881), string.Format(StringTable.cgza(1247322868), shiftX, shiftY, angle, xNew, yNew));
	}

	private System.Drawing.PointF ToRootCoordinates(ShapeBase shapeBase, System.Drawing.PointF point)
	{
		CompositeNode parentNode = shapeBase.ParentNode;

		// LocalToParent is applied at each enclosing shape, stopping at the first ancestor that is
		// not a shape.
		while (parentNode is ShapeBase)
		{
			point = ((ShapeBase) parentNode).LocalToParent(point);
			parentNode = parentNode.ParentNode;
		}

		return point;
	}

	private void WriteLine(Shape shape, string elementName)
	{
		System.Drawing.PointF loc = ToRootCoordinates(shape, new System.Drawing.PointF((float) shape.Left, (float) shape.Top));

		double left = loc.X;
		double right = loc.X;
		double top = loc.Y;
		double bottom = loc.Y;

		double width = LimitSize(shape, shape.SizeInPoints.Width);
		double height = LimitSize(shape, shape.SizeInPoints.Height);

		// With left 10, top 20 and size 100 by 50, the written points are (10,20) to (110,70) with
		// no flip, (110,20) to (10,70) when flipped horizontally, (10,70) to (110,20) when flipped
		// vertically, and (110,70) to (10,20) when flipped both ways.
		switch (shape.FlipOrientation)
		{
			case FlipOrientation.Horizontal:
				left = left + width;
				bottom = bottom + height;
				break;
			case FlipOrientation.Vertical:
				right = right + width;
				top = top + height;
				break;
			case FlipOrientation.Both:
				left = left + width;
				top = top + height;
				break;
			default:
				// none
				right = right + width;
				bottom = bottom + height;
				break;
		}

		MarkupWriter markup = writer.GetContentWriter();
		markup.ensc(elementName);
		markup.ensb(StringTable.cgza(1247329010), DocumentCodeTables.UqkToCode(shape.fenq()));
		markup.ensb(StringTable.cgza(1247322803), writer.FormatDimension(left));
		markup.ensb(StringTable.cgza(1247322798), writer.FormatDimension(top));
		markup.ensb(StringTable.cgza(1247322777), writer.FormatDimension(right));
		markup.ensb(StringTable.cgza(1247322772), writer.FormatDimension(bottom));

		WriteCommonAttributes(shape, new System.Drawing.SizeF((float)width, (float)height));
	}

	private void WriteSimpleShape(Shape shape, string elementName)
	{
		MarkupWriter markup = writer.GetContentWriter();
		markup.ensc(elementName);
		
		// Only shapes that pass the rotation test get a real position here; for the others
		// WriteTransform places them.
		if (MathUtil.adyp(shape.Rotation))
		{
			System.Drawing.PointF loc = ToRootCoordinates(shape, new System.Drawing.PointF((float) shape.Left, (float) shape.Top));
	
			markup.ensb(StringTable.cgza(1247325944), writer.FormatDimension(loc.X));
			markup.ensb(StringTable.cgza(1247325940), writer.FormatDimension(loc.Y));
		}
		else
		{
			markup.ensb(StringTable.cgza(1247325944), writer.GetUnitName());
			markup.ensb(StringTable.cgza(1247325940), writer.GetUnitName());
		}

		// LimitSize caps each dimension at 1584 when the shape has a parent, so a width of 2000
		// becomes 1584.
		double width = LimitSize(shape, shape.SizeInPoints.Width);
		double height = LimitSize(shape, shape.SizeInPoints.Height);

		markup.ensb(StringTable.cgza(1247326507), writer.FormatDimension(width));
		markup.ensb(StringTable.cgza(1247326491), writer.FormatDimension(height));

		WriteCommonAttributes(shape, new System.Drawing.SizeF((float)width, (float)height));
	}

	private void WriteFrameElement(ShapeBase shapeBase, string elementName)
	{
		MarkupWriter markup = writer.GetContentWriter();
		bool rotated = !MathUtil.adyp(shapeBase.Rotation);
		double strWidth = GetStrokeWidth(shapeBase);
		markup.ensc(elementName);

		if (!rotated)
		{
			System.Drawing.PointF loc = ToRootCoordinates(shapeBase, new System.Drawing.PointF((float) shapeBase.Left, (float) shapeBase.Top));
			// The stroke width is taken from the position here and added twice to the size below.
			// A left of 100 with stroke 2 becomes 98, and a width of 50 becomes 54.
			markup.ensb(StringTable.cgza(1247325944), writer.FormatDimension(loc.X - strWidth));
			double y = loc.Y - strWidth;
			// When attribute 914 is stored and equals Line, the vertical offset is negated, so 12
			// becomes -12.
			if (shapeBase.fevz().bedm(914) && (RelativeVerticalPosition)shapeBase.fevz().eekw(914) == RelativeVerticalPosition.Line)
			{
				y = -y;
			}
			markup.ensb(StringTable.cgza(1247325940), writer.FormatDimension(y));
		}
		else
		{
			markup.ensb(StringTable.cgza(1247325944), writer.GetUnitName());
			markup.ensb(StringTable.cgza(1247325940), writer.GetUnitName());
		}

		// See GetRotatedSize for the rotation ranges in which the size is recomputed from the
		// group's dimensions.
		System.Drawing.SizeF finalSize = GetRotatedSize(shapeBase);

		if (finalSize.Width > 0.0f)
		{
			markup.ensb(StringTable.cgza(1247326507), FormatSizeWithStroke(strWidth, finalSize.Width));
		}

		float height = AdjustHeight(shapeBase, finalSize.Height);

		if (height > 0.0f)
		{
			markup.ensb(StringTable.cgza(1247326491), FormatSizeWithStroke(strWidth, height));
		}

		// The common attributes receive the rounded size without the stroke widening. RoundSize is
		// used only on this path.
		WriteCommonAttributes(shapeBase, RoundSize(finalSize.Width, height));
	}

	private System.Drawing.SizeF RoundSize(float width, float height)
	{
		ZenbeMex.Saving.OdtSaveMeasureUnit measureUnit = writer.GetSaveOptions().MeasureUnit;
		int num;
		// Centimetres keep 3 decimals and inches keep 5; any other unit throws. Math.Round rounds
		// midpoints to even.
		switch (measureUnit)
		{
			case ZenbeMex.Saving.OdtSaveMeasureUnit.Centimeters:
				num = 3;
				break;
			case ZenbeMex.Saving.OdtSaveMeasureUnit.Inches:
				num = 5;
				break;
			default:
				throw new ArgumentOutOfRangeException(StringTable.cgza(1247322759));
		}

		width = (float) Math.Round(width, num);
		height = (float) Math.Round(height, num);

		return new System.Drawing.SizeF(width, height);
	}

	private static float AdjustHeight(ShapeBase shapeBase, float height)
	{
		// The height is kept unchanged unless fevt is non-null and not BehindShapeLayerOnly, the
		// relative vertical size is Margin and femj holds. Only in that case is it scaled to one
		// hundredth, so 500 becomes 5.
		if (shapeBase.fevt() == null || shapeBase.fevt() == BehindText.BehindShapeLayerOnly || shapeBase.RelativeVerticalSize != RelativeVerticalSize.Margin || !((Shape) shapeBase).femj())
		{
			return height;
		}

		return height * 0.01f;
	}

	private static System.Drawing.SizeF GetRotatedSize(ShapeBase shapeBase)
	{
		double rot = shapeBase.Rotation;

		// Only rotations in [45,135) or [225,315) swap into the group-based size; 90 qualifies but
		// 135 and -90 do not.
		if ((rot >= 45 && rot < 135) || (rot >= 225 && rot < 315))
		{
			ShapeBase group = shapeBase.feue();
			if (shapeBase != group && group.IsGroup)
			{
				float w = (float)(shapeBase.Width * group.Height / group.fevc());
				float h = (float)(shapeBase.Height * group.Width / group.fevb());
				return new System.Drawing.SizeF(w, h);
			}
		}
		return shapeBase.SizeInPoints;
	}

	private string FormatSizeWithStroke(double strokeWidth, double size)
	{
		// A size that meets the adyp test writes the unit name; any other size is widened by the
		// stroke on both sides.
		if (MathUtil.adyp(size))
		{
			return writer.GetUnitName();
		}

		return writer.FormatDimension(size + strokeWidth * 2);
	}

	private void WriteGroup(ShapeBase shapeBase)
	{
		writer.GetContentWriter().ensc(StringTable.cgza(1247743922));
		WriteCommonAttributes(shapeBase, shapeBase.SizeInPoints);
	}

	private static bool IsGroupedImageTextBox(ShapeBase shapeBase)
	{
		// This matches a text box inside a group whose single child is a paragraph holding exactly
		// one image.
		return shapeBase.GetChildNodes(NodeType.Any, false).Count == 1 &&
		       shapeBase.GetChildNodes(NodeType.Any, false)[0] is Paragraph &&
		       ((Paragraph)shapeBase.GetChildNodes(NodeType.Any, false)[0]).GetChildNodes(NodeType.Any, false).Count == 1 &&
		       ((Paragraph)shapeBase.GetChildNodes(NodeType.Any, false)[0]).GetChildNodes(NodeType.Any, false)[0] is Shape &&
		       ((Shape)(((Paragraph)shapeBase.GetChildNodes(NodeType.Any, false)[0]).GetChildNodes(NodeType.Any, false)[0])).IsImage &&
		       shapeBase.ParentNode is GroupShape;
	}

	private static bool IsImageInGroupedTextBox(ShapeBase shapeBase)
	{
		Paragraph paragraph = shapeBase.ParentParagraph;

		// Such an image writes no frame but is still embedded, and its text box gets a frame
		// without the text-box properties element.
		return IsSoleImageInParagraph(shapeBase, paragraph) && paragraph.ParentNode is Shape && IsTextBox((Shape) paragraph.ParentNode) && IsSoleParagraphInGroup(paragraph);
	}

	private static bool IsSoleParagraphInGroup(Paragraph paragraph)
	{
		return paragraph.ParentNode.GetChildNodes(NodeType.Any, false).Count <= 1 && paragraph.ParentNode.ParentNode is GroupShape;
	}

	private static bool IsSoleImageInParagraph(ShapeBase shapeBase, Paragraph paragraph)
	{
		return shapeBase.IsImage && paragraph != null && paragraph.GetChildNodes(NodeType.Any, false).Count == 1;
	}

    private static bool NeedsParagraphWrapper(ShapeBase shapeBase)
	{
		Paragraph paragraph = shapeBase.ParentParagraph;
		bool isInline = shapeBase.IsInline && shapeBase.IsTopLevel;
		bool hasParagraph = paragraph != null && paragraph.ParentNode != null;
		bool nonFrame = !shapeBase.IsImage && !shapeBase.fevl() && (!(shapeBase is Shape) || !((Shape) shapeBase).femh());

		// A wrapper is needed only for inline top-level shapes that are not images, not fevl and
		// not femh, or whose paragraph's parent has more than one child and sits inside a group.
		return isInline &&
		       (nonFrame || hasParagraph &&
		        paragraph.ParentNode.GetChildNodes(NodeType.Any, false).Count > 1 &&
		        paragraph.ParentNode.ParentNode is GroupShape);
	}

	private static bool IsStandaloneTextBox(ShapeBase shapeBase)
	{
		return shapeBase is Shape && IsTextBox((Shape) shapeBase) && !IsGroupedImageTextBox(shapeBase);
	}

    private static bool ShouldWriteToPage(ShapeBase shapeBase)
	{
		var shapeType = shapeBase.ShapeType;

        var rect = shapeType == ShapeType.Rectangle && (((Shape) shapeBase).TextBox == null || !shapeBase.HasChildNodes);
        var unwanted = shapeBase is GroupShape || shapeType == ShapeType.Line || shapeType == ShapeType.Ellipse || rect;

		// Groups, lines, ellipses and plain rectangles are always written to the page; any other
		// shape is written unless it is an image inside a grouped text box.
		return unwanted || !IsImageInGroupedTextBox(shapeBase);
	}

	private static bool IsPlainRectangle(ShapeBase shapeBase)
	{
		return shapeBase.ShapeType == ShapeType.Rectangle && (((Shape) shapeBase).TextBox == null || !shapeBase.HasChildNodes);
	}

    private static double LimitSize(Shape shape, double size)
	{
		// Shapes without a parent keep their size uncapped.
		if (size > 1584 && shape.ParentNode != null)
		{
			return 1584;
		}

		return size;
	}
}
