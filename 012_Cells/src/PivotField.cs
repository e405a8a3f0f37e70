/*
 * Models one pivot field: its name, caption, item values, grouping, and two packed bit sets that
 * most of its predicates read. Bounds is computed lazily from the item values by RebuildBounds,
 * which GetBounds and GetDateBounds call when it is null. Dates are converted under the workbook's
 * 1904 setting. Grouping.Revision holds the table index of the field a grouped field derives from,
 * and GetState, GetRepresentative, GetSiblings and RemoveFromTable follow that link through
 * table.Children. ApplyLayout and RemoveFromTable mirror a field's addition or removal into every
 * graphic the table owns, optionally refreshing their layouts afterwards.
 */
using System;
using System.Collections.Generic;

internal sealed partial class PivotField
{
	[Tracked]
	private EntryBase table;

	internal string Name;

	internal ColumnDefs Points;

	internal string Caption;

	internal byte[] RawData;

	internal List<Polyline> Lines;

	internal ushort Level;

	internal ReportSettings Grouping;

	internal double[] Bounds;

	/// <summary>
	/// Bits 1, 2, 4 and 8 back the hidden, collapsed, locked and selected accessors.
	/// </summary>
	private short stateFlags;

	/// <summary>
	/// Bits: 1 top level, 2 ascending, 4 expanded, 8 disabled, 0x10 required, 0x20 read-only, 0x40
	/// highlighted, 0x80 cached, 0x1000 dirty, 0x4000 linked.
	/// </summary>
	private short optionFlags;

	/// <summary>
	/// Starts at -1; CopyFrom copies it from the source field unchanged.
	/// </summary>
	internal int Position = -1;

	/// <summary>
	/// Marks the field dirty only for data fields and leaves every other flag clear.
	/// </summary>
	internal PivotField(EntryBase pivotTableBase, string fieldName, bool isDataField)
	{
		table = pivotTableBase;
		SetDirty(isDataField);
		Name = fieldName;
	}

	internal PivotField(EntryBase pivotTableBase, string fieldName, string caption)
	{
		// A null or empty name is rejected before any state is set. Fields built here start dirty,
		// expanded and locked with an empty line list, and a non-empty caption makes HasPayload
		// true, so GetState reports Formula.
		if (fieldName == null || fieldName == string.Empty)
		{
			throw new FormulaException(ErrorKind.PivotTable, StringPool.Lookup(-188082924));
		}
		table = pivotTableBase;
		SetDirty(true);
		SetExpanded(true);
		Name = fieldName;
		Caption = caption;
		Lines = new List<Polyline>();
		SetLocked(true);
	}

	internal EntryBase GetTable()
	{
		return table;
	}

	internal void SetBoundsFromDate(bool isLimitedDateRange, DateTime dt)
	{
		// Converts the date to a serial number under the workbook's 1904 setting before storing it
		// as a bound.
		double numdate = DateConverter3.Convert(dt, table.Document.Workbook.GetSettings().GetCalculation().IsDate1904());
		SetBounds(isLimitedDateRange, numdate);
	}

	internal DateTime[] GetDateBounds()
	{
		if (Bounds == null)
		{
			RebuildBounds(true);
		}
		// RebuildBounds leaves Bounds null when the field's flags skip it, so a pair of Epoch1980
		// dates is returned instead.
		if (Bounds == null)
		{
			return new DateTime[2] { LocaleConstants.Epoch1980, LocaleConstants.Epoch1980 };
		}
		return new DateTime[2]
		{
			DateConverter3.Convert(Bounds[0], table.Document.Workbook.GetSettings().GetCalculation().IsDate1904()),
			DateConverter3.Convert(Bounds[1], table.Document.Workbook.GetSettings().GetCalculation().IsDate1904())
		};
	}

	internal double[] GetBounds()
	{
		if (Bounds == null)
		{
			RebuildBounds(true);
		}
		if (Bounds == null)
		{
			// Returns a fresh {0, 0} pair when Bounds could not be built, so callers never receive
			// null.
			return new double[2];
		}
		return Bounds;
	}

