/*
 * Holds the values an auto-filter column accepts, mixing plain strings with FilterItem date
 * entries, plus a flag that lets blank cells through. The public add and set methods tell the
 * owning workbook's change tracker about the edit, while the internal ones only change the list.
 * MatchesCellValue tests a worksheet cell by its trimmed display text or, for date-formatted
 * numbers, by a converted DateTime. MatchesValue runs the same search over a raw object, and both
 * matching and removal stop at the first hit.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

[CollectionType]
	internal sealed class FilterValues : CollectionBase
	{
		/// <summary>
		/// Owner whose workbook change tracker is told of public edits; when null, those edits go
		/// through without notification.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CodeEmitter2 OwnerBook;

		/// <summary>
		/// When true, a negative cell index, a null value or text that trims to empty passes the
		/// filter.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool IncludeBlanks;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string DefaultText;

		internal FilterValues(CodeEmitter2 a)
		{
			this.OwnerBook = a;
		}

		/// <summary>
		/// Removes the first FilterItem whose grouping level equals a and whose date parts match
		/// down to that level, ignoring finer parts. For example, a Month removal with b=2021 and
		/// e=4 drops the first April 2021 month entry whatever its day. String entries and levels
		/// outside the six cases leave the list unchanged.
		/// </summary>
		internal void RemoveItem(FilterCondition a, int b, int e, int g, int r, int t, int v)
		{
			for (int i = 0; i < base.Count; i++)
			{
				FilterItem item = this[i] as FilterItem;
				if (item == null || item.GetGroupingType() != a)
				{
					continue;
				}
				switch (a)
				{
				case FilterCondition.Year:
					if (item.GetYear() != b)
					{
						continue;
					}
					// Only the first match is removed, and returning here also stops the index
					// loop over a list that has just shifted.
					this.InnerList.RemoveAt(i);
					return;
				case FilterCondition.Month:
					if (item.GetYear() == b && item.GetMonth() == e)
					{
						this.InnerList.RemoveAt(i);
						return;
					}
					continue;
				case FilterCondition.Day:
					if (item.GetYear() == b && item.GetMonth() == e && item.GetDay() == g)
					{
						this.InnerList.RemoveAt(i);
						return;
					}
					continue;
				case FilterCondition.Hour:
					if (item.GetYear() == b && item.GetMonth() == e && item.GetDay() == g && item.GetHour() == r)
					{
						this.InnerList.RemoveAt(i);
						return;
					}
					continue;
				case FilterCondition.Minute:
					if (item.GetYear() == b && item.GetMonth() == e && item.GetDay() == g && item.GetHour() == r && item.GetMinute() == t)
					{
						this.InnerList.RemoveAt(i);
						return;
					}
					continue;
				case FilterCondition.Second:
					if (item.GetYear() == b && item.GetMonth() == e && item.GetDay() == g && item.GetHour() == r && item.GetMinute() == t && item.GetSecond() == v)
					{
						this.InnerList.RemoveAt(i);
						return;
					}
					continue;
				}
			}
		}

		/// <summary>
		/// A null argument clears the blank flag instead of touching the list. Otherwise only the
		/// first entry equal to a is removed, compared case-sensitively, unlike the
		/// case-insensitive matching below.
		/// </summary>
		internal void RemoveValue(string a)
		{
			if (a == null)
			{
				this.IncludeBlanks = false;
				return;
			}
			for (int i = 0; i < base.Count; i++)
			{
				string text = this[i] as string;
				if (text != null && text == a)
				{
					this.InnerList.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Appends to the current entries rather than replacing them. FilterItems get fresh copies,
		/// while strings and other entries are added as the same references. DefaultText and
		/// OwnerBook are not copied.
		/// </summary>
		internal void CopyFrom(FilterValues a)
		{
			this.IncludeBlanks = a.IncludeBlanks;
			for (int i = 0; i < a.Count; i++)
			{
				object obj = a[i];
				FilterItem item = obj as FilterItem;
				if (item != null)
				{
					FilterItem copy = new FilterItem();
					copy.CopyFrom(item);
					this.InnerList.Add(copy);
				}
				else
				{
					this.InnerList.Add(obj);
				}
			}
		}

		public bool GetIncludeBlanks()
		{
			return this.IncludeBlanks;
		}

		public void SetIncludeBlanks(bool a)
		{
			if (this.OwnerBook != null)
			{
				this.OwnerBook.GetWorkbook().GetSettings().GetChangeTracker().MarkChanged(1);
			}
			this.IncludeBlanks = a;
		}

		[IndexerName("Item")]
		[IndexDisplay]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public object this[int a]
		{
			get
			{
				return base.InnerList[a];
			}
		}

		/// <summary>
		/// Trims before storing, so " a " and "a" end up as the same entry; a null argument throws
		/// on Trim.
		/// </summary>
		public void AddValue(string a)
		{
			if (this.OwnerBook != null)
			{
				this.OwnerBook.GetWorkbook().GetSettings().GetChangeTracker().MarkChanged(1);
			}
			this.InnerList.Add(a.Trim());
		}

		internal void AddTrimmedValue(string a)
		{
			this.InnerList.Add(a.Trim());
		}

		internal void AddItem(FilterItem a)
		{
			this.InnerList.Add(a);
		}

		internal void AddGroupItem(FilterCondition a, int b, int e, int g)
		{
			// Hour, minute and second are stored as zero.
			FilterItem value = new FilterItem(a, b, e, g, 0, 0, 0);
			this.InnerList.Add(value);
		}

		internal void AddDetailedItem(FilterCondition a, int b, int e, int g, int r, int t, int v)
		{
			FilterItem value = new FilterItem(a, b, e, g, r, t, v);
			this.InnerList.Add(value);
		}

		/// <summary>
		/// A negative e, or a null extracted value, returns IncludeBlanks without searching.
		/// Otherwise the date conversion and the trimmed display text are each computed at most
		/// once, on the first entry that needs them. Example: with entries "Apple" and a Year item,
		/// a cell showing " apple " trims to "apple" and matches case-insensitively, so the result
		/// is true. An empty list returns false.
		/// </summary>
		internal bool MatchesCellValue(Worksheet2 a, ValueBuffer b, int e, CellValue2 g)
		{
			CellValue2 cellValue = g;
			if (e < 0)
			{
				return this.IncludeBlanks;
			}
			cellValue = b.Extract(e, cellValue, 7);
			if (cellValue.Kind == ValueKind11.Null)
			{
				return this.IncludeBlanks;
			}
			string text = null;
			bool result = false;
			bool isDate = false;
			bool isFirst = true;
			DateTime dateTime = DateTime.MinValue;
			IEnumerator enumerator = base.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				FilterItem item = current as FilterItem;
				if (item != null)
				{
					if (isFirst)
					{
						isFirst = false;
						// Only numeric cells whose style is a date-time format are converted,
						// using the workbook's 1904 date setting. Otherwise isDate stays false,
						// and no FilterItem can match.
						if (cellValue.IsNumeric() && CellEditor.GetStyle(a, b, cellValue).IsDateTime())
						{
							isDate = true;
							dateTime = DateConverter.ToDateTime(cellValue.GetDouble(), a.workbook.GetSettings().GetFormatSettings().IsDate1904());
						}
					}
					if (isDate && item.Matches(dateTime))
					{
						result = true;
						break;
					}
					continue;
				}
				if (text == null)
				{
					text = CellEditor.GetDisplayText(a, b, cellValue).Trim();
					// Empty display text passes at once only when IncludeBlanks is set; without
					// it, the empty text is still compared against the string entries.
					if (this.IncludeBlanks && text.Length < 1)
					{
						result = true;
						break;
					}
				}
				if (!StringHelpers.EqualsIgnoreCase(current.ToString(), text))
				{
					continue;
				}
				result = true;
				break;
			}
			return result;
		}

		/// <summary>
		/// Runs the same search over a plain object: null returns IncludeBlanks, and the object is
		/// loaded into a CellValue2 once, on the first FilterItem. Boolean values compare against
		/// two pooled strings, and everything else compares its trimmed ToString
		/// case-insensitively.
		/// </summary>
		internal bool MatchesValue(object a)
		{
			if (a == null)
			{
				return this.IncludeBlanks;
			}
			CellValue2 cellValue = new CellValue2();
			string text = null;
			bool isFirst = true;
			bool loadFailed = false;
			bool result = false;
			IEnumerator enumerator = base.GetEnumerator();
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				FilterItem item = current as FilterItem;
				if (item != null)
				{
					if (isFirst)
					{
						loadFailed = cellValue.LoadValue(a, false);
						isFirst = false;
					}
					// Date entries are tested only when LoadValue returned false and the loaded
					// kind is Double.
					if (!loadFailed && cellValue.Kind == ValueKind11.Double && item.Matches((DateTime)cellValue.Value))
					{
						result = true;
						break;
					}
				}
				else if (cellValue.Kind == ValueKind11.Bool)
				{
					if (StringHelpers.EqualsIgnoreCase(current.ToString(), (bool)cellValue.Value ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061)))
					{
						result = true;
						break;
					}
				}
				else
				{
					if (text == null)
					{
						text = a.ToString().Trim();
						if (this.IncludeBlanks && text.Length < 1)
						{
							result = true;
							break;
						}
					}
					if (StringHelpers.EqualsIgnoreCase(current.ToString(), text))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}
	}
