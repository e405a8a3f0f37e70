/*
 * Caches records and field definitions for a pivot-style table whose source is either one
 * worksheet range (a NameFormula) or several consolidated ranges (a ConsolidatedView). The
 * constructor parses the source text, recalculates it, and loads fields into Children and records
 * into Elements. Refresh reloads from the same Store. During a reload the previous Children list
 * is handed to the PivotView, and MergeFields carries names, items and groupings from those old
 * fields into the new ones. Detach and Attach then rewrite field and item indexes that still point
 * into the old lists. The Code field holds bit flags read by HasIndex and written by SetEnabledAt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Children holds PivotField objects in field order, and Elements holds one CellValue5[] record per
/// source row or consolidated cell. RootColumn is the field whose References list GetLabel,
/// AppendTo and IndexOfName use.
/// </summary>
internal sealed class SheetTable : EntryBase
{
	/// <summary>
	/// The parser is bound to the given sheet when there is one, and otherwise to the workbook.
	/// Recalculate runs before loading because both load methods read the resolved ranges from the
	/// formula.
	/// </summary>
	internal SheetTable(EntryList4 document, BuiltinKind kind, string[] source, Linkage linkage, bool flag, int startIndex, Worksheet3 sheet)
	{
		Document = document;
		// 37 has bit 4 set, so a table built here starts with CanEdit returning true.
		Code = 37;
		StartIndex = startIndex;
		// new DateTime() is DateTime.MinValue; Refresh replaces it with the current time.
		Timestamp = new DateTime();
		if (kind == BuiltinKind.Sheet)
		{
			NameFormula formula = new NameFormula(this);
			FormulaParser parser;
			if (sheet == null)
			{
				parser = new FormulaParser(Document.Context.GetWorkbook(), ParseMode2.Default, false);
			}
			else
			{
				parser = new FormulaParser(sheet, ParseMode2.Default, false);
			}
			parser.BeginNumber();
			formula.SetStrings(source, parser);
			formula.Recalculate();
			Store = formula;
			// A fresh view is passed, so MergeFields works against whatever Children held before
			// loading.
			PivotView view = new PivotView(this);
			LoadFromRange(formula, view);
		}
		else if (kind == BuiltinKind.Consolidation)
		{
			ConsolidatedView consolidated = new ConsolidatedView(this, source, linkage, flag);
			FormulaParser parser;
			if (sheet == null)
			{
				parser = new FormulaParser(Document.Context.GetWorkbook(), ParseMode2.Default, false);
			}
			else
			{
				parser = new FormulaParser(sheet, ParseMode2.Default, false);
			}
			parser.BeginNumber();
			consolidated.SetStrings(source, parser);
			consolidated.Recalculate();
			Store = consolidated;
			LoadFromConsolidation(consolidated);
		}
		else
		{
			// Only the Sheet and Consolidation kinds can be built; any other kind is rejected.
			throw new ArgumentException(StringPool.Lookup(-188082696));
		}
		// The layout is bound only after Store and the loaded fields exist.
		Layout = new Notifier();
		Layout.Bind(this);
	}

	/// <summary>
	/// Leaves Store null and Code zero. Until Store is assigned, IsLoaded returns false and
	/// GetNamesFor returns null.
	/// </summary>
	internal SheetTable(EntryList4 document)
	{
		Document = document;
		Timestamp = new DateTime();
		Layout = new Notifier();
	}

	/// <summary>
	/// Drops every reference so the table and its loaded data can be collected. The object is
	/// unusable afterwards.
	/// </summary>
	public override void Dispose()
	{
		Layout = null;
		Store = null;
		Properties = null;
		Rows = null;
		Checksum = null;
		Children = null;
		Document = null;
		Elements = null;
		RootColumn = null;
		Signature = null;
		Metadata = null;
		Label = null;
		GC.SuppressFinalize(this);
	}

	internal override BuiltinKind CreateNode()
	{
		return Store.Kind();
	}

	/// <summary>
	/// Counts as loaded only when a store exists and that store reports itself calculated.
	/// </summary>
	internal override bool IsLoaded()
	{
		if (Store == null)
		{
			return false;
		}
		return Store.IsCalculated();
	}

	/// <summary>
	/// The first byte of Signature selects the storage format, so a non-null Signature must hold at
	/// least one byte. A null Signature means no stored format.
	/// </summary>
	internal override ValueFormat GetStorage()
	{
		if (Signature != null)
		{
			switch (Signature[0])
			{
				case 60:
					return ValueFormat.Xml;
				case 179:
					return ValueFormat.Binary;
				default:
					return ValueFormat.Default;
			}
		}
		return ValueFormat.None;
	}

	/// <summary>
	/// Counts only fields whose IsLocked() is false. Returns 0 when no fields were ever loaded.
	/// </summary>
	internal override int GetCount()
	{
		if (Children == null)
		{
			return 0;
		}
		int count = 0;
		foreach (PivotField field in Children)
		{
			if (!field.IsLocked())
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Checks in priority order: a raw data block wins, then the loaded record count, then the
	/// source range width minus one. For example, a 5-wide range with nothing loaded gives 4.
	/// </summary>
	internal override int GetDepth()
	{
		if (RawData != null)
		{
			return DataLength;
		}
		if (Elements != null)
		{
			return Elements.Count;
		}
		if (Store != null && Store.Kind() == BuiltinKind.Sheet && ((NameFormula)Store).GetValue() != null)
		{
			return ((NameFormula)Store).GetValue().Width() - 1;
		}
		return 0;
	}

	internal override string[] GetNamesFor(FormatOptions2 options)
	{
		if (Store == null)
		{
			return null;
		}
		return Store.GetStrings(options);
	}

	/// <summary>
	/// Returns false as soon as any graphic on any sheet has this table as its Source, and true
	/// when none does. Sheets with no images list are skipped.
	/// </summary>
	internal override bool HasChanges()
	{
		foreach (Worksheet3 sheet in Document.Context)
		{
			if (sheet.images == null)
			{
				continue;
			}
			foreach (SheetGraphic graphic in sheet.GetGraphics())
			{
				if (ReferenceEquals(graphic.Source, this))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Asks whether some graphic other than `other` still uses this table as its Source. Graphics
	/// are compared by reference.
	/// </summary>
	internal override bool Contains(SheetGraphic other)
	{
		foreach (Worksheet3 sheet in Document.Context)
		{
			if (sheet.images == null)
			{
				continue;
			}
			foreach (SheetGraphic graphic in sheet.GetGraphics())
			{
				if (!ReferenceEquals(graphic, other) && ReferenceEquals(graphic.Source, this))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The sheet argument is compared by reference with the workbook of each source range. A
	/// consolidation matches if any one of its ranges does, and a range that does not resolve never
	/// matches.
	/// </summary>
	internal override bool Includes(Worksheet3 sheet)
	{
		BuiltinKind kind = Store.Kind();
		if (kind == BuiltinKind.Sheet)
		{
			CellRange4 range = ((NameFormula)Store).GetValue();
			if (range != null)
			{
				return ReferenceEquals(range.Sheet.workbook, sheet);
			}
			return false;
		}
		if (kind == BuiltinKind.Consolidation)
		{
			ConsolidatedView view = (ConsolidatedView)Store;
			for (int i = 0; i < view.Ranges.Length; i++)
			{
				CellRange4 range = view.Ranges[i].Formula.GetValue();
				if (range != null && ReferenceEquals(range.Sheet.workbook, sheet))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A Store of the same kind as the source is created and then copied through the context.
	/// Reference-typed members assigned directly, such as Signature, RawData and Properties, are
	/// shared with the source. Checksum is given its own array, and Elements, Children and Metadata
	/// are rebuilt as new objects.
	/// </summary>
	internal override void CopyFrom(EntryBase source, CopyContext context)
	{
		Store = CellStore.Create(this, source.CreateNode());
		Store.CopyFrom(source.Store, context);
		Code = source.Code;
		StartIndex = source.StartIndex;
		Options = source.Options;
		Label = source.Label;
		FileName = source.FileName;
		FileExtension = source.FileExtension;
		Key = source.Key;
		Description = source.Description;
		Level = source.Level;
		Priority = source.Priority;
		Version = source.Version;
		Anchor = source.Anchor;
		Timestamp = source.Timestamp;
		Signature = source.Signature;
		RawData = source.RawData;
		DataLength = source.DataLength;
		IsVisible = source.IsVisible;
		IsLocked = source.IsLocked;
		IsEnabled = source.IsEnabled;
		IsSelected = source.IsSelected;
		if (source.Checksum != null)
		{
			Checksum = (byte[])source.Checksum.Clone();
		}
		Properties = source.Properties;
		if (source.Elements != null)
		{
			Elements = new RowSet(this);
			Elements.CopyFrom(source.Elements);
		}
		RawData = source.RawData;
		if (source.Children != null)
		{
			int count = source.Children.Count;
			Children = new ArrayList(count);
			for (int i = 0; i < count; i++)
			{
				PivotField field = new PivotField(this, (string)null, true);
				field.CopyFrom((PivotField)source.Children[i]);
				Children.Add(field);
			}
		}
		if (source.Metadata != null)
		{
			CellFormula formula;
			int count = source.Metadata.Count;
			Metadata = new FilterList();
			for (int i = 0; i < count; i++)
			{
				formula = new CellFormula(this);
				formula.CopyFrom(source.Metadata[i], context);
				Metadata.Add(formula);
			}
		}
		if (source.Layout != null)
		{
			Layout = new Notifier();
			// The new layout is bound to the source's layout, not to this table.
			Layout.Bind(source.Layout);
		}
	}

	/// <summary>
	/// Matching is case-insensitive: both sides are upper-cased. A name starting with an apostrophe
	/// loses its first and last characters, so "'My Field'" is compared as "MY FIELD".
	/// </summary>
	internal override int IndexOfName(string name)
	{
		ArrayList fields = Children;
		string upper = name.ToUpper();
		if (upper != null)
		{
			if (upper[0] == '\'')
			{
				upper = upper.Substring(1, upper.Length - 2);
			}
		}
		List<Polyline> references = RootColumn.References;
		int result = -1;
		// First looks for an existing reference in RootColumn whose field has this name, and
		// returns its position in the reference list.
		for (int i = 0; i < references.Count; i++)
		{
			Polyline reference = references[i];
			if (((PivotField)fields[reference.Index]).Name.ToUpper().Equals(upper))
			{
				result = i;
				break;
			}
		}
		// If no reference matches, the first child with the name gets a new reference appended.
		// Its position is returned, so with 3 existing references the result is 3 and the list
		// grows to 4. The result stays -1 when no field has the name.
		if (result == -1)
		{
			for (int i = 0; i < fields.Count; i++)
			{
				if (((PivotField)fields[i]).Name.ToUpper().Equals(upper))
				{
					result = references.Count;
					references.Add(new Polyline(i));
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// If a field with exactly this name exists, its caption is replaced and recompiled only when
	/// the new caption is non-empty and different, and SelectedIndex points at it. Otherwise a new
	/// field is appended and becomes RootColumn, and SelectedIndex stays -1.
	/// </summary>
	internal override void Rename(string name, string caption)
	{
		SelectedIndex = -1;
		for (int i = 0; i < Children.Count; i++)
		{
			PivotField existing = (PivotField)Children[i];
			if (existing.Name != null)
			{
				if (existing.Name == name)
				{
					if (!string.IsNullOrEmpty(caption) && !caption.Equals(existing.Caption))
					{
						existing.Caption = caption;
						FormulaParser existingParser = new FormulaParser(Document.Context.GetWorkbook(), ParseMode2.Default, false);
						existingParser.SetContext(this);
						// The caption is compiled with this table as parser context, and the
						// result is kept as the field's RawData.
						existing.RawData = existingParser.CompileString(caption, true);
					}
					SelectedIndex = i;
					return;
				}
			}
		}
		PivotField added = new PivotField(this, name, caption);
		Children.Add(added);
		RootColumn = added;
		FormulaParser parser = new FormulaParser(Document.Context.GetWorkbook(), ParseMode2.Default, false);
		parser.SetContext(this);
		added.RawData = parser.CompileString(caption, true);
		// Each graphic bound to this table gets the new field. It also gets every other field with
		// a payload that it does not already list by name.
		foreach (Worksheet3 sheet in Document.Context)
		{
			if (sheet.images != null && sheet.images.Count != 0)
			{
				for (int i = 0; i < sheet.images.Count; i++)
				{
					if (ReferenceEquals(sheet.images[i].Source, this))
					{
						sheet.images[i].AllFields().Add(added);
						for (int j = 0; j < Children.Count; j++)
						{
							PivotField field = (PivotField)Children[j];
							if (field.HasPayload() && !ReferenceEquals(field, added) && sheet.images[i].AllFields().Find(field.Name) == null)
							{
								sheet.images[i].AllFields().Add(field);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Linear search by reference identity; returns -1 when this table is not in the document.
	/// </summary>
	internal override int GetPosition()
	{
		for (int i = 0; i < Document.Count; i++)
		{
			if (ReferenceEquals(Document[i], this))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Sets one type flag on the field for each kind of value among its points. Integral numbers
	/// within int range set Ascending and other numbers set Expanded, so 3.0 gives Ascending while
	/// 3.5 or 3e10 gives Expanded.
	/// </summary>
	internal override void SetPosition(int index)
	{
		PivotField field = (PivotField)Children[index];
		for (int i = 0; i < field.Points.Count; i++)
		{
			ColumnDef item = field.Points[i];
			switch (item.GetKind())
			{
				case ValueKind6.Number:
					double number = item.GetNumber();
					if (Math.Abs(number) < 2.147483647e+09 && (int)number == number)
					{
						field.SetAscending(true);
					}
					else
					{
						field.SetExpanded(true);
					}
					break;
				case ValueKind6.Boolean:
					field.SetRequired(true);
					break;
				case ValueKind6.String:
					field.SetHighlighted(true);
					break;
				case ValueKind6.Error:
					field.SetReadOnly(true);
					break;
				case ValueKind6.Empty:
					field.SetTopLevel(true);
					break;
				case ValueKind6.DateTime:
					field.SetDisabled(true);
					break;
			}
		}
	}

	/// <summary>
	/// Insert, reset and move adjustments are all delegated to the current Store, so Store must be
	/// set.
	/// </summary>
	internal override void SetRange(int start, int count, Worksheet3 sheet)
	{
		Store.AdjustForInsert(start, count, sheet);
	}

	internal override void ReplaceRange(int start, int count, Worksheet3 sheet)
	{
		Store.ResetValue(start, count, sheet);
	}

	internal override void RemoveRange(int start, int count, Worksheet3 sheet)
	{
		Store.AdjustForMove(start, count, sheet);
	}

	/// <summary>
	/// Supplies the text used when a field has a null name.
	/// </summary>
	private string GetDefaultFieldName()
	{
		return Document.Context.GetWorkbook().GetSettings().GetGlobalization().GetDefaultName();
	}

	/// <summary>
	/// Maps position index in RootColumn's references to a field name. A null name falls back to
	/// the default name, and the result is wrapped on both sides in the pooled quote string when
	/// the formatter says it needs quoting.
	/// </summary>
	internal override string GetLabel(int index)
	{
		if (RootColumn == null)
		{
			return string.Empty;
		}
		Polyline reference = RootColumn.References[index];
		string name = ((PivotField)Children[reference.Index]).Name;
		string label = string.Empty;
		if (name == null)
		{
			label = GetDefaultFieldName();
		}
		else
		{
			label = name;
		}
		if (ReferenceFormatter.NeedsQuotes(label))
		{
			label = StringPool.Lookup(-187750150) + label + StringPool.Lookup(-187750150);
		}
		return label;
	}

	internal override void AppendTo(StringBuilder builder, int index)
	{
		if (RootColumn == null)
		{
			return;
		}
		Polyline reference = RootColumn.References[index];
		// Reference index 65535 is not a field position; it is written as a fixed pooled string
		// instead.
		if (reference.Index == 65535)
		{
			builder.Append(StringPool.Lookup(-187722297));
			return;
		}
		string name = ((PivotField)Children[reference.Index]).Name;
		string label = string.Empty;
		if (name == null)
		{
			label = GetDefaultFieldName();
		}
		else
		{
			label = name;
		}
		// Quoting here uses TextRules and apostrophes, a different check from the one in GetLabel.
		if (TextRules.NeedsQuotes(label))
		{
			builder.Append('\'');
			builder.Append(label);
			builder.Append('\'');
			return;
		}
		builder.Append(label);
	}

	/// <summary>
	/// Adds to the caller's list only the fields that have a caption or a payload. Children must
	/// not be null.
	/// </summary>
	internal override void SetChildren(ArrayList list)
	{
		for (int i = 0; i < Children.Count; i++)
		{
			PivotField field = (PivotField)Children[i];
			if (field.Caption != null || field.HasPayload())
			{
				list.Add(field);
			}
		}
	}

	/// <summary>
	/// Copies items from a field's previous version into its reloaded version. Items marked
	/// IsRetained are always carried over, while other items are copied only when the target holds
	/// fewer than 65534 and the source field has no grouping.
	/// </summary>
	private void MergeItems(PivotField source, PivotField target, Hashtable existing, int mode)
	{
		if (source.Points == null || source.Points.Count == 0)
		{
			return;
		}
		if (target.Points == null)
		{
			return;
		}
		ColumnDefs items = target.Points;
		int maxItems = 65534;
		// Anchor caps how many new keyed items are added; -1 means a cap of 65535.
		int limit = Anchor;
		if (limit == -1)
		{
			limit = 65535;
		}
		int added = 0;
		for (int i = 0; i < source.Points.Count; i++)
		{
			ColumnDef item = source.Points[i];
			if (item.IsRetained)
			{
				// When the target is full, the first non-retained item decides. If it was added by
				// an earlier merge, it is removed to make room; otherwise merging stops entirely.
				if (items.Count >= maxItems)
				{
					for (int j = 0; j < items.Count; j++)
					{
						ColumnDef candidate = items[j];
						if (!candidate.IsRetained)
						{
							if (candidate.IsAdded)
							{
								items.RemoveAt(j);
								break;
							}
							return;
						}
					}
				}
				target.Points.Add(item);
				if (source.HasAnyFlagSet())
				{
					target.InheritFlags(source);
				}
			}
			else if (items.Count < maxItems && source.Grouping == null)
			{
				// A null key means a blank item. It is added only when mode is -1, and it sets the
				// target's empty flag.
				object key = RowSet.GetKey(item);
				if (key == null)
				{
					if (mode == -1)
					{
						item.IsAdded = true;
						items.Add(item);
						target.SetTopLevel(true);
					}
				}
				else if (existing[key] == null && added < limit)
				{
					added++;
					item.IsAdded = true;
					items.Add(item);
					switch (item.GetKind())
					{
						case ValueKind6.String:
							target.SetHighlighted(true);
							break;
						case ValueKind6.Number:
							if (item.IsWholeNumber())
							{
								target.SetAscending(true);
							}
							else
							{
								target.SetExpanded(true);
							}
							break;
						case ValueKind6.Boolean:
							target.SetRequired(true);
							break;
						case ValueKind6.Error:
							target.SetReadOnly(true);
							break;
						case ValueKind6.DateTime:
							target.SetDisabled(true);
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// After a reload, rewrites reference indexes in kept fields from positions in the old field
	/// list (view.Fields) to the positions of same-named fields in Children.
	/// </summary>
	internal override void Detach(PivotView view)
	{
		ArrayList fields = new ArrayList();
		if (Children != null)
		{
			SetChildren(fields);
		}
		int fieldCount = fields.Count;
		for (int i = 0; i < fieldCount; i++)
		{
			List<Polyline> references = ((PivotField)fields[i]).References;
			if (references != null)
			{
				int referenceCount = references.Count;
				for (int j = 0; j < referenceCount; j++)
				{
					Polyline reference = references[j];
					reference.Index = RemapFieldIndex(reference.Index, view.Fields, Children);
				}
			}
		}
	}

	/// <summary>
	/// Matches by name. For example, with old [A,B,C] and new [C,A,B], index 1 (B) becomes 2.
	/// Indexes that are out of range or unmatched come back unchanged.
	/// </summary>
	private ushort RemapFieldIndex(ushort index, ArrayList oldFields, ArrayList newFields)
	{
		if (oldFields == null || index >= oldFields.Count || newFields == null)
		{
			return index;
		}
		PivotField field = (PivotField)oldFields[index];
		for (int count = newFields.Count, i = 0; i < count; i++)
		{
			if (((PivotField)newFields[i]).Name.Equals(field.Name))
			{
				return (ushort)i;
			}
		}
		return index;
	}

	/// <summary>
	/// For every filter formula, each item index in each parsed entry is translated from the old
	/// field's points to the matching point of the new field at the same field index. Items with no
	/// match keep their old value.
	/// </summary>
	internal override void Attach(PivotView view)
	{
		if (Metadata == null)
		{
			return;
		}
		int count = Metadata.Count;
		for (int i = 0; i < count; i++)
		{
			CellFormula formula = Metadata[i];
			if (formula.Parsed != null && formula.Parsed.Entries != null)
			{
				CellList entries = formula.Parsed.Entries;
				int entryCount = entries.Count;
				for (int j = 0; j < entryCount; j++)
				{
					CellValue4 entry = entries[j];
					ArrayList items = entry.Items;
					int itemCount = items.Count;
					for (int k = 0; k < itemCount; k++)
					{
						PivotField oldField = view.Fields == null ? null : (PivotField)view.Fields[entry.GetFieldIndex()];
						int index = RemapItemIndex((int)items[k], oldField == null ? null : oldField.Points, ((PivotField)Children[entry.GetFieldIndex()]).Points);
						if (index != -1)
						{
							items[k] = index;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns -1 when either list is missing, the index is beyond the old list, or no new item
	/// IsSameAs the old one.
	/// </summary>
	private int RemapItemIndex(int index, ColumnDefs oldItems, ColumnDefs newItems)
	{
		if (oldItems == null || index >= oldItems.Count || newItems == null)
		{
			return -1;
		}
		ColumnDef item = oldItems[index];
		for (int count = newItems.Count, i = 0; i < count; i++)
		{
			if (newItems[i].IsSameAs(item))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Ratio takes the new timestamp as a date serial, honouring the workbook's 1904 date setting.
	/// RawData is cleared so GetDepth falls back to the freshly loaded records.
	/// </summary>
	internal override void Refresh(PivotView view)
	{
		Timestamp = DateTime.Now;
		Ratio = DateConverter3.Convert(Timestamp, Document.Context.GetWorkbook().GetSettings().IsDate1904());
		RawData = null;
		BuiltinKind kind = Store.Kind();
		if (kind == BuiltinKind.Sheet)
		{
			LoadFromRange((NameFormula)Store, view);
		}
		else if (kind == BuiltinKind.Consolidation)
		{
			LoadFromConsolidation((ConsolidatedView)Store);
		}
	}

	/// <summary>
	/// Returns without touching Children when the formula does not resolve to a range. Otherwise
	/// the old Children go to the view, new fields are built from the header row, and the remaining
	/// rows become records before MergeFields runs.
	/// </summary>
	private void LoadFromRange(NameFormula formula, PivotView view)
	{
		CellRange4 range = formula.GetValue();
		if (range == null)
		{
			return;
		}
		Worksheet2 sheet = range.Sheet;
		string defaultName = Document.Context.GetWorkbook().GetSettings().GetGlobalization().GetResources().GetString(StringPool.Lookup(-187788023));
		int headerRow = range.FirstColumn();
		int firstColumn = range.FirstRow();
		int fieldCount = range.Height();
		int lastColumn = firstColumn + range.Height() - 1;
		ArrayList oldFields = Children;
		view.SetFields(oldFields);
		Children = new ArrayList(range.Height());
		// The end is clamped to one past the sheet's last row and kept at least one beyond the
		// start. For example, start 0, width 10 and max row 4 give min(5, 9) = 5, so there are 5
		// records.
		int lastRow = range.FirstColumn() + range.Width() - 1;
		lastRow = Math.Min(sheet.GetMaxRow() + 1, lastRow);
		if (lastRow <= range.FirstColumn())
		{
			lastRow = range.FirstColumn() + 1;
		}
		int recordCount = lastRow - range.FirstColumn();
		Elements = new RowSet(this, recordCount, fieldCount);
		Hashtable names = new Hashtable();
		// The default name is reserved up front with value -1, so a header equal to it also gets a
		// numeric suffix.
		names.Add(defaultName.ToLower(), -1);
		Row header = sheet.GetRows()[headerRow];
		for (int i = 0; i < range.Height(); i++)
		{
			CellEditor cell = header.LoadCell(i + firstColumn, true, false);
			string name = cell == null ? null : cell.GetRawText();
			// Blank headers get a pooled prefix plus their position.
			if (string.IsNullOrEmpty(name))
			{
				name = StringPool.Lookup(-187744597) + i.ToString();
			}
			string key = name.ToLower();
			// Duplicates are found case-insensitively and get the smallest free suffix from 2
			// upward. For example, "Sales" then "sales" gives "sales2", or "sales3" if "sales2" is
			// taken.
			if (names.Contains(key))
			{
				int suffix = 2;
				while (names.Contains(key + suffix.ToString()))
				{
					suffix++;
				}
				name += suffix.ToString();
				key += suffix.ToString();
			}
			names.Add(key, i);
			Children.Add(new PivotField(this, name, false));
		}
		// previousRow tracks the last row read. A gap to the next stored row means blank rows,
		// which mark every field as having empties.
		int previousRow = headerRow;
		bool markEmpty = true;
		headerRow++;
		CellValue2 buffer = new CellValue2();
		CellValue2 value = buffer;
		CellItem rows = sheet.GetRows().Storage.GetRowEnumerator(headerRow, lastRow, false);
		BorderInfo info = new BorderInfo();
		while (rows.IsReady())
		{
			ValueBuffer rowData = rows.GetCurrent();
			BorderInfo rowInfo = rowData.GetBit(info, 15);
			if (markEmpty && previousRow + 1 < rowInfo.RowIndex)
			{
				MarkAllFieldsEmpty();
				markEmpty = true;
			}
			previousRow = rowInfo.RowIndex;
			Cursor cells = rowData.GetCursor(firstColumn, lastColumn, false);
			if (cells != null)
			{
				// Records are indexed relative to the first data row.
				CellValue5[] record = GetElements()[rowInfo.RowIndex - headerRow];
				int lastFilled = firstColumn - 1;
				while (true)
				{
					// Next yields only columns that hold stored cells and returns a negative
					// number when done.
					int position = cells.Next();
					if (position < 0)
					{
						break;
					}
					value = rowData.Extract(position, buffer, 7);
					int column = value.Column;
					int fieldIndex = column - firstColumn;
					// Columns skipped between stored cells, and after the last one, are flagged as
					// empty on their fields.
					if (lastFilled + 1 < column)
					{
						MarkFieldsEmpty(record, firstColumn, lastFilled + 1, column);
					}
					StoreValue(sheet, rowData, value, (PivotField)Children[fieldIndex], fieldIndex, record);
					lastFilled = column;
				}
				if (lastFilled < lastColumn)
				{
					MarkFieldsEmpty(record, firstColumn, lastFilled + 1, lastColumn + 1);
				}
			}
		}
		// Rows missing after the last stored row also count as blanks.
		if (markEmpty && previousRow < lastRow)
		{
			MarkAllFieldsEmpty();
		}
		MergeFields(view);
	}

	private void MarkAllFieldsEmpty()
	{
		foreach (PivotField field in Children)
		{
			field.SetTopLevel(true);
		}
	}

	/// <summary>
	/// Flags fields for columns start through end - 1, offset by firstColumn. Nothing is written
	/// into the record here.
	/// </summary>
	private void MarkFieldsEmpty(CellValue5[] record, int firstColumn, int start, int end)
	{
		for (int column = start; column < end; column++)
		{
			((PivotField)Children[column - firstColumn]).SetTopLevel(true);
		}
	}

	/// <summary>
	/// Old fields with a caption, a payload, or a grouping but no or zero points are appended after
	/// the loaded fields; loadedCount marks where the appended ones begin. Changed becomes true
	/// when the field count differs, or when a payload-free field's name differs from the old field
	/// at the same position.
	/// </summary>
	private void MergeFields(PivotView view)
	{
		ArrayList oldFields = view.Fields;
		int loadedCount = Children.Count;
		for (int i = 0; i < oldFields.Count; i++)
		{
			PivotField oldField = (PivotField)oldFields[i];
			if (oldField.Caption != null || (oldField.HasPayload() || (oldField.Points != null && oldField.Points.Count == 0 && oldField.Grouping != null || oldField.Points == null && oldField.Grouping != null)))
			{
				Children.Add(oldField);
			}
		}
		view.Removed = new bool[Children.Count];
		view.Changed = !(Children.Count == oldFields.Count);
		for (int i = 0; i < Children.Count; i++)
		{
			PivotField field = (PivotField)Children[i];
			if (!view.Changed)
			{
				if (field != null && oldFields != null && !field.HasPayload() && i < oldFields.Count)
				{
					PivotField sameIndex = (PivotField)oldFields[i];
					if (field.Name != sameIndex.Name)
					{
						view.Changed = true;
					}
				}
			}
			// view.FieldIndex maps a name to its old position. The old field found there supplies
			// merged items, the grouping and the position.
			object found = view.FieldIndex[field.Name];
			PivotField previous = null;
			if (found != null)
			{
				previous = (PivotField)oldFields[(int)found];
			}
			if (previous != null)
			{
				if (previous.Points != null && previous.Points.Count > 0)
				{
					// BuildIndex fills counts. counts[1] is passed as MergeItems' mode, where -1
					// allows blank items to be merged.
					int[] counts = new int[2];
					Hashtable index = GetElements().BuildIndex(field, counts);
					if (field.Points == null && !field.CanEdit())
					{
						view.Changed = true;
					}
					else if (oldFields != null && i < oldFields.Count)
					{
						MergeItems(previous, field, index, counts[1]);
					}
				}
				field.Grouping = previous.Grouping;
				field.Position = previous.Position;
			}
			if (field.Grouping != null)
			{
				// For loaded fields, a BaseIndex other than -1 is reset to the field's own
				// position, and ParentIndex is translated by name from old positions to new ones.
				if (i < loadedCount)
				{
					if (field.Grouping.BaseIndex != -1)
					{
						field.Grouping.BaseIndex = i;
					}
					int parentIndex = field.Grouping.ParentIndex;
					if (parentIndex != -1 && parentIndex < oldFields.Count)
					{
						string parentName = ((PivotField)oldFields[parentIndex]).Name;
						int newParentIndex = FindFieldIndex(parentName);
						if (newParentIndex != -1)
						{
							field.Grouping.ParentIndex = newParentIndex;
						}
					}
					PivotField baseField = field;
					if (field.Grouping.GetKind() == ColumnKind.Discrete)
					{
						PivotField[] siblings = field.GetSiblings();
						if (siblings != null && siblings.Length != 0)
						{
							baseField = siblings[0];
						}
						else
						{
							baseField = null;
						}
					}
					// A range grouping is dropped when the values no longer fit it: date groupings
					// need IsDerived and others need IsPlain. The drop is recorded in
					// view.Removed.
					if (field.Points != null && baseField != null && baseField.Grouping.GetKind() == ColumnKind.Range)
					{
						if (baseField.Grouping.IsDate())
						{
							if (!field.IsDerived())
							{
								field.Grouping = null;
								view.HasRemoved = true;
								view.Removed[i] = true;
							}
						}
						else if (!field.IsPlain())
						{
							field.Grouping = null;
							view.HasRemoved = true;
							view.Removed[i] = true;
						}
					}
				}
				else
				{
					int baseIndex = field.Grouping.BaseIndex;
					// An appended field whose base field lost its grouping is removed. i is
					// decremented so the next field is not skipped.
					if (view.HasRemoved && baseIndex >= 0 && baseIndex < view.Removed.Length && view.Removed[baseIndex])
					{
						Children.RemoveAt(i);
						i--;
					}
					else
					{
						if (baseIndex >= 0 && baseIndex < oldFields.Count)
						{
							string baseName = ((PivotField)oldFields[baseIndex]).Name;
							int newBaseIndex = FindFieldIndex(baseName);
							if (newBaseIndex != -1)
							{
								field.Grouping.BaseIndex = newBaseIndex;
							}
						}
						PivotField groupedField = (PivotField)Children[field.Grouping.BaseIndex];
						// The group's item list is resized to match its base field's point count.
						// Padding adds values counting up from 0: 7 points and 5 items adds 0 and
						// 1. Trimming cuts from the end: 4 points and 6 items drops the last 2.
						if (field.Grouping.Items != null && groupedField.Points.Count != field.Grouping.Items.GetCount())
						{
							int itemCount = groupedField.Points.Count;
							IntList items = field.Grouping.Items;
							int currentCount = items.GetCount();
							if (itemCount > items.GetCount())
							{
								int added = 0;
								while (added < itemCount - currentCount)
								{
									items.Add(added);
									added++;
								}
							}
							else if (itemCount < items.GetCount())
							{
								items.RemoveRange(itemCount, items.GetCount() - itemCount);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Searches from the end, so when a name appears more than once the highest position is
	/// returned; -1 if absent.
	/// </summary>
	private int FindFieldIndex(string name)
	{
		for (int i = Children.Count - 1; i >= 0; i--)
		{
			if (name.Equals(((PivotField)Children[i]).Name))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Builds the item list for one page field from the page item index that each consolidated
	/// range uses. The indexes are sorted ascending with an early-exit bubble sort, and each
	/// distinct non-negative index contributes its page item once. Any -1 adds a single blank at
	/// the end. For example, [2,-1,0,2] gives the items for 0 and 2, then a blank.
	/// </summary>
	private void BuildPageField(ConsolidatedView view, int pageIndex, PivotField field, PivotField previous)
	{
		bool hasNoBlank = true;
		Hashtable positions = new Hashtable();
		ColumnDefs items = new ColumnDefs();
		int position = 0;
		int[] indexes = new int[view.Ranges.Length];
		for (int i = 0; i < view.Ranges.Length; i++)
		{
			indexes[i] = view.Ranges[i].ItemIndexes[pageIndex];
		}
		for (int pass = 0; pass < indexes.Length; pass++)
		{
			bool swapped = false;
			for (int j = indexes.Length - 2; j >= pass; j--)
			{
				if (indexes[j + 1] < indexes[j])
				{
					int temp = indexes[j + 1];
					indexes[j + 1] = indexes[j];
					indexes[j] = temp;
					swapped = true;
				}
			}
			if (!swapped)
			{
				break;
			}
		}
		for (int i = 0; i < indexes.Length; i++)
		{
			int item = indexes[i];
			if (item == -1)
			{
				if (hasNoBlank)
				{
					hasNoBlank = false;
				}
			}
			else
			{
				int j = 0;
				for (; j < i; j++)
				{
					if (item == indexes[j])
					{
						break;
					}
				}
				if (j == i)
				{
					positions.Add(view.PageItems[pageIndex][item], position++);
					items.Add(view.PageItems[pageIndex][item]);
				}
			}
		}
		if (!hasNoBlank)
		{
			items.AddBlank();
		}
		// The previous field keeps its name. Its retained points are appended only when it had
		// more points than the rebuilt list.
		if (previous != null)
		{
			field.Name = previous.Name;
			if (previous.Points != null && previous.Points.Count > items.Count)
			{
				foreach (ColumnDef point in previous.Points)
				{
					if (point.IsRetained)
					{
						items.Add(point);
					}
				}
			}
		}
		field.Points = items;
		field.SetHighlighted(true);
	}

	/// <summary>
	/// Writes one cell into record[index] and sets the field's type flags. A null cell or a Null
	/// value sets the empty flag and stores an empty slot.
	/// </summary>
	private void StoreValue(Worksheet2 sheet, ValueBuffer rowData, CellValue2 cell, PivotField field, int index, CellValue5[] record)
	{
		if (cell == null)
		{
			field.SetTopLevel(true);
			GetElements().SetEmpty(record, index);
			return;
		}
		CellValue2 value = cell.Resolve();
		switch (value.Kind)
		{
			case ValueKind11.Null:
				field.SetTopLevel(true);
				GetElements().SetEmpty(record, index);
				return;
			// RK values are integers. With a date format they are stored as a DateTime using the
			// workbook's 1904 setting and flag the field as dates; otherwise they are stored as
			// doubles and flag it as whole numbers.
			case ValueKind11.RK:
				{
					CellFormat7 format = CellEditor.GetFormat(sheet, rowData, cell);
					int number = (int)value.Value;
					if (format.IsDateFormat())
					{
						field.SetDisabled(true);
						DateTime date = DateConverter3.Convert((double)number, sheet.GetContext().GetWorkbook().GetSettings().IsDate1904());
						GetElements().SetValue(record, index, date);
						return;
					}
					field.SetAscending(true);
					GetElements().SetValue(record, index, (double)number);
					return;
				}
			case ValueKind11.Double:
				{
					double number = (double)value.Value;
					bool isDate = false;
					if (number >= 0)
					{
						// Only non-negative numbers below the bound in the code, with a date
						// format, are turned into dates.
						if (number < 2.958466e+06 && CellEditor.GetFormat(sheet, rowData, cell).IsDateFormat())
						{
							field.SetDisabled(true);
							DateTime date = DateConverter3.Convert(number, sheet.GetContext().GetWorkbook().GetSettings().IsDate1904());
							GetElements().SetValue(record, index, date);
							isDate = true;
						}
					}
					if (!isDate)
					{
						// Integral values within long range set Ascending and others set Expanded;
						// for example, 42.0 gives Ascending and 42.5 gives Expanded.
						if (Math.Abs(number) <= 9.223372036854776e+18 && number == (long)number)
						{
							field.SetAscending(true);
						}
						else
						{
							field.SetExpanded(true);
						}
						GetElements().SetValue(record, index, number);
					}
					return;
				}
			case ValueKind11.Bool:
				GetElements().SetValue(record, index, (bool)value.Value);
				field.SetRequired(true);
				return;
			case ValueKind11.Error:
				GetElements().SetValue(record, index, (byte)value.Value);
				field.SetReadOnly(true);
				return;
			case ValueKind11.String:
			case ValueKind11.Formula:
			default:
				{
					string text = (string)value.Value;
					// Text over 255 characters is cut to 255 when HasData is set; otherwise it is
					// kept whole and the field is marked cached.
					if (text.Length > 255)
					{
						if (HasData)
						{
							text = text.Substring(0, 255);
						}
						else
						{
							field.SetCached(true);
						}
					}
					GetElements().SetValue(record, index, text);
					// The string flag is set only when HasAnyFlagSet reports none.
					if (!field.HasAnyFlagSet())
					{
						field.SetHighlighted(true);
					}
					return;
				}
		}
	}

	/// <summary>
	/// Returns null for a missing list or an index past its end, so fields without an old
	/// counterpart keep their default names.
	/// </summary>
	private PivotField GetFieldAt(ArrayList fields, int index)
	{
		if (fields == null || index >= fields.Count)
		{
			return null;
		}
		return (PivotField)fields[index];
	}

	/// <summary>
	/// Lays out fields as row (0), column (1), value (2), then one page field per page item set.
	/// Old names at the same positions are kept.
	/// </summary>
	private void LoadFromConsolidation(ConsolidatedView view)
	{
		int pageCount = view.PageItems == null ? 0 : view.PageItems.Length;
		int fieldCount = 3 + pageCount;
		ArrayList oldFields = Children;
		PivotField previous = null;
		Children = new ArrayList(fieldCount);
		PivotField rowField = new PivotField(this, StringPool.Lookup(-187970963), true);
		Children.Add(rowField);
		previous = GetFieldAt(oldFields, 0);
		if (previous != null)
		{
			rowField.Name = previous.Name;
		}
		PivotField columnField = new PivotField(this, StringPool.Lookup(-187744597), true);
		Children.Add(columnField);
		previous = GetFieldAt(oldFields, 1);
		if (previous != null)
		{
			columnField.Name = previous.Name;
		}
		PivotField valueField = new PivotField(this, StringPool.Lookup(-187917993), false);
		Children.Add(valueField);
		previous = GetFieldAt(oldFields, 2);
		if (previous != null)
		{
			valueField.Name = previous.Name;
		}
		if (view.PageItems != null)
		{
			for (int i = 0; i < view.PageItems.Length; i++)
			{
				Children.Add(new PivotField(this, StringPool.Lookup(-187841644) + (i + 1).ToString(), true));
				BuildPageField(view, i, (PivotField)Children[3 + i], GetFieldAt(oldFields, 3 + i));
			}
		}
		int recordCount = 0;
		for (int i = 0; i < view.Ranges.Length; i++)
		{
			CellRange4 range = view.Ranges[i].Formula.GetValue();
			// Each range contributes (width - 1) * (height - 1) records, excluding its header row
			// and column. Ranges of 4x3 and 5x5 give 3*2 + 4*4 = 22.
			recordCount += (range.Width() - 1) * (range.Height() - 1);
		}
		Elements = new RowSet(this, recordCount, fieldCount);
		Hashtable rowIndex = new Hashtable();
		ColumnDefs rowItems = new ColumnDefs();
		int[] rowState = { 0, -1 };
		rowField.Points = rowItems;
		CellValue5[] rowRecord = new CellValue5[1];
		Hashtable columnIndex = new Hashtable();
		ColumnDefs columnItems = new ColumnDefs();
		columnField.Points = columnItems;
		int[] columnState = { 0, -1 };
		int recordIndex = 0;
		CellEditor cell = null;
		int rowItem = 0;
		for (int i = 0; i < view.Ranges.Length; i++)
		{
			CellRange4 range = view.Ranges[i].Formula.GetValue();
			Worksheet2 sheet = range.Sheet;
			int firstColumn = range.FirstColumn();
			int width = range.Width() - 1;
			int firstRow = range.FirstRow();
			int height = range.Height() - 1;
			ushort[] pageItems = null;
			if (view.Ranges[i].ItemIndexes != null)
			{
				pageItems = new ushort[view.Ranges[i].ItemIndexes.Length];
				for (int p = 0; p < pageItems.Length; p++)
				{
					if (view.Ranges[i].ItemIndexes[p] == -1)
					{
						// A range with no item for a page refers to the last point of that page
						// field.
						pageItems[p] = (ushort)(((PivotField)Children[3 + p]).Points.Count - 1);
					}
					else
					{
						pageItems[p] = (ushort)view.Ranges[i].ItemIndexes[p];
					}
				}
			}
			int[] columnItemIndexes = new int[height];
			CellValue5[] columnRecord = new CellValue5[height];
			// Cells along the range's first column below the header become column items. Their
			// item positions are kept for every record of this range.
			for (int j = 1; j <= height; j++)
			{
				cell = sheet.GetCell(firstColumn, firstRow + j, false);
				StoreValue(sheet, cell.Model.Data, cell.Cell, columnField, j - 1, columnRecord);
				columnItemIndexes[j - 1] = RowSet.AddItem(columnRecord[j - 1], columnField, columnItems, columnIndex, columnState);
			}
			for (int j = 1; j <= width; j++)
			{
				cell = sheet.GetCell(j + firstColumn, firstRow, false);
				// Each header cell becomes a row item, reusing the one-slot rowRecord as scratch
				// space.
				StoreValue(sheet, cell.Model.Data, cell.Cell, rowField, 0, rowRecord);
				rowItem = RowSet.AddItem(rowRecord[0], rowField, rowItems, rowIndex, rowState);
				for (int k = 0; k < height; k++)
				{
					CellValue5[] record = Elements[recordIndex];
					Elements.SetValue(record, 0, rowItem);
					Elements.SetValue(record, 1, columnItemIndexes[k]);
					// Data cells are looked up with FindCell; when it returns null, StoreValue
					// records an empty value.
					cell = sheet.FindCell(j + firstColumn, firstRow + k + 1);
					StoreValue(sheet, cell == null ? null : cell.Model.Data, cell == null ? null : cell.Cell, valueField, 2, record);
					// pageItems is null when the range has no ItemIndexes, and then no page values
					// are stored.
					for (int p = 0; pageItems != null && p < pageItems.Length; p++)
					{
						Elements.SetValue(record, 3 + p, (int)pageItems[p]);
					}
					recordIndex++;
				}
			}
		}
	}

	/// <summary>
	/// Reads bit 4 of Code, which SetVisible also writes, so SetVisible(false) makes CanEdit return
	/// false.
	/// </summary>
	internal override bool CanEdit()
	{
		return HasIndex(4);
	}

	internal override void SetVisible(bool value)
	{
		SetEnabledAt(value, 4);
	}

	/// <summary>
	/// Clears the mask bits, then sets them if enabled. With Code 37 and mask 4, false gives 33 and
	/// true gives 37.
	/// </summary>
	internal override void SetEnabledAt(bool enabled, int mask)
	{
		Code &= (ushort)~mask;
		int bits;
		if (!enabled)
		{
			bits = 0;
		}
		else
		{
			bits = (ushort)mask;
		}
		Code = (ushort)(Code | bits);
	}

	internal override bool HasIndex(int mask)
	{
		return (Code & mask) != 0;
	}

	/// <summary>
	/// Binds the visitor to each source formula. For consolidations it stops as soon as the visitor
	/// reports it is done.
	/// </summary>
	internal override void Accept(Visitor visitor)
	{
		if (Store == null)
		{
			return;
		}
		if (Store.Kind() == BuiltinKind.Sheet)
		{
			((NameFormula)Store).BindTo(visitor);
			return;
		}
		if (Store.Kind() == BuiltinKind.Consolidation)
		{
			ConsolidatedView view = (ConsolidatedView)Store;
			for (int i = 0; i < view.Ranges.Length; i++)
			{
				view.Ranges[i].Formula.BindTo(visitor);
				if (visitor.IsDone())
				{
					return;
				}
			}
		}
	}
}