	internal void RebuildBounds(bool loadItems)
	{
		// Items are loaded only when requested, when none are held yet, and when the field is not
		// linked.
		if (loadItems && Points == null && !IsLinked())
		{
			GetTable().GetElements()?.LoadItems(this, new int[2]);
		}
		bool flag = IsDisabled();
		bool flag2 = HasState();
		// Bounds are built only for fields that are disabled or have bit 2 or 4 set, and that have
		// none of bits 0x10, 0x20 or 0x40; otherwise Bounds keeps its current value.
		if (!flag && !flag2 || HasAnyFlagSet())
		{
			return;
		}
		Bounds = new double[2];
		// The sentinels make the first value seen replace both ends. For example, the values 3 and
		// 7 give Bounds {3, 7}. If nothing matches, the sentinels stay in place.
		// Disabled fields take dates only, so the lower end falls back to the minimum date serial
		// when no date is found, and the upper end starts at zero.
		Bounds[0] = double.MaxValue;
		if (!flag)
		{
			Bounds[1] = double.MinValue;
		}
		foreach (ColumnDef item in Points)
		{
			ValueKind6 kind = item.GetKind();
			if (kind == ValueKind6.DateTime)
			{
				// Date items are compared by their serial number, so dates and numbers share one
				// scale.
				double num = DateConverter3.Convert(item.GetDateValue(), table.Document.Workbook.GetSettings().GetCalculation().IsDate1904());
				if (Bounds[0] > num)
				{
					Bounds[0] = num;
				}
				if (Bounds[1] < num)
				{
					Bounds[1] = num;
				}
			}
			else if (kind == ValueKind6.Numeric && !flag)
			{
				double num = item.GetNumericValue();
				if (Bounds[0] > num)
				{
					Bounds[0] = num;
				}
				if (Bounds[1] < num)
				{
					Bounds[1] = num;
				}
			}
		}
		if (flag && Bounds[0] == double.MaxValue)
		{
			Bounds[0] = LocaleConstants.MinDateSerial;
		}
	}

	internal bool IsHidden()
	{
		return (stateFlags & 1) != 0;
	}

	internal void SetHidden(bool boolItem)
	{
		stateFlags = NumericText.SetFlag(stateFlags, boolItem, 1);
	}

	internal bool IsCollapsed()
	{
		return (stateFlags & 2) != 0;
	}

	internal void SetCollapsed(bool value)
	{
		stateFlags = NumericText.SetFlag(stateFlags, value, 2);
	}

	internal bool IsShown()
	{
		// Shares bit 4 with IsLocked and always returns its inverse.
		return (stateFlags & 4) == 0;
	}

	internal bool IsLocked()
	{
		return (stateFlags & 4) != 0;
	}

	internal void SetLocked(bool value)
	{
		stateFlags = NumericText.SetFlag(stateFlags, value, 4);
	}

	internal bool IsSelected()
	{
		return (stateFlags & 8) != 0;
	}

	internal void SetSelected(bool value)
	{
		stateFlags = NumericText.SetFlag(stateFlags, value, 8);
	}

	internal void CopyFrom(PivotField other)
	{
		// Arrays, points, lines, grouping and raw data are deep-copied, and the owning table is
		// not copied. Name and Caption are copied even when null, while the other members keep
		// their current values when the source's are null.
		Name = other.Name;
		stateFlags = other.stateFlags;
		optionFlags = other.optionFlags;
		Level = other.Level;
		if (other.Bounds != null)
		{
			Bounds = new double[2]
			{
				other.Bounds[0],
				other.Bounds[1]
			};
		}
		Position = other.Position;
		if (other.Points != null)
		{
			int count = other.Points.Count;
			Points = new ColumnDefs(count);
			Points.CopyFrom(other.Points, null);
		}
		if (other.Lines != null)
		{
			int count = other.Lines.Count;
			Lines = new List<Polyline>(count);
			for (int num = 0; num < count; num++)
			{
				Polyline polyline = new Polyline();
				polyline.Copy(other.Lines[num]);
				Lines.Add(polyline);
			}
		}
		if (other.Grouping != null)
		{
			// The copied grouping is created with this field as its owner instead of sharing the
			// source's settings object.
			Grouping = new ReportSettings(this);
			Grouping.CopyFrom(other.Grouping);
		}
		Caption = other.Caption;
		if (other.RawData != null)
		{
			RawData = (byte[])other.RawData.Clone();
		}
	}

