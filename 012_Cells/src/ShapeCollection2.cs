/*
 * Keeps the ordered list of drawing objects (CellData) that belong to one owner, which is a
 * worksheet, a ChartItem or a PageSetup, and mirrors additions and removals into the worksheet's
 * typed lists of pictures, text boxes, check boxes, comments, OLE objects and charts. The factory
 * methods build a concrete shape, set its layout, and pass it to Register or AddAndRegister. Those
 * two hand out the next id from lastId, record the shape in the EntryRef store and append it to
 * the inner list. Copy and move methods clone shapes through CloneInto and then shift their anchor
 * cells. Removal goes through RemoveRecursive, which also clears fill links, group membership and
 * image-table slots. Whether the owner is a ChartItem (IsPageBacked) decides which methods run and
 * whether the worksheet lists are touched.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;

internal sealed class ShapeCollection2 : CollectionBase
{
	/// <summary>
	/// Workbook the shapes live in, returned by GetSheet. It supplies OleObjectCount, the sheet
	/// scan used for image-slot bookkeeping, and the same-workbook test in CopyFrom.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private readonly Workbook3 workbook;

	/// <summary>
	/// Worksheet returned by GetManagers, whose typed lists are kept in step with this collection
	/// as shapes are added, cloned and removed.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private readonly Worksheet3 worksheet;

	/// <summary>
	/// Host object. Its runtime type decides the mode: ChartItem means page-backed, PageSetup
	/// blocks grouping, and only a Worksheet3 owner makes RemoveRecursive update the worksheet
	/// lists.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private readonly object owner;

	/// <summary>
	/// Last id handed out. Register and AddAndRegister pre-increment it, so with the start value 0
	/// the first new shape gets id 1. A full cross-workbook copy in CloneInto can raise it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int lastId;

	/// <summary>
	/// Store the shapes are registered in. It is also the source of the image attribute table used
	/// by RemoveRowOrCol and CreateImageFromBytes.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly EntryRef entryRef;

	/// <summary>
	/// Carried over to the target by reference on every CopyFrom.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte[] rawData;

	/// <summary>
	/// Carried over to the target by CopyFrom only when the copy context is a full copy.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string rawName;

	/// <summary>
	/// Side list that stays null until EnsureItems or SetItems sets it. CopyFrom may point it at
	/// the source collection's list, so both collections then share one instance.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList items;

	/// <summary>
	/// Read-only typed view of the inner list. An index outside 0..Count-1 fails in the underlying
	/// ArrayList.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public CellData this[int index]
	{
		get
		{
			return (CellData)base.InnerList[index];
		}
	}

	/// <summary>
	/// An id of -1 asks the document state to produce the store through Measure. Any other id
	/// builds an EntryRef bound to that id. lastId is reset to 0 in both cases.
	/// </summary>
	internal ShapeCollection2(Workbook3 sheet, Worksheet3 worksheet, DocumentState state, object obj, int id)
	{
		owner = obj;
		workbook = sheet;
		this.worksheet = worksheet;
		if (id == -1)
		{
			entryRef = state.Measure(this, state);
		}
		else
		{
			entryRef = new EntryRef(this, state, id);
		}
		lastId = 0;
	}

	/// <summary>
	/// May return null when neither EnsureItems nor SetItems has run yet.
	/// </summary>
	internal ArrayList GetItems()
	{
		return items;
	}

	/// <summary>
	/// Creates the list on first use, so callers that must append can rely on a non-null result.
	/// </summary>
	internal ArrayList EnsureItems()
	{
		if (items == null)
		{
			items = new ArrayList();
		}
		return items;
	}

	internal void SetItems(ArrayList list)
	{
		items = list;
	}

	/// <summary>
	/// Maps the three kinds that exist under both enums to their ShapeKind4 value. Every other
	/// ShapeKind2 value falls back to AutoShape.
	/// </summary>
	internal static ShapeKind4 ResolveKind(ShapeKind2 type)
	{
		if (type == ShapeKind2.Rectangle)
		{
			return ShapeKind4.Rectangle;
		}
		if (type == ShapeKind2.Triangle)
		{
			return ShapeKind4.Triangle;
		}
		if (type == ShapeKind2.Line)
		{
			return ShapeKind4.Line;
		}
		return ShapeKind4.AutoShape;
	}

	/// <summary>
	/// For each shape with a text frame, adds the shape's effects record to the workbook node list,
	/// but only when the frame has more than one paragraph. It then assigns node ids to the frame
	/// starting from 0. Chart shapes additionally hand the workbook node list to their chart
	/// target.
	/// </summary>
	internal void UpdateLayout()
	{
		foreach (CellData shape in this)
		{
			if (shape.TextFrame != null)
			{
				if (shape.Effects != null && shape.TextFrame.GetParagraphCount() > 1)
				{
					GetSheet().GetNodes().AddRecord(shape.Effects.GetRecord());
				}
				NodeCollection.ApplyIds(GetSheet(), shape.GetTextFrame(), 0);
			}
			if (shape.GetKind() == ShapeKind4.Chart)
			{
				((ViewBinding)shape).GetTarget().ApplyNodes(GetSheet().GetNodes());
			}
		}
	}

	/// <summary>
	/// Follows the same walk as UpdateLayout, but resets each text frame instead of numbering it.
	/// Chart targets still receive the workbook node list.
	/// </summary>
	internal void ResetEach()
	{
		foreach (CellData shape in this)
		{
			if (shape.TextFrame != null)
			{
				shape.TextFrame.Reset();
			}
			if (shape.GetKind() == ShapeKind4.Chart)
			{
				((ViewBinding)shape).GetTarget().ApplyNodes(GetSheet().GetNodes());
			}
		}
	}

	internal EntryRef GetStore()
	{
		return entryRef;
	}

	internal DocumentState GetStoreContext()
	{
		return entryRef.GetState();
	}

	/// <summary>
	/// Compares names case-insensitively through string.Compare with ignoreCase set and returns the
	/// first match in list order. Returns null when no shape matches.
	/// </summary>
	public CellData FindByName(string name)
	{
		for (int i = 0; i < Count; i++)
		{
			if (string.Compare(this[i].GetName(), name, true) == 0)
			{
				return this[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null for a shape that reports IsReferenceShape; elsewhere in this class those are
	/// shapes inside a group. The copy is built by CloneInto with a context running from the
	/// source's document to this worksheet. It then gets the given raw offsets, the source's pixel
	/// size, and no primary text.
	/// </summary>
	public CellData CloneShape(CellData source, int left, int top, int right, int bottom)
	{
		if (source.IsReferenceShape())
		{
			return null;
		}
		CopyContext context = new CopyContext(CopyScope.Shapes, source.GetDocument(), GetManagers(), null);
		CellData copy = CloneInto(source, null, context);
		copy.SetRawOffsets(left, top, right, bottom);
		copy.SetWidthPixels(source.GetWidthPixels());
		copy.SetHeightPixels(source.GetHeightPixels());
		copy.SetPrimaryText(null);
		return copy;
	}

	/// <summary>
	/// Despite its name this builds a CheckBoxControl. It is refused with null on a chart-backed
	/// collection, and otherwise also joins the worksheet's check box list.
	/// </summary>
	public CheckBoxControl AddLine(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		if (IsPageBacked())
		{
			return null;
		}
		CheckBoxControl checkBox = new CheckBoxControl(this);
		checkBox.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(checkBox);
		worksheet.GetCheckBoxes().Add(checkBox);
		return checkBox;
	}

	/// <summary>
	/// Allowed in both modes. Only a worksheet-backed collection adds the text box to the
	/// worksheet's text box list.
	/// </summary>
	public SectionLocator AddTextBox(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		SectionLocator textBox = new SectionLocator(this);
		textBox.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(textBox);
		if (!IsPageBacked())
		{
			worksheet.GetTextBoxes().Add(textBox);
		}
		return textBox;
	}

	/// <summary>
	/// Starts from AddTextBox, then removes fill and outline and centres both the text runs and the
	/// colour scheme. A SideExtension with centre placement, built from the frame's default format,
	/// is appended to the text frame.
	/// </summary>
	public SectionLocator AddCenteredText(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		SectionLocator textBox = AddTextBox(row, rowOffset, column, columnOffset, height, width);
		textBox.GetFill().SetFillType(FillKind2.NoFill);
		textBox.GetLine().SetFillType(FillKind2.NoFill);
		textBox.ApplyTextRunSettings(Alignment8.Center);
		textBox.SetColorScheme(Alignment8.Center);
		SideExtension extension = new SideExtension(textBox.GetDocument().GetStyleContext(), null, textBox.GetTextFrame().GetDefaultFormat());
		extension.SetKind(Placement2.Center);
		extension.AddChild(ConfigSource.Centered);
		textBox.GetTextFrame().AddCell(extension);
		return textBox;
	}

	/// <summary>
	/// Refused with null on a chart-backed collection. Otherwise the shape is laid out and
	/// registered, but joins no worksheet list.
	/// </summary>
	public PictureShape2 AddConnector(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		if (IsPageBacked())
		{
			return null;
		}
		PictureShape2 shape = new PictureShape2(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	/// <summary>
	/// Same guard and steps as AddConnector, for a GroupShape.
	/// </summary>
	public GroupShape AddArrow(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		if (IsPageBacked())
		{
			return null;
		}
		GroupShape shape = new GroupShape(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	/// <summary>
	/// This and the following cell-anchored factories up to AddRoundRect have no owner check. They
	/// lay out, register, and add the shape to no worksheet list.
	/// </summary>
	public LinkedBlob AddPanel(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		LinkedBlob shape = new LinkedBlob(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	public TextShape AddCurve(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		TextShape shape = new TextShape(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	public DocumentNode AddPolygon(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		DocumentNode shape = new DocumentNode(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	/// <summary>
	/// The one-cell anchor is set before SetRawLayout so the layout is taken under that anchor. The
	/// text paragraph gets indent 8 and a pooled font name, and the frame's extra state is enabled.
	/// The shape is registered after all of this.
	/// </summary>
	public BlockGroup AddImage(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		BlockGroup shape = new BlockGroup(this);
		shape.GetDrawingContext().GetLimits().SetAnchor(Anchor.OneCell);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		shape.GetTextFrame().GetParagraph().SetIndent(8);
		shape.GetTextFrame().GetParagraph().SetFont(StringPool.Lookup(-187707122), false, LinkTarget.None);
		shape.GetTextFrame().ExtraState.SetEnabled(true);
		Register(shape);
		return shape;
	}

	public PropNode AddEllipse(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		PropNode shape = new PropNode(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	public FieldNode AddRoundRect(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		FieldNode shape = new FieldNode(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	/// <summary>
	/// Guard is the reverse of the cell-anchored factories: only a chart-backed collection accepts
	/// it. The shape is registered first and then anchored two-cell. Note that SetAnchorPoints
	/// receives left before top and width before height.
	/// </summary>
	public FieldNode AddRoundRectSized(int top, int left, int height, int width)
	{
		if (!IsPageBacked())
		{
			return null;
		}
		FieldNode shape = new FieldNode(this);
		Register(shape);
		shape.SetAnchorPoints(Anchor.TwoCell, left, top, width, height);
		return shape;
	}

	/// <summary>
	/// Same chart-only guard and order as AddRoundRectSized, for a text box. The text box is not
	/// added to any worksheet list.
	/// </summary>
	public SectionLocator AddTextBoxSized(int top, int left, int height, int width)
	{
		if (!IsPageBacked())
		{
			return null;
		}
		SectionLocator textBox = new SectionLocator(this);
		Register(textBox);
		textBox.SetAnchorPoints(Anchor.TwoCell, left, top, width, height);
		return textBox;
	}

	/// <summary>
	/// Chart-only. The MethodNode is registered and anchored, and then a DocumentProperties wrapper
	/// around it receives the field kind, title, subject, layout value and both flags.
	/// </summary>
	public CellData AddFormField(FieldKind kind, string title, string subject, int layoutValue, bool flag5, bool flag4, int top, int left, int height, int width)
	{
		if (!IsPageBacked())
		{
			return null;
		}
		MethodNode shape = new MethodNode(this);
		Register(shape);
		shape.SetAnchorPoints(Anchor.TwoCell, left, top, width, height);
		DocumentProperties properties = new DocumentProperties(shape);
		properties.SetFieldKind(kind);
		properties.SetTitle(title);
		properties.SetSubject(subject);
		properties.SetLayoutValue(layoutValue);
		properties.SetFlag5(flag5);
		properties.SetFlag4(flag4);
		return shape;
	}

	/// <summary>
	/// Cell-anchored counterpart of AddFormField with no owner check. The shape is flipped
	/// horizontally and laid out, its properties are set, and it is registered last.
	/// </summary>
	public CellData AddFormFieldFull(FieldKind kind, string title, string subject, int layoutValue, bool flag5, bool flag4, int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		MethodNode shape = new MethodNode(this);
		shape.SetFlipHorizontal(true);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		DocumentProperties properties = new DocumentProperties(shape);
		properties.SetFieldKind(kind);
		properties.SetTitle(title);
		properties.SetSubject(subject);
		properties.SetLayoutValue(layoutValue);
		properties.SetFlag5(flag5);
		properties.SetFlag4(flag4);
		Register(shape);
		return shape;
	}

	/// <summary>
	/// Builds a rectangle without effects or fill that holds the given text in its first run. The
	/// tag is then applied to the text frame using the style of the frame's element at index 1.
	/// </summary>
	public CellData AddTaggedShape(TagSource tag, string text, int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		DataSetCopier shape = new DataSetCopier(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		shape.Effects = null;
		shape.GetFill().SetFillType(FillKind2.NoFill);
		shape.SetFirstRunText(text);
		RelationshipUpdater.Apply(tag, shape.GetTextFrame(), shape.GetTextFrame()[1].GetOrCreateStyle(), false);
		Register(shape);
		return shape;
	}

	public DataSetCopier AddRectangle(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		DataSetCopier shape = new DataSetCopier(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	public TriangleShape AddTriangle(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		TriangleShape shape = new TriangleShape(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	public BitmapShape AddBitmap(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		BitmapShape shape = new BitmapShape(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	/// <summary>
	/// Only Bitmap and Picture are handled; any other kind returns null. Picture data is stored
	/// through AddAndRegister and its returned index recorded. When useImageSize is set and a
	/// format is known, the image's own size replaces width and height. The picture joins the
	/// worksheet's picture list even on a chart-backed collection. Geometry is absolute, using
	/// left, top, width and height.
	/// </summary>
	public CellData AddKindWithData(ShapeKind4 kind, int top, int left, int height, int width, byte[] data, bool useImageSize)
	{
		CellData shape = null;
		if (kind == ShapeKind4.Bitmap)
		{
			shape = new BitmapShape(this);
			Register(shape);
		}
		else if (kind == ShapeKind4.Picture)
		{
			AnnotationField picture = new AnnotationField(this);
			shape = picture;
			if (data != null)
			{
				picture.SetImageIndex(AddAndRegister(picture, data));
				CellFormat format = picture.GetImageFormat();
				if (useImageSize && format != null)
				{
					width = format.Offset;
					height = format.Length;
				}
			}
			else
			{
				Register(shape);
			}
			worksheet.GetPictures().Add(picture);
		}
		if (shape != null)
		{
			shape.SetRawGeometry(Anchor.Absolute, false, left, top, width, height);
		}
		return shape;
	}

	/// <summary>
	/// Takes corner coordinates and converts them to a size only at the end. For example, left 100
	/// and right 400 give a width of 300. Kinds not listed in the switch return null.
	/// </summary>
	public CellData CreateShapeOfKind(ShapeKind4 kind, Anchor anchor, int left, int top, int right, int bottom, byte[] data)
	{
		CellData shape = null;
		switch (kind)
		{
		case ShapeKind4.Bitmap:
			shape = new BitmapShape(this);
			Register(shape);
			break;
		case ShapeKind4.TextBox:
			shape = new SectionLocator(this);
			Register(shape);
			break;
		case ShapeKind4.Line:
			shape = new LineArrowheads(this);
			Register(shape);
			break;
		case ShapeKind4.Ellipse:
			shape = new PropNode(this);
			Register(shape);
			break;
		case ShapeKind4.CheckBox:
			shape = new CheckBoxControl(this);
			Register(shape);
			break;
		case ShapeKind4.Polygon:
			shape = new DocumentNode(this);
			Register(shape);
			break;
		case ShapeKind4.Image:
			shape = new BlockGroup(this);
			Register(shape);
			break;
		case ShapeKind4.Curve:
			shape = new TextShape(this);
			Register(shape);
			break;
		case ShapeKind4.RoundRect:
			shape = new FieldNode(this);
			Register(shape);
			break;
		case ShapeKind4.Triangle:
			shape = new TriangleShape(this);
			Register(shape);
			break;
		case ShapeKind4.Panel:
			shape = new LinkedBlob(this);
			Register(shape);
			break;
		case ShapeKind4.Rectangle:
			shape = new DataSetCopier(this);
			Register(shape);
			break;
		case ShapeKind4.Arrow:
			shape = new GroupShape(this);
			Register(shape);
			break;
		case ShapeKind4.Connector:
			shape = new PictureShape2(this);
			Register(shape);
			break;
		// An OLE object always goes through AddAndRegister, even when data is null, and its stored
		// index is whatever the store returns.
		case ShapeKind4.OleObject:
		{
			EmbeddedOleObject oleObject = new EmbeddedOleObject(this);
			shape = oleObject;
			oleObject.SetStoredIndex(AddAndRegister(shape, data));
			break;
		}
		// With data the picture is stored together with its image bytes; without data it is only
		// registered.
		case ShapeKind4.Picture:
		{
			AnnotationField picture = new AnnotationField(this);
			shape = picture;
			if (data != null)
			{
				picture.SetImageIndex(AddAndRegister(picture, data));
				break;
			}
			Register(shape);
			break;
		}
		case ShapeKind4.Group:
			shape = new Frame2(this);
			Register(shape);
			break;
		case ShapeKind4.Placeholder:
			shape = new CellData(this, ShapeKind4.Placeholder, this);
			Register(shape);
			break;
		}
		if (shape != null)
		{
			shape.SetAnchorPoints(anchor, left, top, right - left, bottom - top);
		}
		return shape;
	}

	public CellData CreateShapeOfKindNoData(ShapeKind4 kind, Anchor anchor, int left, int top, int right, int bottom)
	{
		return CreateShapeOfKind(kind, anchor, left, top, right, bottom, null);
	}

	/// <summary>
	/// Same as CreateShapeScaledWithData with no data.
	/// </summary>
	public CellData CreateShapeScaled(ShapeKind4 kind, Anchor anchor, double left, double top, double right, double bottom)
	{
		return CreateShapeScaledWithData(kind, anchor, left, top, right, bottom, null);
	}

	/// <summary>
	/// Converts fractional coordinates to units where 1.0 equals 4000, truncating toward zero. For
	/// example, 0.25 becomes 1000 and 0.0004 becomes 1.
	/// </summary>
	public CellData CreateShapeScaledWithData(ShapeKind4 kind, Anchor anchor, double left, double top, double right, double bottom, byte[] data)
	{
		int scaledLeft = (int)(left * 4000d);
		int scaledTop = (int)(top * 4000d);
		int scaledRight = (int)(right * 4000d);
		int scaledBottom = (int)(bottom * 4000d);
		return CreateShapeOfKind(kind, anchor, scaledLeft, scaledTop, scaledRight, scaledBottom, data);
	}

	public LineArrowheads AddArrowhead(int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		LineArrowheads shape = new LineArrowheads(this);
		shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		Register(shape);
		return shape;
	}

	/// <summary>
	/// Dispatches to the matching cell-anchored factory, so each branch keeps that factory's owner
	/// guard. CheckBox therefore goes to AddLine and can return null on a chart-backed collection.
	/// Placeholder and any unlisted kind fall to the MethodNode default.
	/// </summary>
	public CellData CreateShapeByKind(ShapeKind4 kind, int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		switch (kind)
		{
		case ShapeKind4.Bitmap:
			return AddBitmap(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Rectangle:
			return AddRectangle(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Line:
			return AddArrowhead(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Triangle:
			return AddTriangle(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Ellipse:
			return AddEllipse(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.CheckBox:
			return AddLine(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Polygon:
			return AddPolygon(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Image:
			return AddImage(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.RoundRect:
			return AddRoundRect(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Curve:
			return AddCurve(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Panel:
			return AddPanel(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Arrow:
			return AddArrow(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Connector:
			return AddConnector(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.TextBox:
			return AddTextBox(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind4.Extended:
		{
			// An extended shape is created with id -1 and registered directly, because no
			// dedicated factory exists for it.
			ExtendedShape extended = new ExtendedShape(this, -1);
			extended.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
			Register(extended);
			return extended;
		}
		default:
		{
			MethodNode shape = new MethodNode(this);
			shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
			Register(shape);
			return shape;
		}
		}
	}

	/// <summary>
	/// Three ShapeKind2 values map to dedicated factories. Every other value becomes a MethodNode
	/// that carries the ShapeKind2 type.
	/// </summary>
	public CellData CreateShapeByDur(ShapeKind2 type, int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		switch (type)
		{
		case ShapeKind2.Rectangle:
			return AddRectangle(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind2.Line:
			return AddArrowhead(row, rowOffset, column, columnOffset, height, width);
		case ShapeKind2.Triangle:
			return AddTriangle(row, rowOffset, column, columnOffset, height, width);
		default:
		{
			MethodNode shape = new MethodNode(this, type);
			shape.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
			Register(shape);
			return shape;
		}
		}
	}

	/// <summary>
	/// Chart-only twin of CreateShapeByDur that anchors two-cell before registering. Unlike the
	/// cell-anchored path, Line here yields a plain LineArrowheads.
	/// </summary>
	public CellData AddShapeByDur(ShapeKind2 type, int top, int left, int height, int width)
	{
		if (!IsPageBacked())
		{
			return null;
		}
		CellData shape;
		switch (type)
		{
		case ShapeKind2.Rectangle:
			shape = new DataSetCopier(this);
			break;
		case ShapeKind2.Line:
			shape = new LineArrowheads(this);
			break;
		case ShapeKind2.Triangle:
			shape = new TriangleShape(this);
			break;
		default:
			shape = new MethodNode(this, type);
			break;
		}
		shape.SetAnchorPoints(Anchor.TwoCell, left, top, width, height);
		Register(shape);
		return shape;
	}

	/// <summary>
	/// Renders an empty brush of the given size to PNG in memory and stores those bytes as the
	/// picture's image. The picture then receives a chart record whose content is built from
	/// valueKind. The record's name is set before Build runs, and the picture is finally marked as
	/// embedded.
	/// </summary>
	public CellData AddEmbeddedImage(ValueKind7 valueKind, int row, int rowOffset, int column, int columnOffset, int height, int width)
	{
		AnnotationField picture = new AnnotationField(this);
		byte[] data = null;
		using (MemoryStream stream = new MemoryStream())
		{
			BrushWrapper brush = new BrushWrapper(height, width);
			brush.Save(stream, ImageFormatCode.Png);
			stream.Flush();
			data = stream.ToArray();
		}
		picture.SetImageIndex(AddAndRegister(picture, data));
		picture.SetRawLayout(row, rowOffset, column, columnOffset, width, height);
		worksheet.GetPictures().Add(picture);
		picture.Chart = new ItemRecord2(true);
		picture.Chart.Content = NodeFactory4.Create(valueKind, null, picture);
		picture.Chart.Name = picture.BuildShapeName();
		picture.Chart.Content.Build();
		picture.SetEmbedded(true);
		return picture;
	}

	/// <summary>
	/// Refused with null on a chart-backed collection. The cell range is validated before anything
	/// is created. A null stream stores a null buffer, and the picture's bounds are the four cell
	/// indexes.
	/// </summary>
	internal AnnotationField AddImageStream(int row, int column, int lastRow, int lastColumn, Stream stream)
	{
		if (IsPageBacked())
		{
			return null;
		}
		FormatUtilities.ValidateRange(row, column, lastRow, lastColumn);
		AnnotationField picture = new AnnotationField(this);
		picture.SetImageIndex(AddAndRegister(picture, (stream == null) ? null : StreamHelper.ReadStreamBytes(stream, false)));
		picture.SetRawBounds(row, column, lastRow, lastColumn);
		worksheet.GetPictures().Add(picture);
		return picture;
	}

	/// <summary>
	/// An empty stream is treated like no stream. Both scales are percentages that must be
	/// positive, or a FormulaException is thrown.
	/// </summary>
	internal AnnotationField AddScaledImageStream(int row, int column, Stream stream, int widthScale, int heightScale)
	{
		byte[] data = (stream == null) ? null : StreamHelper.ReadStreamBytes(stream, false);
		if (data != null && data.Length == 0)
		{
			data = null;
		}
		if (widthScale <= 0 || heightScale <= 0)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187707107));
		}
		AnnotationField picture = null;
		// Bytes in OLE storage format go through CreateImageFromBytes with sizes -1. That call
		// lets the image supply its own size and already adds the picture to the worksheet list,
		// which is why the list add below is skipped for them.
		bool isOle = data != null && BiffStreamReader.IsOleStorage(data);
		if (isOle)
		{
			picture = CreateImageFromBytes(row, 0, column, 0, -1, -1, data, null);
		}
		else
		{
			FormatUtilities.ValidateCell(row, column);
			picture = new AnnotationField(this);
			picture.SetImageIndex(AddAndRegister(picture, data));
		}
		CellFormat format = picture.GetImageFormat();
		int width = 0;
		int height = 0;
		if (format != null)
		{
			// Scales the stored image size and rounds half up. For example, 200 at 150 percent
			// gives 300, and 201 at 50 percent gives 100.5 + 0.5, truncated to 101.
			width = (int)(format.Offset * widthScale / 100f + 0.5);
			height = (int)(format.Length * heightScale / 100f + 0.5);
		}
		picture.SetRawLayout(row, 0, column, 0, height, width);
		if (!isOle)
		{
			worksheet.GetPictures().Add(picture);
		}
		return picture;
	}

	public AnnotationField AddImageFromBytes(int row, int rowOffset, int column, int columnOffset, int height, int width, byte[] data, byte[] image)
	{
		return CreateImageFromBytes(row, rowOffset, column, columnOffset, height, width, data, image);
	}

	/// <summary>
	/// When no preview image is passed, one is rendered from data at the requested size. The
	/// preview, if present, is stored as the picture's image; otherwise the raw data is stored. If
	/// both sizes are negative and a preview exists, the preview's own pixel size is used.
	/// </summary>
	public AnnotationField CreateImageFromBytes(int row, int rowOffset, int column, int columnOffset, int height, int width, byte[] data, byte[] image)
	{
		if (image == null)
		{
			image = ImageUtilities.RenderDocumentToPng(data, width, height);
		}
		AnnotationField picture = new AnnotationField(this);
		picture.SetImageIndex(AddAndRegister(picture, (image == null) ? data : image));
		picture.GetImageFormat();
		if (height < 0 && width < 0 && image != null)
		{
			ScaledRectangle size = ImageUtilities.ReadImageInfo(image);
			width = size.GetWidth();
			height = size.GetHeight();
		}
		picture.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		worksheet.GetPictures().Add(picture);
		// With a preview present, the original data is kept separately as a store attribute, and
		// its index is recorded in the shadow format.
		if (image != null)
		{
			picture.GetShadowFormat().Format = StringPool.Lookup(-187721598);
			picture.GetShadowFormat().ImageIndex = entryRef.GetState().WriteAttribute(data, null);
		}
		return picture;
	}

	/// <summary>
	/// Registers a picture that refers to a file path instead of stored bytes, anchored at the
	/// top-left corner of the given cell.
	/// </summary>
	public AnnotationField AddImageFromPath(int row, int column, int height, int width, string path)
	{
		AnnotationField picture = new AnnotationField(this);
		Register(picture);
		picture.SetSourcePath(path);
		picture.SetRawLayout(row, 0, column, 0, height, width);
		worksheet.GetPictures().Add(picture);
		return picture;
	}

	/// <summary>
	/// Increments the workbook-wide OleObjectCount and uses the new value as this object's link id.
	/// For example, a count of 3 becomes 4 and the object gets link id 4.
	/// </summary>
	public EmbeddedOleObject AddTextShape(int row, int column, int height, int width, string text)
	{
		EmbeddedOleObject oleObject = new EmbeddedOleObject(this);
		Register(oleObject);
		oleObject.SetDisplayString(text);
		GetSheet().OleObjectCount++;
		oleObject.SetLinkId(GetSheet().OleObjectCount);
		oleObject.SetRawLayout(row, 0, column, 0, height, width);
		worksheet.GetOleObjects().Add(oleObject);
		return oleObject;
	}

	/// <summary>
	/// Chart-only. The image size is first scaled by the percentages as in AddScaledImageStream.
	/// The owner can be cast to ChartItem here because IsPageBacked has just confirmed that type.
	/// </summary>
	internal AnnotationField AddScaledImage(int top, int left, Stream stream, int widthScale, int heightScale)
	{
		if (!IsPageBacked())
		{
			return null;
		}
		if (widthScale <= 0 || heightScale <= 0)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187707107));
		}
		AnnotationField picture = new AnnotationField(this);
		picture.SetImageIndex(AddAndRegister(picture, StreamHelper.ReadStreamBytes(stream, false)));
		CellFormat format = picture.GetImageFormat();
		int width = 0;
		int height = 0;
		if (format != null)
		{
			width = (int)(format.Offset * widthScale / 100f + 0.5);
			height = (int)(format.Length * heightScale / 100f + 0.5);
		}
		ChartItem chart = (ChartItem)owner;
		// Converts pixels to the chart's 0..4000 scale against the view size. For example, 300 px
		// on a 600 px wide view gives 2000.
		width = (int)(width * 4000f / chart.GetView().GetWidthPixels() + 0.5);
		height = (int)(height * 4000f / chart.GetView().GetHeightPixels() + 0.5);
		// Clamps the shape so it ends at or before 4000. For example, left 3000 with width 2000 is
		// cut to width 1000.
		if (width + left > 4000)
		{
			width = 4000 - left;
		}
		if (height + top > 4000)
		{
			height = 4000 - top;
		}
		picture.SetAnchorPoints(Anchor.TwoCell, left, top, width, height);
		return picture;
	}

	/// <summary>
	/// Refused with null on a chart-backed collection. Without data the object is still added
	/// through AddAndRegister to get a store entry, but no stored index is recorded. A one-cell
	/// anchor is set before the layout is applied.
	/// </summary>
	public EmbeddedOleObject AddTextFromBytes(int row, int rowOffset, int column, int columnOffset, int height, int width, byte[] data)
	{
		if (IsPageBacked())
		{
			return null;
		}
		FormatUtilities.ValidateCell(row, column);
		EmbeddedOleObject oleObject = new EmbeddedOleObject(this);
		if (data != null)
		{
			oleObject.SetStoredIndex(AddAndRegister(oleObject, data));
		}
		else
		{
			AddAndRegister(oleObject, null);
		}
		oleObject.GetDrawingContext().GetLimits().SetAnchor(Anchor.OneCell);
		oleObject.SetRawLayout(row, rowOffset, column, columnOffset, height, width);
		GetSheet().OleObjectCount++;
		oleObject.SetLinkId(GetSheet().OleObjectCount);
		worksheet.GetOleObjects().Add(oleObject);
		return oleObject;
	}

	internal int GetLastId()
	{
		return lastId;
	}

	/// <summary>
	/// Truncates to 16 bits, so 65537 is stored as 1 and -1 as 65535.
	/// </summary>
	internal void SetLastId(int id)
	{
		lastId = (ushort)id;
	}

	/// <summary>
	/// Copies only comment shapes whose anchor cell lies inside the range. GetBounds2 Width() is
	/// used as the column and Height() as the row. Each copy is placed in the given column but
	/// keeps the source row. Its start offset is 1 in column 0; otherwise LayoutMath computes it
	/// from the preceding column.
	/// </summary>
	public void CopyMatchingPictures(ShapeCollection2 source, CellRange6 range, int column, int row)
	{
		int count = source.Count;
		CellData drawing = null;
		CopyContext context = new CopyContext(CopyScope.Shapes, source.GetManagers(), GetManagers(), null);
		for (int i = 0; i < count; i++)
		{
			CellData shape = source[i];
			if (!shape.IsReferenceShape() && shape.GetKind() == ShapeKind4.Comment)
			{
				DiagramShape bounds = ((SpreadsheetRange)shape).GetBounds2();
				if (bounds.Width() >= range.StartColumn && bounds.Width() <= range.EndColumn && bounds.Height() >= range.StartRow && bounds.Height() <= range.EndRow)
				{
					DiagramShape comment = new DiagramShape(GetManagers().GetComments(), column, bounds.Height());
					comment.Drawing().ApplyBounds((SpreadsheetRange)shape, context);
					drawing = comment.Drawing();
					Register(comment.Drawing());
					GetManagers().GetComments().Add(comment);
					int offset = 1;
					if (column != 0)
					{
						offset = LayoutMath.ComputeOffset(drawing, 0, 0, column - 1, 105);
					}
					drawing.SetStartOffset(offset);
				}
			}
		}
	}

	/// <summary>
	/// Clones non-comment shapes found in range and moves them so the range's top-left cell lands
	/// on column/row. With contained set, the whole shape must sit inside the range. Otherwise it
	/// may start one cell before and end one cell past the range, as long as it overlaps the range.
	/// </summary>
	public void CopyMatchingShapes(ShapeCollection2 source, CellRange6 range, int column, int row, bool contained)
	{
		int count = source.Count;
		int index = 0;
		bool matches = false;
		CopyContext context = new CopyContext(CopyScope.Shapes, source.GetManagers(), GetManagers(), null);
		for (int i = 0; i < count; i++)
		{
			matches = false;
			CellData shape = source[i];
			if (!shape.IsReferenceShape() && shape.GetKind() != ShapeKind4.Comment)
			{
				int left = shape.GetLeft();
				int top = shape.GetTop();
				// An end offset of 0 means the shape stops at the left edge of that cell, so the
				// last cell it covers is one earlier. For example, end column 5 at offset 0 counts
				// as 4.
				int right = (shape.GetWidthCoord() == 0) ? (shape.GetWidth() - 1) : shape.GetWidth();
				int bottom = (shape.GetHeightCoord() == 0) ? (shape.GetHeight() - 1) : shape.GetHeight();
				if (contained)
				{
					if (left >= range.StartColumn && top >= range.StartRow && right <= range.EndColumn && bottom <= range.EndRow)
					{
						matches = true;
					}
				}
				else if (left >= range.StartColumn - 1 && top >= range.StartRow - 1 && left <= range.EndColumn && top <= range.EndRow && right >= range.StartColumn && bottom >= range.StartRow && right <= range.EndColumn + 1 && bottom <= range.EndRow + 1)
				{
					matches = true;
				}
				if (matches)
				{
					// CloneInto appends at the end, so Count read before the call is the index of
					// the new copy, or of its group when it is a group.
					index = Count;
					CloneInto(shape, null, context);
					CellData copy = this[index];
					Anchor anchor = copy.GetRawAnchor();
					// The copy is switched to a one-cell anchor so that moving its start cell
					// moves the whole shape, then its own anchor is restored. For example, with
					// range start column 2, target column 10 and shape left 3, the new left is 11.
					copy.ApplyAnchor(Anchor.OneCell);
					copy.SetLeft(copy.GetLeft() - range.StartColumn + column);
					copy.SetTop(copy.GetTop() - range.StartRow + row);
					copy.ApplyAnchor(anchor);
				}
			}
		}
	}

	/// <summary>
	/// Removes shapes that lie entirely inside the range, skipping comments and grouped shapes.
	/// </summary>
	public void RemoveInRect(CellRange6 range)
	{
		int count = Count;
		int removed = 1;
		for (int i = 0; i < count; i++)
		{
			CellData shape = this[i];
			if (!shape.IsReferenceShape() && shape.GetKind() != ShapeKind4.Comment && shape.GetLeft() >= range.StartColumn && shape.GetTop() >= range.StartRow)
			{
				int right = (shape.GetWidthCoord() == 0) ? (shape.GetWidth() - 1) : shape.GetWidth();
				int bottom = (shape.GetHeightCoord() == 0) ? (shape.GetHeight() - 1) : shape.GetHeight();
				if (right <= range.EndColumn && bottom <= range.EndRow)
				{
					// Walks the index back by the value of CountNodes so shapes that slide down
					// into freed positions are still visited. The -1 floor makes the next pass
					// start at 0. For example, i = 0 with one entry removed gives -1, and the loop
					// continues at 0.
					removed = shape.CountNodes();
					RemoveRecursive(shape);
					i -= removed;
					count -= removed;
					if (i < -1)
					{
						i = -1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Comment shapes are left in place. RemoveAt3 removes them instead.
	/// </summary>
	public void RemoveShape(CellData shape)
	{
		if (shape.GetKind() == ShapeKind4.Comment)
		{
			return;
		}
		RemoveRecursive(shape);
	}

	/// <summary>
	/// Does nothing when source and destination are the same collection and index. Otherwise it
	/// copies count entries of the source worksheet's comments and charts. The shape list itself is
	/// not changed.
	/// </summary>
	internal void MergeAt(ShapeCollection2 source, int sourceIndex, int destIndex, int count, CopyContext context)
	{
		if (sourceIndex == destIndex && source == this)
		{
			return;
		}
		GetManagers().GetComments().CopyRange(source.GetManagers().GetComments(), sourceIndex, destIndex, count);
		GetManagers().GetCharts().CopyRange(source.GetManagers().GetCharts(), sourceIndex, destIndex, count);
	}

	/// <summary>
	/// Clones shapes that lie wholly in the source columns into the destination columns. For
	/// example, sourceColumn 2 with count 3 covers columns 2..4. A destination of 7 gives a shift
	/// of 5, so a shape spanning columns 3..4 lands on 8..9.
	/// </summary>
	internal void ShiftWithin(ShapeCollection2 source, int sourceColumn, int destColumn, int count, CopyContext context)
	{
		if (sourceColumn == destColumn && source == this)
		{
			return;
		}
		int firstColumn = sourceColumn;
		int lastColumn = sourceColumn + count - 1;
		int shift = destColumn - sourceColumn;
		int left = 0;
		int right = 0;
		int end = 0;
		CellData copy = null;
		int shapeCount = source.Count;
		for (int i = 0; i < shapeCount; i++)
		{
			CellData shape = source[i];
			// Shapes with zero pixel width or height, and grouped shapes, are not copied.
			if (shape.GetWidthPixels() < double.Epsilon || shape.GetHeightPixels() < double.Epsilon || shape.IsReferenceShape())
			{
				continue;
			}
			if (shape.GetKind() == ShapeKind4.Comment)
			{
				SpreadsheetRange range = (SpreadsheetRange)shape;
				DiagramShape bounds = range.GetBounds2();
				// A comment whose column falls in the source span is re-added at the same offset
				// from the destination column, on the same row. It is then connected to the source
				// bounds and given the source's pixel size.
				if (bounds.Width() >= sourceColumn && bounds.Width() < sourceColumn + count)
				{
					int index = GetManagers().GetComments().AddAt(destColumn + bounds.Width() - sourceColumn, bounds.Height());
					DiagramShape comment = GetManagers().GetComments()[index];
					comment.ConnectTo(bounds, context);
					comment.Drawing().SetWidthPixels(range.GetWidthPixels());
					comment.Drawing().SetHeightPixels(range.GetHeightPixels());
				}
			}
			else if (shape.GetRawAnchor() != Anchor.Absolute)
			{
				left = shape.GetLeft();
				right = shape.GetWidth();
				// A start offset at the maximum column offset means the shape actually begins at
				// the next column.
				int start = (shape.GetLeftCoord() == Limits.MaxColumnOffset) ? (left + 1) : left;
				end = (shape.GetWidthCoord() == 0) ? (right - 1) : right;
				if (start >= firstColumn && end <= lastColumn)
				{
					copy = CloneInto(shape, null, context);
					// A one-cell copy needs only its start column shifted; a two-cell copy shifts
					// both ends. Shapes with absolute anchors were filtered out above.
					switch (copy.GetRawAnchor())
					{
					case Anchor.OneCell:
						copy.GetDrawingContext().GetLimits().SetColumn(left + shift);
						break;
					case Anchor.TwoCell:
						copy.GetDrawingContext().GetLimits().SetColumn(left + shift);
						copy.GetDrawingContext().GetLimits().SetEndColumn(right + shift);
						break;
					}
				}
			}
		}
	}

	internal void MoveRelative(ShapeCollection2 source, CellRange6 sourceRange, CellRange6 targetRange, CopyContext context)
	{
		int count = source.Count;
		for (int i = 0; i < count; i++)
		{
			CellData shape = source[i];
			if (shape.IsReferenceShape() || shape.GetKind() == ShapeKind4.Comment)
			{
				continue;
			}
			// The shape is viewed as two-cell anchored so both corner cells can be read. Its
			// original anchor is restored at the end, whether or not it was copied.
			Anchor anchor = shape.GetRawAnchor();
			shape.ApplyAnchor(Anchor.TwoCell);
			int top = (shape.GetTopCoord() == Limits.MaxRowOffset) ? (shape.GetTop() + 1) : shape.GetTop();
			int bottom = (shape.GetHeightCoord() == 0) ? (shape.GetHeight() - 1) : shape.GetHeight();
			int left = (shape.GetLeftCoord() == Limits.MaxColumnOffset) ? (shape.GetLeft() + 1) : shape.GetLeft();
			int right = (shape.GetWidthCoord() == 0) ? (shape.GetWidth() - 1) : shape.GetWidth();
			int columnShift = targetRange.StartColumn - sourceRange.StartColumn;
			int rowShift = targetRange.StartRow - sourceRange.StartRow;
			if (top >= sourceRange.StartRow && bottom <= sourceRange.EndRow && left >= sourceRange.StartColumn && right <= sourceRange.EndColumn)
			{
				// Cloning under a one-cell anchor lets the copy move by shifting only its start
				// row and column. The copy then takes back the source's original anchor.
				shape.ApplyAnchor(Anchor.OneCell);
				CellData copy = CloneInto(shape, null, context);
				Limits columnLimits = copy.GetDrawingContext().GetLimits();
				columnLimits.SetColumn(columnLimits.GetColumn() + columnShift);
				Limits rowLimits = copy.GetDrawingContext().GetLimits();
				rowLimits.SetRow(rowLimits.GetRow() + rowShift);
				copy.ApplyAnchor(anchor);
			}
			shape.ApplyAnchor(anchor);
		}
	}

	internal void CopyFrom(ShapeCollection2 source, CopyContext context)
	{
		// An empty target shares the source's item list instance when the copy is full. It also
		// shares it when both collections sit in the same workbook and have the same page-backed
		// mode.
		bool shareItems = false;
		if (Count == 0)
		{
			shareItems = context.IsFullCopy() || (workbook == source.workbook && IsPageBacked() == source.IsPageBacked());
			if (shareItems)
			{
				items = source.items;
			}
		}
		rawData = source.rawData;
		if (context.IsFullCopy())
		{
			rawName = source.rawName;
		}
		foreach (CellData shape in source)
		{
			if (shape.IsReferenceShape())
			{
				continue;
			}
			// Placeholders are never cloned. Only those carrying an external hyperlink are
			// rebuilt, and only when the item list is shared. An attached one is rebuilt through
			// CreateShapeOfKindNoData; any other goes through CreateShapeByKind, whose default
			// branch makes a MethodNode for this kind. Either way only the address and sub-address
			// are copied.
			if (shape.GetKind() == ShapeKind4.Placeholder)
			{
				if (shareItems && shape.Hyperlink != null && !shape.Hyperlink.IsInternal)
				{
					CellData copy;
					if (shape.IsAttached())
					{
						copy = CreateShapeOfKindNoData(ShapeKind4.Placeholder, Anchor.OneCell, 0, 0, 0, 0);
					}
					else
					{
						copy = CreateShapeByKind(ShapeKind4.Placeholder, 0, 0, 0, 0, 0, 0);
					}
					copy.Hyperlink = new HyperlinkInfo();
					copy.Hyperlink.Address = shape.Hyperlink.Address;
					copy.Hyperlink.SubAddress = shape.Hyperlink.SubAddress;
				}
			}
			else
			{
				CloneInto(shape, null, context);
			}
		}
	}

	/// <summary>
	/// Creates a shape of the same kind in this collection, registers it and copies the source into
	/// it. Worksheet lists are updated for charts, comments, text boxes, pictures and OLE objects
	/// only when this collection is not chart-backed. Extended shapes are not cloned and return
	/// null.
	/// </summary>
	internal CellData CloneInto(CellData source, Frame2 group, CopyContext context)
	{
		CellData copy = null;
		switch (source.GetKind())
		{
		case ShapeKind4.Binding:
		{
			ViewBinding2 binding = new ViewBinding2(this, null);
			copy = binding;
			Register(binding);
			binding.Attach((ViewBinding2)source, context);
			break;
		}
		case ShapeKind4.Linked:
		{
			LinkedShape linked = new LinkedShape(this, null);
			copy = linked;
			Register(linked);
			linked.CopyFrom((LinkedShape)source, context);
			break;
		}
		case ShapeKind4.Extended:
			return null;
		case ShapeKind4.Slot:
		{
			SlotRecord slot = new SlotRecord(this);
			copy = slot;
			Register(slot);
			slot.CopyFrom((SlotRecord)source, context);
			break;
		}
		case ShapeKind4.Manifest:
		{
			ManifestEntry entry = new ManifestEntry(this);
			copy = entry;
			Register(entry);
			entry.CopyFrom((ManifestEntry)source, context);
			break;
		}
		case ShapeKind4.Chart:
		{
			// A chart is rebuilt as a new ChartItem on this worksheet. Its view is synchronised
			// from the source and registered as the shape.
			ChartItem chart = new ChartItem(worksheet);
			chart.GetView().Synchronize((ViewBinding)source, context);
			copy = chart.GetView();
			Register(chart.GetView());
			if (!IsPageBacked())
			{
				worksheet.GetCharts().Add(chart);
			}
			break;
		}
		case ShapeKind4.Comment:
		{
			DiagramShape bounds = ((SpreadsheetRange)source).GetBounds2();
			DiagramShape comment = new DiagramShape(GetManagers().GetComments(), bounds.Width(), bounds.Height());
			comment.Drawing().ApplyBounds((SpreadsheetRange)source, context);
			copy = comment.Drawing();
			Register(comment.Drawing());
			if (!IsPageBacked())
			{
				worksheet.GetComments().Add(comment);
			}
			break;
		}
		case ShapeKind4.TextBox:
		{
			SectionLocator textBox = new SectionLocator(this);
			copy = textBox;
			Register(textBox);
			textBox.CopyFrom(source, context);
			if (!IsPageBacked())
			{
				worksheet.GetTextBoxes().Add(textBox);
			}
			break;
		}
		case ShapeKind4.CheckBox:
		{
			CheckBoxControl checkBox = new CheckBoxControl(this);
			copy = checkBox;
			Register(checkBox);
			checkBox.CopyStateFrom((CheckBoxControl)source, context);
			// Check boxes join the check box list of the workbook sheet at this worksheet's index,
			// regardless of mode.
			workbook[worksheet.GetIndex()].GetCheckBoxes().Add(checkBox);
			break;
		}
		case ShapeKind4.Panel:
		{
			LinkedBlob panel = new LinkedBlob(this);
			copy = panel;
			Register(panel);
			panel.CopyFrom((LinkedBlob)source, context);
			break;
		}
		case ShapeKind4.Ellipse:
		{
			PropNode ellipse = new PropNode(this);
			copy = ellipse;
			Register(ellipse);
			ellipse.CopyFrom((PropNode)source, context);
			break;
		}
		case ShapeKind4.Image:
		{
			BlockGroup image = new BlockGroup(this);
			copy = image;
			Register(image);
			image.CopyFrom((BlockGroup)source, context);
			break;
		}
		case ShapeKind4.RoundRect:
		{
			FieldNode roundRect = new FieldNode(this);
			copy = roundRect;
			Register(roundRect);
			roundRect.CopyFrom(source, context);
			break;
		}
		case ShapeKind4.Polygon:
		{
			DocumentNode polygon = new DocumentNode(this);
			copy = polygon;
			Register(polygon);
			polygon.CopyFrom((DocumentNode)source, context);
			break;
		}
		case ShapeKind4.Curve:
		{
			TextShape curve = new TextShape(this);
			copy = curve;
			Register(curve);
			curve.CopyFrom((TextShape)source, context);
			break;
		}
		case ShapeKind4.Arrow:
		{
			GroupShape arrow = new GroupShape(this);
			copy = arrow;
			Register(arrow);
			arrow.CopyFrom((GroupShape)source, context);
			break;
		}
		case ShapeKind4.Connector:
		{
			PictureShape2 connector = new PictureShape2(this);
			copy = connector;
			Register(connector);
			connector.CopyFrom((PictureShape2)source, context);
			break;
		}
		case ShapeKind4.Group:
		{
			Frame2 sourceGroup = (Frame2)source;
			Frame2 newGroup = new Frame2(this);
			copy = newGroup;
			Register(newGroup);
			newGroup.CopyFrom(sourceGroup, context);
			// Children are cloned recursively with the new group passed in, so each child copy is
			// attached to it. A group without children gets its bounds reset instead.
			CellData[] children = sourceGroup.GetChildren();
			if (children != null && children.Length != 0)
			{
				foreach (CellData child in children)
				{
					CloneInto(child, newGroup, context);
				}
			}
			else
			{
				newGroup.ResetBounds();
			}
			break;
		}
		case ShapeKind4.Picture:
		{
			AnnotationField picture = new AnnotationField(this);
			Register(picture);
			copy = picture;
			picture.CopyFrom((AnnotationField)source, context);
			if (!IsPageBacked())
			{
				worksheet.GetPictures().Add(picture);
			}
			break;
		}
		case ShapeKind4.OleObject:
		{
			// For this kind and the ones that follow, the copy is taken before Register. Register
			// assigns a new id only when the copy's cached order is still 0 after copying.
			EmbeddedOleObject oleObject = new EmbeddedOleObject(this);
			copy = oleObject;
			oleObject.CopyFrom((EmbeddedOleObject)source, context);
			Register(oleObject);
			if (!IsPageBacked())
			{
				worksheet.GetOleObjects().Add(oleObject);
			}
			break;
		}
		case ShapeKind4.Line:
		{
			LineArrowheads line = new LineArrowheads(this);
			copy = line;
			line.CopyFrom(source, context);
			Register(line);
			break;
		}
		case ShapeKind4.Bitmap:
		{
			BitmapShape bitmap = new BitmapShape(this);
			copy = bitmap;
			bitmap.CopyFrom((BitmapShape)source, context);
			Register(bitmap);
			break;
		}
		case ShapeKind4.Triangle:
		{
			TriangleShape triangle = new TriangleShape(this);
			copy = triangle;
			triangle.CopyFrom(source, context);
			Register(triangle);
			break;
		}
		case ShapeKind4.Polyline:
		{
			PolylineShape polyline = new PolylineShape(this);
			copy = polyline;
			polyline.CopyFrom(source, context);
			Register(polyline);
			break;
		}
		case ShapeKind4.Rectangle:
		{
			DataSetCopier rectangle = new DataSetCopier(this);
			copy = rectangle;
			rectangle.CopyFrom((DataSetCopier)source, context);
			Register(rectangle);
			break;
		}
		case ShapeKind4.AutoShape:
		{
			MethodNode sourceShape = (MethodNode)source;
			MethodNode autoShape = new MethodNode(this);
			copy = autoShape;
			autoShape.CopyFrom(sourceShape, context);
			// The AutoShape copy is left out of the list only when the source is a grouped shape
			// and the copy reports itself attached.
			if (!sourceShape.IsReferenceShape() || !autoShape.IsAttached())
			{
				Register(autoShape);
			}
			break;
		}
		default:
			copy = new CellData(this, source.GetKind(), this);
			copy.CopyFrom(source, context);
			Register(copy);
			break;
		}
		// Across workbooks, a partial copy drops the owner of the copied attributes. A full copy
		// keeps the source's id and raises lastId to match. For example, source id 12 with lastId
		// 5 gives the copy id 12 and sets lastId to 12.
		if (!ReferenceEquals(GetSheet(), source.GetPresentation()) && copy.GetAttributes() != null && !context.IsFullCopy())
		{
			copy.GetAttributes().Owner = null;
		}
		if (!ReferenceEquals(GetSheet(), source.GetPresentation()) && context.IsFullCopy() && source.GetCachedOrder() != copy.GetCachedOrder())
		{
			copy.SetCachedOrder(source.GetCachedOrder());
			if (lastId < copy.GetCachedOrder())
			{
				lastId = copy.GetCachedOrder();
			}
		}
		if (group != null)
		{
			group.AddChild(copy);
		}
		return copy;
	}

	/// <summary>
	/// Grouping is refused with null when the owner is a PageSetup. Otherwise the group is
	/// registered and then takes the shapes as children.
	/// </summary>
	public Frame2 AddGroupOf(CellData[] shapes)
	{
		if (IsHowContainer())
		{
			return null;
		}
		Frame2 group = new Frame2(this);
		Register(group);
		group.AddChildren(shapes);
		return group;
	}

	/// <summary>
	/// Every shape is locked first, before any geometry changes. Then each one's raw bounds are
	/// moved by the group's offset into absolute geometry and the shape is attached. For example,
	/// bounds (10, 20) with offset (100, 50) become (110, 70).
	/// </summary>
	internal void ReparentAll(Frame2 group, CellData[] shapes)
	{
		for (int i = 0; i < shapes.Length; i++)
		{
			shapes[i].GetDrawingContext().GetGroupInfo().SetLocked(true);
		}
		double offsetX = group.GetOffset().X;
		double offsetY = group.GetOffset().Y;
		for (int i = 0; i < shapes.Length; i++)
		{
			double[] bounds = shapes[i].GetRawData().GetBounds();
			shapes[i].SetRawGeometry(Anchor.Absolute, false, bounds[0] + offsetX, bounds[1] + offsetY, bounds[2], bounds[3]);
			group.AddChild(shapes[i]);
		}
	}

	public void UngroupOne(Frame2 group)
	{
		group.Ungroup();
	}

	/// <summary>
	/// Goes straight to RemoveRecursive, so unlike Remove it also deletes comments.
	/// </summary>
	public void RemoveAt3(int index)
	{
		RemoveRecursive(this[index]);
	}

	public void Remove(CellData shape)
	{
		RemoveShape(shape);
	}

	/// <summary>
	/// Empties the shape list and releases the store entries. The worksheet's typed lists are
	/// cleared only when this collection is not chart-backed.
	/// </summary>
	public void Clear2()
	{
		ClearItems();
		if (!IsPageBacked())
		{
			GetManagers().GetCharts().Clear();
			GetManagers().GetPictures().Clear();
			GetManagers().GetTextBoxes().Clear();
			GetManagers().GetCheckBoxes().Clear();
			GetManagers().GetComments().Clear();
			GetManagers().GetOleObjects().Clear();
		}
	}

	internal void ClearItems()
	{
		// Count is read before clearing so Release receives the number of entries that were
		// removed.
		int count = base.InnerList.Count;
		base.InnerList.Clear();
		GetStore().Release(count);
	}

	/// <summary>
	/// Refreshes rendering for every shape. For chart bindings it also refreshes the chart's own
	/// shapes, except those with the wrap flag set and nested charts.
	/// </summary>
	public void RefreshAll()
	{
		for (int i = 0; i < Count; i++)
		{
			this[i].ApplyRenderingUpdate();
			ViewBinding binding = this[i] as ViewBinding;
			if (binding == null)
			{
				continue;
			}
			foreach (CellData shape in binding.TargetValue().GetShapes())
			{
				if (shape.GetWrapFlag())
				{
					continue;
				}
				if (shape.GetKind() != ShapeKind4.Chart)
				{
					shape.ApplyRenderingUpdate();
				}
			}
		}
	}

	internal void RemoveAtIndex(int index)
	{
		RemoveRecursive(this[index]);
	}

	/// <summary>
	/// FillFormat Row and EndRow hold list positions of other shapes, with -1 meaning none. A
	/// negative delta describes removing -delta entries at index. Links into the removed block
	/// become -1, and links beyond it move down. For example, index 3 and delta -2 give a block of
	/// 3..4: a link to 4 becomes -1, a link to 7 becomes 5, and a link to 2 is unchanged.
	/// </summary>
	private void ShiftFillReferences(int index, int delta)
	{
		if (delta == 0)
		{
			return;
		}
		if (delta < 0)
		{
			int last = index - delta - 1;
			for (int i = 0; i < Count; i++)
			{
				// Entries inside the removed block are about to disappear, so their own links are
				// not adjusted.
				if (i >= index && i <= last)
				{
					continue;
				}
				CellRange2 range = this[i].FillFormat;
				if (range == null)
				{
					continue;
				}
				if (range.Row != -1 && range.Row >= index)
				{
					if (range.Row <= last)
					{
						range.Row = -1;
					}
					else
					{
						range.Row += delta;
						if (range.Row < 0)
						{
							range.Row = -1;
						}
					}
				}
				if (range.EndRow != -1 && range.EndRow >= index)
				{
					if (range.EndRow <= last)
					{
						range.EndRow = -1;
					}
					else
					{
						range.EndRow += delta;
						if (range.EndRow < 0)
						{
							range.EndRow = -1;
						}
					}
				}
			}
			return;
		}
		// A positive delta describes an insertion: every link at or after index moves up by delta.
		for (int i = 0; i < Count; i++)
		{
			CellRange2 range = this[i].FillFormat;
			if (range != null)
			{
				if (range.Row != -1 && range.Row >= index)
				{
					range.Row += delta;
				}
				if (range.EndRow != -1 && range.EndRow >= index)
				{
					range.EndRow += delta;
				}
			}
		}
	}

	internal void RemoveAndShift(int index)
	{
		// Links are adjusted while the positions still match the list, and only then is the entry
		// removed.
		ShiftFillReferences(index, -1);
		base.InnerList.RemoveAt(index);
	}

	/// <summary>
	/// An index at or past Count appends. Nothing is registered, so no id is assigned.
	/// </summary>
	internal void InsertAt(int index, CellData shape)
	{
		if (index < Count)
		{
			base.InnerList.Insert(index, shape);
			return;
		}
		base.InnerList.Add(shape);
	}

	/// <summary>
	/// Removes from the inner list only, leaving links, the store and the worksheet lists
	/// untouched.
	/// </summary>
	internal void RemoveItem(CellData shape)
	{
		base.InnerList.Remove(shape);
	}

	/// <summary>
	/// Removes the first shape whose id matches. Returning at once matters, because continuing the
	/// foreach after RemoveRecursive changes the inner ArrayList would throw.
	/// </summary>
	internal void RemoveById(int id)
	{
		foreach (CellData shape in this)
		{
			if (shape.GetCachedOrder() == id)
			{
				RemoveRecursive(shape);
				return;
			}
		}
	}

	internal void ApplyTo(CellRange6 range, int value)
	{
		foreach (CellData shape in this)
		{
			shape.ValidateHorizontalResize(range, value);
		}
	}

	/// <summary>
	/// Runs from the end so that removing entry i leaves the positions still to be visited
	/// unchanged. With commentsOnly set, only comment shapes are tested. The worksheet's comment
	/// list is refreshed afterwards.
	/// </summary>
	internal void RemoveInArea(int first, int second, int third, int fourth, bool commentsOnly)
	{
		for (int i = Count - 1; i > -1; i--)
		{
			if (commentsOnly)
			{
				if (this[i].GetKind() == ShapeKind4.Comment && this[i].TryAdjustHorizontal(first, second, third, fourth))
				{
					RemoveAt3(i);
				}
			}
			else if (this[i].TryAdjustHorizontal(first, second, third, fourth))
			{
				RemoveAt3(i);
			}
		}
		worksheet.GetComments().Refresh();
	}

	internal void ApplyOffset(CellRange6 range, int value)
	{
		foreach (CellData shape in this)
		{
			shape.ValidateVerticalResize(range, value);
		}
	}

	/// <summary>
	/// Vertical counterpart of RemoveInArea, with no comment filter and no comment refresh.
	/// </summary>
	internal void RemoveWithin(int first, int second, int third, int fourth)
	{
		for (int i = Count - 1; i > -1; i--)
		{
			if (this[i].TryAdjustVertical(first, second, third, fourth))
			{
				RemoveAt3(i);
			}
		}
	}

	/// <summary>
	/// Must run before the shape leaves the list, because the shape's position is read from its
	/// owner. Links to that position become -1 and later ones drop by one. For example, position 2
	/// turns a link to 2 into -1 and a link to 5 into 4.
	/// </summary>
	private void DetachFillReferences(CellData shape)
	{
		int index = shape.FindIndexInOwner();
		foreach (object item in this)
		{
			CellRange2 range = ((CellData)item).FillFormat;
			if (range == null)
			{
				continue;
			}
			if (range.Row == index)
			{
				range.Row = -1;
			}
			else if (range.Row > index)
			{
				range.Row--;
			}
			if (range.EndRow == index)
			{
				range.EndRow = -1;
			}
			else if (range.EndRow > index)
			{
				range.EndRow--;
			}
		}
	}

	/// <summary>
	/// Group children are removed first, depth first. A grouped shape is unlinked from its parent's
	/// child list. Its fill links are cleared before it leaves the inner list.
	/// </summary>
	internal void RemoveRecursive(CellData shape)
	{
		if (shape.IsGroupContainer())
		{
			CellData[] children = ((Frame2)shape).GetChildren();
			if (children != null && children.Length != 0)
			{
				foreach (CellData child in children)
				{
					RemoveRecursive(child);
				}
			}
		}
		if (shape.IsReferenceShape())
		{
			Frame2 parentGroup = shape.GetParentGroup();
			if (parentGroup.GetChildList() != null)
			{
				for (int i = 0; i < parentGroup.GetChildList().Count; i++)
				{
					if (parentGroup.GetChildList()[i] == (object)shape)
					{
						parentGroup.GetChildList().RemoveAt(i);
						break;
					}
				}
			}
		}
		DetachFillReferences(shape);
		base.InnerList.Remove(shape);
		// The worksheet lists are updated only when the owner is a worksheet. A removed picture
		// also gives up its image slot, and a removed polygon lowers the store's span count by
		// one.
		if (owner is Worksheet3)
		{
			switch (shape.GetKind())
			{
			case ShapeKind4.Picture:
			{
				AnnotationField picture = (AnnotationField)shape;
				worksheet.GetPictures().Remove(picture);
				RemoveRowOrCol(picture.GetImageIndex());
				break;
			}
			case ShapeKind4.TextBox:
				worksheet.GetTextBoxes().Remove((SectionLocator)shape);
				break;
			case ShapeKind4.Comment:
				worksheet.GetComments().Remove(((SpreadsheetRange)shape).GetBounds2());
				break;
			case ShapeKind4.OleObject:
				worksheet.GetOleObjects().Remove((EmbeddedOleObject)shape);
				break;
			case ShapeKind4.CheckBox:
				worksheet.GetCheckBoxes().Remove((CheckBoxControl)shape);
				break;
			case ShapeKind4.Chart:
				worksheet.GetCharts().Remove(((ViewBinding)shape).GetTarget());
				break;
			case ShapeKind4.Polygon:
			{
				SpanInfo span = GetStore().GetSpanInfo();
				int count = span.GetCount();
				span.SetCount(count - 1);
				break;
			}
			}
		}
		// A group left with no children is removed as well, which can cascade up through nested
		// groups.
		if (shape.IsReferenceShape())
		{
			Frame2 emptyGroup = shape.GetParentGroup();
			if (emptyGroup.GetChildList() == null || emptyGroup.GetChildList().Count == 0)
			{
				RemoveRecursive(emptyGroup);
			}
		}
	}

	/// <summary>
	/// imageIndex is 1-based in the store's attribute table, and 0 means no image. A slot still
	/// used by any shape in the workbook is blanked to -1 so other indexes stay valid. An unused
	/// slot is deleted and every later reference is renumbered. For example, deleting slot 3 turns
	/// references to 4 into 3.
	/// </summary>
	internal void RemoveRowOrCol(int imageIndex)
	{
		if (imageIndex == 0)
		{
			return;
		}
		if (IsReferencedBy(imageIndex))
		{
			entryRef.GetState().GetAttributes().SetAt(imageIndex - 1, -1);
			return;
		}
		if (imageIndex <= entryRef.GetState().GetAttributes().Count)
		{
			entryRef.GetState().GetAttributes().RemoveAt(imageIndex - 1);
			ShiftRefs(imageIndex);
		}
	}

	/// <summary>
	/// Scans every sheet in the workbook that has a drawing and at least one shape.
	/// </summary>
	internal bool IsReferencedBy(int imageIndex)
	{
		for (int i = 0; i < GetSheet().Count; i++)
		{
			Worksheet3 sheet = GetSheet()[i];
			if (sheet.GetDrawing() != null && sheet.GetShapes().Count > 0 && sheet.GetShapes().HasShapeWithId(imageIndex))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The fill resource index is 0-based, so 1 is added before comparing it with the 1-based
	/// imageIndex.
	/// </summary>
	internal bool IsLinkedTo(int imageIndex, CellData shape)
	{
		if (shape.Formatting != null && shape.Formatting.FillData != null && shape.Formatting.FillData.GetFillType() == FillKind2.Picture && shape.GetFill().GetResource().ImageIndex + 1 == imageIndex)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Charts ask their target. Pictures, OLE objects, AutoShapes and slots are matched by the
	/// integer property 16644 (0 means unset), by a picture fill, or, for pictures, by the 0-based
	/// shadow image index. All other kinds are matched by picture fill only.
	/// </summary>
	internal bool HasShapeWithId(int imageIndex)
	{
		foreach (CellData shape in this)
		{
			ShapeKind4 kind = shape.GetKind();
			switch (kind)
			{
			case ShapeKind4.Chart:
				if (((ViewBinding)shape).GetTarget().UsesId(imageIndex))
				{
					return true;
				}
				break;
			case ShapeKind4.Picture:
			case ShapeKind4.OleObject:
			case ShapeKind4.AutoShape:
			case ShapeKind4.Slot:
			{
				int propertyValue = shape.GetDrawingContext().GetProperties().GetInt(16644, 0);
				if (propertyValue != 0 && propertyValue == imageIndex)
				{
					return true;
				}
				if (IsLinkedTo(imageIndex, shape))
				{
					return true;
				}
				if (shape.GetKind() != ShapeKind4.Picture)
				{
					break;
				}
				AnnotationField picture = shape as AnnotationField;
				if (picture.HasShadowImage() && picture.Shadow.ImageIndex != -1 && picture.Shadow.ImageIndex + 1 == imageIndex)
				{
					return true;
				}
				break;
			}
			default:
				if (IsLinkedTo(imageIndex, shape))
				{
					return true;
				}
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// Renumbers image references in every sheet that has a drawing and shapes.
	/// </summary>
	internal void ShiftRefs(int imageIndex)
	{
		for (int i = 0; i < GetSheet().Count; i++)
		{
			Worksheet3 sheet = GetSheet()[i];
			if (sheet.GetDrawing() != null && sheet.GetShapes().Count > 0)
			{
				sheet.GetShapes().RenumberAfter(imageIndex);
			}
		}
	}

	/// <summary>
	/// Lowers a picture-fill index whose 1-based value is at or past the deleted slot. An index of
	/// -1 is left alone.
	/// </summary>
	private void DecrementImageIndex(int imageIndex, CellData shape)
	{
		if (shape.Formatting != null && shape.Formatting.FillData != null && shape.Formatting.FillData.GetFillType() == FillKind2.Picture)
		{
			BinaryResource resource = shape.GetFill().GetResource();
			if (resource.ImageIndex != -1 && resource.ImageIndex + 1 >= imageIndex)
			{
				resource.ImageIndex--;
			}
		}
	}

	/// <summary>
	/// Mirrors HasShapeWithId. The property value and the shadow index are lowered when above
	/// imageIndex, fill indexes when at or above it, and charts renumber their own references.
	/// </summary>
	internal void RenumberAfter(int imageIndex)
	{
		foreach (CellData shape in this)
		{
			ShapeKind4 kind = shape.GetKind();
			switch (kind)
			{
			case ShapeKind4.Chart:
				((ViewBinding)shape).GetTarget().RenumberAfter(imageIndex);
				break;
			case ShapeKind4.Picture:
			case ShapeKind4.OleObject:
			case ShapeKind4.AutoShape:
			case ShapeKind4.Slot:
			{
				int propertyValue = shape.GetDrawingContext().GetProperties().GetInt(16644, 0);
				if (propertyValue != 0 && propertyValue > imageIndex)
				{
					shape.GetDrawingContext().GetProperties().SetValue(16644, AccessMode.Default, propertyValue - 1);
				}
				DecrementImageIndex(imageIndex, shape);
				if (shape.GetKind() != ShapeKind4.Picture)
				{
					break;
				}
				AnnotationField picture = shape as AnnotationField;
				if (picture.HasShadowImage() && picture.Shadow.ImageIndex != -1 && picture.Shadow.ImageIndex + 1 > imageIndex)
				{
					picture.Shadow.ImageIndex--;
				}
				break;
			}
			default:
				DecrementImageIndex(imageIndex, shape);
				break;
			}
		}
	}

	/// <summary>
	/// Only a shape whose id is still 0 gets the next id and is stored with the image bytes. The
	/// store's result, usually the image index, is returned. A shape that already has an id returns
	/// 0 but is still appended, so calling this twice adds it twice.
	/// </summary>
	internal int AddAndRegister(CellData shape, byte[] imageBuffer)
	{
		int result = 0;
		if (shape.GetCachedOrder() == 0)
		{
			lastId++;
			shape.SetCachedOrder(lastId);
			result = entryRef.Register(shape, imageBuffer);
		}
		base.InnerList.Add(shape);
		return result;
	}

	/// <summary>
	/// Same as AddAndRegister without image bytes. The shape is appended on every call, whether or
	/// not it was new.
	/// </summary>
	internal void Register(CellData shape)
	{
		if (shape.GetCachedOrder() == 0)
		{
			lastId++;
			shape.SetCachedOrder(lastId);
			entryRef.Register(shape);
		}
		base.InnerList.Add(shape);
	}

	/// <summary>
	/// Appends without assigning an id or touching the store.
	/// </summary>
	internal void AppendToList(CellData shape, Stream stream)
	{
		base.InnerList.Add(shape);
	}

	internal bool IsPageBacked()
	{
		return owner is ChartItem;
	}

	internal bool IsHowContainer()
	{
		return owner is PageSetup;
	}

	internal object GetHost()
	{
		return owner;
	}

	/// <summary>
	/// Returns a new empty ArrayList on every call.
	/// </summary>
	internal ArrayList CreateEmptyList(ShapeKind4 kind)
	{
		return new ArrayList();
	}

	internal Workbook3 GetSheet()
	{
		return workbook;
	}

	internal Worksheet3 GetManagers()
	{
		return worksheet;
	}

	/// <summary>
	/// True when at least one shape has the Image kind.
	/// </summary>
	internal bool HasSpecialKind()
	{
		foreach (CellData shape in this)
		{
			if (shape.GetKind() == ShapeKind4.Image)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Offers each shape's chart data, attributes and three byte payloads to the visitor, and
	/// returns as soon as the visitor reports it has stopped. A payload for which Visit returns
	/// true is replaced by the visitor's result.
	/// </summary>
	internal void Accept(Visitor visitor)
	{
		if (Count < 1)
		{
			return;
		}
		bool tracking = visitor.IsTracking();
		EvalContext2 context = visitor.GetEvalContext();
		foreach (CellData shape in this)
		{
			// A chart is handed to its target only when the visitor enters chart context.
			// Afterwards shape context is entered again and the chart's own payloads are skipped.
			if (shape.GetKind() == ShapeKind4.Chart && visitor.Enter(Context2.ChartData))
			{
				((ViewBinding)shape).GetTarget().Accept(visitor);
				if (visitor.IsStopped())
				{
					return;
				}
				visitor.Enter(Context2.ShapeData);
				continue;
			}
			if (tracking)
			{
				context.CurrentShape = shape;
			}
			if (shape.GetAttributes() != null)
			{
				shape.GetAttributes().Accept(visitor);
				if (visitor.IsStopped())
				{
					return;
				}
			}
			byte[] data = shape.ImageBytes;
			if (data != null)
			{
				if (visitor.Visit(data, 0, data.Length))
				{
					shape.ImageBytes = visitor.GetResult();
				}
				if (visitor.IsStopped())
				{
					return;
				}
			}
			data = shape.SecondaryImageBytes;
			if (data != null)
			{
				if (visitor.Visit(data, 0, data.Length))
				{
					shape.SecondaryImageBytes = visitor.GetResult();
				}
				if (visitor.IsStopped())
				{
					return;
				}
			}
			data = shape.ExtraData;
			if (data != null && visitor.Visit(data, 0, data.Length))
			{
				shape.ExtraData = visitor.GetResult();
			}
		}
	}

	/// <summary>
	/// ANDs the flags with two fixed masks; the result is zero only when none of the bits common to
	/// both masks is set.
	/// </summary>
	internal static bool IsFlagClear(RecordFlags flags)
	{
		return ((int)flags & 402653952 & -402653441) == 0;
	}

	/// <summary>
	/// Builds an empty shape of the given kind, checked against record flags. Most kinds return
	/// null when IsFlagClear holds, while OLE objects, pictures and charts each require their own
	/// flag bit. Check boxes, text boxes, pictures and charts join the worksheet lists only when
	/// not chart-backed. OLE objects always join, and each one bumps OleObjectCount for its link
	/// id.
	/// </summary>
	internal CellData CreateShape(ShapeKind4 kind, ShapeKind2 shapeKind, RecordFlags flags)
	{
		CellData shape = null;
		switch (kind)
		{
		case ShapeKind4.Line:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new LineArrowheads(this);
			break;
		case ShapeKind4.Ellipse:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new PropNode(this);
			break;
		case ShapeKind4.ScrollBar:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new ScrollBarShape(this);
			break;
		case ShapeKind4.CheckBox:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new CheckBoxControl(this);
			if (!IsPageBacked())
			{
				GetManagers().GetCheckBoxes().Add((CheckBoxControl)shape);
			}
			break;
		case ShapeKind4.Polygon:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new DocumentNode(this);
			break;
		case ShapeKind4.Image:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new BlockGroup(this);
			break;
		case ShapeKind4.RoundRect:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new FieldNode(this);
			break;
		case ShapeKind4.Curve:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new TextShape(this);
			break;
		case ShapeKind4.Triangle:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new TriangleShape(this);
			break;
		case ShapeKind4.Panel:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new LinkedBlob(this);
			break;
		case ShapeKind4.Rectangle:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new DataSetCopier(this);
			break;
		case ShapeKind4.Arrow:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new GroupShape(this);
			break;
		case ShapeKind4.Connector:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new PictureShape2(this);
			break;
		case ShapeKind4.TextBox:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new SectionLocator(this);
			if (!IsPageBacked())
			{
				GetManagers().GetTextBoxes().Add((SectionLocator)shape);
			}
			break;
		case ShapeKind4.Bitmap:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new BitmapShape(this);
			break;
		case ShapeKind4.OleObject:
		{
			if ((flags & RecordFlags.OleObject) == 0)
			{
				return null;
			}
			EmbeddedOleObject oleObject = new EmbeddedOleObject(this);
			shape = oleObject;
			GetSheet().OleObjectCount++;
			oleObject.SetLinkId(GetSheet().OleObjectCount);
			worksheet.GetOleObjects().Add(oleObject);
			break;
		}
		case ShapeKind4.Picture:
		{
			if ((flags & RecordFlags.Picture) == 0)
			{
				return null;
			}
			AnnotationField picture = new AnnotationField(this);
			shape = picture;
			if (!IsPageBacked())
			{
				worksheet.GetPictures().Add(picture);
			}
			break;
		}
		case ShapeKind4.Group:
			if (IsFlagClear(flags))
			{
				return null;
			}
			shape = new Frame2(this);
			break;
		case ShapeKind4.Chart:
		{
			if ((flags & RecordFlags.Chart) == 0)
			{
				return null;
			}
			ChartItem chart = new ChartItem(GetManagers());
			shape = chart.GetView();
			if (!IsPageBacked())
			{
				worksheet.GetCharts().Add(chart);
			}
			break;
		}
		// Kinds not listed fall back on the ShapeKind2 value to pick a concrete class, with
		// MethodNode as the last resort.
		default:
			if (IsFlagClear(flags))
			{
				return null;
			}
			switch (shapeKind)
			{
			case ShapeKind2.Rectangle:
				shape = new DataSetCopier(this);
				break;
			case ShapeKind2.Line:
				shape = new LineArrowheads(this);
				break;
			case ShapeKind2.Triangle:
				shape = new TriangleShape(this);
				break;
			case ShapeKind2.Bitmap:
				shape = new BitmapShape(this);
				break;
			default:
				shape = new MethodNode(this, shapeKind);
				break;
			}
			break;
		}
		// Formatting, text frame and effects are cleared so the shape starts without any of them,
		// and the shape is registered last.
		shape.Formatting = null;
		shape.TextFrame = null;
		shape.Effects = null;
		Register(shape);
		return shape;
	}

	/// <summary>
	/// Rewrites the references inside each byte payload through PayloadRouter using first and
	/// second, and replaces each payload with the result. Charts remap their own references.
	/// </summary>
	internal void RemapAll(int first, int second)
	{
		foreach (CellData shape in this)
		{
			if (shape.ImageBytes != null)
			{
				shape.ImageBytes = PayloadRouter.RewriteReferences(shape.ImageBytes, 0, shape.ImageBytes.Length, GetSheet(), first, second, 0, 0);
			}
			if (shape.SecondaryImageBytes != null)
			{
				shape.SecondaryImageBytes = PayloadRouter.RewriteReferences(shape.SecondaryImageBytes, 0, shape.SecondaryImageBytes.Length, GetSheet(), first, second, 0, 0);
			}
			if (shape.ExtraData != null)
			{
				shape.ExtraData = PayloadRouter.RewriteReferences(shape.ExtraData, 0, shape.ExtraData.Length, GetSheet(), first, second, 0, 0);
			}
			if (shape.GetKind() == ShapeKind4.Chart)
			{
				((ViewBinding)shape).GetTarget().Remap(first, second);
			}
		}
	}
}
