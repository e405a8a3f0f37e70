/*
 * Builds an ElementContext that describes one worksheet shape (position, size, margins, text,
 * fill, line, rotation and kind-specific data) and hands it to ImageFactory, which renders it to a
 * stream, file, bitmap or recorded DrawingGroup. Each entry point sends OLE objects straight to
 * their ChartItem target. Other shapes go through the same steps: create a context whose kind
 * comes from QuavaLiobjectType, fill it with LoadLayout, zero the position when rkl is false, stop
 * when rnl() is false, then render. LoadLayout dispatches on ShapeKind4 to small loaders and
 * recurses into group members with child contexts. It also moves the shape's IsHidden and
 * UseRoundedPositions flags into the context and clears them on the shape.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

internal sealed class ObjectLayoutRenderer
{
	/// <summary>
	/// Returns layout bounds without rendering. Unlike the render entry points, it does not zero
	/// the position when rkl is false and does not check rnl(), so the result comes from whatever
	/// LoadLayout stored, finalised by rmz() and read back through rnm().
	/// </summary>
	internal static RectangleF GetBounds(CellData shape)
	{
		if (shape.GetKind() == ShapeKind4.OleObject)
		{
			ChartItem chartItem = ((ViewBinding)shape).GetTarget();
			// The four bwox() values fill the RectangleF in x, y, width, height order; width comes
			// from GetWidthPixels and height from albv.
			return new RectangleF(chartItem.bwox().albz(), chartItem.bwox().alcc(), chartItem.bwox().GetWidthPixels(), chartItem.bwox().albv());
		}
		// Kinds that QuavaLiobjectType maps to ElementKind4.None get only margins and the auto-fit
		// flag from LoadLayout, because it returns right after setting those.
		ElementContext context = new ElementContext(QuavaLiobjectType(shape.GetKind()));
		LoadLayout(shape, context);
		context.rmz();
		return context.rnm();
	}

	/// <summary>
	/// Renders using the format in options and returns the context's rlq()/rlr() pair. The OLE path
	/// returns new PointF(0, 0) and the failure paths return PointF.Empty, which are the same
	/// point, so a caller cannot tell them apart by value.
	/// </summary>
	internal static PointF RenderAndMeasure(Stream stream, RenderOptions5 options, CellData shape)
	{
		if (shape.GetKind() == ShapeKind4.OleObject)
		{
			((ViewBinding)shape).GetTarget().bwou(stream, options);
			return new PointF(0f, 0f);
		}
		ElementContext context = new ElementContext(QuavaLiobjectType(shape.GetKind()));
		LoadLayout(shape, context);
		// Group members get rkl = true inside LoadLayout and keep their coordinates; when rkl is
		// false, the coordinates LoadLayout stored through rlk/rll are overwritten with zero
		// before rendering.
		if (!context.rkl)
		{
			context.rlk(0f);
			context.rll(0f);
		}
		// When rnl() is false, nothing is written to the stream.
		if (!context.rnl())
		{
			return PointF.Empty;
		}
		ImageFormatCode format = options.bneq();
		Canvas canvas = CreateCanvas(shape, context, stream, format, options);
		if (canvas != null)
		{
			canvas.SaveOutput();
			return new PointF(context.rlq(), context.rlr());
		}
		return PointF.Empty;
	}

	/// <summary>
	/// Unlike WriteToStream, the caller passes only a format, so a fresh RenderOptions5 carrying
	/// just that format is built. The OLE path converts the format with BiffStreamReader.adlq
	/// instead.
	/// </summary>
	internal static void RenderToStream(Stream stream, ImageFormatCode format, CellData shape)
	{
		if (shape.GetKind() == ShapeKind4.OleObject)
		{
			((ViewBinding)shape).GetTarget().bwou(stream, BiffStreamReader.adlq(format));
			return;
		}
		ElementContext context = new ElementContext(QuavaLiobjectType(shape.GetKind()));
		LoadLayout(shape, context);
		if (!context.rkl)
		{
			context.rlk(0f);
			context.rll(0f);
		}
		if (!context.rnl())
		{
			return;
		}
		RenderOptions5 options = new RenderOptions5();
		options.bnef(format);
		Canvas canvas = CreateCanvas(shape, context, stream, format, options);
		if (canvas != null)
		{
			canvas.SaveOutput();
		}
	}

	/// <summary>
	/// The output format follows the file extension, with Png passed to ExtensionToFormat as the
	/// fallback. The file is opened only after the rnl() check, so a shape with nothing to draw
	/// creates no file.
	/// </summary>
	internal static void RenderToFile(string fileName, RenderOptions5 options, CellData shape)
	{
		if (shape.GetKind() == ShapeKind4.OleObject)
		{
			((ViewBinding)shape).GetTarget().bwou(fileName, options);
			return;
		}
		ElementContext context = new ElementContext(QuavaLiobjectType(shape.GetKind()));
		LoadLayout(shape, context);
		if (!context.rkl)
		{
			context.rlk(0f);
			context.rll(0f);
		}
		if (!context.rnl())
		{
			return;
		}
		ImageFormatCode format = ImageFormatCode.Png;
		format = ExportHelper.ExtensionToFormat(Path.GetExtension(fileName), format);
		// FileMode.Create truncates an existing file. If CreateCanvas returns null, the file is
		// still created and is left empty when the using block disposes the stream.
		using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
		{
			Canvas canvas = CreateCanvas(shape, context, fileStream, format, options);
			if (canvas != null)
			{
				canvas.SaveOutput();
			}
		}
	}

	/// <summary>
	/// Takes the same path as RenderAndMeasure but does not return the position.
	/// </summary>
	internal static void WriteToStream(Stream stream, RenderOptions5 options, CellData shape)
	{
		if (shape.GetKind() == ShapeKind4.OleObject)
		{
			((ViewBinding)shape).GetTarget().bwou(stream, options);
			return;
		}
		ElementContext context = new ElementContext(QuavaLiobjectType(shape.GetKind()));
		LoadLayout(shape, context);
		if (!context.rkl)
		{
			context.rlk(0f);
			context.rll(0f);
		}
		if (!context.rnl())
		{
			return;
		}
		ImageFormatCode format = options.bneq();
		Canvas canvas = CreateCanvas(shape, context, stream, format, options);
		if (canvas != null)
		{
			canvas.SaveOutput();
		}
	}

	/// <summary>
	/// Renders into memory: no stream is passed, and Png is passed only as the format argument.
	/// Returns null when rnl() is false or no canvas is created.
	/// </summary>
	internal static Bitmap RenderBitmap(RenderOptions5 options, CellData shape)
	{
		if (shape.GetKind() == ShapeKind4.OleObject)
		{
			return ((ViewBinding)shape).GetTarget().bwou(options);
		}
		ElementContext context = new ElementContext(QuavaLiobjectType(shape.GetKind()));
		LoadLayout(shape, context);
		if (!context.rkl)
		{
			context.rlk(0f);
			context.rll(0f);
		}
		if (!context.rnl())
		{
			return null;
		}
		Canvas canvas = CreateCanvas(shape, context, null, ImageFormatCode.Png, options);
		if (canvas != null)
		{
			return canvas.RenderBitmap();
		}
		return null;
	}

	/// <summary>
	/// This is the only entry point that calls ResolveShape before layout, so the context is built
	/// from the resolved shape. It uses ImageFactory.ModeFit and a Bmp format rather than
	/// ModeFixed, and casts the result to ImageFileGraphics to obtain the recorded group. When
	/// nothing is drawable it returns an empty DrawingGroup rather than null.
	/// </summary>
	internal static DrawingGroup CreateImageResult(CellData shape, bool flag, DeviceSettings settings)
	{
		if (shape.GetKind() == ShapeKind4.OleObject)
		{
			return ((ViewBinding)shape).GetTarget().bwou(flag, settings);
		}
		shape = shape.ResolveShape();
		ElementContext context = new ElementContext(QuavaLiobjectType(shape.GetKind()));
		LoadLayout(shape, context);
		if (!context.rkl)
		{
			context.rlk(0f);
			context.rll(0f);
		}
		if (!context.rnl())
		{
			return new DrawingGroup();
		}
		// The size is rounded up per dimension; a 100.2 by 50.0 rectangle gives a 101 by 50 image.
		SizeF size = context.rmv().Size;
		return ((ImageFileGraphics)ImageFactory.CreateImage(ImageFactory.ModeFit, (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height), ImageFormat.Bmp, null, null, context, new FontFallbackResolver())).FinishRecording();
	}

	/// <summary>
	/// Sizes the canvas from rmv(), rounding each dimension up so fractional pixels are never cut
	/// off (120.3 wide becomes 121), and always uses ImageFactory.ModeFixed.
	/// </summary>
	private static Canvas CreateCanvas(CellData shape, ElementContext context, Stream stream, ImageFormatCode format, RenderOptions5 options)
	{
		RectangleF rectangleF = context.rmv();
		SizeF sizeF = rectangleF.Size;
		return ImageFactory.CreateImage(ImageFactory.ModeFixed, (int)Math.Ceiling(sizeF.Width), (int)Math.Ceiling(sizeF.Height), BiffStreamReader.adlq(format), options, stream, context, new FontFallbackResolver());
	}

	/// <summary>
	/// Computes the position of a reference or attached shape by walking up its chain of
	/// containers. At each step the child's akxz values are multiplied by the parent's dimensions
	/// and summed. For example, if akxz(true) returns 0.25 and the parent's GetWidthPixels is 400,
	/// offsetX grows by 100. The walk stops at the first shape that is neither a reference shape
	/// nor attached.
	/// </summary>
	private static float[] GetReferenceOffset(CellData shape)
	{
		float offsetX = 0f;
		float offsetY = 0f;
		CellData parent;
		for (CellData current = shape; current.IsReferenceShape() || current.IsAttached(); current = parent)
		{
			// An attached group container whose tag is a ShapeCollection2 has its host ChartItem's
			// bwox() as its parent. Any other tag value is cast directly to CellData, which throws
			// InvalidCastException if the tag is of some other type.
			if (current.IsAttached() && current.IsGroupContainer() && current.GetTagValue() is ShapeCollection2)
			{
				parent = ((ChartItem)((ShapeCollection2)current.GetTagValue()).GetHost()).bwox();
			}
			else
			{
				parent = (CellData)current.GetTagValue();
			}
			// When the parent is vertically rotated, its width and height swap roles, so the x
			// fraction is scaled by albv and the y fraction by GetWidthPixels.
			if (parent.IsVerticalRotation())
			{
				offsetX += (float)current.akxz(true) * parent.albv();
				offsetY += (float)current.akxz(false) * parent.GetWidthPixels();
			}
			else
			{
				offsetX += (float)current.akxz(true) * parent.GetWidthPixels();
				offsetY += (float)current.akxz(false) * parent.albv();
			}
		}
		// Only a straight-connector reference shape whose summed y offset is negative gets this
		// correction. The reference height is aysi() times the parent's albv divided by 4000. Half
		// of the difference from the shape's own height is then added: aysi 2000 with a parent
		// height of 300 gives 150; with a shape height of 50, offsetY grows by 50.
		if (offsetY < 0f && shape.IsReferenceShape() && shape.alcs() == ShapeKind2.StraightConnector)
		{
			CellData parentShape = (CellData)shape.GetTagValue();
			float height = shape.GetDrawingContext().agaj().aysi() * parentShape.albv() / 4000f;
			offsetY += (height - shape.albv()) / 2f;
		}
		return new float[2] { offsetX, offsetY };
	}

	/// <summary>
	/// Shifts the stored position of a vertically rotated shape by half the gap between its width
	/// and height, moving x and y in opposite directions. This applies only to reference shapes,
	/// the listed line, connector, arrow, brace and plain-text kinds, and attached text boxes or
	/// rectangles.
	/// </summary>
	private static void AdjustRotatedPosition(CellData shape, ElementContext context)
	{
		bool flag = false;
		if (shape.IsReferenceShape())
		{
			flag = true;
		}
		else
		{
			if (shape.alcs() == ShapeKind2.Line || shape.alcs() == ShapeKind2.StraightConnector || shape.alcs() == ShapeKind2.RightArrow || shape.alcs() == ShapeKind2.LeftBrace || shape.alcs() == ShapeKind2.TextPlainText)
			{
				flag = true;
			}
			if (shape.IsAttached() && (shape.alcs() == ShapeKind2.TextBox || shape.alcs() == ShapeKind2.Rectangle))
			{
				flag = true;
			}
		}
		if (!flag)
		{
			return;
		}
		int width = shape.GetWidthPixels();
		int height = shape.albv();
		// Integer division halves the gap: width 101 and height 50 give a difference of 51, so x
		// grows by 25 and y shrinks by 25. A square shape gets no shift.
		int difference = Math.Abs(width - height);
		if (!shape.IsVerticalRotation())
		{
			return;
		}
		// The shift's direction depends on which side is longer; a tall shape moves left and down
		// instead of right and up.
		if (width > height)
		{
			context.rlk(context.rlq() + (float)(difference / 2));
			context.rll(context.rlr() - (float)(difference / 2));
		}
		else
		{
			context.rlk(context.rlq() - (float)(difference / 2));
			context.rll(context.rlr() + (float)(difference / 2));
		}
	}

	/// <summary>
	/// Fills context from shape, and is called recursively for group members. Margins and auto-fit
	/// are always set. The method then stops early for contexts of kind None, shapes without a
	/// valid size, and shapes whose wrap flag is set. Otherwise it sets position and size, runs the
	/// kind-specific loaders, and finally sets fill, line and flip before moving the two shape
	/// flags into the context.
	/// </summary>
	internal static void LoadLayout(CellData shape, ElementContext context)
	{
		TextBodyProperties bodyProperties = shape.GetTextFrame().ExtraState;
		Margins margins = new Margins();
		// rkp is assigned before any early return, so even a skipped context still refers to its
		// shape.
		context.rkp = shape;
		if (!bodyProperties.GetAutoFitText())
		{
			// Insets are scaled by msv()/72 and truncated; if msv() returned 96, an inset of 7.2
			// would become 9.6 and then 9.
			margins.Left((int)((double)bodyProperties.GetLeftInset() * UnitConverter3.msv() / 72.0));
			margins.Top((int)((double)bodyProperties.GetTopInset() * UnitConverter3.msv() / 72.0));
			margins.Right((int)((double)bodyProperties.GetRightInset() * UnitConverter3.msv() / 72.0));
			margins.Bottom((int)((double)bodyProperties.GetBottomInset() * UnitConverter3.msv() / 72.0));
		}
		else
		{
			margins.Left(0.0);
			margins.Top(0.0);
			margins.Right(0.0);
			margins.Bottom(0.0);
		}
		context.rli(margins);
		context.rli(bodyProperties.GetAutoFitText());
		// On these early returns the shape's IsHidden and UseRoundedPositions flags are neither
		// copied nor cleared, because that happens only at the end of the method.
		if (context.rln() == ElementKind4.None)
		{
			return;
		}
		if (!HasValidSize(shape))
		{
			return;
		}
		if (shape.GetWrapFlag())
		{
			return;
		}
		// Only elements 2 and 3 of the albr() result are used, as arguments to rli and rlj further
		// down.
		float[] array = shape.albr(shape.GetRotation());
		// A plain shape uses its own albz/alcc coordinates. A reference shape uses the sum built
		// by GetReferenceOffset.
		if (!shape.IsReferenceShape())
		{
			context.rlk(shape.albz());
			context.rll(shape.alcc());
		}
		else
		{
			float[] array2 = GetReferenceOffset(shape);
			context.rlk(array2[0]);
			context.rll(array2[1]);
		}
		AdjustRotatedPosition(shape, context);
		context.rli(array[2]);
		context.rlj(array[3]);
		context.rkn = shape.IsAttached();
		context.rli(shape.GetShapeType());
		// The line format is fetched once and shared by the arrow-head loaders in the switch and
		// by LoadLine after it.
		ColumnFormatter2 lineFormat = shape.GetFillFormatOfKind(gvu.Line, false);
		switch (shape.GetKind())
		{
		case ShapeKind4.Group:
		{
			// Members are reordered by GetIndex with an insertion sort. A member goes before the
			// first entry with a strictly greater index, so equal indices keep their original
			// order; indices 3, 1, 2 become [3], then [1, 3], then [1, 2, 3].
			Frame2 group = (Frame2)shape;
			ArrayList arrayList = new ArrayList();
			CellData[] items = group.axtc();
			foreach (CellData item in items)
			{
				if (arrayList.Count == 0)
				{
					arrayList.Add(item);
					continue;
				}
				bool inserted = false;
				for (int num = 0; num < arrayList.Count; num++)
				{
					if (((CellData)arrayList[num]).GetIndex() > item.GetIndex())
					{
						arrayList.Insert(num, item);
						inserted = true;
						break;
					}
				}
				if (!inserted)
				{
					arrayList.Add(item);
				}
			}
			// The group's own rotation is loaded before its members are laid out.
			LoadRotation(shape, context);
			for (int num = 0; num < arrayList.Count; num++)
			{
				CellData child = (CellData)arrayList[num];
				// Members copy the group's UseRoundedPositions here, before the group's own flag
				// is cleared at the end of this call, so they still see the value it had on entry.
				child.UseRoundedPositions = shape.UseRoundedPositions;
				ElementContext childContext = new ElementContext(QuavaLiobjectType(child.GetKind()));
				// Each child context links back to the group context through rkk and is marked rkl
				// = true, so render entry points never zero a member's coordinates.
				childContext.rkk = context;
				childContext.rkl = true;
				if (child.GetKind() == ShapeKind4.OleObject)
				{
					childContext.rkm = true;
					childContext.rko = ((ViewBinding)arrayList[num]).GetTarget();
				}
				LoadLayout(child, childContext);
				// Child contexts are appended to rkj in the sorted index order built above.
				context.rkj.Add(childContext);
			}
			break;
		}
		case ShapeKind4.EditBox:
			// Each control kind casts to its own type to reach its text frame. Only EditBox,
			// ListBox and ScrollBar also load a rotation.
			LoadText(((SectionLocator)shape).GetTextFrame(), context);
			LoadRotation(shape, context);
			break;
		case ShapeKind4.Chart:
			LoadArrowHeads(lineFormat, context);
			LoadFlipMode(shape, context);
			LoadRotation(shape, context);
			break;
		case ShapeKind4.ListBox:
			LoadText(((DataSetCopier)shape).GetTextFrame(), context);
			LoadRotation(shape, context);
			break;
		case ShapeKind4.ScrollBar:
			LoadText(((fqq)shape).GetTextFrame(), context);
			LoadRotation(shape, context);
			break;
		case ShapeKind4.SpinButton:
			LoadText(((eae)shape).GetTextFrame(), context);
			break;
		case ShapeKind4.WordArt:
			LoadText(((BlockGroup)shape).GetTextFrame(), context);
			break;
		case ShapeKind4.Slicer:
			LoadText(((PropNode)shape).GetTextFrame(), context);
			break;
		case ShapeKind4.CheckBox:
		{
			CheckBoxControl checkBox = (CheckBoxControl)shape;
			LoadText(checkBox.GetTextFrame(), context);
			// The check state passes through ToCheckState, which maps any unknown mode to
			// Unchecked.
			context.rli(ToCheckState(checkBox.GetCheckState()));
			break;
		}
		case ShapeKind4.Label:
		{
			LinkedBlob label = (LinkedBlob)shape;
			LoadText(label.GetTextFrame(), context);
			// A Label has only two states, so the selected flag maps straight to Checked or
			// Unchecked and never to Mixed.
			if (label.GetSelectedFlag())
			{
				context.rli(cdr.Checked);
			}
			else
			{
				context.rli(cdr.Unchecked);
			}
			break;
		}
		case ShapeKind4.PivotTableView:
		{
			TextShape textShape = (TextShape)shape;
			// Without SecondaryImageBytes nothing is loaded, not even the aecf list.
			if (textShape.SecondaryImageBytes == null)
			{
				break;
			}
			CellRange4 range = textShape.GetDecodedData();
			if (range != null)
			{
				// One entry is added per row from bhlw to bhlx inclusive, read at column bhly. An
				// empty cell adds an empty string, so the list length always equals the row span;
				// rows 2 to 5 give four entries.
				for (int row = range.Area().bhlw; row <= range.Area().bhlx; row++)
				{
					CellEditor editor = range.arlu.aigh(row, range.Area().bhly);
					if (editor == null)
					{
						context.rmm().Add(string.Empty);
					}
					else
					{
						context.rmm().Add(editor.GetRawText());
					}
				}
			}
			if (textShape.aecf() != null)
			{
				context.rlj((IList)textShape.aecf());
			}
			break;
		}
		case ShapeKind4.PivotField:
		{
			DocumentNode node = (DocumentNode)shape;
			if (node.SecondaryImageBytes == null)
			{
				break;
			}
			// Uses the same row-by-row read as the PivotTableView case; the selected text, when
			// present, is passed to rlj instead of a list.
			CellRange4 range = node.GetDecodedData();
			if (range != null)
			{
				for (int row = range.Area().bhlw; row <= range.Area().bhlx; row++)
				{
					CellEditor editor = range.arlu.aigh(row, range.Area().bhly);
					if (editor == null)
					{
						context.rmm().Add(string.Empty);
					}
					else
					{
						context.rmm().Add(editor.GetRawText());
					}
				}
			}
			if (node.GetSelectedText() != null)
			{
				context.rlj(node.GetSelectedText());
			}
			break;
		}
		case ShapeKind4.CommentView:
			LoadText(((FieldNode)shape).GetTextFrame(), context);
			break;
		case ShapeKind4.ActiveX:
		{
			SpreadsheetRange activeX = (SpreadsheetRange)shape;
			// Range bounds are applied before the text, which comes from GetBounds2().azxs()
			// rather than from the shape's own text frame.
			ApplyRangeBounds(activeX, context);
			LoadText(activeX.GetBounds2().azxs(), context);
			break;
		}
		case ShapeKind4.Unknown:
		case ShapeKind4.Pcx:
			LoadRotation(shape, context);
			break;
		// The loader order matters where loaders write to the same context members. LoadText, for
		// example, overwrites the font and colour members, and LoadTextOptions and LoadGeometry
		// run after it.
		case ShapeKind4.Line:
			LoadFlipMode(shape, context);
			LoadArrowHeads(lineFormat, context);
			LoadAdjustments(shape, context);
			LoadText(shape.GetTextFrame(), context);
			LoadRotation(shape, context);
			LoadTextOptions(shape, context);
			LoadGeometry(shape, context);
			break;
		// An arrow runs the same loaders as a line, plus LoadArrowInfo before the geometry.
		case ShapeKind4.Arrow:
			LoadFlipMode(shape, context);
			LoadArrowHeads(lineFormat, context);
			LoadAdjustments(shape, context);
			LoadText(shape.GetTextFrame(), context);
			LoadRotation(shape, context);
			LoadTextOptions(shape, context);
			LoadArrowInfo(shape, context);
			LoadGeometry(shape, context);
			break;
		// QuavaLiobjectType maps Ellipse to ElementKind4.Arrow, yet this case loads no arrow
		// heads, text options or geometry.
		case ShapeKind4.Ellipse:
			LoadFlipMode(shape, context);
			LoadText(shape.GetTextFrame(), context);
			LoadAdjustments(shape, context);
			LoadRotation(shape, context);
			break;
		case ShapeKind4.Barcode:
		{
			GroupShape groupShape = (GroupShape)shape;
			// The three values come from the barcode's own accessors and go to whichever
			// rlk/rll/rlm overloads match their types.
			context.rlk(groupShape.buwb());
			context.rll(groupShape.buwc());
			context.rlm(groupShape.buwd());
			break;
		}
		case ShapeKind4.Picture:
		{
			PictureShape2 picture = (PictureShape2)shape;
			context.rlk(picture.bmab());
			context.rll(picture.bmac());
			context.rlm(picture.bmad());
			break;
		}
		// Apart from OleObject and Comment, these kinds map to ElementKind4.None, so LoadLayout
		// has already returned before reaching this switch.
		case ShapeKind4.OleObject:
		case ShapeKind4.Polyline:
		case ShapeKind4.Button:
		case ShapeKind4.GroupBox:
		case ShapeKind4.Rectangle:
		case ShapeKind4.Scenario:
		case ShapeKind4.TxBlock:
		case ShapeKind4.MultiSidedArea:
		case ShapeKind4.PolyPoint:
		case ShapeKind4.Comment:
			break;
		}
		// Fill, line and flip are loaded for every kind that reaches this point, including groups
		// and pictures.
		LoadFill(shape, context);
		LoadLine(lineFormat, context);
		ApplyFlip(shape, context);
		// The shape's IsHidden and UseRoundedPositions are moved into the context and reset to
		// false on the shape, so a second LoadLayout on the same shape sees both as false.
		context.SetPaused(shape.IsHidden);
		shape.IsHidden = false;
		context.SetCancelled(shape.UseRoundedPositions);
		shape.UseRoundedPositions = false;
	}

	/// <summary>
	/// Passes the two orientation flags that LoadFlipMode also reads, bakh to rlk and bakf to rlj,
	/// using the boolean overloads.
	/// </summary>
	private static void ApplyFlip(CellData shape, ElementContext context)
	{
		context.rlk(shape.GetDrawingContext().agak().bakh());
		context.rlj(shape.GetDrawingContext().agak().bakf());
	}

	private static bool HasValidSize(CellData shape)
	{
		int width = shape.GetWidthPixels();
		int height = shape.albv();
		ShapeKind2 shapeType = shape.GetShapeType();
		if (shapeType == ShapeKind2.NotPrimitive || shapeType == ShapeKind2.Line || shapeType == ShapeKind2.StraightConnector || shapeType == ShapeKind2.BentConnector)
		{
			if (width == 0 && height == 0)
			{
				return false;
			}
			if (width < 0 || height < 0)
			{
				return false;
			}
		}
		else if (width <= 0 || height <= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Alpha is (1 - fraction) times 255, truncated: 0.25 gives 191 and 0 gives 255. A fraction
	/// outside 0 to 1 produces an alpha outside 0 to 255, which Color.FromArgb rejects with an
	/// ArgumentException.
	/// </summary>
	private static Color ApplyTransparency(double transparencyFraction, Color color)
	{
		double opaque = 1.0;
		int transparency = (int)((opaque - transparencyFraction) * 255.0);
		Color result = Color.FromArgb(transparency, color);
		return result;
	}

	/// <summary>
	/// Does nothing when alcv() is false. Otherwise the context's brush selector is fetched and
	/// assigned back, then configured by fill type. The None case, a missing texture and a failed
	/// texture load pass true to arwz(bool); the solid, automatic, gradient, pattern and
	/// loaded-texture cases pass false.
	/// </summary>
	private static void LoadFill(CellData shape, ElementContext context)
	{
		if (!shape.alcv())
		{
			return;
		}
		FillFormatCore fillFormat = shape.GetStyleFormatting().aggs();
		BrushSelector brushSelector = context.rlv().arxb();
		context.rlv().arwz(brushSelector);
		switch (fillFormat.GetFillType())
		{
		case FillKind2.Solid:
			context.rlv().arwz(false);
			// Solid and automatic fills set a colour and then clear the brush selector with null,
			// so no gradient, pattern or texture brush remains from earlier settings.
			context.rlv().arwz(ApplyTransparency(fillFormat.GetSolidFill().ajjt(), fillFormat.GetSolidFill().ajjo()));
			context.rlv().arwz((BrushSelector)null);
			break;
		case FillKind2.Automatic:
			context.rlv().arwz(false);
			// An automatic fill is always opaque white.
			context.rlv().arwz(ApplyTransparency(0.0, Color.White));
			context.rlv().arwz((BrushSelector)null);
			break;
		case FillKind2.Gradient:
		{
			context.rlv().arwz(false);
			brushSelector.SetBrushKind(dtb.Gradient);
			LoadGradient(shape, brushSelector.GetSolidProvider());
			break;
		}
		case FillKind2.Pattern:
		{
			context.rlv().arwz(false);
			brushSelector.SetBrushKind(dtb.Pattern);
			ShapeFormat patternFill = fillFormat.GetPatternFill();
			// Pattern colours are forced opaque, because a zero alpha would make the hatch
			// invisible. Unmapped pattern types fall back to Cross in ToHatchStyle.
			brushSelector.SetHatch(EnsureOpaque(patternFill.LineColor()), EnsureOpaque(patternFill.FillColor()), ToHatchStyle(fillFormat.GetPatternType()));
			break;
		}
		case FillKind2.Texture:
			// A texture without image data is handled like FillKind2.None.
			if (fillFormat.GetPictureFill().bchr() == null)
			{
				context.rlv().arwz(true);
				break;
			}
			// Any exception while loading the picture fill is swallowed, and the fill is then
			// handled like FillKind2.None.
			try
			{
				context.rlv().arwz(false);
				brushSelector.SetBrushKind(dtb.Texture);
				LoadPictureFill(fillFormat.GetPictureFill(), brushSelector.GetTextureProvider());
				if (fillFormat.GetPictureFill().bchr() != null)
				{
					byte[] array = fillFormat.GetPictureFill().bchr();
					brushSelector.GetTextureProvider().SetImageData(array);
				}
			}
			catch
			{
				context.rlv().arwz(true);
			}
			break;
		case FillKind2.None:
			context.rlv().arwz(true);
			break;
		}
	}

	/// <summary>
	/// Copies either the tiling settings (offsets, scales, alignment, mirroring) or the stretch
	/// settings (mode, four crop edges, strength), depending on whether bchu() reports tiling. A
	/// null picture leaves effect untouched.
	/// </summary>
	private static void LoadPictureFill(BinaryResource picture, ImageEffect effect)
	{
		if (picture != null)
		{
			effect.SetIsTiled(picture.bchu());
			if (picture.bchu())
			{
				effect.SetOffsetX(picture.bchx().asup());
				effect.SetOffsetY(picture.bchx().asuq());
				effect.SetScaleX(picture.bchx().asur());
				effect.SetScaleY(picture.bchx().asus());
				effect.SetBlend(ConvertTileAlignment(picture.bchx().asuu()));
				effect.SetKind(ConvertFlip(picture.bchx().asut()));
			}
			else
			{
				effect.SetStyle(ConvertStretchMode(picture.bchv().bitm()));
				effect.SetCropLeft(picture.bchv().bito());
				effect.SetCropTop(picture.bchv().bitr());
				effect.SetCropRight(picture.bchv().bitp());
				effect.SetCropBottom(picture.bchv().bitq());
				effect.SetStrength(picture.bchv().bitn());
			}
		}
	}

	/// <summary>
	/// Only Fill and Fit have counterparts; every other stretch mode becomes ShadeStyle.None.
	/// </summary>
	private static ShadeStyle ConvertStretchMode(PictureTransformInfo mode)
	{
		if (mode == PictureTransformInfo.Fill)
		{
			return ShadeStyle.Fill;
		}
		if (mode == PictureTransformInfo.Fit)
		{
			return ShadeStyle.Fit;
		}
		return ShadeStyle.None;
	}

	/// <summary>
	/// Any flip value other than Both, Horizontal or Vertical becomes FillKind.None.
	/// </summary>
	private static FillKind ConvertFlip(fhy flip)
	{
		switch (flip)
		{
		default:
			return FillKind.None;
		case fhy.Both:
			return FillKind.Both;
		case fhy.Horizontal:
			return FillKind.Horizontal;
		case fhy.Vertical:
			return FillKind.Vertical;
		}
	}

	/// <summary>
	/// All three top positions map to BlendMode.TopLeft. Bottom and any unlisted alignment map to
	/// BlendMode.Bottom.
	/// </summary>
	private static BlendMode ConvertTileAlignment(EntryMode alignment)
	{
		switch (alignment)
		{
		case EntryMode.TopLeft:
		case EntryMode.Top:
		case EntryMode.TopRight:
			return BlendMode.TopLeft;
		case EntryMode.Left:
			return BlendMode.Left;
		case EntryMode.Center:
			return BlendMode.Center;
		case EntryMode.Right:
			return BlendMode.Right;
		case EntryMode.BottomLeft:
			return BlendMode.BottomLeft;
		case EntryMode.BottomRight:
			return BlendMode.BottomRight;
		default:
			return BlendMode.Bottom;
		}
	}

	/// <summary>
	/// Returns when the shape has no gradient fill. bcwg() is called on the presentation before the
	/// gradient is read. Each stop's bsuv() becomes its alpha by integer scaling to 0–255, so 50
	/// gives 127 and 100 gives 255. The stop's RGB comes from bsuu().bvpw(), and its position is
	/// bsut() cast to float.
	/// </summary>
	private static void LoadGradient(CellData shape, nb gradient)
	{
		if (shape.GetFill().GetGradientFill() == null)
		{
			return;
		}
		shape.GetPresentation().bcwg();
		GradientEditor gradientFill = shape.GetFill().GetGradientFill();
		gradient.mzx(gradientFill.afab());
		gradient.mzx(ConvertDirection(gradientFill.aezz()));
		// The gradient's base colour is forced opaque when its alpha is zero.
		gradient.mzx(EnsureOpaque(gradientFill.afaa()));
		for (int i = 0; i < gradientFill.aezt().Count; i++)
		{
			GradientStop2 stop = gradientFill.aezt()[i];
			Color stopColor = stop.bsuu().bvpw();
			int red = stopColor.R;
			stopColor = stop.bsuu().bvpw();
			int green = stopColor.G;
			stopColor = stop.bsuu().bvpw();
			Color color = Color.FromArgb(stop.bsuv() * 255 / 100, red, green, stopColor.B);
			gradient.naa().buxu(color, (float)stop.bsut());
		}
	}

	/// <summary>
	/// Unlisted directions fall back to DiagonalUp, the same result as DiagonalUp itself.
	/// </summary>
	internal static dty ConvertDirection(gwv direction)
	{
		switch (direction)
		{
		case gwv.Horizontal:
			return dty.Horizontal;
		case gwv.DiagonalUp:
		default:
			return dty.DiagonalUp;
		case gwv.DiagonalDown:
			return dty.DiagonalDown;
		case gwv.Vertical:
			return dty.Vertical;
		}
	}

	/// <summary>
	/// Any alignment not listed maps to an.General.
	/// </summary>
	internal static an ConvertHorizontalAlign(garmenix alignment)
	{
		switch (alignment)
		{
		case garmenix.Distributed:
			return an.Distributed;
		case garmenix.Right:
			return an.Right;
		case garmenix.Justify:
			return an.Justify;
		case garmenix.Left:
			return an.Left;
		case garmenix.Center:
			return an.Center;
		default:
			return an.General;
		}
	}

	/// <summary>
	/// Line properties are loaded only when the line's fill type is not None. The width is aovs()
	/// scaled by msv()/72 and rounded half up through +0.5 and truncation, with a minimum of 1. If
	/// msv() returned 96, a width of 0.75 gives 1.0 plus 0.5, which truncates to 1; a width of 0.25
	/// gives 0.83, which truncates to 0 and is raised to 1.
	/// </summary>
	private static void LoadLine(ColumnFormatter2 lineFormat, ElementContext context)
	{
		bool noLine = lineFormat.GetFillType() == FillKind2.None;
		context.rlw().nzn(noLine);
		if (!noLine)
		{
			context.rlw().nzn(ConvertLineStyle(lineFormat.aovi()));
			context.rlw().nzn(ConvertLineStyle(lineFormat.aovg()));
			context.rlw().nzn((float)(int)((double)lineFormat.aovs() * UnitConverter3.msv() / 72.0 + 0.5));
			if (context.rlw().nzt() < 1f)
			{
				context.rlw().nzn(1f);
			}
			context.rlw().nzn(ApplyTransparency(lineFormat.GetTransparencyFraction(), lineFormat.GetForeColor()));
		}
	}

	/// <summary>
	/// Sets two groups of three arrow values, one group through nzn and one through nzo. Each value
	/// goes through the ConvertArrowHead overload chosen by its type, so the ArrowKind, CapSize and
	/// CapStyle2 mappings are each used once per group.
	/// </summary>
	private static void LoadArrowHeads(ColumnFormatter2 lineFormat, ElementContext context)
	{
		context.rlw().nzn(ConvertArrowHead(lineFormat.aovl()));
		context.rlw().nzn(ConvertArrowHead(lineFormat.aovn()));
		context.rlw().nzn(ConvertArrowHead(lineFormat.aovm()));
		context.rlw().nzo(ConvertArrowHead(lineFormat.aovo()));
		context.rlw().nzo(ConvertArrowHead(lineFormat.aovq()));
		context.rlw().nzo(ConvertArrowHead(lineFormat.aovp()));
	}

	/// <summary>
	/// Returns at once for null or empty text. Otherwise it sets the content, the base font and
	/// colour, the lock flag, the alignments and the text direction. For rich text, a single run
	/// replaces the font with that run's font and returns.
	/// </summary>
	private static void LoadText(StyledText text, ElementContext context)
	{
		if (text.bico() == null || text.bico() == string.Empty)
		{
			return;
		}
		ArrayList runs;
		int i;
		LayoutCell cell;
		FontSpec fontSpec;
		string content = text.bico();
		context.rli(content);
		TextBodyProperties bodyProperties = text.ExtraState;
		fontSpec = text.bicj();
		if (fontSpec != null)
		{
			context.rli(ExportHelper.CreateFontForItem(string.Empty, fontSpec, null, null));
			context.rli(Color.FromArgb(255, fontSpec.tjj()));
		}
		fontSpec = text.bich();
		context.rlg = bodyProperties.GetLockText();
		context.rli(ConvertHorizontalAlign(text.bicx()));
		context.rlj(ConvertTextAlign(bodyProperties.GetVerticalAlignment()));
		context.rli(ConvertLineCap(bodyProperties.GetVerticalText()));
		if (text.bict())
		{
			// Runs are sliced with GetRow as the start index and GetColumn as the length; in
			// "Hello world", a run with row 6 and column 5 is "world".
			runs = text.bibz(false, true);
			if (runs.Count == 1)
			{
				cell = (LayoutCell)runs[0];
				content.Substring(cell.GetRow(), cell.GetColumn());
				context.rli(ExportHelper.CreateFontForItem(string.Empty, cell.GetFormatter(), null, null));
				return;
			}
			bool sameFormat = true;
			Font font = null;
			Color color = Color.Empty;
			// With several runs, each one becomes a LabelItem in rmk(), and the context colour is
			// overwritten per run, leaving the last run's colour. sameFormat stays true only when
			// every later run matches the first run's font and RGB and has no effects. The first
			// run's effects are never checked.
			for (i = 0; i < runs.Count; i++)
			{
				cell = (LayoutCell)runs[i];
				string runText = content.Substring(cell.GetRow(), cell.GetColumn());
				Font runFont = ExportHelper.CreateFontForItem(string.Empty, cell.GetFormatter(), null, null);
				context.rli(Color.FromArgb(255, cell.GetFormatter().tjj()));
				if (i == 0)
				{
					font = runFont;
					color = Color.FromArgb(255, cell.GetFormatter().tjj());
				}
				else if (sameFormat && (!FontsEqual(font, runFont) || color.R != cell.GetFormatter().tjj().R || color.G != cell.GetFormatter().tjj().G || color.B != cell.GetFormatter().tjj().B))
				{
					sameFormat = false;
				}
				else if (HasTextEffects(cell.GetFormatter()))
				{
					sameFormat = false;
				}
				LabelItem value = new LabelItem(runText, runFont, Color.FromArgb(255, cell.GetFormatter().tjj()), LabelAlignment.Center);
				context.rmk().Add(value);
			}
			// When all runs match, the first run's font and colour replace the per-run values set
			// in the loop.
			if (sameFormat && runs.Count > 1)
			{
				context.rli(font);
				context.rli(color);
			}
		}
	}

	/// <summary>
	/// Two null fonts count as equal, while a null and a non-null font do not. Otherwise name,
	/// size, bold, italic, strikeout and underline must all match; other Font properties are not
	/// compared.
	/// </summary>
	private static bool FontsEqual(Font first, Font second)
	{
		if (first == null || second == null)
		{
			return first == null && second == null;
		}
		if (first.Name != second.Name)
		{
			return false;
		}
		if (first.Size != second.Size)
		{
			return false;
		}
		if (first.Bold != second.Bold)
		{
			return false;
		}
		if (first.Italic != second.Italic)
		{
			return false;
		}
		if (first.Strikeout != second.Strikeout)
		{
			return false;
		}
		if (first.Underline != second.Underline)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns true when any of these FontSpec values is set: a nonzero tiv() together with tiy()
	/// or tiw(), a nonzero tiq(), or tjp().
	/// </summary>
	private static bool HasTextEffects(FontSpec font)
	{
		if (((font.tiy() || font.tiw()) && font.tiv() != 0.0) || font.tiq() != 0 || font.tjp())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Copies the range's two Bounds() values and its top and left positions into the context
	/// through rlp, rlq, rln and rlo.
	/// </summary>
	private static void ApplyRangeBounds(SpreadsheetRange range, ElementContext context)
	{
		context.rlp(range.Bounds().azxv());
		context.rlq(range.Bounds().azxu());
		context.rln(range.GetTop());
		context.rlo(range.GetLeft());
	}

	/// <summary>
	/// Encodes the two flip flags as rki: 1 for neither, 2 for bakf only, 4 for bakh only, 3 for
	/// both.
	/// </summary>
	private static void LoadFlipMode(CellData shape, ElementContext context)
	{
		bool flag = shape.GetDrawingContext().agak().bakf();
		bool flag2 = shape.GetDrawingContext().agak().bakh();
		if (!flag && !flag2)
		{
			context.rki = 1;
		}
		else if (flag && flag2)
		{
			context.rki = 3;
		}
		else if (flag && !flag2)
		{
			context.rki = 2;
		}
		else
		{
			context.rki = 4;
		}
	}

	/// <summary>
	/// Only a fully transparent colour is changed, to alpha 255 with the same RGB; an alpha of 128
	/// is kept as it is.
	/// </summary>
	private static Color EnsureOpaque(Color color)
	{
		if (color.A == 0)
		{
			int alpha = 255;
			return Color.FromArgb(alpha, color);
		}
		return color;
	}

	/// <summary>
	/// Ellipse and Arrow share ElementKind4.Arrow. The listed shape kinds and any unlisted kind get
	/// ElementKind4.None, which makes LoadLayout stop after setting margins.
	/// </summary>
	internal static ElementKind4 QuavaLiobjectType(ShapeKind4 kind)
	{
		switch (kind)
		{
		case ShapeKind4.Comment:
			return ElementKind4.Comment;
		case ShapeKind4.Group:
			return ElementKind4.Group;
		case ShapeKind4.EditBox:
			return ElementKind4.EditBox;
		case ShapeKind4.Chart:
			return ElementKind4.Chart;
		case ShapeKind4.ListBox:
			return ElementKind4.ListBox;
		case ShapeKind4.SpinButton:
			return ElementKind4.SpinButton;
		case ShapeKind4.WordArt:
			return ElementKind4.WordArt;
		case ShapeKind4.Slicer:
			return ElementKind4.Slicer;
		case ShapeKind4.CheckBox:
			return ElementKind4.CheckBox;
		case ShapeKind4.Label:
			return ElementKind4.Label;
		case ShapeKind4.PivotTableView:
			return ElementKind4.PivotTableView;
		case ShapeKind4.PivotField:
			return ElementKind4.PivotField;
		case ShapeKind4.CommentView:
			return ElementKind4.CommentView;
		case ShapeKind4.OleObject:
			return ElementKind4.OleObject;
		case ShapeKind4.ActiveX:
			return ElementKind4.ActiveX;
		case ShapeKind4.Barcode:
			return ElementKind4.Barcode;
		case ShapeKind4.Picture:
			return ElementKind4.Picture;
		case ShapeKind4.Unknown:
			return ElementKind4.Unknown;
		case ShapeKind4.Pcx:
			return ElementKind4.Pcx;
		case ShapeKind4.Line:
			return ElementKind4.Line;
		case ShapeKind4.ScrollBar:
			return ElementKind4.ScrollBar;
		case ShapeKind4.Ellipse:
		case ShapeKind4.Arrow:
			return ElementKind4.Arrow;
		case ShapeKind4.Polyline:
		case ShapeKind4.Button:
		case ShapeKind4.GroupBox:
		case ShapeKind4.Rectangle:
		case ShapeKind4.Scenario:
		case ShapeKind4.TxBlock:
		case ShapeKind4.MultiSidedArea:
		case ShapeKind4.PolyPoint:
			return ElementKind4.None;
		default:
			return ElementKind4.None;
		}
	}

	/// <summary>
	/// Unlisted dash styles map to DashKind.Solid.
	/// </summary>
	private static DashKind ConvertLineStyle(DashStyle2 dashStyle)
	{
		switch (dashStyle)
		{
		default:
			return DashKind.Solid;
		case DashStyle2.Dash:
			return DashKind.Dash;
		case DashStyle2.DashLongDash:
			return DashKind.LongDash;
		case DashStyle2.DashDot:
			return DashKind.DashDot;
		case DashStyle2.DashLongDashDot:
			return DashKind.LongDashDot;
		case DashStyle2.DashDotDot:
			return DashKind.DashDotDot;
		case DashStyle2.RoundDot:
			return DashKind.RoundDot;
		case DashStyle2.SquareDot:
			return DashKind.SquareDot;
		}
	}

	/// <summary>
	/// Compound line types map to GradientKind values, with anything unlisted becoming Single.
	/// </summary>
	private static GradientKind ConvertLineStyle(CompoundBorder compound)
	{
		switch (compound)
		{
		default:
			return GradientKind.Single;
		case CompoundBorder.ThickBetweenThin:
			return GradientKind.ThickBetweenThin;
		case CompoundBorder.ThickThin:
			return GradientKind.ThickThin;
		case CompoundBorder.ThinThick:
			return GradientKind.ThinThick;
		case CompoundBorder.ThinThin:
			return GradientKind.ThinThin;
		}
	}

	/// <summary>
	/// Unlisted arrow head types become ArrowKind.None, so the line end is left without a head.
	/// </summary>
	private static ArrowKind ConvertArrowHead(duj arrowType)
	{
		switch (arrowType)
		{
		default:
			return ArrowKind.None;
		case duj.Arrow:
			return ArrowKind.Arrow;
		case duj.ArrowDiamond:
			return ArrowKind.Diamond;
		case duj.ArrowOpen:
			return ArrowKind.Open;
		case duj.ArrowOval:
			return ArrowKind.Oval;
		case duj.ArrowStealth:
			return ArrowKind.Stealth;
		}
	}

	/// <summary>
	/// Unlisted lengths become CapSize.Short.
	/// </summary>
	private static CapSize ConvertArrowHead(cdk arrowLength)
	{
		switch (arrowLength)
		{
		default:
			return CapSize.Short;
		case cdk.Medium:
			return CapSize.Medium;
		case cdk.Short:
			return CapSize.Short;
		case cdk.Long:
			return CapSize.Long;
		}
	}

	/// <summary>
	/// Unlisted widths become CapStyle2.Narrow.
	/// </summary>
	private static CapStyle2 ConvertArrowHead(ant arrowWidth)
	{
		switch (arrowWidth)
		{
		default:
			return CapStyle2.Narrow;
		case ant.Wide:
			return CapStyle2.Wide;
		case ant.Medium:
			return CapStyle2.Medium;
		case ant.Narrow:
			return CapStyle2.Narrow;
		}
	}

	/// <summary>
	/// Unlisted check modes are treated as unchecked.
	/// </summary>
	private static cdr ToCheckState(CheckMode checkMode)
	{
		switch (checkMode)
		{
		default:
			return cdr.Unchecked;
		case CheckMode.Checked:
			return cdr.Checked;
		case CheckMode.Mixed:
			return cdr.Mixed;
		case CheckMode.UnChecked:
			return cdr.Unchecked;
		}
	}

	/// <summary>
	/// LargeGrid and any unlisted pattern both map to HatchStyle.Cross; every other listed pattern
	/// keeps its own name.
	/// </summary>
	private static HatchStyle ToHatchStyle(FormatCode2 pattern)
	{
		switch (pattern)
		{
		case FormatCode2.DarkDownwardDiagonal:
			return HatchStyle.DarkDownwardDiagonal;
		case FormatCode2.DarkHorizontal:
			return HatchStyle.DarkHorizontal;
		case FormatCode2.DarkUpwardDiagonal:
			return HatchStyle.DarkUpwardDiagonal;
		case FormatCode2.DarkVertical:
			return HatchStyle.DarkVertical;
		case FormatCode2.DashedDownwardDiagonal:
			return HatchStyle.DashedDownwardDiagonal;
		case FormatCode2.DashedHorizontal:
			return HatchStyle.DashedHorizontal;
		case FormatCode2.DashedUpwardDiagonal:
			return HatchStyle.DashedUpwardDiagonal;
		case FormatCode2.DashedVertical:
			return HatchStyle.DashedVertical;
		case FormatCode2.DiagonalBrick:
			return HatchStyle.DiagonalBrick;
		case FormatCode2.Divot:
			return HatchStyle.Divot;
		case FormatCode2.DottedDiamond:
			return HatchStyle.DottedDiamond;
		case FormatCode2.DottedGrid:
			return HatchStyle.DottedGrid;
		case FormatCode2.HorizontalBrick:
			return HatchStyle.HorizontalBrick;
		case FormatCode2.LargeCheckerBoard:
			return HatchStyle.LargeCheckerBoard;
		case FormatCode2.LargeConfetti:
			return HatchStyle.LargeConfetti;
		case FormatCode2.LargeGrid:
			return HatchStyle.Cross;
		case FormatCode2.LightDownwardDiagonal:
			return HatchStyle.LightDownwardDiagonal;
		case FormatCode2.LightHorizontal:
			return HatchStyle.LightHorizontal;
		case FormatCode2.LightUpwardDiagonal:
			return HatchStyle.LightUpwardDiagonal;
		case FormatCode2.LightVertical:
			return HatchStyle.LightVertical;
		case FormatCode2.NarrowHorizontal:
			return HatchStyle.NarrowHorizontal;
		case FormatCode2.NarrowVertical:
			return HatchStyle.NarrowVertical;
		case FormatCode2.OutlinedDiamond:
			return HatchStyle.OutlinedDiamond;
		case FormatCode2.Plaid:
			return HatchStyle.Plaid;
		case FormatCode2.Shingle:
			return HatchStyle.Shingle;
		case FormatCode2.SmallCheckerBoard:
			return HatchStyle.SmallCheckerBoard;
		case FormatCode2.SmallConfetti:
			return HatchStyle.SmallConfetti;
		case FormatCode2.SmallGrid:
			return HatchStyle.SmallGrid;
		case FormatCode2.SolidDiamond:
			return HatchStyle.SolidDiamond;
		case FormatCode2.Sphere:
			return HatchStyle.Sphere;
		case FormatCode2.Trellis:
			return HatchStyle.Trellis;
		case FormatCode2.Wave:
			return HatchStyle.Wave;
		case FormatCode2.Weave:
			return HatchStyle.Weave;
		case FormatCode2.WideDownwardDiagonal:
			return HatchStyle.WideDownwardDiagonal;
		case FormatCode2.WideUpwardDiagonal:
			return HatchStyle.WideUpwardDiagonal;
		case FormatCode2.ZigZag:
			return HatchStyle.ZigZag;
		case FormatCode2.Percent05:
			return HatchStyle.Percent05;
		case FormatCode2.Percent10:
			return HatchStyle.Percent10;
		case FormatCode2.Percent20:
			return HatchStyle.Percent20;
		case FormatCode2.Percent25:
			return HatchStyle.Percent25;
		case FormatCode2.Percent30:
			return HatchStyle.Percent30;
		case FormatCode2.Percent40:
			return HatchStyle.Percent40;
		case FormatCode2.Percent50:
			return HatchStyle.Percent50;
		case FormatCode2.Percent60:
			return HatchStyle.Percent60;
		case FormatCode2.Percent70:
			return HatchStyle.Percent70;
		case FormatCode2.Percent75:
			return HatchStyle.Percent75;
		case FormatCode2.Percent80:
			return HatchStyle.Percent80;
		case FormatCode2.Percent90:
			return HatchStyle.Percent90;
		default:
			return HatchStyle.Cross;
		}
	}

	/// <summary>
	/// Unlisted vertical alignments become AutoFitMode.Center.
	/// </summary>
	internal static AutoFitMode ConvertTextAlign(Alignment8 alignment)
	{
		switch (alignment)
		{
		case Alignment8.Bottom:
			return AutoFitMode.Bottom;
		case Alignment8.Distributed:
			return AutoFitMode.Distributed;
		case Alignment8.Top:
			return AutoFitMode.Top;
		case Alignment8.Center:
			return AutoFitMode.Center;
		case Alignment8.CenterAcross:
			return AutoFitMode.CenterAcross;
		case Alignment8.Fill:
			return AutoFitMode.Fill;
		case Alignment8.General:
			return AutoFitMode.General;
		case Alignment8.Justify:
			return AutoFitMode.Justify;
		case Alignment8.Left:
			return AutoFitMode.Left;
		case Alignment8.Right:
			return AutoFitMode.Right;
		default:
			return AutoFitMode.Center;
		}
	}

	/// <summary>
	/// Horizontal and unlisted directions both give TextRotation.Horizontal.
	/// </summary>
	internal static TextRotation ConvertLineCap(FillStyle3 textDirection)
	{
		switch (textDirection)
		{
		case FillStyle3.Vertical:
			return TextRotation.Vertical;
		case FillStyle3.Vertical270:
			return TextRotation.Vertical270;
		case FillStyle3.Horizontal:
		default:
			return TextRotation.Horizontal;
		case FillStyle3.Stacked:
			return TextRotation.Stacked;
		}
	}

	/// <summary>
	/// Replaces rkv with a new ValueList on every call. Each of the ten keys 327 through 336 that
	/// the register set contains is stored as a ShapeAdjustment holding the key number and its
	/// value, in ascending key order; absent keys are skipped.
	/// </summary>
	private static void LoadAdjustments(CellData shape, ElementContext context)
	{
		context.rkv = new ValueList();
		RegisterAccess registers = shape.GetDrawingGroup();
		for (int i = 327; i < 337; i++)
		{
			if (registers.HasRegister((br)i))
			{
				int value = registers.ReadKeyedRegister((br)i);
				ShapeAdjustment adjustment = new ShapeAdjustment();
				adjustment.aygn(i);
				adjustment.aygm(value);
				context.rkv.amgj.Add(adjustment);
			}
		}
	}

	/// <summary>
	/// Rounds the rotation half away from zero before storing it as an int: 45.5 gives 46, -45.5
	/// gives -46, and -0.4 gives 0.
	/// </summary>
	private static void LoadRotation(CellData shape, ElementContext context)
	{
		if (shape.GetRotation() >= 0.0)
		{
			context.rli((int)(shape.GetRotation() + 0.5));
		}
		else
		{
			context.rli((int)((double)shape.GetRotation() - 0.5));
		}
	}

	/// <summary>
	/// Builds the text-effect options from the shape's text run list. A FontSpec is filled with the
	/// subject, the two flags and the size value, and turned into a Font only so its Name can be
	/// stored as the description. The title, flags and size are also copied directly, and the
	/// alignment and language id are converted to their item enums.
	/// </summary>
	private static void LoadTextOptions(CellData shape, ElementContext context)
	{
		DocumentProperties properties = shape.GetTextRunList();
		string text = properties.GetTitle();
		string subject = properties.GetSubject();
		bool flag4 = properties.GetFlag4();
		bool flag5 = properties.GetFlag5();
		int fontSizeBase = properties.GetLayoutValue();
		FontSpec font = new FontSpec(shape.GetDocument().opi().apnn(), null, false);
		font.tjc(subject);
		font.tig(flag4);
		font.tip(flag5);
		font.tit(fontSizeBase);
		Font value = ExportHelper.CreateFontForItem(text, font, null, null);
		ItemOptions options = new ItemOptions();
		options.SetTitle(text);
		options.SetDescription(value.Name);
		options.SetPriority(fontSizeBase);
		options.SetIsVisible(flag4);
		options.SetIsEnabled(flag5);
		options.SetIsLocked(properties.GetFlag13());
		options.SetOwner(ConvertAlignment(properties.GetAlignment()));
		options.SetHandler(ConvertLanguage(properties.GetLanguageId()));
		context.rli(options);
	}

	/// <summary>
	/// Unlisted alignments map to ItemOwner.Clockwise.
	/// </summary>
	private static ItemOwner ConvertAlignment(Alignment4 alignment)
	{
		switch (alignment)
		{
		default:
			return ItemOwner.Clockwise;
		case Alignment4.Left:
			return ItemOwner.Left;
		case Alignment4.LeftRight:
			return ItemOwner.LeftRight;
		case Alignment4.Clockwise:
			return ItemOwner.Clockwise;
		case Alignment4.Upside:
			return ItemOwner.Upside;
		case Alignment4.Rotated:
			return ItemOwner.Rotated;
		case Alignment4.Stacked:
			return ItemOwner.Stacked;
		case Alignment4.Vertical:
			return ItemOwner.Vertical;
		}
	}

	/// <summary>
	/// Each listed effect maps to the item handler of the same name. An unlisted value becomes
	/// ArchDownCurve, not NotSet.
	/// </summary>
	private static ItemHandler ConvertLanguage(LanguageId textEffect)
	{
		switch (textEffect)
		{
		case LanguageId.ArchDownCurve:
			return ItemHandler.ArchDownCurve;
		case LanguageId.ArchDownPour:
			return ItemHandler.ArchDownPour;
		case LanguageId.ArchUpCurve:
			return ItemHandler.ArchUpCurve;
		case LanguageId.ArchUpPour:
			return ItemHandler.ArchUpPour;
		case LanguageId.ButtonCurve:
			return ItemHandler.ButtonCurve;
		case LanguageId.ButtonPour:
			return ItemHandler.ButtonPour;
		case LanguageId.CanDown:
			return ItemHandler.CanDown;
		case LanguageId.CanUp:
			return ItemHandler.CanUp;
		case LanguageId.CascadeDown:
			return ItemHandler.CascadeDown;
		case LanguageId.CascadeUp:
			return ItemHandler.CascadeUp;
		case LanguageId.ChevronInverted:
			return ItemHandler.ChevronInverted;
		case LanguageId.Chevron:
			return ItemHandler.Chevron;
		case LanguageId.CircleCurve:
			return ItemHandler.CircleCurve;
		case LanguageId.CirclePour:
			return ItemHandler.CirclePour;
		case LanguageId.CurveDown:
			return ItemHandler.CurveDown;
		case LanguageId.CurveUp:
			return ItemHandler.CurveUp;
		case LanguageId.Deflate:
			return ItemHandler.Deflate;
		case LanguageId.DeflateBottom:
			return ItemHandler.DeflateBottom;
		case LanguageId.DeflateInflate:
			return ItemHandler.DeflateInflate;
		case LanguageId.DeflateInflateDeflate:
			return ItemHandler.DeflateInflateDeflate;
		case LanguageId.DeflateTop:
			return ItemHandler.DeflateTop;
		case LanguageId.Wave3:
			return ItemHandler.Wave3;
		case LanguageId.Wave4:
			return ItemHandler.Wave4;
		case LanguageId.FadeDown:
			return ItemHandler.FadeDown;
		case LanguageId.FadeLeft:
			return ItemHandler.FadeLeft;
		case LanguageId.FadeRight:
			return ItemHandler.FadeRight;
		case LanguageId.FadeUp:
			return ItemHandler.FadeUp;
		case LanguageId.Inflate:
			return ItemHandler.Inflate;
		case LanguageId.InflateBottom:
			return ItemHandler.InflateBottom;
		case LanguageId.InflateTop:
			return ItemHandler.InflateTop;
		case LanguageId.PlainText:
			return ItemHandler.PlainText;
		case LanguageId.RingInside:
			return ItemHandler.RingInside;
		case LanguageId.RingOutside:
			return ItemHandler.RingOutside;
		case LanguageId.SlantDown:
			return ItemHandler.SlantDown;
		case LanguageId.SlantUp:
			return ItemHandler.SlantUp;
		case LanguageId.Stop:
			return ItemHandler.Stop;
		case LanguageId.TriangleInverted:
			return ItemHandler.TriangleInverted;
		case LanguageId.Triangle:
			return ItemHandler.Triangle;
		case LanguageId.Wave1:
			return ItemHandler.Wave1;
		case LanguageId.Wave2:
			return ItemHandler.Wave2;
		case LanguageId.NotSet:
			return ItemHandler.NotSet;
		default:
			return ItemHandler.ArchDownCurve;
		}
	}

	/// <summary>
	/// Turns each value pair into a Point from its two int parts, keeping the pair order.
	/// </summary>
	private static System.Collections.ArrayList ToPointList(CellData shape, PairCollection pairs)
	{
		System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
		for (int i = 0; i < pairs.Count; i++)
		{
			ValuePair5 pair = pairs[i];
			Point value = new Point(pair.GetFirstInt(), pair.GetSecondInt());
			arrayList.Add(value);
		}
		return arrayList;
	}

	/// <summary>
	/// Returns without setting anything when the shape has no custom geometry or its path list has
	/// no rows. Each row becomes a dzr with its locked flag and start and end values. It counts as
	/// complete unless its row type is Open, and holds one ContextHolder per segment with the
	/// segment's converted type and point list.
	/// </summary>
	private static void LoadGeometry(CellData shape, ElementContext context)
	{
		if (!shape.HasCustomGeometry())
		{
			return;
		}
		RowCollection paths = ((PathBuilder3)shape.EnsureGeometry()).xmb();
		ItemsHolder holder = new ItemsHolder();
		ArrayList arrayList = new ArrayList();
		if (paths.RowCount() == 0)
		{
			return;
		}
		foreach (Row2 item in paths)
		{
			ArrayList segments = new ArrayList();
			dzr pathInfo = new dzr();
			pathInfo.SetLocked(item.bufo);
			pathInfo.SetComplete(item.bufn != ipa.Open);
			foreach (btb segment in item.buft())
			{
				ContextHolder entry = new ContextHolder();
				entry.SetState(ConvertSegmentType(segment.aclo()));
				entry.SetEntries(ToPointList(shape, segment.aclp()));
				segments.Add(entry);
			}
			pathInfo.SetItems(segments);
			pathInfo.SetEnd(item.bufq);
			pathInfo.SetStart(item.bufp);
			arrayList.Add(pathInfo);
		}
		holder.SetItems(arrayList);
		context.rli(holder);
	}

	/// <summary>
	/// Copies the fill format's values into a Hit. Setters such as bstv and bstw are called several
	/// times with different values, so the overload that runs each time is decided by the
	/// argument's type.
	/// </summary>
	private static void LoadArrowInfo(CellData shape, ElementContext context)
	{
		ddf fillFormat = shape.GetFillFormatNew();
		Hit hit = new Hit();
		hit.bstv(ConvertHitStyle(fillFormat.alkp()));
		hit.bstw(fillFormat.alkr());
		hit.bstv(fillFormat.alkq());
		hit.bstv(fillFormat.allg());
		hit.bstw(fillFormat.allh());
		hit.bstw(fillFormat.alkt());
		hit.bstx(fillFormat.alku());
		hit.bsuh(fillFormat.alle());
		hit.bsui(fillFormat.allf());
		hit.bstv(fillFormat.alks());
		hit.bsue(fillFormat.allb());
		hit.bsuf(fillFormat.allc());
		hit.bsua(fillFormat.alkx());
		hit.bsuc(fillFormat.alkz());
		hit.bsub(fillFormat.alky());
		hit.bsud(fillFormat.alla());
		hit.bsty(fillFormat.alkv());
		hit.bstz(fillFormat.alkw());
		hit.bsug(fillFormat.alld());
		context.rli(hit);
	}

	/// <summary>
	/// Segment types not listed become StateObject.Unknown.
	/// </summary>
	private static StateObject ConvertSegmentType(fhr segmentType)
	{
		switch (segmentType)
		{
		case fhr.Close:
			return StateObject.Close;
		case fhr.LineTo:
			return StateObject.LineTo;
		case fhr.ArcTo:
			return StateObject.ArcTo;
		case fhr.MoveTo:
			return StateObject.MoveTo;
		case fhr.CurveTo:
			return StateObject.CurveTo;
		default:
			return StateObject.Unknown;
		}
	}

	/// <summary>
	/// Unlisted styles fall back to dsw.Arrow, the same result as aos.Arrow.
	/// </summary>
	private static dsw ConvertHitStyle(aos style)
	{
		switch (style)
		{
		case aos.Arrow:
			return dsw.Arrow;
		case aos.Oval:
			return dsw.Oval;
		case aos.Open:
			return dsw.Open;
		case aos.None:
			return dsw.None;
		case aos.Stealth:
			return dsw.Stealth;
		case aos.Diamond:
			return dsw.Diamond;
		default:
			return dsw.Arrow;
		}
	}
}