	internal FieldState GetState()
	{
		// Checks run in priority order: a payload outranks grouping, and a grouped field with no
		// points is Derived whatever its grouping kind.
		if (HasPayload())
		{
			return FieldState.Formula;
		}
		if (Grouping != null)
		{
			if (Points == null || Points.Count == 0)
			{
				return FieldState.Derived;
			}
			if (Grouping.GetStatus() == ColumnKind.Range)
			{
				return FieldState.RangeGrouped;
			}
			return FieldState.ItemGrouped;
		}
		return FieldState.Normal;
	}

	internal bool CanEdit()
	{
		// Any one of the dirty, locked or linked flags is enough to refuse editing.
		if (!IsDirty() && !IsLocked() && !IsLinked())
		{
			return true;
		}
		return false;
	}

	internal bool HasTooManyPoints()
	{
		if (IsDirty() && Points != null)
		{
			// Only dirty fields are limited: 256 points returns true, while 255 returns false.
			return Points.Count > 255;
		}
		return false;
	}

	internal bool IsPlain()
	{
		// True when bit 2 or 4 is set, none of bits 0x10, 0x20 or 0x40 is set, and the field is
		// not disabled; IsAtomic applies the same test.
		if (HasState() && !HasAnyFlagSet())
		{
			return !IsDisabled();
		}
		return false;
	}

	internal bool IsAtomic()
	{
		if (HasState() && !HasAnyFlagSet())
		{
			return !IsDisabled();
		}
		return false;
	}

	internal bool IsDerived()
	{
		// True for a disabled field with none of bits 2, 4, 0x10, 0x20 or 0x40 set.
		if (IsDisabled() && !HasAnyFlagSet())
		{
			return !HasState();
		}
		return false;
	}

	internal bool IsRemovable()
	{
		// Requires the top-level bit and none of bits 2, 4, 8, 0x10, 0x20 or 0x40.
		if (IsTopLevel() && !HasState() && !IsDisabled() && !HasAnyFlagSet())
		{
			return !IsAscending();
		}
		return false;
	}

	internal bool IsMarked()
	{
		// True when at least two of three conditions hold: bit 2 or 4 set, disabled, or one of
		// bits 0x10, 0x20 or 0x40 set.
		if (HasState() && HasAnyFlagSet())
		{
			return true;
		}
		if (IsDisabled() && HasState())
		{
			return true;
		}
		if (IsDisabled())
		{
			return HasAnyFlagSet();
		}
		return false;
	}

	internal bool IsComposite()
	{
		if (HasAnyFlagSet())
		{
			return true;
		}
		return HasState();
	}

	internal bool HasPayload()
	{
		// A non-null raw data array counts as payload even when empty; without one, only a
		// non-empty caption counts.
		if (RawData == null)
		{
			return !string.IsNullOrEmpty(Caption);
		}
		return true;
	}

	internal ColumnKind GetGrouping()
	{
		if (Grouping == null)
		{
			return ColumnKind.None;
		}
		return Grouping.GetStatus();
	}

	internal bool HasGrouping()
	{
		return Grouping != null;
	}

	internal bool HasGroupingOption()
	{
		if (Grouping != null)
		{
			return Grouping.Entries != null;
		}
		return false;
	}

	internal PivotField[] GetSiblings()
	{
		// Siblings are fields whose Revision points back to the representative's index, so a
		// derived field and its parent find the same set.
		int index = GetRepresentative().GetIndexInTable();
		List<PivotField> list = new List<PivotField>();
		for (int i = 0; i < table.Children.Count; i++)
		{
			PivotField field = (PivotField)table.Children[i];
			FieldState state = field.GetState();
			// Only item-grouped and derived fields qualify; range-grouped fields are left out even
			// when their Revision matches.
			if ((state == FieldState.ItemGrouped || state == FieldState.Derived) && field.Grouping != null && field.Grouping.Revision == index)
			{
				list.Add(field);
			}
		}
		PivotField[] array = new PivotField[list.Count];
		for (int j = 0; j < list.Count; j++)
		{
			array[j] = list[j];
		}
		return array;
	}

