/*
 * Prepares a document's shapes for saving while a traversal visits them, editing shapes in place
 * and registering them with the save context. BeginDocument must run first, because it sets the
 * bookmark processor and a fresh list tracker that the DML path and EndDocument rely on.
 * VisitShape and VisitGroupShape send DML shapes to VisitDmlShape, which pushes them on the
 * bookmark processor; VisitLegacyShape or VisitEmptyGroupShape pops them again. Other shapes go
 * through the renderer, OLE handling and PrepareShape. FinishShapes then completes layout and
 * merges linked text box chains using the anchor flag gathered during visits, and EndDocument
 * renders lists and flushes the renderer.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Saving;

internal sealed class ShapeExportVisitor
{
	/// <summary>
	/// Latches to true once a visited non-DML text box has a vertical anchor other than Top, and is
	/// never reset. ProcessTextBoxChains reads it to warn for Doc, Dot and WordML output.
	/// </summary>
	private bool hasVerticalTextAnchor;

	private readonly SaveContext2 context;

	private readonly ShapeOption options;

	private readonly IShapeRenderer renderer;

	private readonly IShapeBinder binder;

	private readonly DocumentVisitor visitor;

	/// <summary>
	/// Assigned in BeginDocument. VisitDmlShape and EndDmlShape use it, so a DML shape visited
	/// before BeginDocument would hit a null reference.
	/// </summary>
	private BookmarkProcessor bookmarkProcessor;

	private readonly ShapeLayoutHelper layoutHelper;

	private readonly ShapeImageDeduplicator imageDeduplicator;

	/// <summary>
	/// Recreated by each BeginDocument call. DML shapes are added to it during visits, and
	/// EndDocument completes it.
	/// </summary>
	private ListStateTracker listStateTracker;

	/// <summary>
	/// Created once per visitor and not cleared by BeginDocument, so duplicate ids are detected
	/// across every document this instance visits.
	/// </summary>
	private readonly UniqueSet<Guid> signatureLineIds = new UniqueSet<Guid>();

	internal ShapeExportVisitor(SaveContext2 context, ShapeOption options, IShapeRenderer renderer, IShapeBinder binder, DocumentVisitor visitor)
	{
		this.context = context;
		this.options = options;
		this.renderer = renderer;
		this.binder = binder;
		this.visitor = visitor;
		layoutHelper = new ShapeLayoutHelper(context);
		imageDeduplicator = new ShapeImageDeduplicator();
	}

	internal void BeginDocument(DocumentBase document, BookmarkProcessor bookmarkProcessor)
	{
		this.bookmarkProcessor = bookmarkProcessor;
		listStateTracker = new ListStateTracker();
		PrepareBackgroundShape(document);
	}

	/// <summary>
	/// All edits below apply to the shape returned by RenderBackground. That result is not stored
	/// back on the document here.
	/// </summary>
	private void PrepareBackgroundShape(DocumentBase document)
	{
		Shape backgroundShape = document.BackgroundShape;
		if (backgroundShape != null)
		{
			backgroundShape = renderer.RenderBackground(document, backgroundShape);
			backgroundShape.RemoveAttr(1025);
			// A DML background's style is applied before the fill, stroke and flip settings below,
			// so those settings take precedence over anything the style sets.
			if (backgroundShape.MarkupLanguage == ShapeMarkupLanguage.Dml && ((IStyleSource)backgroundShape.GetDrawingData()).Style() != null)
			{
				((IStyleSource)backgroundShape.GetDrawingData()).Style().ApplyTo(backgroundShape);
			}
			backgroundShape.Filled = true;
			backgroundShape.StrokeWeight = 0.0;
			backgroundShape.Stroked = false;
			backgroundShape.FlipOrientation = FlipOrientation.None;
		}
	}

	internal void EndDocument(DocumentBase document)
	{
		// Lists are rendered and the tracker is completed before the final Flush. Calling this
		// without BeginDocument fails because listStateTracker is still null.
		renderer.RenderLists(document.Lists);
		listStateTracker.Complete();
		renderer.Flush();
	}

	internal VisitorAction VisitShape(Shape shape, StoryTypeTracker storyTracker)
	{
		if (shape.IsOleControl())
		{
			UpdateCheckBoxImage(shape);
		}
		MoveTextBoxImageToFill(shape);
		SignatureLine signatureLine = shape.SignatureLine;
		if (signatureLine != null)
		{
			// When a second shape carries an id already seen, it gets a new Guid and a hint
			// warning reports the old and new ids in upper case. The new id is not added to the
			// set.
			if (signatureLineIds.Contains(signatureLine.Id))
			{
				Guid duplicateId = signatureLine.Id;
				signatureLine.Id = Guid.NewGuid();
				WarningDispatcher.Warn(GetWarningCallback(), WarningType.Hint, WarningSource.Shapes, StringTable.Get(1247348510), duplicateId.ToString(StringTable.Get(1247024545)).ToUpper(), signatureLine.Id.ToString(StringTable.Get(1247024545)).ToUpper());
			}
			else
			{
				signatureLineIds.Add(signatureLine.Id);
			}
			// Unsigned signature lines lose their signature data before saving.
			if (!signatureLine.IsSigned)
			{
				signatureLine.ClearSignatureData();
			}
		}
		ShapeLayoutHelper.Normalize(shape);
		// DML shapes return here, so math conversion, rendering, OLE detaching, PrepareShape and
		// anchor tracking below apply only to other shapes.
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			return VisitDmlShape(shape, storyTracker);
		}
		QuavaLiofficeMath(shape);
		// A shape that already has no parent, for example because an earlier step removed it, is
		// skipped.
		if (shape.ParentNode == null)
		{
			return VisitorAction.SkipThisNode;
		}
		// If Render returns true and the shape has left the tree, the renderer has removed it and
		// its children are not visited.
		if (renderer.Render(shape, storyTracker.CurrentStory()) && shape.ParentNode == null)
		{
			return VisitorAction.SkipThisNode;
		}
		// A bound OLE object that must be detached is replaced in the tree, and the original is
		// not descended into.
		if (IsBoundOleObject(shape) && RequiresDetach(shape))
		{
			ReplaceWithDetachedShape(shape);
			return VisitorAction.SkipThisNode;
		}
		EnsureLastParagraph(shape);
		PrepareShape(shape, storyTracker);
		TrackTextAnchor(shape);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// The detached copy is inserted after the original before the original is removed, so it keeps
	/// the same position. Sending it to the shared visitor gives it the full visit that the removed
	/// shape would have had.
	/// </summary>
	private void ReplaceWithDetachedShape(Shape shape)
	{
		Shape detachedShape = binder.Detach(shape);
		NodeFilter2.InsertAfter(detachedShape, shape);
		shape.Remove();
		Warn(WarningType.MinorFormattingLoss, WarningSource.Shapes, StringTable.Get(1247348429));
		detachedShape.Accept(visitor);
	}

	/// <summary>
	/// Detaching is required only for top-level shapes saved with OoxmlSaveOptions at a non-zero
	/// compliance level.
	/// </summary>
	private bool RequiresDetach(Shape shape)
	{
		if (shape.IsTopLevel && context.Options is OoxmlSaveOptions)
		{
			return (int)context.GetCompliance() != 0;
		}
		return false;
	}

	/// <summary>
	/// Warns only when every condition holds: OOXML output, a compatibility version above 14, a DML
	/// shape inside a table cell paragraph, and layout-in-cell turned off.
	/// </summary>
	private void WarnLayoutInCell(ShapeBase shape)
	{
		if (context.IsOoxml() && (int)context.Document.CompatibilityOptions.GetMswVersion() > 14 && shape.MarkupLanguage == ShapeMarkupLanguage.Dml && IsInTableCell(shape) && !shape.IsLayoutInCell)
		{
			Warn(WarningType.Hint, WarningSource.Validator, StringTable.Get(1247348364));
		}
	}

	/// <summary>
	/// Runs only when the OLE label equals one fixed string. The check box comes either straight
	/// from the OLE data or from a control built out of an embedded source's container. Its checked
	/// state selects one of two cached images, and the shape gets a fixed size of 20.25 by 18.0.
	/// </summary>
	private static void UpdateCheckBoxImage(Shape shape)
	{
		ITextFormatter oleData = shape.GetOleData();
		if (oleData == null || oleData.GetLabel() != StringTable.Get(1247243244))
		{
			return;
		}
		CheckBoxControl checkBox = oleData as CheckBoxControl;
		if (checkBox == null)
		{
			EmbeddedObjectSource source = oleData as EmbeddedObjectSource;
			if (source != null && source.GetContainer() != null)
			{
				// The direct cast throws if OleControl.Create returns a control of another type.
				checkBox = (CheckBoxControl)OleControl.Create(source.GetContainer());
			}
		}
		if (checkBox != null)
		{
			byte[] imageBytes = OleContainerBuilder.GetPrimaryCache()[checkBox.IsChecked() ? StringTable.Get(1247306447) : StringTable.Get(1247306373)];
			shape.ImageData.ImageBytes = imageBytes;
			shape.Width = 20.25;
			shape.Height = 18.0;
		}
	}

	/// <summary>
	/// Returns false for detached shapes and for shapes without an enclosing paragraph.
	/// </summary>
	private static bool IsInTableCell(ShapeBase shape)
	{
		if (shape.ParentNode != null && shape.GetParentParagraph() is Paragraph paragraph && paragraph.IsInCell)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The image moves only when the fill has no image bytes yet, so an existing fill image is
	/// never overwritten.
	/// </summary>
	private static void MoveTextBoxImageToFill(Shape shape)
	{
		if (shape.ShapeType == ShapeType.TextBox && shape.ImageData.HasData() && shape.Fill.ImageBytes == null)
		{
			shape.MoveImageToFill();
		}
	}

	/// <summary>
	/// Builds the path into attribute 343 only for custom shapes that lack it, whose document was
	/// loaded from a legacy format, and that are being saved to a non-legacy format.
	/// </summary>
	private void EnsureGeometryPath(ShapeBase shape)
	{
		if (shape.ShapeType == ShapeType.CustomShape && (QuadValue2[])shape.GetAttr(343) == null && shape.Document is Document document && FileFormatUtil.IsLegacyLoadFormat(document.OriginalLoadFormat) && !IsLegacyFormat())
		{
			shape.SetAttr(343, ((Shape)shape).BuildPath());
		}
	}

	/// <summary>
	/// Example: width 100 and height 50, with flag pairs (0,0) and (1,1), give points 0,0,100,50.
	/// These are stored back as rounded start and end pairs in attribute 325.
	/// </summary>
	private static void NormalizeLinePoints(ShapeBase shape)
	{
		if (shape.ShapeType == ShapeType.Line)
		{
			double[] points = GetLinePoints(shape, 0.0, 0.0, shape.GetWidthValue(), shape.GetHeightValue());
			// An empty array means attribute 325 was missing or had fewer than two pairs, and the
			// attribute is left as it is.
			if (points.Length != 0)
			{
				PointPair start = new PointPair(MathUtil.Round(points[0]), MathUtil.Round(points[1]));
				PointPair end = new PointPair(MathUtil.Round(points[2]), MathUtil.Round(points[3]));
				shape.SetAttr(325, new PointPair[2] { start, end });
			}
		}
	}

	/// <summary>
	/// Each coordinate snaps to one edge of the box: a positive component picks left+width or
	/// top+height, and anything else picks left or top. The result is ordered x1, y1, x2, y2.
	/// </summary>
	private static double[] GetLinePoints(ShapeBase shape, double top, double left, double width, double height)
	{
		PointPair[] pairs = (PointPair[])shape.GetAttr(325);
		if (pairs == null || pairs.Length < 2)
		{
			return new double[0];
		}
		return new double[4]
		{
			(pairs[0].Horizontal().ToInt32() > 0) ? (left + width) : left,
			(pairs[0].Vertical().ToInt32() > 0) ? (top + height) : top,
			(pairs[1].Horizontal().ToInt32() > 0) ? (left + width) : left,
			(pairs[1].Vertical().ToInt32() > 0) ? (top + height) : top
		};
	}

	/// <summary>
	/// A node with no children is left alone. Otherwise an empty paragraph is appended unless the
	/// last child is already a paragraph or a structured document tag.
	/// </summary>
	private static void EnsureLastParagraph(CompositeNode node)
	{
		Node lastChild = node.GetLastChildNode();
		if (lastChild != null && lastChild.NodeType != NodeType.Paragraph && lastChild.NodeType != NodeType.StructuredDocumentTag)
		{
			node.AppendChild(new Paragraph(node.Document));
		}
	}

	/// <summary>
	/// For DML shapes this pops the entry VisitDmlShape pushed. Other shapes need no closing work.
	/// </summary>
	internal VisitorAction VisitLegacyShape(Shape shape)
	{
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			return EndDmlShape(shape);
		}
		return VisitorAction.Continue;
	}

	internal VisitorAction VisitGroupShape(GroupShape groupShape, StoryTypeTracker storyTracker)
	{
		if (groupShape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			return VisitDmlShape(groupShape, storyTracker);
		}
		if (renderer.Render(groupShape, storyTracker.CurrentStory()) && groupShape.ParentNode == null)
		{
			return VisitorAction.SkipThisNode;
		}
		// A non-DML group with no child shapes is removed and skipped instead of being prepared.
		if (groupShape.HasChildShapes())
		{
			PrepareShape(groupShape, storyTracker);
			return VisitorAction.Continue;
		}
		groupShape.Remove();
		return VisitorAction.SkipThisNode;
	}

	/// <summary>
	/// Closes a group: DML groups pop their bookmark entry, and non-DML groups that have no child
	/// shapes by now are removed.
	/// </summary>
	internal VisitorAction VisitEmptyGroupShape(GroupShape groupShape)
	{
		if (groupShape.MarkupLanguage == ShapeMarkupLanguage.Dml)
		{
			return EndDmlShape(groupShape);
		}
		if (groupShape.HasChildShapes())
		{
			return VisitorAction.Continue;
		}
		groupShape.Remove();
		return VisitorAction.SkipThisNode;
	}

	/// <summary>
	/// Defaults are resolved first so the later steps see resolved values. Geometry normalization
	/// skips custom shapes and groups. After registration and image deduplication, OLE objects are
	/// exported, custom shapes without attribute 326 get an empty segment list, and the remaining
	/// fix-ups run in this fixed order.
	/// </summary>
	private void PrepareShape(ShapeBase shape, StoryTypeTracker storyTracker)
	{
		shape.ResolveDefaults();
		if (shape.ShapeType != ShapeType.CustomShape && shape.NodeType != NodeType.GroupShape)
		{
			shape.NormalizeGeometry();
		}
		layoutHelper.Register(shape, storyTracker.CurrentStory());
		context.RegisterShape(shape, storyTracker);
		imageDeduplicator.DeduplicateShapeImages(shape);
		if (shape.IsOleObject())
		{
			ExportOleObject((Shape)shape);
		}
		if (shape.ShapeType == ShapeType.CustomShape && shape.GetAttributes().GetValue(326) == null)
		{
			shape.GetAttributes().SetValue(326, new Segment[0]);
		}
		if (HasOption(ShapeOption.LegacyCompatibility))
		{
			ResetSchemeColor(shape.GetAttributes(), 385);
			ResetSchemeColor(shape.GetAttributes(), 448);
		}
		ConvertImages(shape);
		EnsureGeometryPath(shape);
		NormalizeLinePoints(shape);
		ResetTopAlignment(shape);
		FixWrapInStory(shape, storyTracker.CurrentStoryType());
		WarnPlainTextShape(shape);
	}

	/// <summary>
	/// Applies only to non-DML top-level shapes when the output is Doc or WordML or
	/// LegacyCompatibility is set.
	/// </summary>
	private void ResetTopAlignment(ShapeBase shape)
	{
		if (shape.MarkupLanguage != ShapeMarkupLanguage.Dml && shape.IsTopLevel && (IsLegacyFormat() || HasOption(ShapeOption.LegacyCompatibility)))
		{
			VerticalAlignment verticalAlignment = (VerticalAlignment)shape.GetAttr(913);
			// Example: Top alignment with Top = 12 sets attribute 4130 to 0.0, while Top = 0
			// leaves it unchanged.
			if (VerticalAlignment.Top == verticalAlignment && !MathUtil.IsZero(shape.Top))
			{
				shape.SetAttr(4130, 0.0);
			}
		}
	}

	private void TrackTextAnchor(ShapeBase shape)
	{
		if (shape.HasTextBox() && !HasVerticalTextAnchor())
		{
			// The flag stays true once set; the guard above skips the check after that.
			SetHasVerticalTextAnchor(HasVerticalTextAnchor() || (shape is Shape && ((Shape)shape).TextBox.VerticalAnchor != TextBoxAnchor.Top));
		}
	}

	private void QuavaLiofficeMath(Shape shape)
	{
		// && binds tighter than ||, so this means OOXML with compliance above zero, or ODT, or OTT
		// output. Those formats get a full conversion, and every other format only receives the
		// byte form.
		if (context.IsOoxml() && context.GetCompliance() > 0 || context.GetSaveFormat() == SaveFormat.Odt || context.GetSaveFormat() == SaveFormat.Ott)
		{
			OfficeMathConverter.Convert(shape, GetWarningCallback());
			return;
		}
		byte[] data = OfficeMathConverter.ToBytes(shape);
		// Data that is non-empty and does not already end in a zero byte is stored at attribute
		// 780 as a copy one byte longer. Example: 3 bytes become 4. Data that already ends in zero
		// is left as it is.
		if (context.NeedsNullTerminator() && data != null && data.Length != 0 && data[data.Length - 1] != 0)
		{
			shape.GetAttributes()[780] = ArrayHelper.Resize(data, data.Length + 1);
		}
	}

	private static void ResetSchemeColor(ShapeAttributes attributes, int key)
	{
		// Only a value exactly equal to the color built from these fixed components is reset to
		// ColorValue.Empty. Missing keys and other colors are untouched.
		ColorValue schemeColor = ColorValue.FromComponents(239, 17, 0, 0);
		if (attributes.HasValue(key) && (ColorValue)attributes[key] == schemeColor)
		{
			attributes.SetValue(key, ColorValue.Empty);
		}
	}

	private void ConvertImages(ShapeBase shape)
	{
		if (shape.NodeType == NodeType.Shape)
		{
			Shape imageShape = (Shape)shape;
			// Only directly set values for these two keys are converted; values the shape would
			// inherit are not read here.
			int[] keys = new int[2] { 4110, 4111 };
			foreach (int key in keys)
			{
				byte[] bytes = (byte[])shape.GetDirectAttr(key);
				if (bytes != null)
				{
					shape.SetAttr(key, ImageConverter2.Convert(bytes));
				}
			}
			if (imageShape.HasImageBytes())
			{
				byte[] imageBytes = ImageConverter2.Convert(imageShape.ImageData.ImageBytes);
				imageShape.ImageData.ImageBytes = imageBytes;
				// Under LegacyCompatibility, a converted image on a non-rectangle shape with an
				// image fill is moved into the fill.
				if (HasOption(ShapeOption.LegacyCompatibility) && imageShape.HasImageFill() && imageShape.ShapeType != ShapeType.Rectangle)
				{
					imageShape.MoveImageToFill();
				}
			}
		}
	}

	private void AdjustOutsideMargin(ShapeBase shape)
	{
		// Shapes outside any section are not changed.
		if (shape.GetAncestor(NodeType.Section) is Section section)
		{
			CompatSetting setting = context.Document.CompatibilityOptions.GetCompatSettings().Find(StringTable.Get(1247273274));
			// When a fixed compatibility setting has a fixed value, an outside-margin position
			// becomes page-relative. Left grows by the outer margin minus the inner margin
			// converted to points; an equal inner and outer margin adds 0.
			if (setting != null && setting.GetValue() == StringTable.Get(1246925955) && shape.RelativeHorizontalPosition == RelativeHorizontalPosition.OutsideMargin)
			{
				shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
				shape.Left += UnitConverter4.ToPoints(section.GetPageLayout().GetOuterMargin() - section.GetPageLayout().GetInnerMargin());
			}
		}
	}

	private void ExportOleObject(Shape shape)
	{
		// A bound OLE object without an image is attached through the binder, except for ODT and
		// OTT output.
		if (IsBoundOleObject(shape) && !shape.ImageData.HasImage && context.GetSaveFormat() != SaveFormat.Odt && context.GetSaveFormat() != SaveFormat.Ott)
		{
			binder.Attach(shape);
		}
		if (context.Options.UpdateOleResources())
		{
			RewriteResourceText(shape);
		}
		// Nothing is registered when the context does not export OLE objects or the shape has no
		// OLE data.
		if (!context.ExportsOleObjects())
		{
			return;
		}
		ITextFormatter oleData = shape.GetOleData();
		if (oleData == null)
		{
			return;
		}
		CompoundStorage storage = null;
		string progId = shape.OleFormat.ProgId;
		// new Guid(string) throws FormatException if the looked-up text is not GUID-formatted. An
		// empty result only raises a warning, and export continues.
		Guid guid = new Guid(AlgorithmRegistryEntry.GetFriendlyName(progId));
		if (guid == Guid.Empty)
		{
			Warn(WarningType.UnexpectedContent, WarningSource.Shapes, string.Format(StringTable.Get(1247348225), progId));
		}
		if (oleData is EmbeddedObject embeddedObject)
		{
			// Corrupt OLE data produces a data-loss warning and no storage, so the shape is not
			// registered.
			if (shape.IsOleDataCorrupt())
			{
				Warn(WarningType.DataLoss, WarningSource.Doc, StringTable.Get(1247348146));
			}
			else
			{
				storage = OleContainerBuilder.CreateFromEntry(shape.OleFormat.ProgId, embeddedObject, shape.OleFormat.OleIcon);
			}
		}
		else if (oleData.GetOptions() is EmbeddedObjectSource source)
		{
			storage = source.GetContainer();
			// A class id is filled in only when the container has none, so an existing id is kept.
			if (storage != null && storage.GetClassId() == Guid.Empty)
			{
				storage.SetClassId(guid);
			}
		}
		if (storage == null)
		{
			return;
		}
		// Embedded objects need only this registration. Controls also set HasOleControls, linked
		// objects are also listed in LinkedOleObjects, and any other kind throws.
		context.OleObjects[OleContainerBuilder.FormatAsLabel(oleData)] = storage;
		switch (shape.GetOleKind())
		{
		case OleKind.Embedded:
			break;
		case OleKind.Control:
			context.HasOleControls = true;
			break;
		case OleKind.Linked:
			context.LinkedOleObjects[OleContainerBuilder.FormatAsLabel(oleData)] = storage;
			break;
		default:
			throw new InvalidOperationException(StringTable.Get(1247349214));
		}
	}

	private static bool IsBoundOleObject(Shape shape)
	{
		// Bound means an OLE object whose ProgId equals one fixed string.
		return shape.IsOleObject() && shape.OleFormat.ProgId == StringTable.Get(1247767048);
	}

	/// <summary>
	/// The resource text is loaded from the control's storage and written back into the same
	/// storage as a fresh ResourceText built from its text. Nothing is written when no resource
	/// text loads.
	/// </summary>
	private static void RewriteResourceText(Shape shape)
	{
		if (shape.IsOleControl() && shape.OleFormat.GetObjectSource() != null)
		{
			CompoundStorage storage = shape.OleFormat.GetObjectSource().GetContainer();
			ResourceText resourceText = ResourceText.Load(storage);
			if (resourceText != null)
			{
				ResourceText rewrittenText = new ResourceText(resourceText.GetText());
				rewrittenText.Save(storage);
			}
		}
	}

	/// <summary>
	/// Inline shapes and shapes in other stories are untouched. A floating shape in a footnote,
	/// endnote, comment or text box story triggers a hint. A VML shape positioned relative to the
	/// page, horizontally or vertically, is then moved to the last paragraph of the last section
	/// body; any other shape becomes inline.
	/// </summary>
	private void FixWrapInStory(ShapeBase shape, StoryType storyType)
	{
		if (shape.WrapType == WrapType.Inline)
		{
			return;
		}
		switch (storyType)
		{
		case StoryType.Footnotes:
		case StoryType.Endnotes:
		case StoryType.Comments:
		case StoryType.Textbox:
		{
			Warn(WarningType.Hint, WarningSource.Validator, StringTable.Get(1247348078));
			bool isPageRelative = shape.RelativeHorizontalPosition == RelativeHorizontalPosition.Page || shape.RelativeVerticalPosition == RelativeVerticalPosition.Page;
			if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml & isPageRelative)
			{
				if (((Document)shape.Document).LastSection.Body.LastParagraph is CompositeNode lastParagraph)
				{
					lastParagraph.AppendChild(shape);
				}
			}
			else
			{
				shape.WrapType = WrapType.Inline;
			}
			break;
		}
		}
	}

	private void WarnPlainTextShape(ShapeBase shape)
	{
		// Warns only for VML plain-text shapes that have a value at attribute 252.
		if (shape.ShapeType == ShapeType.TextPlainText && shape.MarkupLanguage == ShapeMarkupLanguage.Vml && shape.GetAttributes()[252] != null)
		{
			Warn(WarningType.MajorFormattingLoss, WarningSource.Shapes, StringTable.Get(1247348037));
		}
	}

	/// <summary>
	/// The push happens before the early return, so every DML shape, nested or top-level, needs a
	/// matching EndDmlShape. Only top-level shapes are rendered, registered and checked for layout
	/// in a table cell.
	/// </summary>
	private VisitorAction VisitDmlShape(ShapeBase shape, StoryTypeTracker storyTracker)
	{
		bookmarkProcessor.PushShape(shape);
		FixWrapInStory(shape, storyTracker.CurrentStoryType());
		AdjustOutsideMargin(shape);
		shape.ResolveDefaults();
		SyncTransformSize(shape);
		listStateTracker.Add(shape);
		if (!shape.IsTopLevel)
		{
			return VisitorAction.Continue;
		}
		renderer.RenderTopLevel(shape);
		// A top-level shape that RenderTopLevel took out of the tree is skipped and never
		// registered.
		if (shape.ParentNode == null)
		{
			return VisitorAction.SkipThisNode;
		}
		context.RegisterShape(shape, storyTracker);
		WarnLayoutInCell(shape);
		return VisitorAction.Continue;
	}

	private VisitorAction EndDmlShape(ShapeBase shape)
	{
		bookmarkProcessor.PopShape(shape);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Only top-level text box shapes are affected. Width and height are converted from points into
	/// the transform, and a zero dimension leaves the transform's value unchanged.
	/// </summary>
	private static void SyncTransformSize(ShapeBase shape)
	{
		if (!shape.HasTextBox() || !shape.IsTopLevel)
		{
			return;
		}
		double width = UnitConverter4.FromPoints(shape.Width);
		double height = UnitConverter4.FromPoints(shape.Height);
		ShapeTransform2 transform = shape.GetDrawingData().Transform;
		if (!MathUtil.IsZero(width))
		{
			transform.SetWidth(width);
		}
		if (!MathUtil.IsZero(height))
		{
			transform.SetHeight(height);
		}
	}

	private void ProcessTextBoxChains()
	{
		// Holds the first shape found for each non-empty name. A later shape with the same name
		// only sets HasDuplicateShapeNames.
		Dictionary<string, ShapeBase> shapesByName = new Dictionary<string, ShapeBase>();
		using (IEnumerator<int> enumerator = context.TextBoxIds.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ShapeBase shape = GetShape(enumerator.Current);
				if (StringHelper.HasValue(shape.Name))
				{
					if (shapesByName.ContainsKey(shape.Name))
					{
						context.HasDuplicateShapeNames = true;
					}
					else
					{
						shapesByName[shape.Name] = shape;
					}
				}
				// Only chain starts are merged. A fully circular chain has no start, so its shapes
				// are never merged.
				if (!IsChainStart(shape))
				{
					continue;
				}
				// A start shape with no children gets a paragraph, so there is a composite child
				// to receive moved content.
				if (shape.GetChildNodes(NodeType.Any, isDeep: false).Count == 0)
				{
					shape.AddChild(new Paragraph(context.Document));
				}
				// The walk follows next ids until the lookup yields null. Each non-empty
				// follower's content goes into the start shape's last composite child, and the
				// follower shapes themselves stay in place.
				for (ShapeBase nextShape = GetNextInChain(shape); nextShape != null; nextShape = GetNextInChain(nextShape))
				{
					if (nextShape.GetChildNodes(NodeType.Any, isDeep: false).Count > 0)
					{
						MoveContent(nextShape, GetLastCompositeChild(shape));
					}
				}
			}
		}
		if (!HasVerticalTextAnchor())
		{
			return;
		}
		// Vertical text anchors trigger a data-loss warning only for Doc, Dot and WordML output.
		switch (context.GetSaveFormat())
		{
		case SaveFormat.Doc:
		case SaveFormat.Dot:
			Warn(WarningType.DataLoss, WarningSource.Shapes, StringTable.Get(1247347947));
			break;
		case SaveFormat.WordML:
			Warn(WarningType.DataLoss, WarningSource.Shapes, string.Format(StringTable.Get(1247347887)));
			break;
		}
	}

	private ShapeBase GetShape(int id)
	{
		return context.ShapesById[id];
	}

	private ShapeBase GetNextInChain(ShapeBase shape)
	{
		return GetShape(shape.NextTextBoxId());
	}

	private static void MoveContent(CompositeNode source, CompositeNode target)
	{
		// ToArray takes a snapshot, so moving children out of source does not disturb the loop. A
		// child the target cannot hold is unpacked recursively if it is composite and then
		// removed. A non-composite child the target cannot hold stays in source.
		Node[] children = source.GetChildNodes(NodeType.Any, isDeep: false).ToArray();
		foreach (Node child in children)
		{
			if (child.IsComposite && !target.CanContain(child))
			{
				MoveContent((CompositeNode)child, target);
				child.Remove();
			}
			else if (target.CanContain(child))
			{
				target.AppendChild(child);
			}
		}
	}

	/// <summary>
	/// Returns the last direct child that is composite, or null when there is none.
	/// </summary>
	private static CompositeNode GetLastCompositeChild(CompositeNode node)
	{
		Node lastComposite = null;
		foreach (Node childNode in node.GetChildNodes(NodeType.Any, isDeep: false))
		{
			if (childNode.IsComposite)
			{
				lastComposite = childNode;
			}
		}
		return (CompositeNode)lastComposite;
	}

	/// <summary>
	/// A shape starts a chain when no registered text box names its TextBoxId as the next id.
	/// </summary>
	private bool IsChainStart(ShapeBase shape)
	{
		foreach (int id in context.TextBoxIds)
		{
			if (GetShape(id).NextTextBoxId() == shape.TextBoxId())
			{
				return false;
			}
		}
		return true;
	}

	private bool HasOption(ShapeOption option)
	{
		// True only when every bit of option is set.
		return (options & option) == option;
	}

	internal void FinishShapes()
	{
		// Layout is completed before chains are merged.
		layoutHelper.Complete();
		ProcessTextBoxChains();
	}

	internal void FinishLayout()
	{
		renderer.Invalidate();
	}

	private void Warn(WarningType warningType, WarningSource warningSource, string message)
	{
		// Warnings are dropped when the document has no callback.
		if (GetWarningCallback() != null)
		{
			GetWarningCallback().Warning(new WarningInfo(warningType, warningSource, message));
		}
	}

	private IWarningCallback GetWarningCallback()
	{
		return context.Document.WarningCallback;
	}

	private bool IsLegacyFormat()
	{
		// Doc output, as reported by the context, or WordML counts as legacy.
		if (!context.IsDoc())
		{
			return context.GetSaveFormat() == SaveFormat.WordML;
		}
		return true;
	}

	private bool HasVerticalTextAnchor()
	{
		return hasVerticalTextAnchor;
	}

	private void SetHasVerticalTextAnchor(bool value)
	{
		hasVerticalTextAnchor = value;
	}
}
