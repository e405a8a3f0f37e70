/*
 * Turns a run of drawing records from a worksheet or chart stream into shape objects in a shape
 * collection. Read walks records of type 236, 60 and 127, parses any drawing-group header, gathers
 * each shape container across continuation records, and then reads the type-93 object record whose
 * byte 4 ToShapeKind maps to a kind. CreateShape builds an object for that kind, ReadShape parses
 * the container's blocks, and per-kind helpers read the object's sub-records and any text record
 * after it. All methods share recordType, recordData and the stream position, and push back
 * unwanted types with SeekRelative(-2); groupStack keeps open groups until AddToGroup closes them.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

/// <summary>
/// Read resets its per-run fields on each call, while groupStack is created once and then kept by
/// the instance.
/// </summary>
internal sealed class DrawingRecordReader
{
	/// <summary>
	/// Supplies record bodies through ReadRecord; its alzd flags decide whether charts, pictures
	/// and OLE objects are loaded.
	/// </summary>
	[TrackedAttribute]
	private readonly BiffRecordReader reader;

	/// <summary>
	/// Record types and lengths are read two bytes at a time; SeekRelative moves back over a peeked
	/// value or forward over a skipped body.
	/// </summary>
	[TrackedAttribute]
	private readonly EofTrackingReader stream;

	[TrackedAttribute]
	private readonly Workbook3 workbook;

	/// <summary>
	/// Two-byte scratch array handed to every ReadUInt16 call.
	/// </summary>
	private readonly byte[] buffer;

	/// <summary>
	/// When false, most CreateShape branches leave the shape null, so ReadShape only steps over the
	/// bytes; pictures and labels are still built.
	/// </summary>
	private readonly bool loadShapes;

	[TrackedAttribute]
	private readonly Worksheet3 worksheet;

	/// <summary>
	/// Either a ChartItem or a Worksheet3; SetShapes and IsChartOwner branch on which it is, and
	/// chart owners get absolute anchors instead of cell anchors.
	/// </summary>
	[TrackedAttribute]
	private readonly object owner;

	/// <summary>
	/// Type of the last record header read; every peek overwrites it, so it holds only right after
	/// the read that set it.
	/// </summary>
	private ushort recordType;

	/// <summary>
	/// Body of the last record read; any later ReadRecord or ReadContinue replaces it, so bytes
	/// needed afterward must be copied first, as Read does into shapeData.
	/// </summary>
	private byte[] recordData;

	/// <summary>
	/// Target collection for new shapes, set from a drawing-group header or, without one, taken
	/// from the worksheet.
	/// </summary>
	private ShapeCollection2 shapes;

	/// <summary>
	/// Set at the start of Read together with autoFilterRange, and only for a worksheet owner that
	/// has a filter; the ComboBox branch of CreateShape uses both to drop the filter's drop-down
	/// boxes.
	/// </summary>
	private bool hasAutoFilter;

	private CellRange4 autoFilterRange;

	/// <summary>
	/// Frame2 groups whose containers are still being read; each carries a countdown of bytes left,
	/// and AddToGroup pops the groups whose countdown has reached zero.
	/// </summary>
	private ArrayList groupStack;

	/// <summary>
	/// Number of combo boxes dropped as filter drop-downs during the current Read; reset when Read
	/// starts.
	/// </summary>
	internal int skippedDropDownCount;

	/// <summary>
	/// Set by ReadShape when ApplyAlternateContent swapped or enriched the shape; ReadTextObject
	/// then writes the text into a fresh cached frame instead of the given one.
	/// </summary>
	private bool alternateContentApplied;

	internal DrawingRecordReader(BiffRecordReader reader, EofTrackingReader stream, Workbook3 workbook, Worksheet3 worksheet, object owner)
	{
		this.reader = reader;
		this.stream = stream;
		this.worksheet = worksheet;
		this.workbook = workbook;
		this.owner = owner;
		// loadShapes is fixed here from the reader flags, so changing those flags later has no
		// effect on this instance.
		this.loadShapes = !ShapeCollection2.IsFlagClear(reader.alzd);
		this.buffer = new byte[2];
	}

	/// <summary>
	/// Decides the anchor format in ReadShape and whether controls, pictures and text boxes are
	/// also registered in the worksheet's own lists.
	/// </summary>
	internal bool IsChartOwner()
	{
		return this.owner is ChartItem;
	}

	internal void Read()
	{
		// The stack is created on first use only and survives later calls.
		if (this.groupStack == null)
		{
			this.groupStack = new ArrayList();
		}
		this.skippedDropDownCount = 0;
		// The caller has already consumed the first record's type; stepping back two bytes lets
		// the loop read it again.
		this.stream.SeekRelative(-2);
		this.hasAutoFilter = false;
		this.autoFilterRange = null;
		// Chart owners never get a filter range, so no combo box is dropped for them.
		if (!this.IsChartOwner() && this.worksheet.oqp())
		{
			AutoFilter autoFilter = this.worksheet.oqn();
			this.autoFilterRange = new CellRange4(autoFilter.bnjf, this.worksheet.opj());
			this.hasAutoFilter = true;
		}
		CellData shape = null;
		int length = 0;
		while (true)
		{
			// Types 60 and 236 both reach the ReadRecord call below and 127 is skipped whole; any
			// other type ends the drawing run and is pushed back for the caller.
			this.recordType = this.stream.ReadUInt16(this.buffer);
			if (this.recordType != 60)
			{
				switch (this.recordType)
				{
				// Leaves the switch and takes the same path as type 60.
				case 236:
					break;
				case 127:
				{
					length = this.ReadRecord();
					// Bytes 4 to 7 of the first record give the total payload size, of which this
					// record already carried length minus 4. Example: a total of 10000 with a
					// first record of length 8228 leaves 1776 bytes to skip in the records that
					// follow.
					int remaining = BitConverter.ToInt32(this.recordData, 4) - (length - 4);
					while (remaining > 0)
					{
						// Each following record header is consumed and its body skipped by its own
						// length until the size is used up; the types of these records are not
						// checked.
						this.recordType = this.stream.ReadUInt16(this.buffer);
						int chunkLength = this.stream.ReadUInt16(this.buffer);
						this.stream.SeekRelative(chunkLength);
						remaining -= chunkLength;
					}
					continue;
				}
				default:
					// Not a drawing record, so the type bytes go back to the stream and control
					// returns to the caller.
					this.stream.SeekRelative(-2);
					return;
				}
			}
			length = this.ReadRecord();
			int offset = 0;
			// Bytes 2 and 3 hold the block type little-endian; 2 and 240 make 61442, which starts
			// a new drawing whose fields fill a fresh collection.
			if (this.recordData[2] == 2 && this.recordData[3] == 240)
			{
				// Takes the upper 12 bits of the 16-bit word at offset 8; a word of 32 gives a
				// drawing id of 2.
				int drawingId = BitConverter.ToInt16(this.recordData, offset + 8) >> 4;
				this.shapes = new ShapeCollection2(this.workbook, this.worksheet, this.workbook.bcxu(), this.owner, drawingId);
				// Keeps the workbook's highest drawing id at least as large as any id seen while
				// loading.
				if (drawingId > this.workbook.bcxu().yws().atiw())
				{
					this.workbook.bcxu().yws().atit((ushort)drawingId);
				}
				this.SetShapes(this.shapes);
				// Steps past the 16 bytes read above, stores the ints at offsets 16 and 20, and
				// then moves past them to the first child block.
				offset += 16;
				this.shapes.GetStore().aiut().bcrq(BitConverter.ToInt32(this.recordData, offset));
				this.shapes.GetStore().aiut().bcrr(BitConverter.ToInt32(this.recordData, offset + 4));
				offset += 8;
				byte[] block = null;
				ushort blockType = 0;
				// Walks child blocks until a 61443 block or the record end. A 61720 block is
				// skipped by its size and a 61728 block is copied whole into the store. For a
				// 61443 block, its header and its first child are stepped over and the loop stops.
				do
				{
					blockType = BitConverter.ToUInt16(this.recordData, offset + 2);
					switch (blockType)
					{
					case 61720:
						offset += 8 + BitConverter.ToInt32(this.recordData, offset + 4);
						break;
					case 61728:
						// The stored size excludes the 8-byte block header, so 8 is added;
						// CheckRange throws before copying if that would run past the record.
						int blockSize = 8 + BitConverter.ToInt32(this.recordData, offset + 4);
						CheckRange(this.recordData, offset, blockSize);
						block = new byte[blockSize];
						Array.Copy(this.recordData, offset, block, 0, block.Length);
						this.shapes.GetStore().aiuu().cbsi = block;
						offset += block.Length;
						break;
					case 61443:
						offset += 8;
						offset += 8 + BitConverter.ToInt32(this.recordData, offset + 4);
						break;
					}
				}
				while (blockType != 61443 && offset < length);
			}
			// Nothing follows the header in this record, so the next record is read.
			if (offset >= length)
			{
				continue;
			}
			// Without a header earlier in this run, shapes go to the worksheet's existing
			// collection.
			if (this.shapes == null)
			{
				this.shapes = this.worksheet.ork();
			}
			// A block typed 61445 here ends the run. CopyData gathers its bytes, possibly spread
			// over continuation records, ReadConnectorRules parses them, and Read returns without
			// pushing anything back.
			if (this.recordData[offset + 2] == 5 && this.recordData[offset + 3] == 240)
			{
				// The size word excludes the 8-byte header; adding 8 gives the full block length
				// to copy.
				int rulesLength = BitConverter.ToInt32(this.recordData, offset + 4) + 8;
				if (rulesLength != 0)
				{
					byte[] rules = new byte[rulesLength];
					this.CopyData(0, offset, rules, 0, rulesLength, length);
					this.ReadConnectorRules(rules);
				}
				return;
			}
			// The container bytes are copied out because the next ReadRecord overwrites
			// recordData.
			byte[] shapeData = new byte[length - offset];
			Array.Copy(this.recordData, offset, shapeData, 0, length - offset);
			this.recordType = this.stream.ReadUInt16(this.buffer);
			// Continuation records of type 60 or 236 that follow directly are appended, so
			// ReadShape sees one contiguous container. Example: 100 bytes here plus a 40-byte
			// continuation give a 140-byte shapeData.
			while (this.recordType == 60 || this.recordType == 236)
			{
				length = this.ReadRecord();
				byte[] merged = new byte[shapeData.Length + length];
				Array.Copy(shapeData, 0, merged, 0, shapeData.Length);
				Array.Copy(this.recordData, 0, merged, shapeData.Length, length);
				shapeData = merged;
				this.recordType = this.stream.ReadUInt16(this.buffer);
			}
			// No object record follows, so the gathered bytes are not a shape. When they are
			// longer than 16 bytes they are parsed as connector rules; then the peeked type is
			// pushed back and Read ends.
			if (this.recordType != 93)
			{
				if (shapeData.Length > 16)
				{
					this.ReadConnectorRules(shapeData);
				}
				this.stream.SeekRelative(-2);
				return;
			}
			// The object record now sits in recordData; CreateShape passes it to ReadShape as the
			// header and takes the shape kind from its byte 4.
			length = this.ReadRecord();
			shape = this.CreateShape(shapeData, 0, this.ToShapeKind(this.recordData[4]));
			// Skipped or unloaded shapes come back null and are not appended, grouped or styled.
			if (shape != null)
			{
				this.shapes.AppendToList(shape, null);
				this.AddToGroup(shape);
				this.ApplyStyle(shape);
			}
		}
	}

	/// <summary>
	/// Links connector shapes to the shapes they join. The map turns the id that ReadShape stored
	/// through bajz from a 61450 block into the shape's index in the collection; a repeated id
	/// keeps the later index.
	/// </summary>
	private void ReadConnectorRules(byte[] bytes)
	{
		Hashtable indexById = new Hashtable();
		for (int i = 0; i < this.shapes.Count; i++)
		{
			indexById[this.shapes[i].GetDrawingContext().agak().bajz()] = i;
		}
		// Starts after the outer 8-byte container header; each rule is an 8-byte header followed
		// by size bytes.
		int offset = 8;
		while (offset < bytes.Length)
		{
			uint header = BitConverter.ToUInt32(bytes, offset);
			int size = BitConverter.ToInt32(bytes, offset + 4);
			offset += 8;
			// Only rules with this exact header are used; any other block is skipped by its size.
			if (header == 4027711489u)
			{
				// Ids and connection sites sit at offsets 4 to 20 after the rule header. A site of
				// -1, or any id missing from the map, leaves the connector untouched.
				int startShape = BitConverter.ToInt32(bytes, offset + 4);
				int endShape = BitConverter.ToInt32(bytes, offset + 8);
				int connector = BitConverter.ToInt32(bytes, offset + 12);
				int startSite = BitConverter.ToInt32(bytes, offset + 16);
				int endSite = BitConverter.ToInt32(bytes, offset + 20);
				if (startSite != -1 && endSite != -1 && indexById[startShape] != null && indexById[endShape] != null && indexById[connector] != null)
				{
					startShape = (int)indexById[startShape];
					endShape = (int)indexById[endShape];
					connector = (int)indexById[connector];
					// Example: a start id at index 0, an end id at index 1 and a connector at
					// index 2 give shapes[2] a CellRange2(0, startSite, 1, endSite).
					this.shapes[connector].FillFormat = new CellRange2(startShape, startSite, endShape, endSite);
				}
			}
			offset += size;
		}
	}

	/// <summary>
	/// Builds the object for one shape kind, lets ReadShape fill it from the container bytes and
	/// the object record, and then reads the records that belong to that kind. A null shape passed
	/// to ReadShape means its bytes are only stepped over. ReadShape may return a different object
	/// than the one built, so each branch works on its return value. The result is null when the
	/// shape is dropped or not loaded.
	/// </summary>
	private CellData CreateShape(byte[] bytes, int start, ShapeKind4 kind)
	{
		CellData shape = null;
		switch (kind)
		{
		// ReadShape pushes this Frame2 onto groupStack when it meets the group's 61443 block.
		case ShapeKind4.Group:
		{
			if (this.loadShapes)
			{
				shape = new Frame2(this.shapes);
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			break;
		}
		case ShapeKind4.Chart:
		{
			// With charts turned off, the reader steps over the chart's window section and nothing
			// is built; the container bytes are not parsed.
			if ((this.reader.alzd & RecordFlags.Charts) == 0)
			{
				this.reader.ReadWindowSection(this.stream);
				return null;
			}
			ChartItem chart;
			// A chart owner supplies the chart through bwsz. On a worksheet a new ChartItem is
			// created for the workbook entry picked by orp and is registered through orc.
			if (this.owner is ChartItem)
			{
				chart = ((ChartItem)this.owner).bwsz();
			}
			else
			{
				chart = new ChartItem(this.workbook[this.worksheet.orp()], this.shapes);
				this.worksheet.orc().apvg(chart);
			}
			shape = chart.bwox();
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			// The chart's own records follow the shape and are read by fpq before Read continues.
			new fpq(this.reader, this.stream, this.workbook, this.worksheet, chart).bapp();
			break;
		}
		case ShapeKind4.Comment:
		{
			// The drawing shape and its text model come from one DiagramShape, so the text record
			// is read into that model.
			StyledText text = null;
			if (this.loadShapes)
			{
				DiagramShape diagram = new DiagramShape(this.worksheet.ord());
				SpreadsheetRange drawing = diagram.Drawing();
				shape = drawing;
				text = diagram.Model();
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			this.ReadTextObject(shape, text, true);
			break;
		}
		case ShapeKind4.TextBox:
		{
			StyledText text = null;
			if (this.loadShapes)
			{
				shape = new SectionLocator(this.shapes);
				text = shape.GetTextFrame();
			}
			// Text is read only when ReadShape reports bytes left in the container.
			int remaining = 0;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			if (remaining > 0)
			{
				this.ReadTextObject(shape, text, true);
			}
			// Registered only when the shape is still a text box, since alternate content can swap
			// it for another kind.
			if (this.loadShapes && !this.IsChartOwner() && shape.GetKind() == ShapeKind4.TextBox)
			{
				this.worksheet.org().bdoz((SectionLocator)shape);
			}
			break;
		}
		case ShapeKind4.CheckBox:
		{
			CheckBoxControl checkBox = null;
			StyledText text = null;
			if (this.loadShapes)
			{
				checkBox = new CheckBoxControl(this.shapes);
				shape = checkBox;
				text = shape.GetTextFrame();
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			this.ReadTextObject(shape, text, true);
			// checkBox keeps the object built above unless the returned shape is still a check
			// box; sub-records are parsed into it, and it is added to the worksheet list only for
			// worksheet owners.
			if (this.loadShapes)
			{
				if (shape.GetKind() == ShapeKind4.CheckBox)
				{
					checkBox = (CheckBoxControl)shape;
				}
				this.ReadCheckBoxData(checkBox);
				if (!this.IsChartOwner())
				{
					this.worksheet.orh().amfz(checkBox);
				}
			}
			break;
		}
		case ShapeKind4.Picture:
		{
			// Built even when loadShapes is false, so the picture's sub-records can decide below
			// whether it is kept.
			AnnotationField picture = new AnnotationField(this.shapes);
			shape = picture;
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			// Alternate content replaced the picture with another shape, which is kept as it is.
			if (!(shape is AnnotationField))
			{
				break;
			}
			picture = (AnnotationField)shape;
			this.ReadPictureData(picture);
			// With the OleObjects flag, a linked OLE shape becomes an EmbeddedOleObject copy that
			// carries the picture's cached order. Without the flag it is dropped.
			if (this.IsLinkedOleObject(shape))
			{
				if ((this.reader.alzd & RecordFlags.OleObjects) != 0)
				{
					EmbeddedOleObject oleObject = new EmbeddedOleObject(this.shapes);
					CopyContext context = new CopyContext(CopyScope.Default, this.workbook.bcwg(), this.workbook.bcwg());
					context.betm = true;
					oleObject.CopyFrom(shape, context);
					oleObject.SetCachedOrder(shape.GetCachedOrder());
					if (this.ReadOleObjectData(oleObject))
					{
						shape = oleObject;
						if (!this.IsChartOwner())
						{
							this.worksheet.ori().bady(oleObject);
						}
						oleObject.SetModified(true);
					}
					else if (!this.IsChartOwner())
					{
						this.worksheet.ore().rgn(picture);
					}
				}
				else
				{
					shape = null;
				}
				break;
			}
			if (shape.GetKind() == ShapeKind4.Picture)
			{
				// A plain picture stays when the Pictures flag is set, or when shapes load and
				// btsb() holds; otherwise it is dropped. Worksheet owners also register it through
				// ore().
				if ((this.reader.alzd & RecordFlags.Pictures) != 0 || (this.loadShapes && ((AnnotationField)shape).btsb()))
				{
					if (!this.IsChartOwner())
					{
						this.worksheet.ore().rgn(picture);
					}
				}
				else
				{
					shape = null;
				}
			}
			else if (!this.loadShapes)
			{
				shape = null;
			}
			break;
		}
		case ShapeKind4.Button:
		{
			StyledText text = null;
			if (this.loadShapes)
			{
				shape = new PropNode(this.shapes);
				text = shape.GetTextFrame();
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			this.ReadTextObject(shape, text, true);
			break;
		}
		case ShapeKind4.ComboBox:
		{
			DocumentNode comboBox = null;
			if (this.loadShapes)
			{
				comboBox = new DocumentNode(this.shapes);
				shape = comboBox;
			}
			int remaining = 0;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			if (this.loadShapes)
			{
				// Only top-level combo boxes on a sheet with a filter are tested; a match is
				// counted and dropped rather than loaded.
				if (this.autoFilterRange != null && this.hasAutoFilter && this.groupStack.Count == 0)
				{
					Limits bounds = shape.GetDrawingContext().agaj();
					int leftColumn = bounds.ayse();
					int rightColumn = bounds.aysk();
					// A leftColumn of 255 with a rightColumn of 0 is read as ending at 256, so
					// such a box spans one column and passes the width test.
					if (leftColumn == 255 && rightColumn == 0)
					{
						rightColumn = 256;
					}
					// The box's aysb() must equal the range's bhlw and its aysh() must be one
					// more. rightColumn minus leftColumn must be at least 1, rightColumn at most
					// bhlz plus 1, and leftColumn at least bhly. Example: with bhlw 3, bhly 1 and
					// bhlz 5, a box with aysb 3, aysh 4 and columns 2 to 3 is dropped.
					if (bounds.aysb() == this.autoFilterRange.Area().bhlw && bounds.aysh() == this.autoFilterRange.Area().bhlw + 1 && rightColumn - leftColumn >= 1 && rightColumn <= this.autoFilterRange.Area().bhlz + 1 && leftColumn >= this.autoFilterRange.Area().bhly)
					{
						this.skippedDropDownCount++;
						return null;
					}
				}
				// Dropped boxes never reach this point, so their sub-records are not parsed.
				this.ReadComboBoxData(comboBox);
			}
			break;
		}
		case ShapeKind4.RadioButton:
		{
			LinkedBlob radioButton = null;
			StyledText text = null;
			if (this.loadShapes)
			{
				radioButton = new LinkedBlob(this.shapes);
				shape = radioButton;
				text = shape.GetTextFrame();
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			this.ReadTextObject(shape, text, true);
			if (this.loadShapes)
			{
				this.ReadRadioButtonData(radioButton);
			}
			break;
		}
		case ShapeKind4.ListBox:
		{
			TextShape listBox = null;
			if (this.loadShapes)
			{
				listBox = new TextShape(this.shapes);
				shape = listBox;
			}
			int remaining = 0;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			if (this.loadShapes)
			{
				this.ReadListBoxData(listBox);
			}
			break;
		}
		case ShapeKind4.Label:
		{
			// Built even when loadShapes is false, so label text is always read.
			FieldNode label = new FieldNode(this.shapes);
			shape = label;
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			this.ReadTextObject(shape, label.GetTextFrame(), true);
			break;
		}
		case ShapeKind4.GroupBox:
		{
			StyledText text = null;
			if (this.loadShapes)
			{
				shape = new BlockGroup(this.shapes);
				text = shape.GetTextFrame();
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			this.ReadTextObject(shape, text, true);
			break;
		}
		case ShapeKind4.ScrollBar:
		{
			// Without shape loading, ReadShape still runs with a null shape, so the countdowns of
			// open groups are still charged for these bytes.
			int remaining = 0;
			if (!this.loadShapes)
			{
				this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
				break;
			}
			GroupShape scrollBar = new GroupShape(this.shapes);
			shape = scrollBar;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			this.ReadScrollBarData(scrollBar);
			break;
		}
		case ShapeKind4.Spinner:
		{
			int remaining = 0;
			if (!this.loadShapes)
			{
				this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
				break;
			}
			PictureShape2 spinner = new PictureShape2(this.shapes);
			shape = spinner;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			this.ReadSpinnerData(spinner);
			break;
		}
		case ShapeKind4.OfficeArt:
		{
			// A nonzero container remainder means more drawing data follows in the next record,
			// and ReadClientData reads it.
			if (this.loadShapes)
			{
				shape = new MethodNode(this.shapes);
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			if (remaining != 0)
			{
				this.ReadClientData(shape);
			}
			break;
		}
		case ShapeKind4.Oval:
		{
			if (this.loadShapes)
			{
				shape = new eae(this.shapes);
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			if (remaining != 0)
			{
				this.ReadClientData(shape);
			}
			break;
		}
		case ShapeKind4.Rectangle:
		{
			StyledText text = null;
			if (this.loadShapes)
			{
				shape = new DataSetCopier(this.shapes);
				text = shape.GetTextFrame();
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			// Text is read only when ReadShape reports a nonzero remainder.
			if (remaining != 0)
			{
				this.ReadTextObject(shape, text, true);
			}
			break;
		}
		case ShapeKind4.Arc:
		{
			StyledText text = null;
			if (this.loadShapes)
			{
				shape = new LineArrowheads(this.shapes);
				text = shape.GetTextFrame();
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			if (remaining != 0)
			{
				this.ReadTextObject(shape, text, true);
			}
			break;
		}
		case ShapeKind4.Line:
		{
			// Lines and polygons have no follow-up records that this reader parses.
			if (this.loadShapes)
			{
				shape = new fea(this.shapes);
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			break;
		}
		case ShapeKind4.Polygon:
		{
			if (this.loadShapes)
			{
				shape = new evf(this.shapes);
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			break;
		}
		case ShapeKind4.DialogBox:
		{
			if (this.loadShapes)
			{
				shape = new fqq(this.shapes);
			}
			int remaining;
			shape = this.ReadShape(out remaining, shape, bytes, 0, this.recordData);
			if (remaining != 0)
			{
				this.ReadClientData(shape);
			}
			break;
		}
		// Other kinds become a generic CellData; neither the container nor the object record is
		// parsed.
		default:
			if (this.loadShapes)
			{
				shape = new CellData(this.shapes, kind, this.shapes);
			}
			break;
		}
		return shape;
	}

	/// <summary>
	/// Shapes that are not standalone get IsStyled set and are handed to a ConfigBridge; standalone
	/// shapes stay unstyled.
	/// </summary>
	private void ApplyStyle(CellData shape)
	{
		shape.IsStyled = !shape.IsStandalone();
		if (shape.IsStyled)
		{
			ConfigBridge bridge = new ConfigBridge(shape);
			bridge.ApplyToDocument();
		}
	}

	/// <summary>
	/// Adds the shape to the innermost open group, then closes finished groups from the top of the
	/// stack, where a finished group has a zero countdown from axsy(). Closing a group may enlarge
	/// its child box so that it encloses every child, and scale the group's size to match.
	/// </summary>
	private void AddToGroup(CellData shape)
	{
		if (this.groupStack.Count == 0)
		{
			return;
		}
		int count = this.groupStack.Count;
		// A new group was just pushed by ReadShape as the top entry, so it belongs to the entry
		// below it and is kept out of the closing pass by lowering count. Example: with stack [A,
		// B] and B new, B is added to A and only A is checked.
		if (shape.GetKind() == ShapeKind4.Group)
		{
			count--;
			if (count > 0)
			{
				((Frame2)this.groupStack[count - 1]).axsx(shape);
			}
		}
		else
		{
			((Frame2)this.groupStack[count - 1]).axsx(shape);
		}
		// Stops at the first group from the top that still expects bytes, so only a contiguous run
		// of finished groups at the top is popped.
		for (int index = count - 1; index >= 0; index--)
		{
			if (((Frame2)this.groupStack[index]).axsy() != 0)
			{
				break;
			}
			Frame2 group = (Frame2)this.groupStack[index];
			ArrayList children = group.axtb();
			bool resized = false;
			double scaleX = 1.0;
			double scaleY = 1.0;
			// A standalone child, a reference group, or a zero value from GetWidthPixels or albv
			// leaves the group's box unchanged.
			bool hasStandalone = false;
			for (int i = 0; i < children.Count; i++)
			{
				if (((CellData)children[i]).IsStandalone())
				{
					hasStandalone = true;
					break;
				}
			}
			if (!hasStandalone && !group.IsReferenceShape() && group.GetWidthPixels() != 0 && group.albv() != 0)
			{
				// zex and zez hold the first two ints of the group's 61449 block, and zey and zfa
				// the spans measured from them, so right and bottom are the box's far edges.
				double right = (double)group.axsx().zey + (double)group.axsx().zex;
				double bottom = (double)group.axsx().zfa + (double)group.axsx().zez;
				for (int j = 0; j < children.Count; j++)
				{
					// Each child's raw offsets give left, top, width and height; the far edges are
					// rounded to the nearest whole unit.
					double[] offsets = ((CellData)children[j]).GetRawOffsets(false);
					int childRight = (int)(offsets[0] + offsets[2] + 0.5);
					if ((double)childRight > right)
					{
						right = childRight;
					}
					int childBottom = (int)(offsets[1] + offsets[3] + 0.5);
					if ((double)childBottom > bottom)
					{
						bottom = childBottom;
					}
				}
				// A tolerance of 5 units ignores small overshoots. Example: with left 0 and width
				// 1000, a child reaching 1010 passes 1005, so scaleX is 1010 / 1000 = 1.01 and zey
				// becomes 1010.
				resized = right > (double)group.axsx().zey + (double)group.axsx().zex + 5.0 || bottom > (double)group.axsx().zfa + (double)group.axsx().zez + 5.0;
				if (resized)
				{
					scaleX = (right - (double)group.axsx().zex) / (double)group.axsx().zey;
					scaleY = (bottom - (double)group.axsx().zez) / (double)group.axsx().zfa;
					group.axsx().zey = (int)(right - (double)group.axsx().zex);
					group.axsx().zfa = (int)(bottom - (double)group.axsx().zez);
				}
			}
			if (resized && !group.IsReferenceShape())
			{
				// When agaj().ayrv() exists the scale factors are stored there; otherwise the
				// width in pixels and the albv size are multiplied directly and truncated to int.
				if (group.GetDrawingContext().agaj().ayrv() != null)
				{
					group.GetDrawingContext().agaj().ayrv().avsa = scaleX;
					group.GetDrawingContext().agaj().ayrv().avsb = scaleY;
				}
				else
				{
					group.SetWidthPixels((int)((double)group.GetWidthPixels() * scaleX));
					group.akxy((int)((double)group.albv() * scaleY));
				}
			}
			// Removing at index is valid because the loop runs from the top down.
			this.groupStack.RemoveAt(index);
		}
	}

	/// <summary>
	/// Maps the object-type byte of the object record to a shape kind. Bytes 6 and 13 both give
	/// TextBox, 2 and 24 both give Rectangle, and 29 gives Unknown. Any byte not listed throws
	/// ArgumentException, which aborts the whole Read.
	/// </summary>
	internal ShapeKind4 ToShapeKind(byte type)
	{
		switch (type)
		{
		case 0:
			return ShapeKind4.Group;
		case 1:
			return ShapeKind4.Line;
		case 2:
			return ShapeKind4.Rectangle;
		case 3:
			return ShapeKind4.Oval;
		case 4:
			return ShapeKind4.Arc;
		case 5:
			return ShapeKind4.Chart;
		case 6:
		case 13:
			return ShapeKind4.TextBox;
		case 7:
			return ShapeKind4.Button;
		case 8:
			return ShapeKind4.Picture;
		case 9:
			return ShapeKind4.Polygon;
		case 11:
			return ShapeKind4.CheckBox;
		case 12:
			return ShapeKind4.RadioButton;
		case 14:
			return ShapeKind4.Label;
		case 15:
			return ShapeKind4.DialogBox;
		case 16:
			return ShapeKind4.Spinner;
		case 17:
			return ShapeKind4.ScrollBar;
		case 18:
			return ShapeKind4.ListBox;
		case 19:
			return ShapeKind4.GroupBox;
		case 20:
			return ShapeKind4.ComboBox;
		case 24:
			return ShapeKind4.Rectangle;
		case 25:
			return ShapeKind4.Comment;
		case 30:
			return ShapeKind4.OfficeArt;
		case 29:
			return ShapeKind4.Unknown;
		case 10:
		case 21:
		case 22:
		case 23:
		case 26:
		case 27:
		case 28:
		default:
			throw new ArgumentException("Invalid record data type: " + type);
		}
	}

	/// <summary>
	/// Splits an object record into sub-records, each a type byte at 0 and a ushort size at 2
	/// followed by size bytes. Type-4 sub-records go alone into abiy and the others, in order, into
	/// the list set as abiv. With null attributes nothing is kept, but continuation records are
	/// still consumed so that the stream position matches.
	/// </summary>
	private void ReadSubRecords(RecordBlock attributes, byte[] bytes)
	{
		// The first 22 bytes hold the fields that ReadObjectHeader reads and are not split.
		int offset = 22;
		ArrayList records;
		bool skip;
		if (attributes == null)
		{
			skip = true;
			records = null;
		}
		else
		{
			skip = false;
			records = new ArrayList();
		}
		while (offset < bytes.Length)
		{
			// A type-19 sub-record is handled as the last one. When its size says it ends one byte
			// short of the record end, the following type-60 records are appended to it.
			if (bytes[offset] == 19)
			{
				int subLength = BitConverter.ToUInt16(bytes, offset + 2);
				int totalLength = bytes.Length - offset;
				if (subLength != 0 && subLength + 4 < totalLength && subLength + offset + 4 == bytes.Length - 1)
				{
					ArrayList continuations = (skip ? null : new ArrayList());
					while (true)
					{
						this.recordType = this.stream.ReadUInt16(this.buffer);
						if (this.recordType != 60)
						{
							this.stream.SeekRelative(-2);
							break;
						}
						int length = this.ReadRecord();
						// A continuation whose body starts with 15, 0 and a type word of 61444 or
						// 61442 begins another drawing container; it is pushed back whole, type
						// and length words included, and merging stops.
						if (length > 4 && this.recordData[0] == 15 && this.recordData[1] == 0 && (this.recordData[2] == 4 || this.recordData[2] == 2) && this.recordData[3] == 240)
						{
							this.stream.SeekRelative(-(length + 4));
							break;
						}
						if (!skip)
						{
							continuations.Add(this.recordData);
						}
						// totalLength starts as the bytes from this sub-record to the end and
						// grows by each continuation's length, so merged holds every piece.
						totalLength += length;
					}
					if (!skip)
					{
						byte[] merged = new byte[totalLength];
						Array.Copy(bytes, offset, merged, 0, bytes.Length - offset);
						int position = bytes.Length - offset;
						for (int i = 0; i < continuations.Count; i++)
						{
							byte[] part = (byte[])continuations[i];
							Array.Copy(part, 0, merged, position, part.Length);
							position += part.Length;
						}
						if (merged[0] == 4)
						{
							if (attributes != null)
							{
								attributes.abiy = merged;
							}
						}
						else
						{
							records.Add(merged);
						}
					}
				}
				else if (!skip)
				{
					byte[] rest = new byte[bytes.Length - offset];
					Array.Copy(bytes, offset, rest, 0, rest.Length);
					if (rest[0] == 4)
					{
						if (attributes != null)
						{
							attributes.abiy = rest;
						}
					}
					else
					{
						records.Add(rest);
					}
				}
				if (attributes != null)
				{
					attributes.abiv = records;
				}
				return;
			}
			// A truncated header or a size that reaches the record end stops parsing, and the
			// entries kept so far are stored. Example: in a 60-byte record, a size of 12 at offset
			// 46 gives 46 + 2 + 12 = 60 and stops.
			if (offset + 2 >= bytes.Length)
			{
				if (attributes != null)
				{
					attributes.abiv = records;
				}
				return;
			}
			int size = BitConverter.ToUInt16(bytes, offset + 2);
			if (offset + 2 + size >= bytes.Length)
			{
				if (attributes != null)
				{
					attributes.abiv = records;
				}
				return;
			}
			// Example: a type-12 sub-record of size 20 at offset 22 is copied as 24 bytes, and the
			// next one starts at 46.
			if (!skip)
			{
				byte[] record = new byte[size + 4];
				Array.Copy(bytes, offset, record, 0, record.Length);
				if (record[0] == 4)
				{
					if (attributes != null)
					{
						attributes.abiy = record;
					}
				}
				else
				{
					records.Add(record);
				}
			}
			// A type-0 sub-record ends the list after it has been stored.
			if (bytes[offset] == 0)
			{
				if (attributes != null)
				{
					attributes.abiv = records;
				}
				return;
			}
			offset += size + 4;
		}
		if (attributes != null)
		{
			attributes.abiv = records;
		}
	}

	/// <summary>
	/// Scans the sub-records in order. A type-8 record longer than 4 bytes sets linked from bit
	/// value 2 of its byte 4. At the first type-9 record the answer is fixed: true when its size
	/// exceeds its formula length plus 2 by exactly 4, otherwise the type-8 flag seen so far.
	/// Example: size 30 with formula length 24 gives 30 - 26 = 4, so true. Without a type-9 record
	/// the result is false.
	/// </summary>
	internal bool IsLinkedOleObject(CellData shape)
	{
		ArrayList records = shape.GetAttributes().abiv;
		bool linked = false;
		if (records == null || records.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < records.Count; i++)
		{
			byte[] record = (byte[])records[i];
			if (record[0] == 9)
			{
				ushort size = BitConverter.ToUInt16(record, 2);
				int formulaSize = BitConverter.ToUInt16(record, 4) + 2;
				if (size - formulaSize == 4)
				{
					return true;
				}
				return linked;
			}
			if (record[0] == 8 && record.Length > 4)
			{
				linked = (record[4] & 2) != 0;
			}
		}
		return false;
	}

	/// <summary>
	/// Consumes sub-records of type 0, 7, 8 and 9 and stores the rest as the new abiv list, or null
	/// when none are left. Type 8 gives the state flags; type 9 gives the link or the prog id and
	/// link id.
	/// </summary>
	internal bool ReadOleObjectData(EmbeddedOleObject oleObject)
	{
		ArrayList records = oleObject.GetAttributes().abiv;
		if (records == null || records.Count == 0)
		{
			return true;
		}
		ArrayList remaining = new ArrayList();
		byte[] record = null;
		int offset = 0;
		for (int i = 0; i < records.Count; i++)
		{
			record = (byte[])records[i];
			switch (record[0])
			{
			case 0:
				continue;
			case 7:
				continue;
			case 8:
				oleObject.SetStateFlags(record[4]);
				continue;
			case 9:
			{
				offset = 2;
				ushort size = BitConverter.ToUInt16(record, offset);
				// For resolved objects, a size equal to the formula length plus 2 means a link
				// index at byte 13 and a one-based entry at byte 15; returning here leaves abiv
				// unchanged.
				if (oleObject.IsResolved())
				{
					ushort formulaSize = BitConverter.ToUInt16(record, offset + 2);
					if (formulaSize + 2 == size)
					{
						int linkIndex = BitConverter.ToInt16(record, 13);
						int linkEntry = BitConverter.ToInt32(record, 15) - 1;
						oleObject.SetLinkIndex(linkIndex);
						oleObject.ApplyLinkEntry(linkEntry);
						return true;
					}
					// Any size other than formula length plus 6 ends parsing without reading a
					// prog id.
					if (formulaSize + 6 != size)
					{
						return true;
					}
					ushort dataSize = BitConverter.ToUInt16(record, offset + 2);
					// The prog id at byte 18 starts with a length byte; the flag at byte 20 is 0
					// for one byte per character, read by StringCodec.afhn, and otherwise means
					// UTF-16 with two bytes per character.
					offset = 18;
					if (record[offset + 2] == 0)
					{
						oleObject.SetProgId(StringCodec.afhn(record, offset + 3, record[offset]));
					}
					else
					{
						oleObject.SetProgId(Encoding.Unicode.GetString(record, offset + 3, record[offset] * 2));
					}
					// The link id follows the formula: with a formula length of 20 it is read at
					// byte 26.
					offset = dataSize + 6;
					oleObject.SetLinkId(BitConverter.ToInt32(record, offset));
				}
				else
				{
					// Unresolved objects read the prog id length as a full ushort at byte 18 and
					// take the link id after the formula the same way.
					ushort formulaLength = BitConverter.ToUInt16(record, offset + 2);
					offset = 18;
					ushort nameLength = BitConverter.ToUInt16(record, offset);
					if (record[offset + 2] == 0)
					{
						oleObject.SetProgId(StringCodec.afhn(record, offset + 3, nameLength));
					}
					else
					{
						oleObject.SetProgId(Encoding.Unicode.GetString(record, offset + 3, nameLength * 2));
					}
					offset = formulaLength + 6;
					oleObject.SetLinkId(BitConverter.ToInt32(record, offset));
				}
				continue;
			}
			}
			remaining.Add(record);
		}
		if (remaining.Count > 0)
		{
			oleObject.GetAttributes().abiv = remaining;
		}
		else
		{
			oleObject.GetAttributes().abiv = null;
		}
		return true;
	}

	/// <summary>
	/// Pulls picture settings from the sub-records without changing abiv. Type 8 with byte 2 equal
	/// to 2 sets btrb from byte 4. Type 9 with a nonzero formula length carries either raw extra
	/// data or an object reference followed by two optional byte blocks.
	/// </summary>
	internal void ReadPictureData(AnnotationField picture)
	{
		ArrayList records = picture.GetAttributes().abiv;
		if (records == null || records.Count == 0)
		{
			return;
		}
		byte[] record = null;
		for (int i = 0; i < records.Count; i++)
		{
			record = (byte[])records[i];
			switch (record[0])
			{
			case 0:
				continue;
			case 7:
				continue;
			case 8:
				if (record[2] == 2)
				{
					picture.btrb(BitConverter.ToInt16(record, 4));
				}
				continue;
			case 9:
				break;
			default:
				continue;
			}
			int formulaSize = BitConverter.ToUInt16(record, 4);
			if (formulaSize == 0)
			{
				continue;
			}
			int dataSize = BitConverter.ToUInt16(record, 6);
			// When byte 12 is not 2, dataSize bytes from byte 12 are kept as ExtraData and btqy is
			// cleared.
			if (record[12] != 2)
			{
				picture.ExtraData = new byte[dataSize];
				Array.Copy(record, 12, picture.ExtraData, 0, dataSize);
				picture.btqy = false;
				continue;
			}
			// Any exception while reading the object data is swallowed, so a malformed record
			// leaves the picture with whatever was set before the failure.
			try
			{
				if (!picture.btsb())
				{
					continue;
				}
				// The stream offset and length follow the formula: a formula length of 10 puts
				// them at bytes 16 and 20 and moves offset to 24.
				int offset = 6 + formulaSize;
				int streamOffset = BitConverter.ToInt32(record, offset);
				int streamLength = BitConverter.ToInt32(record, offset + 4);
				offset += 8;
				ItemRecord2 item = null;
				// When btsc() holds, the offset number names a folder under "xl/" whose archive is
				// written into memory as a Storage blob. Otherwise a slice of the vbaProject.bin
				// stream is read, after checking that offset and length lie inside it.
				if (picture.btsc())
				{
					string path = "xl/" + StringConverter.FormatIntSpecG(streamOffset);
					ResourceFolder folder = this.reader.amau.zvl().GetFolder(path);
					if (folder != null)
					{
						Archive archive = new Archive(folder);
						MemoryStream memoryStream = new MemoryStream();
						archive.zvi(memoryStream);
						item = new ItemRecord2(false);
						item.bwfw = new BlobStore(picture, memoryStream.ToArray(), ResourceKind.Storage);
					}
				}
				else
				{
					MemoryStream vbaStream = this.reader.amau.zvl().GetStream("xl/vbaProject.bin");
					if (vbaStream != null && streamOffset >= 0 && streamLength >= 0 && streamOffset <= vbaStream.Length && streamLength <= vbaStream.Length - streamOffset)
					{
						vbaStream.Seek(streamOffset, SeekOrigin.Begin);
						byte[] content = new byte[streamLength];
						vbaStream.Read(content, 0, streamLength);
						item = new ItemRecord2(false);
						item.bwfw = new BlobStore(picture, content, ResourceKind.Stream);
					}
				}
				// The item takes akyj() from the picture and a value that ColorCodec derives from
				// the shape id.
				if (item != null)
				{
					item.bqlt = picture.akyj();
					item.bqlu = ColorCodec.agrl(picture.GetDrawingContext().agak().bajz());
					picture.Chart = item;
				}
				// A length-prefixed block is skipped, then two optional blocks follow. Each starts
				// with an int16 block length; when that is nonzero, its int16 payload length sits
				// at the block start and the bytes begin six bytes later.
				int skipLength = BitConverter.ToInt32(record, offset);
				offset += 4 + skipLength;
				int blockLength = BitConverter.ToInt16(record, offset);
				offset += 2;
				if (blockLength != 0)
				{
					int imageLength = BitConverter.ToInt16(record, offset);
					picture.ImageBytes = new byte[imageLength];
					Array.Copy(record, offset + 6, picture.ImageBytes, 0, imageLength);
					offset += blockLength;
				}
				blockLength = BitConverter.ToInt16(record, offset);
				offset += 2;
				if (blockLength != 0)
				{
					int secondaryLength = BitConverter.ToInt16(record, offset);
					picture.SecondaryImageBytes = new byte[secondaryLength];
					Array.Copy(record, offset + 6, picture.SecondaryImageBytes, 0, secondaryLength);
					offset += blockLength;
				}
			}
			catch
			{
			}
		}
	}

	/// <summary>
	/// Walks the sub-records from last to first, so the entries it keeps end up in reverse order in
	/// the new abiv list.
	/// </summary>
	internal void ReadCheckBoxData(CheckBoxControl checkBox)
	{
		ArrayList records = checkBox.GetAttributes().abiv;
		if (records == null || records.Count == 0)
		{
			return;
		}
		ArrayList remaining = new ArrayList();
		byte[] record = null;
		int offset = 0;
		for (int i = records.Count - 1; i >= 0; i--)
		{
			record = (byte[])records[i];
			switch (record[0])
			{
			case 0:
				continue;
			// Types 10 and 18 carry the check state in byte 4, with 0, 1 and 2 meaning unchecked,
			// checked and mixed; other values leave it unchanged. Type 18 also turns three-state
			// on when bit 0 of byte 10 is clear.
			case 10:
			case 18:
				offset = 4;
				switch (record[offset])
				{
				case 0:
					checkBox.SetCheckStateRaw(CheckMode.UnChecked);
					break;
				case 1:
					checkBox.SetCheckStateRaw(CheckMode.Checked);
					break;
				case 2:
					checkBox.SetCheckStateRaw(CheckMode.Mixed);
					break;
				}
				if (record[0] == 18)
				{
					checkBox.SetThreeState((record[10] & 1) == 0);
				}
				continue;
			case 20:
			{
				// The length is one byte at offset 4 and the bytes start six later, at 10; they
				// become ImageBytes.
				offset = 4;
				int length = record[offset];
				offset += 6;
				byte[] formula = new byte[length];
				Array.Copy(record, offset, formula, 0, length);
				checkBox.ImageBytes = formula;
				continue;
			}
			}
			remaining.Add(record);
		}
		if (remaining.Count > 0)
		{
			checkBox.GetAttributes().abiv = remaining;
		}
		else
		{
			checkBox.GetAttributes().abiv = null;
		}
	}

	/// <summary>
	/// Uses the same backward walk as ReadCheckBoxData, with types 11 and 17 dropped as well.
	/// </summary>
	internal void ReadRadioButtonData(LinkedBlob radioButton)
	{
		ArrayList records = radioButton.GetAttributes().abiv;
		if (records == null || records.Count == 0)
		{
			return;
		}
		ArrayList remaining = new ArrayList();
		byte[] record = null;
		int offset = 0;
		for (int i = records.Count - 1; i >= 0; i--)
		{
			record = (byte[])records[i];
			switch (record[0])
			{
			case 0:
				continue;
			case 11:
				continue;
			case 17:
				continue;
			case 10:
			case 18:
				offset = 4;
				// Selected only when byte 4 is exactly 1.
				radioButton.IsSelected = record[offset] == 1;
				if (record[0] == 18)
				{
					radioButton.SetAttached((record[10] & 1) == 0);
				}
				continue;
			case 20:
			{
				offset = 4;
				int length = record[offset];
				offset += 6;
				byte[] formula = new byte[length];
				Array.Copy(record, offset, formula, 0, length);
				radioButton.ImageBytes = formula;
				continue;
			}
			}
			remaining.Add(record);
		}
		if (remaining.Count > 0)
		{
			radioButton.GetAttributes().abiv = remaining;
		}
		else
		{
			radioButton.GetAttributes().abiv = null;
		}
	}

	/// <summary>
	/// Nothing is parsed when agaj().ayrx() holds. Otherwise the sub-records are walked backward:
	/// type 12 is dropped, type 14 gives ImageBytes and type 19 gives the list settings and items.
	/// </summary>
	internal void ReadComboBoxData(DocumentNode comboBox)
	{
		if (comboBox.GetDrawingContext().agaj().ayrx())
		{
			return;
		}
		ArrayList records = comboBox.GetAttributes().abiv;
		if (records == null || records.Count == 0)
		{
			return;
		}
		ArrayList remaining = new ArrayList();
		byte[] record = null;
		int offset = 0;
		int length = 0;
		for (int i = records.Count - 1; i >= 0; i--)
		{
			record = (byte[])records[i];
			switch (record[0])
			{
			case 0:
				continue;
			case 12:
				continue;
			case 14:
			{
				offset = 4;
				length = BitConverter.ToUInt16(record, offset);
				offset += 6;
				byte[] formula = new byte[length];
				Array.Copy(record, offset, formula, 0, length);
				comboBox.ImageBytes = formula;
				continue;
			}
			case 19:
			{
				offset = 4;
				// Layout from byte 4: a ushort formula length, then a byte count at 6. Example
				// with formula length 0: the selection word sits at 8 and the flags at 10, and
				// offset moves to 14.
				int formulaSize = BitConverter.ToUInt16(record, offset);
				length = record[offset + 2];
				offset += 2;
				if (formulaSize != 0)
				{
					byte[] formula = new byte[length];
					Array.Copy(record, offset + 6, formula, 0, length);
					// A copied formula whose first byte is 35, and whose int16 at byte 1 minus one
					// is not below the workbook's bcvx() count, is discarded, so
					// SecondaryImageBytes becomes null.
					if (formula[0] == 35 && BitConverter.ToInt16(formula, 1) - 1 >= this.workbook.bcvx().Count)
					{
						formula = null;
					}
					comboBox.SecondaryImageBytes = formula;
					offset += formulaSize;
				}
				offset += 2;
				// The stored selection is one-based, so 0 means nothing selected.
				int selectedIndex = BitConverter.ToUInt16(record, offset) - 1;
				if (selectedIndex >= 0)
				{
					comboBox.SelectIndex(selectedIndex);
				}
				// Flag bit value 8 clear marks the box attached; bit value 2 says an item list
				// follows.
				comboBox.SetAttached((record[offset + 2] & 8) == 0);
				bool hasItems = (record[offset + 2] & 2) != 0;
				offset += 6;
				// Only real combo boxes carry a spacing word and a string here; StringCodec.afhn
				// steps over the string, and the step is padded to an even byte count.
				if (comboBox.GetKind() == ShapeKind4.ComboBox)
				{
					comboBox.SetSpacing(BitConverter.ToUInt16(record, offset + 2));
					offset += 6;
					int start = offset;
					StringCodec.afhn(record, ref offset);
					if ((offset - start) % 2 == 1)
					{
						offset++;
					}
				}
				// Items are read only when the flag is set, no formula was given and the count
				// byte is nonzero; that count byte serves as the number of items.
				if (!hasItems || formulaSize != 0 || length == 0 || offset >= record.Length)
				{
					continue;
				}
				ArrayList items = new ArrayList();
				for (int j = 0; j < length && offset < record.Length; j++)
				{
					// Each item is a ushort character count and an encoding byte: 0 means one
					// ASCII byte per character, anything else UTF-16.
					int itemLength = BitConverter.ToUInt16(record, offset);
					if (record[offset + 2] == 0)
					{
						items.Add(Encoding.ASCII.GetString(record, offset + 3, itemLength));
						offset += 3 + itemLength;
					}
					else
					{
						items.Add(Encoding.Unicode.GetString(record, offset + 3, itemLength * 2));
						offset += 3 + itemLength * 2;
					}
				}
				comboBox.Items = (string[])items.ToArray(typeof(string));
				continue;
			}
			}
			remaining.Add(record);
		}
		if (remaining.Count > 0)
		{
			comboBox.GetAttributes().abiv = remaining;
		}
		else
		{
			comboBox.GetAttributes().abiv = null;
		}
	}

	/// <summary>
	/// Reads a ushort length at byte 4 and copies that many bytes from byte 10 into ImageBytes;
	/// spinners and scroll bars use it for type-14 sub-records.
	/// </summary>
	private void ReadFormulaBytes(CellData shape, byte[] record)
	{
		int offset = 4;
		ushort length = BitConverter.ToUInt16(record, offset);
		offset += 6;
		byte[] formula = new byte[length];
		Array.Copy(record, offset, formula, 0, length);
		shape.ImageBytes = formula;
	}

	/// <summary>
	/// Walks sub-records backward. Type 4 replaces abiy and type 14 gives ImageBytes. Type 12 gives
	/// five ushort values at bytes 8 to 16, a flag from byte 18 being 1 and another from bit 0x80
	/// of byte 22 being clear. abiv is cleared at the end whatever was found.
	/// </summary>
	internal void ReadSpinnerData(PictureShape2 spinner)
	{
		ArrayList records = spinner.GetAttributes().abiv;
		if (records == null || records.Count == 0)
		{
			return;
		}
		ArrayList remaining = new ArrayList();
		byte[] record = null;
		int offset = 0;
		for (int i = records.Count - 1; i >= 0; i--)
		{
			record = (byte[])records[i];
			switch (record[0])
			{
			case 0:
				continue;
			case 4:
				spinner.GetAttributes().abiy = record;
				continue;
			case 14:
				this.ReadFormulaBytes(spinner, record);
				continue;
			case 12:
				offset = 8;
				spinner.blzu = BitConverter.ToUInt16(record, offset);
				spinner.blzv = BitConverter.ToUInt16(record, offset + 2);
				spinner.blzw = BitConverter.ToUInt16(record, offset + 4);
				spinner.blzx = BitConverter.ToUInt16(record, offset + 6);
				spinner.blzy = BitConverter.ToUInt16(record, offset + 8);
				spinner.bmac(record[offset + 10] == 1);
				spinner.bmab((record[offset + 14] & 0x80) == 0);
				continue;
			}
			remaining.Add(record);
		}
		spinner.GetAttributes().abiv = null;
	}

	/// <summary>
	/// Same layout and handling as ReadSpinnerData, writing into the scroll bar's fields.
	/// </summary>
	internal void ReadScrollBarData(GroupShape scrollBar)
	{
		ArrayList records = scrollBar.GetAttributes().abiv;
		if (records == null || records.Count == 0)
		{
			return;
		}
		ArrayList remaining = new ArrayList();
		byte[] record = null;
		int offset = 0;
		for (int i = records.Count - 1; i >= 0; i--)
		{
			record = (byte[])records[i];
			switch (record[0])
			{
			case 0:
				continue;
			case 4:
				scrollBar.GetAttributes().abiy = record;
				continue;
			case 14:
				this.ReadFormulaBytes(scrollBar, record);
				continue;
			case 12:
				offset = 8;
				scrollBar.buvu = BitConverter.ToUInt16(record, offset);
				scrollBar.buvv = BitConverter.ToUInt16(record, offset + 2);
				scrollBar.buvw = BitConverter.ToUInt16(record, offset + 4);
				scrollBar.buvx = BitConverter.ToUInt16(record, offset + 6);
				scrollBar.buvy = BitConverter.ToUInt16(record, offset + 8);
				scrollBar.buwc(record[offset + 10] == 1);
				scrollBar.buwb((record[offset + 14] & 0x80) == 0);
				continue;
			}
			remaining.Add(record);
		}
		scrollBar.GetAttributes().abiv = null;
	}

	/// <summary>
	/// Skipped when agaj().ayrx() holds; otherwise parses types 12, 14 and 19 backward and keeps
	/// the rest in reverse order.
	/// </summary>
	internal void ReadListBoxData(TextShape listBox)
	{
		if (listBox.GetDrawingContext().agaj().ayrx())
		{
			return;
		}
		ArrayList records = listBox.GetAttributes().abiv;
		if (records == null || records.Count == 0)
		{
			return;
		}
		ArrayList remaining = new ArrayList();
		byte[] record = null;
		int offset = 0;
		int length = 0;
		for (int i = records.Count - 1; i >= 0; i--)
		{
			record = (byte[])records[i];
			switch (record[0])
			{
			case 0:
				continue;
			case 12:
				// Five ushort values from byte 8, plus a flag from bit 0x80 of byte 22.
				offset = 8;
				listBox.aeci(BitConverter.ToUInt16(record, offset));
				listBox.aecj(BitConverter.ToUInt16(record, offset + 2));
				listBox.aeck(BitConverter.ToUInt16(record, offset + 4));
				listBox.aecl(BitConverter.ToUInt16(record, offset + 6));
				listBox.aecm(BitConverter.ToUInt16(record, offset + 8));
				listBox.aecc((record[offset + 14] & 0x80) == 0);
				continue;
			case 14:
			{
				offset = 4;
				length = BitConverter.ToUInt16(record, offset);
				offset += 6;
				byte[] formula = new byte[length];
				Array.Copy(record, offset, formula, 0, length);
				listBox.ImageBytes = formula;
				continue;
			}
			case 19:
			{
				offset = 4;
				ushort formulaSize = BitConverter.ToUInt16(record, offset);
				length = record[offset + 2];
				offset += 2;
				if (formulaSize != 0)
				{
					byte[] formula = new byte[length];
					Array.Copy(record, offset + 6, formula, 0, length);
					listBox.SecondaryImageBytes = formula;
					offset += formulaSize;
				}
				offset += 2;
				listBox.aecc((record[offset + 2] & 8) == 0);
				// Bits 0x30 of the flags byte pick the selection mode, 0 single, 16 multi and 32
				// extend; 48 leaves the mode unchanged.
				byte selection = (byte)(record[offset + 2] & 0x30);
				switch (selection)
				{
				case 0:
					listBox.aecc(Classification.Single);
					break;
				case 16:
					listBox.aecc(Classification.Multi);
					break;
				case 32:
					listBox.aecc(Classification.Extend);
					break;
				}
				// The one-based selection is applied only while aech() is 0.
				int selectedIndex = BitConverter.ToUInt16(record, offset) - 1;
				if (selectedIndex >= 0 && listBox.aech() == 0)
				{
					listBox.aecc(selectedIndex);
				}
				offset += 6;
				// With aech() nonzero, one byte per item follows for aecc() items, and each
				// nonzero byte adds that item's index to aecf(). Example: bytes 0, 1, 1 add
				// indexes 1 and 2. Reaching the record end stops the loop.
				int itemCount = listBox.aecc();
				if (listBox.aech() == 0)
				{
					continue;
				}
				listBox.aecc(new ArrayList());
				for (int j = 0; j < itemCount; j++)
				{
					if (offset + j >= record.Length)
					{
						break;
					}
					if (record[offset + j] != 0)
					{
						listBox.aecf().Add((ushort)j);
					}
				}
				continue;
			}
			}
			remaining.Add(record);
		}
		if (remaining.Count > 0)
		{
			listBox.GetAttributes().abiv = remaining;
		}
		else
		{
			listBox.GetAttributes().abiv = null;
		}
	}

	/// <summary>
	/// In skip mode only walks the sub-records, to keep the stream position right. Otherwise reads
	/// the cached order from the ushort at byte 6, raises the owner's last id to match, and sets
	/// five flags from bits of bytes 8 and 9.
	/// </summary>
	private void ReadObjectHeader(CellData shape, byte[] header, bool skip)
	{
		if (skip)
		{
			if (header.Length > 26)
			{
				this.ReadSubRecords(null, header);
			}
			return;
		}
		shape.SetCachedOrder(BitConverter.ToUInt16(header, 6));
		if (shape.GetCachedOrder() > shape.GetOwner().GetLastId())
		{
			shape.GetOwner().SetLastId(shape.GetCachedOrder());
		}
		shape.Attributes.SetIsEnabled((header[8] & 1) != 0);
		shape.Attributes.SetIsVisible((header[8] & 0x10) != 0);
		shape.Attributes.SetIsHidden((header[9] & 1) != 0);
		shape.Attributes.SetIsPersistent((header[9] & 0x20) != 0);
		shape.Attributes.SetIsSealed((header[9] & 0x40) != 0);
		// Headers of 26 bytes or fewer carry no sub-records to split.
		if (header.Length > 26)
		{
			this.ReadSubRecords(shape.Attributes, header);
		}
	}

	/// <summary>
	/// Parses one shape container from bytes, beginning at start, into shape and returns the shape,
	/// possibly replaced. remaining receives the container bytes not yet seen when the loop stops;
	/// 0 means the container ended inside bytes. A null shape runs in skip mode, stepping over
	/// blocks by their known sizes while group countdowns are still charged.
	/// </summary>
	private CellData ReadShape(out int remaining, CellData shape, byte[] bytes, int start, byte[] header)
	{
		this.alternateContentApplied = false;
		int offset = start;
		Frame2 group = null;
		bool skip = shape == null;
		this.ReadObjectHeader(shape, header, skip);
		if (!skip)
		{
			// Clears the property store before it is filled again from this container.
			shape.GetDrawingContext().agae().Clear();
			shape.GetDrawingContext().agag();
		}
		// size holds the current block's payload length; the bottom of the loop subtracts it, plus
		// 8 for the header, from containerSize.
		int size = 0;
		int containerSize = 0;
		bool checkRemaining = true;
		bool nested = false;
		bool hasGroupData = false;
		while (true)
		{
			ushort recordId = BitConverter.ToUInt16(bytes, offset + 2);
			switch (recordId)
			{
			// A 61443 block opens a group. Its whole size is charged to any enclosing group's
			// countdown, the shape becomes a Frame2 if it was not one, and the new group is pushed
			// with a countdown of its payload size. containerSize is left alone here; the 61444
			// block that follows resets it.
			case 61443:
				hasGroupData = true;
				size = BitConverter.ToInt32(bytes, offset + 4);
				if (this.groupStack.Count > 0)
				{
					group = (Frame2)this.groupStack[this.groupStack.Count - 1];
					group.axsx(group.axsy() - (8 + size));
					nested = true;
				}
				if (!(shape is Frame2))
				{
					shape = (this.loadShapes ? new Frame2(this.shapes) : null);
					// The header is read again for the replacement group, so the order and flags
					// land on it.
					this.ReadObjectHeader(shape, header, skip);
				}
				if (this.loadShapes)
				{
					group = (Frame2)shape;
					group.axsx(size);
					this.groupStack.Add(group);
				}
				offset += 8;
				break;
			case 61444:
				// containerSize counts this header as well, and the bottom of the loop takes those
				// 8 bytes back off. Example: a 42-byte payload holding a 61450 block (16 bytes)
				// and a 61456 block (26 bytes) goes 50, 42, 26, 0, and then the loop ends.
				containerSize = BitConverter.ToInt32(bytes, offset + 4) + 8;
				size = 0;
				if (this.groupStack.Count > 0)
				{
					group = (Frame2)this.groupStack[this.groupStack.Count - 1];
					group.axsx(group.axsy() - containerSize);
					nested = true;
				}
				offset += 8;
				break;
			case 61449:
				hasGroupData = true;
				offset += 8;
				size = 16;
				if (this.groupStack.Count > 0)
				{
					group = (Frame2)this.groupStack[this.groupStack.Count - 1];
					// The first two ints are kept as zex and zez, and the third and fourth become
					// zey and zfa by subtracting them. Example: 100, 50, 600, 350 give 500 and
					// 300.
					group.axsx().zex = BitConverter.ToInt32(bytes, offset);
					group.axsx().zez = BitConverter.ToInt32(bytes, offset + 4);
					group.axsx().zey = BitConverter.ToInt32(bytes, offset + 8) - group.axsx().zex;
					group.axsx().zfa = BitConverter.ToInt32(bytes, offset + 12) - group.axsx().zez;
				}
				offset += 16;
				break;
			case 61450:
				if (skip)
				{
					offset += 16;
				}
				else
				{
					size = 8;
					// The upper 12 bits of the first word go to bajx, the int at offset 8 to bajz,
					// which ReadConnectorRules matches as the id, and the int at offset 12 to
					// baka.
					shape.GetDrawingContext().agak().bajx((short)(BitConverter.ToUInt16(bytes, offset) >> 4));
					offset += 8;
					shape.GetDrawingContext().agak().bajz(BitConverter.ToInt32(bytes, offset));
					shape.GetDrawingContext().agak().baka(BitConverter.ToInt32(bytes, offset + 4));
					offset += 8;
				}
				break;
			case 61451:
			{
				// Property table: the count is the upper 12 bits of the first word. Fixed 6-byte
				// entries (ushort id, int value) come first, and complex data starts after them at
				// complexOffset.
				int propertyCount = BitConverter.ToInt16(bytes, offset) >> 4;
				offset += 8;
				int complexOffset = offset + propertyCount * 6;
				int propertiesStart = offset;
				for (int j = 0; j < propertyCount; j++)
				{
					ushort propertyId = BitConverter.ToUInt16(bytes, offset);
					int propertyValue = BitConverter.ToInt32(bytes, offset + 2);
					// Property 904 is ignored.
					if (propertyId == 904)
					{
						offset += 6;
						continue;
					}
					// With bit 0x8000 set, the value is the byte length of data in the complex
					// area; a length of 0 means no data.
					if ((propertyId & 0x8000) != 0)
					{
						if (propertyValue == 0)
						{
							offset += 6;
							continue;
						}
						if (TagTable.IsFlagSet(propertyId, propertyValue))
						{
							// For array properties, an element size of 65520 stands for 4. The
							// length is widened by the 6-byte array header unless it already
							// equals count times element size plus 6. Example: 3 elements of 8
							// bytes with a stored length of 24 give 30.
							ushort elementSize = BitConverter.ToUInt16(bytes, complexOffset + 4);
							if (elementSize == 65520)
							{
								elementSize = 4;
							}
							int arraySize = BitConverter.ToUInt16(bytes, complexOffset) * elementSize;
							if (arraySize == propertyValue)
							{
								propertyValue += 6;
							}
							else if (arraySize + 6 != propertyValue)
							{
								propertyValue += 6;
							}
							if (!skip)
							{
								CheckRange(bytes, complexOffset, propertyValue);
								byte[] value = new byte[propertyValue];
								Array.Copy(bytes, complexOffset, value, 0, propertyValue);
								shape.GetDrawingContext().agae().Set(propertyId, AccessMode.Array, value);
							}
						}
						else if (!skip)
						{
							CheckRange(bytes, complexOffset, propertyValue);
							byte[] value = new byte[propertyValue];
							Array.Copy(bytes, complexOffset, value, 0, propertyValue);
							shape.GetDrawingContext().agae().Set(propertyId, AccessMode.Blob, value);
						}
						// complexOffset advances in skip mode too, so later properties are read at
						// the right place.
						complexOffset += propertyValue;
					}
					else if (!skip)
					{
						if (propertyId == 4)
						{
							// Property 4 is fixed-point and is converted to degrees. When exactly
							// one of alcw() and alcx() holds, it is negated and brought back into
							// 0 to 360, so 30 becomes 330.
							double rotation = TagTable.FromFixed(propertyValue);
							if (shape.alcw() ^ shape.alcx())
							{
								rotation = 0.0 - rotation;
								if (rotation < 0.0)
								{
									rotation += 360.0;
								}
							}
							shape.GetDrawingContext().agae().SetFloat(propertyId, (float)rotation);
						}
						else
						{
							shape.GetDrawingContext().agae().Set(propertyId, AccessMode.Value, propertyValue);
						}
					}
					offset += 6;
				}
				// size is the table's whole payload, fixed entries plus complex data, and offset
				// jumps past both.
				size = complexOffset - propertiesStart;
				offset = complexOffset;
				break;
			}
			case 61730:
			{
				int propertyCount = BitConverter.ToInt16(bytes, offset) >> 4;
				CellData target = shape;
				// A 61730 block met outside any 61444 container belongs to the last shape already
				// in the collection. checkRemaining is turned off for this block, so the container
				// count is not charged, and the loop returns once offset reaches the end.
				if (containerSize == 0 && this.shapes.Count != 0)
				{
					target = this.shapes[this.shapes.Count - 1];
					checkRemaining = false;
					skip = (target == null);
				}
				size = BitConverter.ToInt32(bytes, offset + 4);
				offset += 8;
				int complexOffset = offset + propertyCount * 6;
				for (int j = 0; j < propertyCount; j++)
				{
					ushort propertyId = BitConverter.ToUInt16(bytes, offset);
					int propertyValue = BitConverter.ToInt32(bytes, offset + 2);
					if (propertyId == 904)
					{
						offset += 6;
						continue;
					}
					if ((propertyId & 0x8000) != 0)
					{
						if (propertyValue == 0)
						{
							offset += 6;
							continue;
						}
						if (TagTable.IsFlagSet(propertyId, propertyValue))
						{
							// Unlike the 61451 table, the element size is used as stored, and 6 is
							// added whenever count times size plus 6 differs from the length.
							if (BitConverter.ToUInt16(bytes, complexOffset) * BitConverter.ToUInt16(bytes, complexOffset + 4) + 6 != propertyValue)
							{
								propertyValue += 6;
							}
							if (!skip)
							{
								CheckRange(bytes, complexOffset, propertyValue);
								byte[] value = new byte[propertyValue];
								Array.Copy(bytes, complexOffset, value, 0, propertyValue);
								target.GetDrawingContext().agah().Set(propertyId, AccessMode.Array, value);
							}
						}
						else if (!skip)
						{
							CheckRange(bytes, complexOffset, propertyValue);
							byte[] value = new byte[propertyValue];
							Array.Copy(bytes, complexOffset, value, 0, propertyValue);
							target.GetDrawingContext().agah().Set(propertyId, AccessMode.Blob, value);
						}
						complexOffset += propertyValue;
					}
					else if (!skip)
					{
						target.GetDrawingContext().agah().Set(propertyId, AccessMode.Value, propertyValue);
					}
					offset += 6;
				}
				offset = complexOffset;
				// Skip mode again depends on the shape itself, since this block may have targeted
				// another shape.
				skip = (shape == null);
				break;
			}
			case 61456:
				// An 18-byte payload, 26 bytes with the header.
				size = 18;
				if (skip)
				{
					offset += 26;
				}
				else
				{
					offset += 8;
					Anchor anchor = Anchor.MoveAndSize;
					// Anchor byte: 3 is free floating and 2 is move; 1 is move and size with
					// ayru(true) set, and any other value is move and size.
					switch (bytes[offset])
					{
					case 3:
						anchor = Anchor.FreeFloating;
						break;
					case 2:
						anchor = Anchor.Move;
						break;
					case 1:
						anchor = Anchor.MoveAndSize;
						shape.GetDrawingContext().agaj().ayru(true);
						break;
					default:
						anchor = Anchor.MoveAndSize;
						break;
					}
					offset += 2;
					// Chart owners store four ints as left, top, right and bottom, and get width
					// and height by subtraction. Sheet owners store eight ushorts as column,
					// offset, row and offset for the first and last cells.
					if (this.IsChartOwner())
					{
						int left = BitConverter.ToInt32(bytes, offset);
						int top = BitConverter.ToInt32(bytes, offset + 4);
						int right = BitConverter.ToInt32(bytes, offset + 8);
						int bottom = BitConverter.ToInt32(bytes, offset + 12);
						shape.SetAnchorPoints(Anchor.MoveAndSize, left, top, right - left, bottom - top);
						shape.GetDrawingContext().agaj().ayrw(Anchor.MoveAndSize);
					}
					else
					{
						int firstColumn = BitConverter.ToUInt16(bytes, offset);
						int firstColumnOffset = BitConverter.ToUInt16(bytes, offset + 2);
						int firstRow = BitConverter.ToUInt16(bytes, offset + 4);
						int firstRowOffset = BitConverter.ToUInt16(bytes, offset + 6);
						int lastColumn = BitConverter.ToUInt16(bytes, offset + 8);
						int lastColumnOffset = BitConverter.ToUInt16(bytes, offset + 10);
						int lastRow = BitConverter.ToUInt16(bytes, offset + 12);
						int lastRowOffset = BitConverter.ToUInt16(bytes, offset + 14);
						shape.SetLinkedBounds(anchor, firstRow, firstRowOffset, firstColumn, firstColumnOffset, lastRow, lastRowOffset, lastColumn, lastColumnOffset);
					}
					offset += 16;
				}
				break;
			case 61455:
				size = 16;
				if (skip)
				{
					offset += 24;
				}
				else
				{
					offset += 8;
					if (this.groupStack.Count > 0)
					{
						// For a group shape the top of the stack is the group itself, so its
						// parent is the entry below.
						group = ((!(shape is Frame2)) ? ((Frame2)this.groupStack[this.groupStack.Count - 1]) : ((Frame2)this.groupStack[this.groupStack.Count - 2]));
					}
					double left = BitConverter.ToInt32(bytes, offset);
					double top = BitConverter.ToInt32(bytes, offset + 4);
					double width = (double)BitConverter.ToInt32(bytes, offset + 8) - left;
					double height = (double)BitConverter.ToInt32(bytes, offset + 12) - top;
					// A zero-sized box takes its origin from the parent group's zex and zez.
					if (width == 0.0 && height == 0.0)
					{
						left = group.axsx().zex;
						top = group.axsx().zez;
					}
					shape.SetRawGeometry(shape.GetRawAnchor(), false, left, top, width, height);
					offset += 16;
				}
				break;
			case 61457:
				// Header only, with no payload, so containerSize loses just 8.
				size = 0;
				offset += 8;
				break;
			default:
			{
				// Unknown blocks are kept whole, header included, in agad() when they fit inside
				// bytes; offset moves past them either way.
				size = BitConverter.ToInt32(bytes, offset + 4);
				if (!skip && offset + size + 8 <= bytes.Length)
				{
					byte[] record = new byte[size + 8];
					Array.Copy(bytes, offset, record, 0, record.Length);
					shape.GetDrawingContext().agad().Add(record);
				}
				offset += 8 + size;
				break;
			}
			}
			// The loop ends when the container count reaches zero or the bytes run out. A block
			// that skipped the count ends the loop only when offset lands exactly on the end.
			if (checkRemaining)
			{
				containerSize -= size + 8;
				if (containerSize == 0)
				{
					break;
				}
				if (offset >= bytes.Length)
				{
					break;
				}
			}
			else if (offset == bytes.Length)
			{
				remaining = 0;
				return shape;
			}
			checkRemaining = true;
		}
		// A nonzero value tells callers that the container continues past these bytes.
		remaining = containerSize;
		if (shape == null)
		{
			return null;
		}
		// Shapes that are not attached may carry alternate content that replaces or enriches them.
		if (!shape.IsAttached())
		{
			bool applied = false;
			shape = ApplyAlternateContent(this.shapes, shape, nested, out applied);
			this.alternateContentApplied = applied;
		}
		// A group with no 61443 or 61449 block but with property 16644 set is parsed again from
		// the start as a picture.
		if (!hasGroupData && shape.GetKind() == ShapeKind4.Group && shape.GetDrawingContext().agae().Contains(16644))
		{
			shape = new AnnotationField(this.shapes);
			int pictureRemaining = 0;
			shape = this.ReadShape(out pictureRemaining, shape, bytes, 0, this.recordData);
			remaining = pictureRemaining;
			return shape;
		}
		return shape;
	}

	/// <summary>
	/// Loads the bytes from agac() as a package and lets ProjectLoader build shapes from it into
	/// shapes. Nothing changes without content or without a mapping from GetBackgroundMapping.
	/// Otherwise only the last loaded shape is used. For a nested shape, its text or overflow
	/// settings and, when loaded.Formatting.aggj is a solid fill kind, its line color and weight
	/// are copied onto the original, which is returned. For any other shape the loaded shape
	/// replaces the original and takes its drawing context, attributes and z-index.
	/// </summary>
	internal static CellData ApplyAlternateContent(ShapeCollection2 shapes, CellData shape, bool nested, out bool applied)
	{
		applied = false;
		int count = shapes.Count;
		byte[] content = shape.GetDrawingContext().agac();
		if (content == null)
		{
			return shape;
		}
		Package package = Package.bypn(new MemoryStream(content));
		ControlProperties properties = new ControlProperties();
		ProjectLoader loader = new ProjectLoader(shapes.GetSheet().bcwg(), properties);
		ConversionContext context = new ConversionContext(loader.bwar, shapes.GetManagers());
		string mapping = GetBackgroundMapping(package);
		if (mapping == null)
		{
			return shape;
		}
		loader.bwas = package;
		loader.bwau(context, mapping, nested);
		// The loader appends to the same collection, so the count taken before the load shows
		// whether anything was added.
		if (count < shapes.Count)
		{
			CellData original = shape;
			CellData loaded = null;
			if (nested)
			{
				loaded = shapes[shapes.Count - 1];
				if (!string.IsNullOrEmpty(loaded.GetFirstRunText()))
				{
					CopyContext copyContext = new CopyContext(CopyScope.Default);
					original.GetTextFrame().bibz(loaded.GetTextFrame(), copyContext);
					applied = true;
				}
				else
				{
					TextBodyProperties textStyle = loaded.GetTextStyle();
					// Flags 64 and 32 mark which overflow settings the loaded style holds; only
					// those are copied.
					if (textStyle.HasFlagSet(64))
					{
						original.GetTextStyle().SetVerticalOverflow(textStyle.GetVerticalOverflow());
					}
					if (textStyle.HasFlagSet(32))
					{
						original.SetSecondaryFont(textStyle.GetHorizontalOverflow());
					}
				}
				if (loaded.Formatting != null && loaded.Formatting.aggj != null && loaded.Formatting.aggj.aaam() == FillKind2.Solid)
				{
					LineFormatAccessor line = new LineFormatAccessor(original);
					line.SetVisibleFlag(true);
					line.SetColor(loaded.GetLine().aaat().ajjo());
					line.SetWeight(loaded.GetLine().aovs());
				}
			}
			else
			{
				shape = shapes[shapes.Count - 1];
				loaded = shape;
				CopyContext copyContext = new CopyContext(CopyScope.Default);
				copyContext.betn = false;
				copyContext.betm = true;
				copyContext.beto = false;
				// The loaded shape takes the original's bajx as its bajy before the drawing
				// context is copied over.
				shape.GetDrawingContext().agak().bajy(original.GetDrawingContext().agak().bajx());
				shape.GetDrawingContext().agab(original.GetDrawingContext(), copyContext);
				// Unless the copy turned beto on, agaj's ayru value is reset to null.
				if (!copyContext.beto)
				{
					shape.GetDrawingContext().agaj().ayru((euo)null);
				}
				if (original.GetAttributes() != null)
				{
					RecordBlock attributes = new RecordBlock(shape.GetKind());
					attributes.CopyFrom(original.GetAttributes(), copyContext);
					shape.SetAttributes(attributes);
				}
				shape.ZIndexCache = original.ZIndexCache;
				applied = true;
			}
			// The loaded shape is removed from the collection's end because Read appends the
			// returned shape itself. For collections that are not page-backed, the last entry of
			// the matching text box, check box or picture list is removed as well.
			shapes.RemoveAndShift(shapes.Count - 1);
			if (!shapes.IsPageBacked())
			{
				switch (loaded.GetKind())
				{
				case ShapeKind4.TextBox:
					shapes.GetManagers().org().bdpb(shapes.GetManagers().org().Count - 1);
					break;
				case ShapeKind4.CheckBox:
					shapes.GetManagers().orh().amga(shapes.GetManagers().orh().Count - 1);
					break;
				case ShapeKind4.Picture:
					shapes.GetManagers().ore().rgn(shapes.GetManagers().ore().Count - 1);
					break;
				}
			}
		}
		return shape;
	}

	/// <summary>
	/// Reads the clrMapOvr part and returns the bg1 attribute of the first overrideClrMapping
	/// element whose tx1 is lt1, dk1, lt2 or dk2. Returns null when ajig() holds after ajic(), when
	/// no element matches, or when the match has no bg1.
	/// </summary>
	private static string GetBackgroundMapping(Package package)
	{
		TokenReader reader = StreamFactory.OpenPart(package, "clrMapOvr", true);
		reader.ajic();
		if (reader.ajig())
		{
			return null;
		}
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == "overrideClrMapping")
			{
				string background = reader.ajho("bg1", null);
				string text = reader.ajho("tx1", null);
				if (text == "lt1" || text == "dk1" || text == "lt2" || text == "dk2")
				{
					return background;
				}
			}
			reader.ajhx();
		}
		reader.ajhn();
		return null;
	}

	/// <summary>
	/// Reads one follow-up record of type 236 or 60 for the shape; any other type is pushed back
	/// and the shape is returned unchanged. Its blocks are then handled by type: a new container
	/// starts another shape, 61445 gives connector rules, 61453 text and 61730 properties, and any
	/// other type ends the method.
	/// </summary>
	private CellData ReadClientData(CellData shape)
	{
		this.recordType = this.stream.ReadUInt16(this.buffer);
		if (this.recordType != 236 && this.recordType != 60)
		{
			this.stream.SeekRelative(-2);
			return shape;
		}
		int length = this.ReadRecord();
		byte[] bytes = this.recordData;
		int offset = 0;
		ushort propertyId = 0;
		int propertyValue = 0;
		bool skip = shape == null;
		while (true)
		{
			// Stops when a block's type word would start at or past the end of the record.
			if (offset + 2 >= bytes.Length)
			{
				return shape;
			}
			ushort blockType = BitConverter.ToUInt16(bytes, offset + 2);
			switch (blockType)
			{
			// Another container means the next shape follows. Without an object record after it,
			// the current shape is grouped, the type is pushed back and the shape is returned.
			// With one, a loaded current shape is appended and grouped, and CreateShape builds the
			// next shape, which is returned in its place.
			case 61443:
			case 61444:
				this.recordType = this.stream.ReadUInt16(this.buffer);
				if (this.recordType != 93)
				{
					if (!skip)
					{
						this.AddToGroup(shape);
					}
					this.stream.SeekRelative(-2);
					return shape;
				}
				if (!skip)
				{
					length = this.ReadRecord();
					this.shapes.AppendToList(shape, null);
					this.AddToGroup(shape);
				}
				return this.CreateShape(bytes, offset, this.ToShapeKind(this.recordData[4]));
			case 61445:
			{
				// Same full-length rule as in Read: the size word plus the 8 header bytes, copied
				// across continuations by CopyData.
				int rulesLength = BitConverter.ToInt32(this.recordData, offset + 4) + 8;
				if (rulesLength != 0)
				{
					if (!skip)
					{
						byte[] rules = new byte[rulesLength];
						this.CopyData(0, offset, rules, 0, rulesLength, length);
						this.ReadConnectorRules(rules);
					}
					offset += rulesLength;
				}
				return shape;
			}
			case 61453:
				// The text record comes next directly, so the client-data skip in ReadTextObject
				// is off.
				this.ReadTextObject(shape, skip ? null : shape.GetTextFrame(), false);
				return shape;
			case 61730:
				break;
			default:
				return shape;
			}
			// Same property table layout as the 61730 case in ReadShape; properties go into
			// agah(), and the loop continues with the block after the complex data.
			int propertyCount = BitConverter.ToInt16(bytes, offset) >> 4;
			int blockLength = BitConverter.ToInt32(bytes, offset + 4);
			offset += 8;
			int complexOffset = offset + propertyCount * 6;
			for (int i = 0; i < propertyCount; i++)
			{
				propertyId = BitConverter.ToUInt16(bytes, offset);
				propertyValue = BitConverter.ToInt32(bytes, offset + 2);
				if (propertyId == 904)
				{
					offset += 6;
					continue;
				}
				if ((propertyId & 0x8000) != 0)
				{
					if (propertyValue == 0)
					{
						offset += 6;
						continue;
					}
					if (TagTable.IsFlagSet(propertyId, propertyValue))
					{
						if (BitConverter.ToUInt16(bytes, complexOffset) * BitConverter.ToUInt16(bytes, complexOffset + 4) + 6 != propertyValue)
						{
							propertyValue += 6;
						}
						if (!skip)
						{
							CheckRange(bytes, complexOffset, propertyValue);
							byte[] value = new byte[propertyValue];
							Array.Copy(bytes, complexOffset, value, 0, propertyValue);
							shape.GetDrawingContext().agah().Set(propertyId, AccessMode.Array, value);
						}
					}
					else if (!skip)
					{
						CheckRange(bytes, complexOffset, propertyValue);
						byte[] value = new byte[propertyValue];
						Array.Copy(bytes, complexOffset, value, 0, propertyValue);
						shape.GetDrawingContext().agah().Set(propertyId, AccessMode.Blob, value);
					}
					complexOffset += propertyValue;
				}
				else if (!skip)
				{
					shape.GetDrawingContext().agah().Set(propertyId, AccessMode.Value, propertyValue);
				}
				offset += 6;
			}
			offset = complexOffset;
		}
	}

	/// <summary>
	/// Reads a type-438 text record and its continuation records into text, first stepping over one
	/// type-236 or 60 record when skipClientData is set. The 438 record gives alignment,
	/// orientation and an optional formula. When it says text is present, continuations give the
	/// characters and then the run formats; otherwise up to two short continuations are stepped
	/// over. A null shape only advances the stream.
	/// </summary>
	private void ReadTextObject(CellData shape, StyledText text, bool skipClientData)
	{
		if (skipClientData)
		{
			this.recordType = this.stream.ReadUInt16(this.buffer);
			if (this.recordType != 236 && this.recordType != 60)
			{
				this.stream.SeekRelative(-2);
				return;
			}
			// Skips the body by its length word.
			this.stream.SeekRelative(this.stream.ReadUInt16(this.buffer));
		}
		this.recordType = this.stream.ReadUInt16(this.buffer);
		if (this.recordType != 438)
		{
			this.stream.SeekRelative(-2);
			return;
		}
		StyledText target = text;
		int length = this.ReadRecord();
		// The text length in characters is at byte 10 and the run data length in bytes at byte 12,
		// 8 bytes per run.
		int textLength = BitConverter.ToUInt16(this.recordData, 10);
		int runsLength = BitConverter.ToUInt16(this.recordData, 12);
		bool skip = shape == null;
		// Once alternate content has been applied, text goes into a new cached frame instead of
		// the given one.
		if (this.alternateContentApplied)
		{
			shape.CachedTextFrame = new StyledText(this.workbook, shape);
			target = shape.CachedTextFrame;
		}
		if (!skip)
		{
			target.Flags = this.recordData[4];
			TextBodyProperties bodyProperties = target.ExtraState;
			// Horizontal alignment is in bits 1 to 3 of byte 0 and vertical alignment in bits 4 to
			// 7, so byte 0x22 gives left horizontally and center vertically. Values not listed
			// leave the setting unchanged.
			switch ((this.recordData[0] & 0xF) >> 1)
			{
			case 1:
				bodyProperties.SetHorizontalAlignment(Alignment8.Left);
				break;
			case 2:
				bodyProperties.SetHorizontalAlignment(Alignment8.Center);
				break;
			case 3:
				bodyProperties.SetHorizontalAlignment(Alignment8.Right);
				break;
			case 4:
				bodyProperties.SetHorizontalAlignment(Alignment8.Justify);
				break;
			case 7:
				bodyProperties.SetHorizontalAlignment(Alignment8.Distributed);
				break;
			}
			switch ((this.recordData[0] & 0xF0) >> 4)
			{
			case 1:
				bodyProperties.SetVerticalAlignment(Alignment8.Top);
				break;
			case 2:
				bodyProperties.SetVerticalAlignment(Alignment8.Center);
				break;
			case 3:
				bodyProperties.SetVerticalAlignment(Alignment8.Bottom);
				break;
			case 4:
				bodyProperties.SetVerticalAlignment(Alignment8.Justify);
				break;
			case 7:
				bodyProperties.SetVerticalAlignment(Alignment8.Distributed);
				break;
			}
			// Bit value 2 of byte 1 turns shrink on overflow on; byte 2 selects orientation 0 to
			// 3.
			bodyProperties.SetShrinkOnOverflow((this.recordData[1] & 2) != 0);
			switch (this.recordData[2])
			{
			case 0:
				bodyProperties.SetVerticalText(FillStyle3.Horizontal);
				break;
			case 1:
				bodyProperties.SetVerticalText(FillStyle3.Stacked);
				break;
			case 2:
				bodyProperties.SetVerticalText(FillStyle3.Rotate90CounterClockwise);
				break;
			case 3:
				bodyProperties.SetVerticalText(FillStyle3.Rotate90Clockwise);
				break;
			}
			// A nonzero word at byte 16 means a formula, whose length is at byte 18 and whose
			// bytes start at byte 24; it is kept only when alternate content was not applied.
			int formulaLength = BitConverter.ToUInt16(this.recordData, 16);
			if (formulaLength != 0)
			{
				formulaLength = BitConverter.ToUInt16(this.recordData, 18);
				byte[] formula = new byte[formulaLength];
				Array.Copy(this.recordData, 24, formula, 0, formulaLength);
				if (!this.alternateContentApplied)
				{
					shape.ImageBytes = formula;
				}
			}
		}
		if (textLength != 0)
		{
			string value = string.Empty;
			// Characters arrive in type-60 records, whose first byte chooses 8-bit or UTF-16. The
			// count drops by characters, not bytes: a 21-byte UTF-16 record carries 10. Any other
			// record type throws IOException.
			while (textLength != 0)
			{
				this.recordType = this.stream.ReadUInt16(this.buffer);
				if (this.recordType != 60)
				{
					throw new IOException("no break");
				}
				length = this.ReadRecord();
				if (this.recordData[0] == 0)
				{
					if (!skip)
					{
						value += StringCodec.afhn(this.recordData, 1, length - 1);
					}
					textLength -= length - 1;
				}
				else
				{
					if (!skip)
					{
						value += Encoding.Unicode.GetString(this.recordData, 1, length - 1);
					}
					textLength -= (length - 1) / 2;
				}
			}
			if (!skip)
			{
				target.bibt = value;
				// The new text replaces the shape's frame only when it is more than three times as
				// long as the shape's first run: 31 characters beat 10, but 30 do not.
				if (this.alternateContentApplied)
				{
					int existingLength = (string.IsNullOrEmpty(shape.GetFirstRunText()) ? 0 : shape.GetFirstRunText().Length);
					if (value.Length > existingLength * 3)
					{
						shape.TextFrame = target;
						shape.CachedTextFrame = null;
					}
				}
			}
			this.recordType = this.stream.ReadUInt16(this.buffer);
			if (this.recordType != 60)
			{
				throw new IOException("no break");
			}
			length = this.ReadRecord();
			if (!skip)
			{
				int fontIndex = 0;
				// With at most two 8-byte runs, one format covering the whole text is taken from
				// the first run's word at byte 2.
				if (runsLength / 8 <= 2)
				{
					fontIndex = BitConverter.ToUInt16(this.recordData, 2);
					// Stored font indexes above 4 shift down by one, so 5 selects list entry 4;
					// indexes past the workbook font list are not applied.
					if (fontIndex > 4)
					{
						fontIndex--;
					}
					LayoutCell run = target.bicc(0, value.Length);
					if (fontIndex < this.workbook.bcxb().Count)
					{
						run.GetFormatter().tij(this.workbook.bcxb()[fontIndex], null);
						target[0].presenter = run.GetFormatter();
					}
				}
				else
				{
					int runEnd = 0;
					int runStart = 0;
					// Each run ends where the next one begins, 8 bytes later, and zero-length runs
					// are skipped. Example: runs at 0 with font 5 and at 6 with font 1, plus an
					// end entry at 12, give 0 to 6 with entry 4 and 6 to 12 with entry 1.
					for (int i = 0; i < length - 8; i += 8)
					{
						runStart = BitConverter.ToUInt16(this.recordData, i);
						runEnd = BitConverter.ToUInt16(this.recordData, i + 8);
						fontIndex = BitConverter.ToUInt16(this.recordData, i + 2);
						if (fontIndex > 4)
						{
							fontIndex--;
						}
						if (runEnd != runStart)
						{
							LayoutCell run = target.bicc(runStart, runEnd - runStart);
							if (fontIndex < this.workbook.bcxb().Count)
							{
								run.sourceIndex = fontIndex;
								run.GetFormatter().tij(this.workbook.bcxb()[fontIndex], null);
							}
						}
					}
				}
			}
		}
		else
		{
			// Without text, a type-60 record of length 1 is stepped over, then one more type-60
			// record if one follows. Anything else is pushed back, including both the type and
			// length words when the length is not 1.
			this.recordType = this.stream.ReadUInt16(this.buffer);
			if (this.recordType == 60)
			{
				length = this.stream.ReadUInt16(this.buffer);
				if (length != 1)
				{
					this.stream.SeekRelative(-4);
					return;
				}
				this.stream.SeekRelative(1);
			}
			else
			{
				this.stream.SeekRelative(-2);
				return;
			}
			this.recordType = this.stream.ReadUInt16(this.buffer);
			if (this.recordType == 60)
			{
				this.stream.SeekRelative(this.stream.ReadUInt16(this.buffer));
				return;
			}
			this.stream.SeekRelative(-2);
		}
	}

	/// <summary>
	/// Copies count bytes from recordData, starting at offset, into target, and pulls further
	/// records through ReadContinue when the data runs past end; after each new record, copying
	/// resumes at restartOffset. Returns the offset just past the last byte copied in the current
	/// record. The amount left is count minus targetOffset. Example: offset 50, end 80 and count
	/// 100 copy 30, read a 200-byte record, copy the other 70 from restartOffset 0 and return 70.
	/// </summary>
	private int CopyData(int restartOffset, int offset, byte[] target, int targetOffset, int count, int end)
	{
		if (offset + count <= end)
		{
			Array.Copy(this.recordData, offset, target, targetOffset, count);
			offset += count;
		}
		else
		{
			while (true)
			{
				if (offset + (count - targetOffset) <= end)
				{
					int rest = count - targetOffset;
					Array.Copy(this.recordData, offset, target, targetOffset, rest);
					offset += rest;
					break;
				}
				int chunk = end - offset;
				Array.Copy(this.recordData, offset, target, targetOffset, chunk);
				targetOffset += chunk;
				end = this.ReadContinue();
				offset = restartOffset;
			}
		}
		return offset;
	}

	/// <summary>
	/// The next record must be type 60, 235 or 236, or FormulaException is thrown; empty records
	/// are skipped by calling again, so the returned length is nonzero.
	/// </summary>
	private int ReadContinue()
	{
		this.recordType = this.stream.ReadUInt16(this.buffer);
		if (this.recordType != 60 && this.recordType != 235 && this.recordType != 236)
		{
			throw new FormulaException(ErrorKind.IO, "no break");
		}
		int length = this.ReadRecord();
		if (length == 0)
		{
			return this.ReadContinue();
		}
		return length;
	}

	/// <summary>
	/// Written as offset &gt; Length - count so that a large count cannot overflow the sum;
	/// negative values also throw ArgumentException.
	/// </summary>
	private static void CheckRange(byte[] data, int offset, int count)
	{
		if (offset < 0 || count < 0 || offset > data.Length - count)
		{
			throw new ArgumentException("Invalid record data length: " + count);
		}
	}

	/// <summary>
	/// Stores the collection and hands it to the owner; an owner that is not a ChartItem is cast to
	/// Worksheet3.
	/// </summary>
	private void SetShapes(ShapeCollection2 collection)
	{
		this.shapes = collection;
		if (this.owner is ChartItem)
		{
			((ChartItem)this.owner).bwou(collection);
		}
		else
		{
			((Worksheet3)this.owner).opc(collection);
		}
	}

	/// <summary>
	/// Expects the two type bytes to be consumed already; reads the record through reader.amaz,
	/// then points recordData at the reader's data. Callers use the returned length, not
	/// recordData.Length, as the end of valid bytes.
	/// </summary>
	internal int ReadRecord()
	{
		this.reader.amaz(this.stream, 0);
		this.recordData = this.reader.GetData();
		return this.reader.GetDataEnd();
	}
}