	internal bool IsExpandable()
	{
		// Expandable when one of bits 0x10, 0x20 or 0x40 is set, or when a top-level field is
		// disabled or has bit 2 or 4 set.
		if (HasAnyFlagSet() || (IsTopLevel() && (IsDisabled() || HasState())))
		{
			return true;
		}
		return false;
	}

	internal void SetDirty(bool value)
	{
		optionFlags = NumericText.SetFlag(optionFlags, value, 4096);
	}

	internal bool IsDirty()
	{
		return (optionFlags & 0x1000) != 0;
	}

	internal void SetCached(bool value)
	{
		optionFlags = NumericText.SetFlag(optionFlags, value, 128);
	}

	internal bool IsCached()
	{
		return (optionFlags & 0x80) != 0;
	}

	internal void SetLinked(bool value)
	{
		optionFlags = NumericText.SetFlag(optionFlags, value, 16384);
	}

	internal bool IsLinked()
	{
		return (optionFlags & 0x4000) != 0;
	}

	internal void SetTopLevel(bool value)
	{
		optionFlags = NumericText.SetFlag(optionFlags, value, 1);
	}

	internal void SetAscending(bool value)
	{
		optionFlags = NumericText.SetFlag(optionFlags, value, 2);
	}

	/// <summary>
	/// True only for one or two points that all have kind None; an empty or null list gives false.
	/// </summary>
	internal bool IsTrivial()
	{
		if (Points != null)
		{
			int num = Points.Count;
			if (num > 2 || num == 0)
			{
				return false;
			}
			for (int i = 0; i < num; i++)
			{
				if (Points[i].GetKind() != ValueKind6.None)
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	internal bool IsTopLevel()
	{
		return (optionFlags & 1) != 0;
	}

	internal bool IsAscending()
	{
		return (optionFlags & 2) != 0;
	}

	internal bool ValidateSelection()
	{
		// Example: an ascending, expanded field whose numeric items include 2.5 returns false,
		// while integers and non-numeric items pass. Without items, the result is the ascending
		// bit alone.
		if (IsDisabled())
		{
			return false;
		}
		if (Points == null || Points.Count == 0)
		{
			return IsAscending();
		}
		if (IsAscending())
		{
			if (IsExpanded())
			{
				foreach (ColumnDef item in Points)
				{
					if (item.GetKind() != ValueKind6.Numeric)
					{
						continue;
					}
					if (!item.IsInteger())
					{
						return false;
					}
				}
			}
			return true;
		}
		return false;
	}

	internal bool IsExpanded()
	{
		return (optionFlags & 4) != 0;
	}

	internal void SetExpanded(bool value)
	{
		optionFlags = NumericText.SetFlag(optionFlags, value, 4);
	}

	internal bool HasState()
	{
		return (optionFlags & 6) != 0;
	}

	internal bool IsDisabled()
	{
		return (optionFlags & 8) != 0;
	}

	internal void SetDisabled(bool value)
	{
		optionFlags = NumericText.SetFlag(optionFlags, value, 8);
	}

	internal bool IsRequired()
	{
		return (optionFlags & 0x10) != 0;
	}

	internal void SetRequired(bool value)
	{
		optionFlags = NumericText.SetFlag(optionFlags, value, 16);
	}

	internal bool IsReadOnly()
	{
		return (optionFlags & 0x20) != 0;
	}

	internal void SetReadOnly(bool value)
	{
		optionFlags = NumericText.SetFlag(optionFlags, value, 32);
	}

	internal bool IsHighlighted()
	{
		return (optionFlags & 0x40) != 0;
	}

	internal void SetHighlighted(bool value)
	{
		if (value)
		{
			optionFlags = (short)(optionFlags | 0x40);
		}
		else
		{
			// The mask clears only bit 0x40 and keeps every other bit.
			optionFlags = (short)(optionFlags & 0xFFFFFFBFu);
		}
	}

	internal bool HasAnyFlagSet()
	{
		return (optionFlags & 0x70) != 0;
	}

	internal void InheritFlags(PivotField other)
	{
		// Only adds bits 0x10, 0x20 and 0x40 from the other field; bits already set here are never
		// cleared.
		optionFlags = (short)(optionFlags | (other.optionFlags & 0x70));
	}

	internal int GetIndexInTable()
	{
		// Compares by reference; a field not found in the table also yields 0, the same as the
		// first position.
		int result = 0;
		int num = 0;
		foreach (object item in table.Children)
		{
			if ((PivotField)item == this)
			{
				return num;
			}
			num++;
		}
		return result;
	}

	internal bool HasSameValues(PivotField other)
	{
		if (Points.Count != other.Points.Count)
		{
			return false;
		}
		if (Points.Count == 0)
		{
			return true;
		}
		// For large lists the first, middle and last items are compared first to reject mismatches
		// early; for 2000 items these are indices 0, 999 and 1999. The full comparison still
		// follows.
		if (Points.Count > 1024)
		{
			int[] array = new int[3]
			{
				0,
				(other.Points.Count - 1) / 2,
				other.Points.Count - 1
			};
			for (int i = 0; i < array.Length; i++)
			{
				if (!Points[array[i]].ValueEquals(other.Points[array[i]]))
				{
					return false;
				}
			}
		}
		for (int j = 0; j < Points.Count; j++)
		{
			ColumnDef point = Points[j];
			ColumnDef otherPoint = other.Points[j];
			if (!point.ValueEquals(otherPoint))
			{
				return false;
			}
		}
		return true;
	}

	internal PivotField GetRepresentative()
	{
		// Derived fields resolve to the table child at their Grouping.Revision; a field in the
		// Formula state matches no case and yields null.
		FieldState state = GetState();
		PivotField result = null;
		switch (state)
		{
		case FieldState.Normal:
		case FieldState.RangeGrouped:
		case FieldState.ItemGrouped:
			result = this;
			break;
		case FieldState.Derived:
		{
			int pojectCacheIndex = Grouping.Revision;
			result = (PivotField)table.Children[pojectCacheIndex];
			break;
		}
		}
		return result;
	}

	internal void ApplyLayout(DatePart owner, double rowHeaderWidth, double columnHeaderWidth, double addRowColWidthCex, bool isViewable, bool isCacheField, LookupEntry2[] data, bool updateOutlineStyle)
	{
		// The table creates the field entry first, and the returned field is what new layout
		// entries point to.
		PivotField addedField = table.AddColumn(this, owner, rowHeaderWidth, columnHeaderWidth, addRowColWidthCex, isViewable, data);
		SheetGraphic[] array = table.GetOwnedItems();
		foreach (SheetGraphic graphic in array)
		{
			ColumnInfo5 rhs = null;
			int num = -1;
			ColumnInfo5 info = null;
			int num2 = -1;
			// Finds this field's entry in the graphic's field list and remembers its index for
			// matching derived entries below.
			for (num = 0; num < graphic.AllFields().GetCount(); num++)
			{
				info = graphic.AllFields()[num];
				if (info.Field == this)
				{
					rhs = info;
					num2 = num;
					break;
				}
			}
			ColumnInfo5 target = rhs;
			LayoutMode layout = rhs.Layout;
			int num3;
			if (rhs.Layout != LayoutMode.None)
			{
				num3 = rhs.GetPosition();
			}
			else
			{
				// Without a layout of its own, the field takes the layout and position of the
				// first later entry that derives from it, falling back to Row.
				num3 = -1;
				int num4 = table.GetCount();
				for (int j = num4; j < graphic.AllFields().GetCount(); j++)
				{
					ColumnInfo5 other = graphic.AllFields()[j];
					if (other.Layout != LayoutMode.None && other.Field.HasGrouping() && other.Field.Grouping.Revision == num2)
					{
						layout = other.Layout;
						num3 = other.GetPosition();
						break;
					}
				}
				if (layout == LayoutMode.None)
				{
					layout = LayoutMode.Row;
				}
			}
			if (isViewable)
			{
				target = new ColumnInfo5(graphic.AllFields());
				graphic.AllFields().AddField(target);
				target.Index = graphic.AllFields().GetCount() - 1;
				target.SetCompact(true);
				target.SetOutline(true);
				target.SetShowAll(true);
				if (isCacheField)
				{
					graphic.AttachCacheField(rhs);
				}
				CacheItemStore store = graphic.RowFields();
				switch (layout)
				{
				case LayoutMode.Column:
					store = graphic.ColumnFields();
					break;
				case LayoutMode.Page:
					store = graphic.PageFields();
					break;
				case LayoutMode.Data:
					store = graphic.DataFields();
					break;
				}
				// A position of -1, or one at or past the end of the store, appends; otherwise the
				// entry is inserted at that position.
				if (num3 == -1 || num3 >= store.GetCount())
				{
					store.Add(target);
				}
				else
				{
					store.Insert(target, num3);
				}
				target.SetUpdated(false);
				target.Layout = layout;
				target.Field = addedField;
			}
			// When not viewable, these calls refresh the existing entry instead of a new one.
			target.ResetItems();
			target.Update();
		}
		// Layouts are refreshed once per graphic, after every graphic has been updated.
		if (!updateOutlineStyle)
		{
			return;
		}
		SheetGraphic[] array2 = array;
		foreach (SheetGraphic graphic2 in array2)
		{
			graphic2.RefreshLayout();
		}
	}

	internal void RemoveFromTable(bool refreshLayout)
	{
		FieldState state = GetState();
		// Only grouped or derived fields have anything to remove; other states return without
		// change.
		if (state == FieldState.RangeGrouped || state == FieldState.ItemGrouped || state == FieldState.Derived)
		{
			if (state == FieldState.Derived)
			{
				// A derived field first runs the same removal on the field it derives from.
				int num = Grouping.Revision;
				((PivotField)table.Children[num]).RemoveFromTable(refreshLayout);
			}
			Grouping = null;
			int num2 = GetIndexInTable();
			SheetGraphic[] array = table.GetOwnedItems();
			int num3 = table.GetCount();
			SheetGraphic[] array2 = array;
			foreach (SheetGraphic graphic in array2)
			{
				LayoutMode layout = LayoutMode.None;
				bool flag = true;
				num3 = graphic.Source.GetCount();
				// Entries past the source count are walked backwards so that removing one does not
				// shift entries still to be visited.
				for (int num4 = graphic.AllFields().GetCount() - 1; num4 >= num3; num4--)
				{
					ColumnInfo5 info = graphic.AllFields()[num4];
					if (info.Field == this)
					{
						if (state == FieldState.ItemGrouped)
						{
							info.ResetItems();
							info.ClearItems();
						}
						layout = info.Layout;
						flag = false;
					}
					else if (info.Field.GetState() == FieldState.Derived && info.Field.Grouping.Revision == num2)
					{
						layout = info.Layout;
						graphic.RemoveField(info);
					}
				}
				// If the graphic had no entry for this field, the layout seen on a derived entry
				// is used to remove the field by index, except for data layouts.
				if (flag && layout != LayoutMode.None && layout != LayoutMode.Data)
				{
					graphic.RemoveField(layout, num2);
				}
				// Indices are renumbered after removals so that each entry past the source count
				// matches its list position.
				for (int j = graphic.Source.GetCount(); j < graphic.AllFields().GetCount(); j++)
				{
					graphic.AllFields()[j].Index = j;
				}
			}
			num3 = table.GetCount();
			// Derived children of this field are dropped from the table, again from the end so
			// that removals do not skip fields.
			for (int num5 = table.Children.Count - 1; num5 >= num3; num5--)
			{
				PivotField field = (PivotField)table.Children[num5];
				if (field.GetState() == FieldState.Derived && field.Grouping.Revision == num2)
				{
					table.Children.Remove(field);
				}
			}
			if (!refreshLayout)
			{
				return;
			}
			SheetGraphic[] array3 = array;
			foreach (SheetGraphic graphic2 in array3)
			{
				graphic2.RefreshLayout();
			}
		}
	}
}
