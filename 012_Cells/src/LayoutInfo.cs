/*
 * Works out the layout of one worksheet for HTML output and then hands it out row by row. The
 * constructor first fixes the export bounds. It takes them from a range the handler supplies, from
 * a single print area, or from data, formatting, merges and shapes, and it trims leading hidden
 * columns. From those bounds it builds sorted lists of merge areas, hyperlinks, referenced ranges,
 * shape and sparkline labels, column groups and autofilters. Shape images are written to the host
 * package as they are collected. CreateRowWriter is then called for each row in ascending order,
 * and each Assign step moves the entries that apply to that row into the writer and drops the ones
 * already passed. A list is set to null once it is empty, so later rows skip it.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;

/// <summary>
/// Layout information of a worksheet for HTML output
/// </summary>
internal sealed class LayoutInfo
{
	[Tracked]
	private Worksheet3 worksheet;
	/// <summary>
	/// Read once in the constructor and stored in each DiagramEntry created by BuildKeyIndex.
	/// </summary>
	private int sheetIndex;
	/// <summary>
	/// Merge areas kept in PairComparer(1) order by InsertMergeArea. AssignMergeAreas consumes them
	/// and sets the field to null once none remain.
	/// </summary>
	internal System.Collections.ArrayList Overlays;
	/// <summary>
	/// Hyperlinks with duplicate addresses removed, sorted with LinkComparer. Null when the sheet
	/// has none or all of them have been handed out.
	/// </summary>
	private System.Collections.ArrayList links;
	/// <summary>
	/// Autofilters waiting for the row their range starts on. AssignAutoFilter removes each one
	/// when that row is written.
	/// </summary>
	internal List<AutoFilter> Pending;
	/// <summary>
	/// Host link targets that lie on this sheet, sorted with PairComparer(0). Stays null when none
	/// are found.
	/// </summary>
	private System.Collections.ArrayList referencedRanges;
	/// <summary>
	/// Labels in PictureShape.CompareTo order. The field is null until InsertLabel adds the first
	/// one, and null again once AssignLabels has drained it.
	/// </summary>
	internal System.Collections.ArrayList Labels;
	private int lastRow;
	internal int firstColumn;
	internal int firstRow;
	[Tracked]
	internal Host Context;
	/// <summary>
	/// Caches only xf indexes whose fill differs from the default, so a negative answer is
	/// recomputed on every call.
	/// </summary>
	private Hashtable styleCache;
	private long stamp;
	internal int extraCount;
	/// <summary>
	/// Created only when the sheet has more than 4096 shapes. It stores labels whose image names
	/// later equal shapes can reuse instead of rendering again.
	/// </summary>
	internal List<PictureShape> Spans;
	internal IntList Marks;
	internal Hashtable KeyIndex;
	/// <summary>
	/// Chart map for this sheet, claimed from the host when the layout is built.
	/// </summary>
	internal Hashtable CachedMap;
	/// <summary>
	/// True when the bounds came from the handler's range or a print area instead of being
	/// computed.
	/// </summary>
	private bool useFixedRange;
	private CellRange6 range;
	/// <summary>
	/// Stays -1 until the constructor sets the bounds. BuildColumnGroups and CheckLargeSheet read
	/// it later.
	/// </summary>
	private int lastColumn = -1;
	private System.Collections.ArrayList columnGroups = new System.Collections.ArrayList();

	internal LayoutInfo(Host host, Worksheet3 sheet, HtmlHandler handler)
	{
		styleCache = new Hashtable();
		Marks = new IntList();
		worksheet = sheet;
		Pending = new List<AutoFilter>();
		sheetIndex = sheet.GetIndex();
		Context = host;
		// The entry is looked up by sheet name and then removed from the host map, so only this
		// layout keeps it.
		CachedMap = (Hashtable)host.GetChartMaps()[GetSource().GetName()];
		if (CachedMap != null)
		{
			host.GetChartMaps().Remove(sheet.GetName());
		}
		// Sets range as a side effect when it returns true.
		useFixedRange = TryUseHandlerRange(handler);
		BuildKeyIndex();
		LoadImages(worksheet);
		// Runs after LoadImages, so only loaded graphics are checked against hidden columns.
		RemoveHiddenImages(handler);
		if (useFixedRange)
		{
			lastColumn = range.LastColumn;
			lastRow = range.LastRow;
			firstColumn = range.FirstColumn;
			firstRow = range.FirstRow;
		}
		else
		{
			// Each extension below only grows a bound by a limited amount, so far-off data does
			// not stretch the computed edge.
			lastRow = ComputeLastRow();
			CellRange4 dataRange = worksheet.GetCells().GetDataRange();
			ExtendLastRow(dataRange);
			lastColumn = ComputeLastColumn();
			ExtendLastColumn(dataRange);
			ColumnInfo2 defaultColumn = worksheet.GetCells().GetColumns().GetDefaultColumn();
			// A hidden default column sets lastColumn to one less than its index even when the
			// computed value was smaller. For example, index 10 gives 9.
			if (defaultColumn != null && defaultColumn.IsHidden() && defaultColumn.GetIndex() > 1)
			{
				lastColumn = defaultColumn.GetIndex() - 1;
			}
			if (handler.GetHiddenMode() == HiddenItemsMode.Skip)
			{
				int lastHidden = -1;
				// Counts the run of hidden columns starting at column 0 and stops at the first
				// visible one. With columns 0 and 1 hidden and column 2 visible, lastHidden ends
				// at 1 and firstColumn becomes 2.
				for (int i = 0; i < lastColumn; i++)
				{
					if (!worksheet.GetCells().GetColumns()[i].IsHidden() || i - lastHidden != 1)
					{
						break;
					}
					lastHidden = i;
				}
				if (lastHidden > -1)
				{
					firstColumn = lastHidden + 1;
				}
			}
			// firstRow keeps its default of 0 on this path. Only firstColumn can move.
			range = CellRange6.Create(firstRow, firstColumn, lastRow, lastColumn);
		}
		// Shapes and sparklines are only collected when export options exist or inline mode is on.
		// Otherwise Labels stays null.
		if (Context.ExportOptions != null || Context.Handler.IsInlineMode())
		{
			// Text form of the sheet index, used in image names built from shapes and sparklines.
			string sheetKey = ColorCodec.ToText(worksheet.GetIndex());
			CollectShapes(sheetKey);
			CollectSparklines(sheetKey);
		}
		// The builders below need the final lastColumn and lastRow, so they must run after the
		// bounds are fixed.
		CheckLargeSheet(handler);
		BuildMergeAreas();
		BuildLinks();
		BuildReferencedRanges();
		BuildColumnGroups();
		CollectAutoFilter();
	}

	private void CollectAutoFilter()
	{
		// A sheet adds at most one filter.
		if (worksheet.HasAutoFilter())
		{
			Pending.Add(worksheet.GetAutoFilter());
		}
	}

	/// <summary>
	/// Puts the whole area in a list and lets the leading hidden-row block work on it through
	/// Exclude. BuildMergeAreas treats the first and last entries of the result specially.
	/// </summary>
	private System.Collections.ArrayList SplitRange(CellRange6 area)
	{
		CellRange6 hiddenBlock = FindHiddenRowBlock(area);
		System.Collections.ArrayList parts = new System.Collections.ArrayList();
		parts.Add(area);
		hiddenBlock.Exclude(0, parts);
		return parts;
	}

	/// <summary>
	/// Callers only reach this after StartsWithHiddenRow has found a stored row in the area. From
	/// that row, each following stored row that is IsLocked and lies at or before area.LastRow adds
	/// one to last. So three such rows with FirstRow 5 give a block covering rows 5 to 7.
	/// </summary>
	private CellRange6 FindHiddenRowBlock(CellRange6 area)
	{
		int index;
		int last;
		RowCollection2 rows;
		Row row;
		int first = area.FirstRow;
		last = area.FirstRow - 1;
		rows = GetSource().GetCells().GetRows();
		index = rows.FindNextRow(area.FirstRow, area.LastRow);
		int count = rows.GetRowCount();
		for (; index < count; index++)
		{
			row = rows.GetRow(index);
			if (row.GetCount() > area.LastRow || !row.IsLocked())
			{
				break;
			}
			if (row.IsLocked())
			{
				last++;
			}
		}
		return CellRange6.Create(first, area.FirstColumn, last, area.LastColumn);
	}

	/// <summary>
	/// Checks only the first stored row inside the area. -1 from FindNextRow means there is no
	/// stored row, so the result is false.
	/// </summary>
	private bool StartsWithHiddenRow(CellRange6 area)
	{
		RowCollection2 rows = GetSource().GetCells().GetRows();
		int index = rows.FindNextRow(area.FirstRow, area.LastRow);
		if (index == -1)
		{
			return false;
		}
		if (rows.GetRow(index).IsLocked())
		{
			return true;
		}
		return false;
	}

	private void CheckLargeSheet(HtmlHandler handler)
	{
		// Beyond 2000 columns or 100000 rows the handler is switched to large-sheet mode.
		if (lastColumn > 2000 || lastRow > 100000)
		{
			handler.SetLargeSheet(true);
		}
	}

	/// <summary>
	/// The candidate is the data range's last column, or 1 when there is no data range, capped at
	/// the highest column-info index. It is used only when it lies at most 20 columns past
	/// lastColumn. With lastColumn 10, a candidate of 25 moves it to 25, while 40 leaves it at 10.
	/// </summary>
	private void ExtendLastColumn(CellRange4 dataRange)
	{
		int column = dataRange == null ? 1 : dataRange.Bounds.LastColumn;
		ColumnInfoCollection columns = worksheet.GetCells().GetColumns();
		if (columns.Count > 0)
		{
			int lastIndex = columns.GetEntryAt(columns.Count - 1).GetIndex();
			column = Math.Min(column, lastIndex);
		}
		if (column > lastColumn && column - lastColumn <= 20)
		{
			lastColumn = column;
		}
	}

	/// <summary>
	/// Same rule for rows with a 1000-row limit. With lastRow 100, a data row of 900 is taken,
	/// while 1200 is ignored.
	/// </summary>
	private void ExtendLastRow(CellRange4 dataRange)
	{
		int row = dataRange == null ? 1 : dataRange.Bounds.LastRow;
		if (row > lastRow && row - lastRow <= 1000)
		{
			lastRow = row;
		}
	}

	internal bool IsFlagged()
	{
		return useFixedRange;
	}

	internal CellRange6 GetRange()
	{
		return range;
	}

	/// <summary>
	/// An explicit handler range wins. A print area is used only when the handler asks for it, the
	/// sheet state is Normal and there is exactly one area. More than one area falls back to
	/// computed bounds.
	/// </summary>
	private bool TryUseHandlerRange(HtmlHandler handler)
	{
		if (handler.HasRangeFor(worksheet))
		{
			range = handler.GetRange();
			return true;
		}
		if (!handler.UsePrintArea() || worksheet.GetState() != SheetState.Normal)
		{
			return false;
		}
		CellRange4[] areas = worksheet.GetPageSetup().GetPrintAreas(false);
		if (areas == null || areas.Length > 1)
		{
			return false;
		}
		range = areas[0].Area();
		return true;
	}

	/// <summary>
	/// Diagrams are keyed by MakeKey of their width and height and numbered from 1. Hashtable.Add
	/// throws when two diagrams produce the same key. Nothing is indexed when the sheet has no
	/// rows.
	/// </summary>
	private void BuildKeyIndex()
	{
		KeyIndex = new Hashtable();
		if (worksheet.rows == null || worksheet.rows.Count == 0)
		{
			return;
		}
		worksheet.GetCells();
		for (int count = worksheet.GetDiagrams().Count, i = 0; i < count; i++)
		{
			DiagramShape diagram = worksheet.GetDiagrams()[i];
			KeyIndex.Add(DateConverter3.MakeKey(diagram.Width(), diagram.Height()), new DiagramEntry(diagram, sheetIndex, i + 1));
		}
	}

	/// <summary>
	/// Scans column-info entries in order and stops past the graphic's last column. It returns
	/// false at the first visible entry in range. Columns with no entry are not checked, so a
	/// graphic over columns without entries counts as hidden.
	/// </summary>
	private bool IsInHiddenColumns(SheetGraphic graphic)
	{
		int index;
		ColumnInfo2 column;
		CellRange6 bounds = graphic.GetOffsetBounds();
		ColumnInfoCollection columns = GetSource().GetCells().GetColumns();
		int count = columns.Count;
		for (index = 0; index < count; index++)
		{
			column = columns.GetEntryAt(index);
			if (column.GetIndex() >= bounds.FirstColumn)
			{
				if (column.GetIndex() > bounds.LastColumn)
				{
					break;
				}
				if (!column.IsHidden())
				{
					return false;
				}
			}
		}
		return true;
	}

	private void RemoveHiddenImages(HtmlHandler handler)
	{
		if (handler != null)
		{
			SheetGraphic graphic = null;
			if (handler.GetHiddenMode() == HiddenItemsMode.Skip)
			{
				// Walks backwards so RemoveAt does not shift entries that have not been visited
				// yet.
				for (int i = worksheet.GetImages().Count - 1; i >= 0; i--)
				{
					graphic = worksheet.images[i];
					if (IsInHiddenColumns(graphic))
					{
						worksheet.images.RemoveAt(i);
					}
				}
			}
		}
	}

	private void LoadImages(Worksheet3 sheet)
	{
		// Only graphics not yet loaded are loaded, and only when the sheet reports it needs
		// images.
		if (sheet.NeedsImages())
		{
			int count = sheet.GetImages().Count;
			SheetGraphic graphic = null;
			for (int i = 0; i < count; i++)
			{
				graphic = sheet.GetImages()[i];
				if (!graphic.IsLoaded)
				{
					graphic.Load();
				}
			}
		}
	}

	internal Worksheet3 GetSource()
	{
		return worksheet;
	}

	/// <summary>
	/// Returns the last column bound.
	/// </summary>
	internal int GetRowLimit()
	{
		return lastColumn;
	}

	/// <summary>
	/// Returns the last row bound.
	/// </summary>
	internal int GetMaxColumn()
	{
		return lastRow;
	}

	/// <summary>
	/// Records a file name for one picture-store entry, and outside inline mode also writes it to
	/// the package. An unknown format gets a fallback extension and is treated as Png. The name is
	/// registered under the index before the inline check, so in inline mode the name is all that
	/// is stored.
	/// </summary>
	private void ExportImage(PictureData picture, int index, HtmlHandler handler)
	{
		EmbeddedPart part;
		ImageFormatCode format = picture.GetFormat();
		byte[] data;
		string extension = BiffStreamReader.GetExtension(format);
		if (extension == null)
		{
			extension = StringPool.Lookup(-187704887);
			format = ImageFormatCode.Png;
		}
		string fileName;
		byte[] unpacked;
		string path = StringPool.Lookup(-187815425) + StyleFormatter.PadNumber(index, 3) + extension;
		fileName = Context.GetUniqueName(path);
		Context.GetImageNames().Add(index, fileName);
		if (Context.Handler.IsInlineMode())
		{
			return;
		}
		data = picture.GetBytes();
		if (format == ImageFormatCode.Emf)
		{
			// Tries to unpack EMF bytes with EmbeddedBlobReader. Any exception is swallowed and
			// the original bytes are written unchanged.
			try
			{
				EmbeddedBlobReader reader = new EmbeddedBlobReader();
				reader.Read(new MemoryStream(data));
				unpacked = reader.GetData();
				if (unpacked != null)
				{
					data = unpacked;
					format = ImageFormatCode.Unpacked;
				}
			}
			catch
			{
			}
		}
		part = new EmbeddedPart();
		part.IsBinary = true;
		part.Name = fileName;
		Context.Package.Open(part);
		part.Data.Write(data, 0, data.Length);
		// Replaces the file name registered above with the part's URL, which later lookups return.
		Context.GetImageNames()[index] = Context.GetPartUrl(part);
		Context.Package.Close(part);
	}

	/// <summary>
	/// A shape is rejected when it is a reference shape, has the wrap flag set, or lacks the
	/// attribute flag. It is also rejected when both pixel sizes are non-positive or both bound
	/// sizes are non-positive. One positive dimension is enough to keep it.
	/// </summary>
	private bool IsRenderable(CellData shape)
	{
		if (shape.IsReferenceShape() || shape.GetWrapFlag() || !shape.GetAttributeFlag())
		{
			return false;
		}
		if (shape.GetWidthPixels() <= 0 && shape.GetHeightPixels() <= 0)
		{
			return false;
		}
		RectangleF bounds = shape.GetBounds();
		if (bounds.Width <= 0f)
		{
			if (bounds.Height <= 0f)
			{
				return false;
			}
		}
		// When enabled, rectangles and text boxes with no first-run text, no fill and no line are
		// skipped.
		if (Context.Handler.SkipEmptyShapes())
		{
			ShapeKind4 kind = shape.GetKind();
			if (kind == ShapeKind4.Rectangle || kind == ShapeKind4.TextBox)
			{
				if (string.IsNullOrEmpty(shape.GetFirstRunText()) && !shape.HasFill() && !shape.HasLine())
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Keeps Labels sorted with CompareTo. A label not less than the last entry is appended
	/// directly. Otherwise a binary search runs over the rest, and an equal entry gets the new
	/// label inserted in front of it. For keys [1,3,5] and a new 4, the search ends with middle 1
	/// (value 3). Since 3 &lt; 4 it moves to 2, giving [1,3,4,5]. The index parameter plays no
	/// part.
	/// </summary>
	private void InsertLabel(PictureShape label, int index)
	{
		if (Labels == null)
		{
			Labels = new System.Collections.ArrayList();
			Labels.Add(label);
			return;
		}
		int middle;
		int high = Labels.Count - 1;
		if (high < 0)
		{
			Labels.Add(label);
			return;
		}
		PictureShape current = (PictureShape)Labels[high];
		int compare = label.CompareTo(current);
		if (compare >= 0)
		{
			Labels.Add(label);
			return;
		}
		high--;
		int low = 0;
		middle = 0;
		while (low <= high)
		{
			middle = (low + high) / 2;
			current = (PictureShape)Labels[middle];
			compare = label.CompareTo(current);
			if (compare == 0)
			{
				Labels.Insert(middle, label);
				return;
			}
			if (compare > 0)
			{
				low = middle + 1;
			}
			else
			{
				high = middle - 1;
			}
		}
		current = (PictureShape)Labels[middle];
		if (current.CompareTo(label) < 0)
		{
			middle++;
		}
		Labels.Insert(middle, label);
	}

	/// <summary>
	/// Turns each renderable, non-range shape inside the bounds into a label carrying an image name
	/// or URL. A shape that ends with a null name gets no label.
	/// </summary>
	private void CollectShapes(string sheetKey)
	{
		string name;
		CellData shape;
		int imageIndex, i;
		AnnotationField picture;
		HtmlHandler handler;
		ShapeCollection2 shapes = worksheet.GetShapes();
		if (shapes == null || shapes.Count == 0)
		{
			return;
		}
		handler = Context.Handler;
		int count;
		bool cacheable;
		object result;
		// When a name provider is set, it alone chooses the name. A non-string or null result
		// means the shape is skipped, and no image is exported.
		IShapeNameProvider nameProvider = Context.Handler.ShapeNameProvider;
		count = shapes.Count;
		if (count > 4096)
		{
			Spans = new List<PictureShape>();
		}
		for (i = 0; i < count; i++)
		{
			shape = shapes[i];
			if (shape.GetKind() != ShapeKind4.Range)
			{
				if (!IsFlagged() || !StyleFormatter.IsOutsideBounds(shape, range))
				{
					if (IsRenderable(shape))
					{
						cacheable = true;
						name = null;
						if (nameProvider != null)
						{
							result = nameProvider.GetName(new ValueHolder5(shape));
							if (result != null && result is string)
							{
								name = (string)result;
							}
						}
						else
						{
							picture = shape as AnnotationField;
							if (picture != null)
							{
								// A linked picture whose index falls outside the picture store
								// uses its source name, provided it has one.
								bool useSourceName = picture.IsLinked()
									&& (picture.GetPictureIndex() < 1 || picture.GetPictureIndex() > worksheet.workbook.GetPictureStore().GetEntries().Count)
									&& !string.IsNullOrEmpty(picture.GetSourceName());
								if (useSourceName)
								{
									name = picture.GetSourceName();
								}
								else if (Spans != null && Spans.Count < 64 && !handler.IsInlineMode())
								{
									// Reuses the name of an equal cached picture. That label is
									// then not cached again.
									for (int j = 0; j < Spans.Count; j++)
									{
										PictureShape cached = Spans[j];
										if (picture.EqualsShape(cached.GetShape()))
										{
											cacheable = false;
											name = cached.GetName();
											break;
										}
									}
								}
							}
							else if (count > 1024 && Spans != null && Spans.Count < 256 && !handler.IsInlineMode())
							{
								for (int j = 0; j < Spans.Count; j++)
								{
									PictureShape cached = Spans[j];
									if (shape.EqualsShape(cached.GetShape()))
									{
										cacheable = false;
										name = cached.GetName();
										break;
									}
								}
							}
							// Without a name, GetFormatIndex either gives a picture-store index to
							// export, or -1, in which case the shape is rendered to its own image.
							if (name == null)
							{
								imageIndex = StyleFormatter.GetFormatIndex(shape, handler);
								if (imageIndex == -1)
								{
									name = string.Concat(new string[] { StyleFormatter.GetCellTypeName(shape.GetKind()), sheetKey, StringPool.Lookup(-187701736), ColorCodec.ToText(i), StringPool.Lookup(-187749589) });
									name += StyleFormatter.GetBindingTypeName(handler.GetImageOptions());
									name = StyleFormatter.UrlEncode(name);
									try
									{
										name = SaveShapeImage(shape, name);
									}
									catch
									{
										// When rendering fails, pictures and OLE objects fall back
										// to their stored one-based index converted to zero-based.
										// Other kinds are left without a name.
										switch (shape.GetKind())
										{
											case ShapeKind4.Picture:
												imageIndex = ((AnnotationField)shape).GetPictureIndex() - 1;
												break;
											case ShapeKind4.OleObject:
												imageIndex = ((EmbeddedOleObject)shape).GetStoredIndex() - 1;
												break;
											default:
												name = null;
												break;
										}
									}
								}
								if (imageIndex != -1)
								{
									// Each picture-store entry is exported at most once. Later
									// shapes using the same index get the recorded name.
									if (Context.GetImageNames()[imageIndex] == null)
									{
										ExportImage(PictureData.From(worksheet.workbook.GetPictureStore().GetEntries()[imageIndex]), imageIndex, handler);
									}
									name = (string)Context.GetImageNames()[imageIndex];
								}
							}
						}
						if (name != null)
						{
							PictureShape label = new PictureShape(shape, i, name);
							InsertLabel(label, i);
							// Only labels not copied from the cache are stored, and only while the
							// cache holds fewer than 65.
							if (cacheable && !handler.IsInlineMode() && Spans != null && Spans.Count < 65)
							{
								Spans.Add(label);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Renders each sparkline renderer of every group to an image and places the label at the
	/// renderer's start cell.
	/// </summary>
	private void CollectSparklines(string sheetKey)
	{
		if (worksheet.sparklineGroups == null || worksheet.sparklineGroups.Count == 0)
		{
			return;
		}
		for (int i = 0; i < worksheet.sparklineGroups.Count; i++)
		{
			ChartData group = worksheet.sparklineGroups[i];
			for (int j = 0; j < group.GetRenderers().Count; j++)
			{
				CellRangeRenderer renderer = group.GetRenderers()[j];
				string name = SaveRangeImage(renderer, sheetKey, i, j);
				PictureShape label = new PictureShape(j, name);
				label.SetPosition(renderer.GetStartRow(), renderer.GetStartColumn(), GetSource().GetCells());
				InsertLabel(label, j);
			}
		}
	}

	/// <summary>
	/// In inline mode only a unique name is returned and nothing is written. Otherwise the part is
	/// closed in finally even when saving throws, and the exception reaches the catch in
	/// CollectShapes.
	/// </summary>
	private string SaveShapeImage(CellData shape, string name)
	{
		HtmlHandler handler = Context.Handler;
		string fileName = Context.GetUniqueName(name);
		if (!handler.IsInlineMode())
		{
			EmbeddedPart part = new EmbeddedPart();
			part.IsBinary = true;
			part.Name = fileName;
			Context.Package.Open(part);
			try
			{
				shape.SaveWithOptions(part.GetStream(), handler.GetImageOptions());
			}
			finally
			{
				Context.Package.Close(part);
			}
			return Context.GetPartUrl(part);
		}
		return fileName;
	}

	private string SaveRangeImage(CellRangeRenderer renderer, string sheetKey, int groupIndex, int index)
	{
		EmbeddedPart part;
		HtmlHandler handler = Context.Handler;
		if (!handler.IsInlineMode())
		{
			string name = StringPool.Lookup(-187867939) + sheetKey + StringPool.Lookup(-187701736) + ColorCodec.ToText(groupIndex) + StringPool.Lookup(-187701736) + ColorCodec.ToText(index) + StringPool.Lookup(-187749589);
			name += StyleFormatter.GetBindingTypeName(handler.GetImageOptions());
			string fileName = Context.GetUniqueName(name);
			part = new EmbeddedPart();
			part.IsBinary = true;
			part.Name = fileName;
			Context.Package.Open(part);
			renderer.SaveToStream(part.GetStream(), handler.GetImageOptions());
			Context.Package.Close(part);
			return Context.GetPartUrl(part);
		}
		// In inline mode the rendered bytes are returned as Base64. Only stream.Length bytes are
		// encoded, because GetBuffer can return a larger array.
		using (MemoryStream stream = new MemoryStream())
		{
			renderer.SaveToStream(stream, handler.GetImageOptions());
			return Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length);
		}
	}

	/// <summary>
	/// Starts from GetMaxDataRow and raises the value using stored rows, the last merged region and
	/// shapes, then caps it at 1048575.
	/// </summary>
	private int ComputeLastRow()
	{
		int last;
		Row row;
		Worksheet2 cells = worksheet.GetCells();
		last = cells.GetMaxDataRow();
		int i;
		CellRangeCollection merges;
		ShapeCollection2 shapes;
		CellData shape;
		int shapeRow;
		// One flag per column up to the highest column-info index, so cells beyond that index
		// count as visible.
		bool[] hiddenColumns = new bool[cells.GetColumns().Count > 0 ? cells.GetColumns().GetEntryAt(cells.GetColumns().Count - 1).GetIndex() + 1 : 1];
		int hiddenCount = 0;
		foreach (ColumnInfo2 column in cells.GetColumns())
		{
			if (!column.IsHidden())
			{
				continue;
			}
			hiddenColumns[column.GetIndex()] = true;
			hiddenCount++;
		}
		CellRange6 mergeArea;
		// Walks stored rows from the bottom up and stops at the first row that does not lie beyond
		// last.
		for (i = cells.GetRows().GetRowCount() - 1; i >= 0; i--)
		{
			row = cells.GetRows().GetRow(i);
			if (row.GetCount() <= last)
			{
				break;
			}
			if (!row.IsEmpty())
			{
				// A non-empty row beyond 4096 whose cells all lie in hidden columns, with fewer
				// cells than there are hidden columns, is passed over in skip mode. Any other
				// non-empty row sets last.
				if (row.GetCount() > 4096 && Context.Handler.GetHiddenMode() == HiddenItemsMode.Skip && row.GetCellCount() < hiddenCount)
				{
					bool allHidden = true;
					IEnumerator cellEnumerator = row.GetEnumerator();
					while (cellEnumerator.MoveNext())
					{
						int column = ((CellEditor)cellEnumerator.Current).GetColumn();
						if (column >= hiddenColumns.Length || !hiddenColumns[column])
						{
							allHidden = false;
							break;
						}
					}
					if (allHidden)
					{
						continue;
					}
				}
				last = row.GetCount();
				break;
			}
			// An empty row only counts when it lies within 32 rows of last and has a cell with a
			// visible custom fill.
			if (row.GetCount() < last + 32 && HasStyledCell(row))
			{
				last = row.GetCount();
				break;
			}
		}
		merges = worksheet.GetCells().MergedCells;
		if (merges != null && merges.Count > 0)
		{
			// Only the final entry of the merge collection is checked, and only when its last row
			// is within GetMaxRow.
			mergeArea = merges[merges.Count - 1];
			if (last < mergeArea.LastRow && mergeArea.LastRow <= worksheet.GetCells().GetMaxRow())
			{
				last = mergeArea.LastRow;
			}
		}
		shapes = worksheet.GetShapes();
		if (shapes != null && shapes.Count > 0)
		{
			for (int j = 0; j < shapes.Count; j++)
			{
				shape = shapes[j];
				if (!shape.IsReferenceShape())
				{
					shapeRow = 0;
					if (shape.GetKind() == ShapeKind4.Range)
					{
						// The value from GetBounds2().Width(), or from GetWidth() for other
						// shapes, is compared as a row number.
						shapeRow = ((SpreadsheetRange)shape).GetBounds2().Width();
					}
					else
					{
						shapeRow = shape.GetWidth();
					}
					if (shapeRow > last)
					{
						last = shapeRow;
					}
				}
			}
		}
		if (last <= 1048575)
		{
			return last;
		}
		return 1048575;
	}

	/// <summary>
	/// Returns true at the first cell with a custom format whose stored xf has a fill that differs
	/// from the workbook default.
	/// </summary>
	private bool HasStyledCell(Row row)
	{
		IEnumerator cellEnumerator = row.GetEnumerator();
		while (cellEnumerator.MoveNext())
		{
			CellEditor cell = (CellEditor)cellEnumerator.Current;
			if (cell.HasCustomFormat())
			{
				if (HasVisibleFormat(cell.GetColumn(), cell.GetStoredFormat(), worksheet.workbook.GetDefaultFormat()))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// For each row the rightmost non-empty cell decides the row's column, and text in non-wrapped
	/// cells can spill past its own column. Merges and shapes can raise the result further, and it
	/// is capped at 16383.
	/// </summary>
	private int ComputeLastColumn()
	{
		Worksheet2 cells = worksheet.GetCells();
		int last = 0;
		for (int i = 0; i < cells.GetRows().GetRowCount(); i++)
		{
			Row row = cells.GetRows().GetRow(i);
			for (int j = row.GetCellCount() - 1; j >= 0; j--)
			{
				CellEditor cell = row.GetCell(j);
				if (cell.GetValueType() != CellKind3.Empty)
				{
					int column = cell.GetColumn();
					CellFormat7 format = cell.GetCellStyle();
					if (!format.IsWrapText())
					{
						if (cell.GetValueType() == CellKind3.Text)
						{
							string text = cell.GetDisplayText();
							// Rich shared strings sum their run widths, which are also stored back
							// on each run. Text with line breaks uses its widest line, and other
							// text is measured whole.
							int textWidth = 0;
							if (cell.IsSharedString())
							{
								System.Collections.ArrayList runs = cell.GetRichRuns();
								for (int k = 0; k < runs.Count; k++)
								{
									TextRun2 run = (TextRun2)runs[k];
									run.Width = Context.GetTextMeasurer().MeasureRun(run.Font, run.Text);
									textWidth += run.Width;
								}
							}
							else if (text.IndexOf('\n') != -1)
							{
								string[] lines = text.Split(new char[] { '\n' });
								for (int k = 0; k < lines.Length; k++)
								{
									int lineWidth = Context.GetTextMeasurer().MeasureText(format, lines[k]);
									if (lineWidth > textWidth)
									{
										textWidth = lineWidth;
									}
								}
							}
							else
							{
								textWidth = Context.GetTextMeasurer().MeasureText(format, text);
							}
							// GetLineHeight is used here as the column's width. A result of 0
							// turns off the overflow check.
							int columnWidth = GetLineHeight(column);
							if (columnWidth != 0 && textWidth > columnWidth)
							{
								int maxSpan = 128;
								if (last < column + maxSpan)
								{
									// Centered text spills to each side, so only half of the
									// excess counts to the right. A 300-unit text in a 100-unit
									// column overflows by 200, or by 100 when centered.
									int overflow = textWidth - columnWidth;
									if (format.GetHorizontalAlignment() == Alignment8.Center)
									{
										overflow /= 2;
									}
									int[] args = new int[] { column + 1, 0, overflow };
									// SetFlags takes the start column, 0 and the overflow, and
									// leaves the column the text reaches in args[0]. More than 128
									// columns of spill is capped at 128.
									cell.Context.Metrics.SetFlags(args);
									int reached = args[0];
									if (reached > column)
									{
										if (reached > column + maxSpan)
										{
											column += maxSpan;
										}
										else
										{
											// In skip mode, each hidden column with positive width
											// between the cell and the reached column lowers the
											// reach by one.
											if (Context.Handler.GetHiddenMode() == HiddenItemsMode.Skip)
											{
												int end = Math.Min(reached, worksheet.GetCells().GetColumns().Count - 1);
												for (int k = column + 1; k <= end; k++)
												{
													if (worksheet.GetCells().GetColumns()[k].IsHidden() && worksheet.GetCells().GetColumns()[k].GetWidth() > 0d)
													{
														reached--;
													}
												}
											}
											column = reached;
										}
									}
								}
							}
						}
					}
					if (last >= column)
					{
						break;
					}
					last = column;
					break;
				}
				// An empty cell ends the row's scan only when it lies beyond last and its xf has a
				// visible fill. Otherwise the scan moves on to the next cell to the left.
				if (last < cell.GetColumn() && HasVisibleFormat(cell.GetColumn(), cell.GetXfIndex(), Context.GetDefaultFormat()))
				{
					last = cell.GetColumn();
					break;
				}
			}
		}
		CellRangeCollection merges = worksheet.GetCells().MergedCells;
		if (merges != null)
		{
			for (int i = 0; i < merges.Count; i++)
			{
				CellRange6 mergeArea = merges[i];
				// Merges raise the bound only when they end within the sheet's column limit and
				// their bottom-right cell has a visible fill.
				if (last < mergeArea.LastColumn && mergeArea.LastColumn <= worksheet.GetLimits().GetMaxColumn() && IsVisibleMerge(mergeArea))
				{
					last = mergeArea.LastColumn;
				}
			}
		}
		ShapeCollection2 shapes = worksheet.GetShapes();
		if (shapes != null && shapes.Count > 0)
		{
			for (int i = 0; i < shapes.Count; i++)
			{
				CellData shape = shapes[i];
				if (!(shape is SpreadsheetRange))
				{
					if (shape.GetBounds().Width != 0f)
					{
						if (shape.GetBounds().Height != 0f && !shape.IsReferenceShape())
						{
							// The value from GetHeight() is compared as a column number for shapes
							// with non-zero bounds.
							int shapeColumn = shape.GetHeight();
							if (shapeColumn > last)
							{
								last = shapeColumn > 16383 ? 16383 : shapeColumn;
							}
						}
					}
				}
			}
		}
		if (last <= 16383)
		{
			return last;
		}
		return 16383;
	}

	/// <summary>
	/// Judges a merge by the xf of its bottom-right cell only.
	/// </summary>
	private bool IsVisibleMerge(CellRange6 area)
	{
		int xfIndex = worksheet.GetCells().GetXfIndex(area.LastRow, area.LastColumn);
		CellFormat7 defaultFormat = worksheet.workbook.GetDefaultFormat();
		return HasVisibleFormat(area.LastColumn, xfIndex, defaultFormat);
	}

	/// <summary>
	/// Columns at or beyond 5000 and negative xf indexes never count. Otherwise the xf's fill is
	/// compared with the given default through StyleFormatter.
	/// </summary>
	internal bool HasVisibleFormat(int column, int xfIndex, CellFormat7 defaultFormat)
	{
		if (column >= 5000 || xfIndex < 0)
		{
			return false;
		}
		if (styleCache[xfIndex] != null)
		{
			return true;
		}
		CellFormat7 format = worksheet.workbook.GetFormats().Get(xfIndex);
		if (format == null)
		{
			return false;
		}
		bool distinct = StyleFormatter.HasDistinctFill(format, defaultFormat);
		if (distinct)
		{
			styleCache[xfIndex] = LocaleConstants.TrueValue;
		}
		return distinct;
	}

	private ColumnGroup CreateColumnGroup(ColumnInfo2 column)
	{
		ColumnGroup group = new ColumnGroup();
		group.Index = column.GetIndex();
		group.XfIndex = column.GetXfIndex();
		group.Format = column.GetFormat();
		group.Width = GetLineHeight(column.GetIndex());
		if (column.IsHidden())
		{
			group.Hidden = true;
			group.Width = 0;
		}
		// Marked as default only when it has xf index 15, the value CreateDefaultColumnGroup uses,
		// and exactly the sheet's default width.
		if (column.GetXfIndex() == 15 && group.Width == worksheet.GetCells().GetDefaultColumnWidth())
		{
			group.IsDefault = true;
		}
		return group;
	}

	private ColumnGroup CreateDefaultColumnGroup(int column)
	{
		ColumnGroup group = new ColumnGroup();
		group.Index = column;
		group.XfIndex = 15;
		group.Format = worksheet.GetStyles().GetNormalFormat();
		group.Width = worksheet.GetCells().GetDefaultColumnWidth();
		group.IsDefault = true;
		return group;
	}

	/// <summary>
	/// Columns without a column-info entry get a default group.
	/// </summary>
	private ColumnGroup GetColumnGroup(int column)
	{
		int index = worksheet.GetCells().GetColumns().FindColumnIndex(column);
		if (index < 0)
		{
			return CreateDefaultColumnGroup(column);
		}
		ColumnInfo2 info = worksheet.GetCells().GetColumns().GetEntryAt(index);
		return CreateColumnGroup(info);
	}

	/// <summary>
	/// Covers columns 0 through lastColumn inclusive, not from firstColumn. Hidden columns are left
	/// out in skip mode, and neighbouring groups that CanMerge collapse into one by raising Count.
	/// </summary>
	private void BuildColumnGroups()
	{
		ColumnGroup current = null;
		for (int i = 0; i <= lastColumn; i++)
		{
			ColumnGroup group = GetColumnGroup(i);
			if (!group.Hidden || Context.Handler.GetHiddenMode() != HiddenItemsMode.Skip)
			{
				if (current != null && current.CanMerge(group))
				{
					current.Count++;
				}
				else
				{
					if (current != null)
					{
						columnGroups.Add(current);
					}
					current = group;
				}
			}
		}
		if (current != null)
		{
			columnGroups.Add(current);
		}
	}

	/// <summary>
	/// Stored for callers. This class never reads the stamp itself.
	/// </summary>
	internal long GetStamp()
	{
		return stamp;
	}

	internal void SetStamp(long value)
	{
		stamp = value;
	}

	internal System.Collections.ArrayList GetResults()
	{
		return columnGroups;
	}

	private void BuildLinks()
	{
		System.Collections.ArrayList unique;
		int i, j, k;
		RegionCollection hyperlinks = worksheet.GetHyperlinks();
		int count = hyperlinks.Count;
		if (count == 0)
		{
			links = null;
			return;
		}
		unique = new System.Collections.ArrayList();
		CellLink link;
		bool duplicate;
		// Walks from the end, so for each address the last occurrence in the sheet's collection is
		// the one kept.
		for (i = count - 1; i >= 0; i--)
		{
			link = hyperlinks[i];
			duplicate = false;
			for (j = unique.Count - 1; j >= 0; j--)
			{
				if (((CellLink)unique[j]).Address.IsSame(link.Address))
				{
					duplicate = true;
					break;
				}
			}
			if (!duplicate)
			{
				unique.Add(link);
			}
		}
		IComparer comparer = new LinkComparer();
		unique.Sort(comparer);
		links = new System.Collections.ArrayList(unique.Count);
		for (k = 0; k < unique.Count; k++)
		{
			links.Add(unique[k]);
		}
	}

	private void BuildReferencedRanges()
	{
		int found, i, j, count;
		CellRange6[] ranges;
		System.Collections.ArrayList hostLinks = Context.GetLinks();
		count = hostLinks.Count;
		if (count == 0)
		{
			referencedRanges = null;
			return;
		}
		ranges = new CellRange6[count];
		found = 0;
		CellLink link;
		IComparer comparer;
		for (i = 0; i < count; i++)
		{
			link = (CellLink)hostLinks[i];
			string sheetName;
			CellRange6 area;
			// Keeps only links that parse as a reference into this sheet, matched by sheet name.
			if (StyleFormatter.TryParseSheetReference(Context.Source.GetWorkbook(), link, out sheetName, out area) && sheetName == worksheet.GetName())
			{
				ranges[found] = area;
				found++;
			}
		}
		if (found == 0)
		{
			return;
		}
		comparer = new PairComparer(0);
		Array.Sort(ranges, 0, found, comparer);
		referencedRanges = new System.Collections.ArrayList(found);
		for (j = 0; j < found; j++)
		{
			referencedRanges.Add(ranges[j]);
		}
	}

	/// <summary>
	/// Merges whose first stored row is IsLocked are split by SplitRange. When there is more than
	/// one part, the last part gets the first part as its Owner, and middle parts get none.
	/// </summary>
	private void BuildMergeAreas()
	{
		int j, i;
		CellRange6 area;
		int partCount;
		MergeArea mergeArea;
		CellRangeCollection merges = worksheet.GetCells().MergedCells;
		IComparer comparer = new PairComparer(1);
		int count = merges.Count;
		if (count == 0)
		{
			Overlays = null;
			return;
		}
		Overlays = new System.Collections.ArrayList();
		for (i = 0; i < count; i++)
		{
			area = merges[i];
			if (StartsWithHiddenRow(area))
			{
				System.Collections.ArrayList parts = SplitRange(CellRange6.Clone(area));
				partCount = parts.Count;
				MergeArea first = null;
				for (j = 0; j < partCount; j++)
				{
					mergeArea = new MergeArea((CellRange6)parts[j]);
					InsertMergeArea(mergeArea, comparer);
					if (j == 0)
					{
						first = mergeArea;
					}
					else if (j == partCount - 1 && partCount > 1)
					{
						mergeArea.Owner = first;
					}
				}
			}
			else
			{
				InsertMergeArea(new MergeArea(area), comparer);
			}
		}
	}

	/// <summary>
	/// BinarySearch returns the complement of the insertion point when there is no match, so -3
	/// means index 2. An area that compares equal to one already in the list is dropped.
	/// </summary>
	private void InsertMergeArea(MergeArea mergeArea, IComparer comparer)
	{
		int index = Overlays.BinarySearch(mergeArea, comparer);
		if (index > -1)
		{
			return;
		}
		index = -index - 1;
		Overlays.Insert(index, mergeArea);
	}

	/// <summary>
	/// Collects the merge areas covering the writer's row into PendingBlocks, ordered by first
	/// column. An area starting left of the last appended area's end is inserted before the first
	/// block that starts further right.
	/// </summary>
	private void AssignMergeAreas(HtmlSheetWriter writer)
	{
		CellRange6 area;
		int i;
		int rowIndex = writer.RowIndex;
		int j;
		int anchor = rowIndex;
		MergeArea mergeArea;
		int lastAddedColumn = -1;
		writer.PendingBlocks = new List<MergeArea>(Overlays.Count);
		for (i = 0; i < Overlays.Count; i++)
		{
			mergeArea = (MergeArea)Overlays[i];
			area = mergeArea.Range;
			if (rowIndex >= area.FirstRow && rowIndex <= area.LastRow)
			{
				if (area.FirstColumn < lastAddedColumn)
				{
					for (j = 0; j < writer.PendingBlocks.Count; j++)
					{
						if (writer.PendingBlocks[j].Range.FirstColumn > area.FirstColumn)
						{
							writer.PendingBlocks.Insert(j, mergeArea);
							break;
						}
					}
				}
				else
				{
					writer.PendingBlocks.Add(mergeArea);
					lastAddedColumn = area.LastColumn;
				}
				// A single-row area is used up once assigned. A multi-row area stays and pushes
				// anchor to the furthest last row among those covering this row.
				if (area.FirstRow == area.LastRow)
				{
					Overlays.RemoveAt(i--);
				}
				else if (area.LastRow > anchor)
				{
					anchor = area.LastRow;
				}
			}
			else
			{
				// Stopping at the first area that starts below the row relies on the list being
				// ordered by first row. Areas ending above the row are dropped.
				if (rowIndex < area.FirstRow)
				{
					break;
				}
				if (rowIndex > area.LastRow)
				{
					Overlays.RemoveAt(i--);
				}
			}
		}
		writer.Anchor = anchor;
		if (Overlays.Count == 0)
		{
			Overlays = null;
		}
	}

	/// <summary>
	/// A range is handed only to the first written row it covers and then removed. Ranges already
	/// passed are dropped.
	/// </summary>
	private void AssignReferencedRanges(HtmlSheetWriter writer)
	{
		int rowIndex = writer.RowIndex;
		writer.Drawings = new System.Collections.ArrayList(referencedRanges.Count);
		for (int i = 0; i < referencedRanges.Count; i++)
		{
			CellRange6 area = (CellRange6)referencedRanges[i];
			if (rowIndex >= area.FirstRow && rowIndex <= area.LastRow)
			{
				writer.Drawings.Add(area);
				referencedRanges.RemoveAt(i--);
			}
			else
			{
				if (rowIndex < area.FirstRow)
				{
					break;
				}
				if (rowIndex > area.LastRow)
				{
					referencedRanges.RemoveAt(i--);
				}
			}
		}
		if (referencedRanges.Count == 0)
		{
			referencedRanges = null;
		}
	}

	private void AssignAutoFilter(HtmlSheetWriter writer)
	{
		// At most one filter is assigned per call: the first one that starts on this row.
		for (int i = 0; i < Pending.Count; i++)
		{
			AutoFilter filter = Pending[i];
			if (filter.Range.FirstRow == writer.RowIndex)
			{
				if (writer.ConditionalRules == null)
				{
					writer.ConditionalRules = new List<AutoFilter>();
				}
				writer.ConditionalRules.Add(filter);
				Pending.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// Links with an empty Path are neither assigned nor removed. A covering link goes to the first
	/// row that reaches it.
	/// </summary>
	private void AssignLinks(HtmlSheetWriter writer)
	{
		int rowIndex = writer.RowIndex;
		writer.Charts = new System.Collections.ArrayList(links.Count);
		for (int i = 0; i < links.Count; i++)
		{
			CellLink link = (CellLink)links[i];
			if (!string.IsNullOrEmpty(link.Path))
			{
				CellRange6 area = link.GetAddress();
				if (rowIndex >= area.FirstRow && rowIndex <= area.LastRow)
				{
					bool add = true;
					if (writer.Charts.Count > 0)
					{
						CellLink previous = (CellLink)writer.Charts[writer.Charts.Count - 1];
						// A link whose address equals the previous one in the writer only replaces
						// that link's Path.
						if (previous.Address.IsSame(link.Address))
						{
							previous.Path = link.Path;
							add = false;
						}
					}
					if (add)
					{
						writer.Charts.Add(link);
					}
					links.RemoveAt(i--);
				}
				else
				{
					if (rowIndex < area.FirstRow)
					{
						break;
					}
					if (rowIndex > area.LastRow)
					{
						links.RemoveAt(i--);
					}
				}
			}
		}
		if (links.Count == 0)
		{
			links = null;
		}
	}

	/// <summary>
	/// Labels starting on this row move to the writer. Labels starting further down also move when
	/// a pending merge block covers their first row and column. Labels starting above the row are
	/// dropped.
	/// </summary>
	private void AssignLabels(HtmlSheetWriter writer)
	{
		PictureShape label;
		int i;
		CellRange6 area;
		int j;
		int rowIndex = writer.RowIndex;
		writer.Notes = new System.Collections.ArrayList();
		for (i = 0; i < Labels.Count; i++)
		{
			label = (PictureShape)Labels[i];
			if (rowIndex == label.GetFirstRow())
			{
				Labels.RemoveAt(i--);
				writer.Notes.Add(label);
			}
			else if (rowIndex < label.GetFirstRow())
			{
				// Needs Anchor and PendingBlocks from AssignMergeAreas. Without blocks, or once a
				// label starts below the anchor, the scan stops.
				if (writer.Anchor < label.GetFirstRow() || writer.PendingBlocks == null)
				{
					break;
				}
				for (j = 0; j < writer.PendingBlocks.Count; j++)
				{
					area = writer.PendingBlocks[j].Range;
					if (area.FirstRow <= label.GetFirstRow())
					{
						// The block must start at or above the label's first row and column, and
						// end at or below its first row and at or right of its first column.
						if (area.LastRow >= label.GetLastRow() || area.LastRow >= label.GetFirstRow() && area.LastRow < label.GetLastRow())
						{
							if (area.FirstColumn <= label.GetFirstColumn())
							{
								if (area.LastColumn >= label.GetLastColumn() || area.LastColumn < label.GetLastColumn() && area.LastColumn >= label.GetFirstColumn())
								{
									Labels.RemoveAt(i--);
									writer.Notes.Add(label);
									break;
								}
							}
						}
					}
				}
			}
			else if (rowIndex > label.GetFirstRow())
			{
				Labels.RemoveAt(i--);
			}
		}
		if (Labels.Count == 0)
		{
			Labels = null;
		}
	}

	/// <summary>
	/// Merge areas must be assigned before labels, because AssignLabels reads the writer's Anchor
	/// and PendingBlocks.
	/// </summary>
	internal HtmlSheetWriter CreateRowWriter(Row row, int rowIndex, int columnCount)
	{
		HtmlSheetWriter writer = new HtmlSheetWriter(Context, this, row, rowIndex, Context.Handler, columnCount);
		if (Overlays != null)
		{
			AssignMergeAreas(writer);
		}
		if (links != null)
		{
			AssignLinks(writer);
		}
		if (referencedRanges != null)
		{
			AssignReferencedRanges(writer);
		}
		if (Labels != null)
		{
			AssignLabels(writer);
		}
		if (Pending != null)
		{
			AssignAutoFilter(writer);
		}
		return writer;
	}

	internal int GetRowOffset(int row, int column)
	{
		CalcBase calculator = GetSource().GetCells().GetRows().Calculator;
		return calculator.GetOffset(row, column);
	}

	internal int GetColumnOffset(int start, int end)
	{
		IStatisticsProvider metrics = worksheet.GetCells().Metrics;
		return metrics.SumRange(start, end);
	}

	/// <summary>
	/// Returns the metrics value for the column. ComputeLastColumn and CreateColumnGroup use it as
	/// the column width.
	/// </summary>
	internal int GetLineHeight(int column)
	{
		IStatisticsProvider metrics = worksheet.GetCells().Metrics;
		return metrics.GetIndex(column);
	}
}
