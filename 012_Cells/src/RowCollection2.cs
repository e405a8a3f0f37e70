/*
 * Keeps the row records of one worksheet in an IMatrixSource (data) and edits the cell buffers
 * (ValueBuffer) inside each row. The constructor fills worksheet, store, engine and calculator in
 * a fixed order. RecalculateCells later replaces calculator with size accessors built from the
 * stored row spans. Row lookups go either through store (GetCell, GetCellWithOptions) or straight
 * to data by position. Editing methods (insert, delete, shift, merge, unmerge, copy, paste) first
 * release the string-store and formula entries held by cells they drop, then rewrite the buffers.
 * Many of them call store.Reset() around the edit. maxLevel tracks the highest outline level that
 * SetRowLevel, SetRowFlag and ResetRowFlags write.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

/// <summary>
/// Get all the rows.
/// </summary>
internal sealed class RowCollection2 : IEnumerable {
	/// <summary>
	/// Index engine used by the enumerators and by the indexer's fixed-size lookup. The constructor
	/// sets it to a FallbackMapping, and InitCellIndex replaces it only when data holds rows.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FormulaEngine engine;
	/// <summary>
	/// Size accessor for the rows. InitCalculator sets a LedgerSeries, and each RecalculateCells
	/// call replaces it with a freshly built accessor.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CalcBase calculator;
	/// <summary>
	/// Row records addressed by position. LowerBound and SearchRange return -(insertionPoint)-1 on
	/// a miss, and that is why the methods below convert negative results with -x-1.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IMatrixSource data;
	/// <summary>
	/// Frame store chosen by ChooseStore. Row objects are opened through it, and many editing
	/// methods call Reset on it after changing data.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CellStore2 store;
	/// <summary>
	/// Owning sheet. It supplies the string store (aihd().bctj), the formula collection (aier),
	/// column infos (aihl()) and the mark call aigj().
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Worksheet2 worksheet;
	/// <summary>
	/// Highest outline level seen on any row. SetRowLevel and SetRowFlag only raise it,
	/// ResetRowFlags may lower it, and CopyFrom takes it from the source collection.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte maxLevel;

	// Constructors and Finalizers
	internal RowCollection2(Worksheet2 sheet, IMatrixSource data) {
		// worksheet has to be assigned first, because ChooseStore reads worksheet.aifr() and
		// passes worksheet to each store it builds.
		worksheet = sheet;
		ChooseStore(data);
		// Gives engine and calculator usable defaults before any data-dependent rebuild, so
		// enumeration and sizing work on a collection that was never recalculated.
		InitPrimaryIndex();
		InitCalculator();
	}

	/// <summary>
	/// Stores the source in data before the store is built, then picks one of three store types.
	/// The worksheet test comes first, so a true aifr() wins even when source.nlc() is also true.
	/// </summary>
	internal void ChooseStore(IMatrixSource source) {
		data = source;
		if (worksheet.aifr()) {
			store = new iw(worksheet, this);
		} else if (source.nlc()) {
			store = new hmx(10, worksheet, this);
		} else {
			store = new FrameBuilder(worksheet, this);
		}
	}

	/// <summary>
	/// An empty source leaves engine as it was, which after construction is the FallbackMapping
	/// from InitPrimaryIndex.
	/// </summary>
	internal void InitCellIndex(ChangeFlags flags) {
		if (data.Count() > 0) {
			engine = data.mwp(worksheet, this, flags);
		}
	}

	/// <summary>
	/// Same as RecalculateCells with useLookup false, so no ScaleConverter is ever chosen on this
	/// path.
	/// </summary>
	internal void Recalculate(ColorValue kind) {
		RecalculateCells(kind, false);
	}

	/// <summary>
	/// Rebuilds calculator from every row's span. Rows that keep the default size are not stored.
	/// The others go into one of three forms: a StrideMapper when every row uses the default, dense
	/// arrays (hel) when the differing rows are many and close together, or a SparseRangeTable of
	/// exceptions. ColorValue.Row builds one scaled accessor, Column builds one unscaled accessor
	/// with an optional ScaleConverter, and any other kind builds an izn holding both.
	/// </summary>
	internal void RecalculateCells(ColorValue kind, bool useLookup) {
		// When aigy() is true the default span is 0, so every row with a nonzero span counts as an
		// exception.
		int defaultSize = worksheet.aigy() ? 0 : worksheet.aigt();
		// remaining counts the rows not yet read from the cursor. The dense/sparse decision and
		// the growth step below both depend on it.
		int remaining = data.Count();
		// No rows at all: each kind gets a uniform StrideMapper of the default size, and no arrays
		// are allocated.
		if (remaining < 1) {
			switch (kind) {
				case ColorValue.Row: {
					// Row kind stores sizes already multiplied by scale and truncated. For
					// example, with scale 0.5 and defaultSize 300 the stride is 150.
					double scale = UnitConverter3.msv() / 1440d;
					calculator = new CellValueAccessor(new LinearFactor(scale), new StrideMapper((int)(defaultSize * scale)));
					return;
				}
				case ColorValue.Column: {
					// A ScaleConverter is used only when lookups are requested and the default
					// size has a lookup entry. The converter then rewrites defaultSize through
					// GetCountAt, so the stride is in converted units.
					if (useLookup && ScaleConverter.HasLookupEntry(defaultSize)) {
						ICounterSource converter = new ScaleConverter(UnitConverter3.msv() / 1440d);
						defaultSize = converter.GetCountAt(defaultSize);
						calculator = new CellValueAccessor(converter, new StrideMapper(defaultSize));
						return;
					}
					calculator = new CellValueAccessor(new SimpleRate(UnitConverter3.msv() / 1440d), new StrideMapper(defaultSize));
					return;
				}
				default: {
					double scale = UnitConverter3.msv() / 1440d;
					// The izn accessor is given an unscaled pair (converter plus stride) and a
					// scaled pair (LinearFactor plus scaledSize), computed from the default before
					// any conversion.
					int scaledSize = (int)(defaultSize * scale);
					if (useLookup) {
						if (ScaleConverter.HasLookupEntry(defaultSize)) {
							ICounterSource converter = new ScaleConverter(scale);
							defaultSize = converter.GetCountAt(defaultSize);
							calculator = new izn(converter, new StrideMapper(defaultSize), new LinearFactor(scale), new StrideMapper(scaledSize));
							return;
						}
					}
					calculator = new izn(new SimpleRate(scale), new StrideMapper(defaultSize), new LinearFactor(scale), new StrideMapper(scaledSize));
					return;
				}
			}
		}
		// Only rows whose span differs from the default are collected. Slots fill from the back
		// (pos counts down), and later code takes keys[keys.Length - 1] as the highest row index.
		Cursor cursor = data.FindRangeBounded(-1, -1, true);
		// Capacity is half the row count plus one. For example, 10 rows give arrays of 6 slots,
		// and pos then starts at 5.
		int pos = (remaining >> 1) + 1;
		int[] keys = new int[pos];
		int[] sizes = new int[keys.Length];
		pos--;
		int item;
		int size;
		// Stops when either the arrays are full (pos reaches -1) or the cursor runs out. Each row
		// read lowers remaining, whether or not it is stored.
		while (pos > -1) {
			item = cursor.ackx();
			if (item < 0) {
				break;
			}
			remaining--;
			size = Row.GetSpanIntAt(data, item);
			if (size != defaultSize) {
				keys[pos] = data.IndexOf(item);
				sizes[pos] = size;
				pos--;
			}
		}
		// remaining above zero means the arrays filled before the cursor ended, so more rows
		// differ from the default than the first guess allowed for.
		if (remaining > 0) {
			// Density test: dense arrays are used when the highest collected index is below three
			// times the slot count. For example, 6 slots and a highest index of 15 (less than 18)
			// give arrays of 16 entries.
			if (keys[keys.Length - 1] < ((keys.Length << 1) + keys.Length)) {
				switch (kind) {
					case ColorValue.Row: {
						double scale = UnitConverter3.msv() / 1440d;
						int scaledDefault = (int)(defaultSize * scale);
						// Dense Row arrays start at the scaled default, then get the collected
						// exceptions. All rows still left in the cursor are written directly,
						// including those equal to the default, which only rewrites the same
						// value.
						int[] heights = new int[keys[keys.Length - 1] + 1];
						ArrayHelper.Fill(heights, 0, heights.Length, scaledDefault);
						for (pos = 0; pos < keys.Length; pos++) {
							heights[keys[pos]] = (int)(sizes[pos] * scale);
						}
						while (true) {
							item = cursor.ackx();
							if (item < 0) {
								break;
							}
							heights[data.IndexOf(item)] = (int)(Row.GetSpanIntAt(data, item) * scale);
						}
						calculator = new CellValueAccessor(new LinearFactor(scale), new hel(scaledDefault, heights));
						return;
					}
					case ColorValue.Column: {
						// converter starts at rate 1. The real scale is applied once at the end
						// through SetTotal, so all widths here are computed unscaled.
						int[] widths = new int[keys[keys.Length - 1] + 1];
						ICounterSource converter;
						bool converted;
						if (useLookup && ScaleConverter.HasLookupEntry(defaultSize)) {
							converted = true;
							converter = new ScaleConverter(1d);
							defaultSize = converter.GetCountAt(defaultSize);
						} else {
							converted = false;
							converter = new SimpleRate(1d);
						}
						ArrayHelper.Fill(widths, 0, widths.Length, defaultSize);
						// Walks the collected exceptions from the last slot down. In lookup mode,
						// the first size that has a lookup entry switches to a ScaleConverter.
						// Entries below that index are refilled with the converted default, and
						// entries at or above it that were already written raw are converted in
						// place, so the whole array ends up in one unit.
						for (pos = keys.Length - 1; pos > -1; pos--) {
							if (!useLookup) {
								widths[keys[pos]] = sizes[pos];
							} else if (converted) {
								widths[keys[pos]] = converter.GetCountAt(sizes[pos]);
							} else {
								size = sizes[pos];
								if (ScaleConverter.HasLookupEntry(size)) {
									converted = true;
									converter = new ScaleConverter(1d);
									defaultSize = converter.GetCountAt(defaultSize);
									int index = keys[pos];
									ArrayHelper.Fill(widths, 0, index, defaultSize);
									widths[index] = converter.GetCountAt(size);
									for (index++; index < widths.Length; index++) {
										widths[index] = converter.GetCountAt(widths[index]);
									}
								} else {
									widths[keys[pos]] = size;
								}
							}
						}
						keys = null;
						sizes = null;
						// The rest of the cursor follows the same three-way rule: no lookup,
						// already converted, or switch now with a retroactive conversion of the
						// entries above the switch index.
						while (true) {
							item = cursor.ackx();
							if (item < 0) {
								break;
							}
							if (!useLookup) {
								widths[data.IndexOf(item)] = Row.GetSpanIntAt(data, item);
							} else if (converted) {
								widths[data.IndexOf(item)] = converter.GetCountAt(Row.GetSpanIntAt(data, item));
							} else {
								size = Row.GetSpanIntAt(data, item);
								if (ScaleConverter.HasLookupEntry(size)) {
									converted = true;
									converter = new ScaleConverter(1d);
									defaultSize = converter.GetCountAt(defaultSize);
									int index = data.IndexOf(item);
									ArrayHelper.Fill(widths, 0, index, defaultSize);
									widths[index] = converter.GetCountAt(size);
									for (index++; index < widths.Length; index++) {
										widths[index] = converter.GetCountAt(widths[index]);
									}
								} else {
									widths[data.IndexOf(item)] = size;
								}
							}
						}
						// Widths were built at rate 1, so the actual scale is applied to the
						// converter only after every entry is final.
						converter.SetTotal(UnitConverter3.msv() / 1440d);
						calculator = new CellValueAccessor(converter, new hel(defaultSize, widths));
						return;
					}
					// Dense form for other kinds keeps two parallel arrays: pixels always holds
					// size*scale truncated, and units holds raw or converted sizes under the same
					// switching rule as the Column case.
					default: {
						double scale = UnitConverter3.msv() / 1440d;
						int scaledDefault = (int)(defaultSize * scale);
						int[] units = new int[keys[keys.Length - 1] + 1];
						int[] pixels = new int[units.Length];
						ArrayHelper.Fill(pixels, 0, pixels.Length, scaledDefault);
						ICounterSource converter;
						bool converted;
						if (useLookup && ScaleConverter.HasLookupEntry(defaultSize)) {
							converted = true;
							converter = new ScaleConverter(scale);
							defaultSize = converter.GetCountAt(defaultSize);
						} else {
							converted = false;
							converter = new SimpleRate(scale);
						}
						// units is filled with defaultSize after any conversion of the default, so
						// untouched entries already match the converter chosen at this point.
						ArrayHelper.Fill(units, 0, units.Length, defaultSize);
						for (pos = keys.Length - 1; pos > -1; pos--) {
							size = sizes[pos];
							int index = keys[pos];
							pixels[index] = (int)(size * scale);
							if (!useLookup) {
								units[index] = size;
							} else if (converted) {
								units[index] = converter.GetCountAt(size);
							} else if (ScaleConverter.HasLookupEntry(size)) {
								converted = true;
								converter = new ScaleConverter(scale);
								defaultSize = converter.GetCountAt(defaultSize);
								ArrayHelper.Fill(units, 0, index, defaultSize);
								units[index] = converter.GetCountAt(size);
								for (index++; index < units.Length; index++) {
									units[index] = converter.GetCountAt(units[index]);
								}
							} else {
								units[index] = size;
							}
						}
						while (true) {
							item = cursor.ackx();
							if (item < 0) {
								break;
							}
							int index = data.IndexOf(item);
							size = Row.GetSpanIntAt(data, item);
							pixels[index] = (int)(size * scale);
							if (!useLookup) {
								units[index] = size;
							} else if (converted) {
								units[index] = converter.GetCountAt(size);
							} else if (ScaleConverter.HasLookupEntry(size)) {
								converted = true;
								converter = new ScaleConverter(scale);
								defaultSize = converter.GetCountAt(defaultSize);
								ArrayHelper.Fill(units, 0, index, defaultSize);
								units[index] = converter.GetCountAt(size);
								for (index++; index < units.Length; index++) {
									units[index] = converter.GetCountAt(units[index]);
								}
							} else {
								units[index] = size;
							}
						}
						calculator = new izn(converter, new hel(defaultSize, units), new LinearFactor(scale), new hel(scaledDefault, pixels));
						return;
					}
				}
			}
			// Sparse path: reading continues and the arrays grow when full. Rows that equal the
			// default are still counted down in remaining.
			while (true) {
				item = cursor.ackx();
				if (item < 0) {
					break;
				}
				size = Row.GetSpanIntAt(data, item);
				if (size != defaultSize) {
					if (pos < 0) {
						// At most remaining exceptions can still come, so one growth of that size
						// always suffices. For example, 6 slots and remaining 4 give 10 slots,
						// with the old data moved to slots 4..9 and pos set to 3.
						int[] grown = new int[keys.Length + remaining];
						Array.Copy(keys, 0, grown, remaining, keys.Length);
						keys = grown;
						grown = new int[keys.Length];
						Array.Copy(sizes, 0, grown, remaining, sizes.Length);
						sizes = grown;
						pos = remaining - 1;
					}
					keys[pos] = data.IndexOf(item);
					sizes[pos] = size;
					pos--;
				}
				remaining--;
			}
		}
		// Drops the unused front slots. For example, with 6 slots and pos ending at 2, slots 3..5
		// hold data and the arrays are trimmed to 3 entries. If no slot was used, both arrays
		// become null and the uniform form is chosen below.
		if (pos > -1) {
			pos++;
			if (keys.Length == pos) {
				keys = null;
				sizes = null;
			} else {
				int[] trimmed = new int[keys.Length - pos];
				Array.Copy(keys, pos, trimmed, 0, trimmed.Length);
				keys = trimmed;
				trimmed = new int[keys.Length];
				Array.Copy(sizes, pos, trimmed, 0, trimmed.Length);
				sizes = trimmed;
			}
		}
		// From here keys is either null (use a StrideMapper) or holds only used entries (use a
		// SparseRangeTable with the default as fill value).
		switch (kind) {
			case ColorValue.Row: {
				double scale = UnitConverter3.msv() / 1440d;
				if (keys == null) {
					calculator = new CellValueAccessor(new LinearFactor(scale), new StrideMapper((int)(defaultSize * scale)));
					return;
				}
				// Row kind scales the exception sizes in place, so the table and its default share
				// the same scaled unit.
				for (pos = 0; pos < sizes.Length; pos++) {
					sizes[pos] = (int)(sizes[pos] * scale);
				}
				calculator = new CellValueAccessor(new LinearFactor(scale), new SparseRangeTable((int)(defaultSize * scale), keys, sizes));
				return;
			}
			case ColorValue.Column: {
				// A ScaleConverter is needed if the default or any single exception has a lookup
				// entry. When it is chosen, the default and every exception are converted together
				// so the table has one unit.
				if (useLookup) {
					bool needsLookup = ScaleConverter.HasLookupEntry(defaultSize);
					if (!needsLookup && sizes != null) {
						for (int index = 0; index < sizes.Length; index++) {
							if (ScaleConverter.HasLookupEntry(sizes[index])) {
								needsLookup = true;
								break;
							}
						}
					}
					if (needsLookup) {
						ICounterSource converter = new ScaleConverter(UnitConverter3.msv() / 1440d);
						defaultSize = converter.GetCountAt(defaultSize);
						if (keys == null) {
							calculator = new CellValueAccessor(converter, new StrideMapper(defaultSize));
							return;
						}
						for (int index = 0; index < sizes.Length; index++) {
							sizes[index] = converter.GetCountAt(sizes[index]);
						}
						calculator = new CellValueAccessor(converter, new SparseRangeTable(defaultSize, keys, sizes));
						return;
					}
				}
				if (keys == null) {
					calculator = new CellValueAccessor(new SimpleRate(UnitConverter3.msv() / 1440d), new StrideMapper(defaultSize));
				} else {
					calculator = new CellValueAccessor(new SimpleRate(UnitConverter3.msv() / 1440d), new SparseRangeTable(defaultSize, keys, sizes));
				}
				return;
			}
			default: {
				double scale = UnitConverter3.msv() / 1440d;
				int scaledDefault = (int)(defaultSize * scale);
				if (keys == null) {
					if (useLookup && ScaleConverter.HasLookupEntry(defaultSize)) {
						ICounterSource converter = new ScaleConverter(scale);
						defaultSize = converter.GetCountAt(defaultSize);
						calculator = new izn(converter, new StrideMapper(defaultSize), new LinearFactor(scale), new StrideMapper(scaledDefault));
						return;
					}
					calculator = new izn(new SimpleRate(scale), new StrideMapper(defaultSize), new LinearFactor(scale), new StrideMapper(scaledDefault));
					return;
				}
				// pixels is always computed from the raw size. The units in sizes are converted
				// only after the switch, and entries before the switch index are converted
				// afterwards in the loop at the switch.
				int[] pixels = new int[sizes.Length];
				if (useLookup) {
					bool converted;
					ICounterSource converter;
					if (ScaleConverter.HasLookupEntry(defaultSize)) {
						converted = true;
						converter = new ScaleConverter(scale);
						defaultSize = converter.GetCountAt(defaultSize);
					} else {
						converted = false;
						converter = new SimpleRate(scale);
					}
					for (int index = 0; index < sizes.Length; index++) {
						size = sizes[index];
						if (converted) {
							sizes[index] = converter.GetCountAt(size);
							pixels[index] = (int)(size * scale);
						} else if (ScaleConverter.HasLookupEntry(size)) {
							converted = true;
							converter = new ScaleConverter(scale);
							defaultSize = converter.GetCountAt(defaultSize);
							sizes[index] = converter.GetCountAt(size);
							pixels[index] = (int)(size * scale);
							for (pos = 0; pos < index; pos++) {
								sizes[pos] = converter.GetCountAt(sizes[pos]);
							}
						} else {
							pixels[index] = (int)(size * scale);
						}
					}
					calculator = new izn(converter, new SparseRangeTable(defaultSize, keys, sizes), new LinearFactor(scale), new SparseRangeTable(scaledDefault, keys, pixels));
				} else {
					for (int index = 0; index < sizes.Length; index++) {
						pixels[index] = (int)(sizes[index] * scale);
					}
					calculator = new izn(new SimpleRate(scale), new SparseRangeTable(defaultSize, keys, sizes), new LinearFactor(scale), new SparseRangeTable(scaledDefault, keys, pixels));
				}
				return;
			}
		}
	}

	internal void InitPrimaryIndex() {
		// Replaces engine with a FallbackMapping bound to this collection. The constructor calls
		// it after the store has been chosen.
		engine = new FallbackMapping(worksheet, this);
	}

	internal void InitCalculator() {
		// Replaces calculator with a LedgerSeries, the default the constructor installs before any
		// RecalculateCells call.
		calculator = new LedgerSeries(worksheet, this);
	}

	/// <summary>
	/// Writes the same value to every row record. The double is cast to ushort, so its fractional
	/// part is dropped (15.75 becomes 15). isCustom goes to Row.SetBitFalse for each row.
	/// </summary>
	internal void ApplyWidth(double newHeight, bool isCustom) {
		Cursor vector = data.GetFullRange();
		int item = vector.ackx();
		ushort height = (ushort)newHeight;
		while (item > -1) {
			ValueBuffer buffer = data.mwp(item);
			buffer.RemoveAt2(height);
			Row.SetBitFalse(buffer, isCustom);
			item = vector.ackx();
		}
	}

	// Properties
	/// <summary>
	/// Gets the max total rows.
	/// </summary>
	public int GetRowCount() {
		// The number of stored records, not the highest row index. Rows without a record are not
		// counted.
		return data.Count();
	}

	// Methods
	/// <summary>
	/// Returns an enumerator that can be used to iterate through the collection.
	/// </summary>		
	[ItemName("Row")]
	public IEnumerator GetEnumerator() {
		// Enumerates every row through engine with the flag false, each item wrapped by an
		// EnumeratorAdapter.
		return new EnumeratorAdapter(engine.CreateRangeIterator(-1, -1, false));
	}

	[ItemName("Row")]
	public IEnumerator EnumerateRows(bool flag, bool useActualRows) {
		if (useActualRows) {
			return new RowEnumerator(engine.CreateRangeIterator(-1, -1, flag));
		}
		return new EnumeratorAdapter(engine.CreateRangeIterator(-1, -1, flag));
	}

	/// <summary>
	/// key is checked against the record count, then mapped through data.UpperBound. Past the count
	/// it returns null. Negative keys are not rejected here.
	/// </summary>
	public Row GetRow(int key) {
		if (key < GetRowCount()) {
			return new Row(worksheet, this, data.mwp(data.UpperBound(key)), true);
		}
		return null;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Row this[int index] {
		get {
			if (index < 0) {
				throw new ArgumentException(StringPool.Lookup(-188063817));
			}
			if (engine.IsFixedSize()) {
				Row row = engine.FindRecord(index);
				if (row != null) {
					return row;
				}
				if (ErrorLogger.bxtg()) {
					ErrorLogger.bxtg(StringPool.Lookup(-188063856));
				}
			}
			return GetCellWithOptions(index, false, true, true);
		}
	}

	/// <summary>
	/// Builds the row's BorderInfo from the worksheet and lets data.mwp place a record for it with
	/// room for cellCount cells. The Row is created with the flag false, unlike GetOrCreateCell.
	/// CopyFrom uses it for each copied row.
	/// </summary>
	internal Row GetCellAt(int row, int cellCount) {
		BorderInfo info = new BorderInfo();
		info.Load(row, worksheet);
		return new Row(worksheet, this, data.mwp(data.mwp(-1, info, cellCount)), false);
	}

	/// <summary>
	/// A miss in LowerBound means the row has no record, and the caller gets null rather than a new
	/// buffer.
	/// </summary>
	internal ValueBuffer FindRow(int key) {
		int index = data.LowerBound(key);
		if (index < 0) {
			return null;
		}
		return data.mwp(index);
	}

	internal Row GetCell(int index, bool returnNullIfNotInit) {
		return store.OpenFrame(index, returnNullIfNotInit);
	}

	/// <summary>
	/// position is the insertion point (callers pass -index-1 from GetStyleIndex). data.mwp returns
	/// the position actually used, and that buffer backs the new Row. store.Reset follows the
	/// insertion.
	/// </summary>
	internal Row GetOrCreateCell(int row, int position, bool needMark) {
		BorderInfo info = new BorderInfo();
		info.Load(row, worksheet);
		position = data.mwp(position, info, -1);
		ValueBuffer buffer = data.mwp(position);
		if (needMark) {
			worksheet.aigj();
		}
		store.Reset();
		return new Row(worksheet, this, buffer, true);
	}

	/// <summary>
	/// Same placement as GetOrCreateCell but returns only the position, with no Row, no mark and no
	/// store reset. MergeCellRange and UnmergeRange call it when a target row has no record.
	/// </summary>
	internal int FindRowIndex(int row, int position) {
		BorderInfo info = new BorderInfo();
		info.Load(row, worksheet);
		return data.mwp(position, info, -1);
	}

	internal Row GetCellWithOptions(int index, bool returnNullIfNotInit, bool putRecord, bool mark) {
		return store.OpenPositionedFrame(index, returnNullIfNotInit, putRecord, mark);
	}

	/// <summary>
	/// Returns -1 for a row without a record. Otherwise it returns data.CountAt for the found
	/// position.
	/// </summary>
	internal int GetRowHeight(int key) {
		int index = data.LowerBound(key);
		if (index < 0) {
			return -1;
		}
		return data.CountAt(index);
	}

	/// <summary>
	/// Callers treat a negative result as -(insertionPoint)-1 and pass -index-1 to GetOrCreateCell.
	/// </summary>
	internal int GetStyleIndex(int row) {
		return store.pgg(row);
	}

	/// <summary>
	/// For each stored row in firstRow..lastRow, releases the string-store and formula entries of
	/// cells in the column span and then calls buffer.PositionOf on that span. hasStrings and
	/// hasFormulas turn false once their store is empty, so later rows skip the cell scan.
	/// </summary>
	internal void RefreshStringCells(int firstRow, int firstColumn, int lastRow, int lastColumn) {
		Cursor rows = data.ResolveRange(firstRow, lastRow, false);
		if (rows == null) {
			return;
		}
		worksheet.workbook.oph().apnl();
		IItemStore strings = worksheet.aihd().bctj;
		CellCollection3 formulas = worksheet.aier;
		bool hasStrings = strings.GetSize() > 0;
		bool hasFormulas = formulas.Count > 0;
		while (true) {
			int item = rows.ackx();
			if (item < 0) {
				break;
			}
			ValueBuffer buffer = data.mwp(item);
			if (buffer.Count() >= 1) {
				// A row is scanned only while either store still has entries. When ResolveRange
				// finds no cells in the span, continue moves to the next row and skips PositionOf
				// for it.
				if (hasStrings | hasFormulas) {
					Cursor cells = buffer.ResolveRange(firstColumn, lastColumn, false);
					if (cells == null) {
						continue;
					}
					while (true) {
						item = cells.ackx();
						if (item < 0) {
							break;
						}
						ValueKind11 kind = buffer.GetHandle(item);
						// A string cell's GetLength value is used as the key removed from the
						// string store. Once the store is empty, scanning goes on only if formulas
						// remain.
						if (kind == ValueKind11.String) {
							strings.RemoveAt(buffer.GetLength(item));
							if (strings.GetSize() >= 1) {
								continue;
							}
							hasStrings = false;
							if (hasFormulas) {
								continue;
							}
							break;
						}
						// A formula cell is removed from the formula collection by the same
						// GetLength key. The scan of this row stops once both stores are empty.
						if (kind == ValueKind11.Formula) {
							formulas.RemoveAt(buffer.GetLength(item));
							if (formulas.Count < 1) {
								hasFormulas = false;
								if (!hasStrings) {
									break;
								}
							}
						}
					}
				}
				buffer.PositionOf(firstColumn, lastColumn);
			}
		}
		// The sheet is marked once after all rows are processed, not once per row.
		worksheet.aigj();
	}

	/// <summary>
	/// Like RefreshStringCells, but it scans every cell of each row in the span (GetFullRange) with
	/// no column limit. It then passes the span to data.CountBetween instead of calling PositionOf
	/// per row.
	/// </summary>
	internal void RefreshStringCellsLazy(int firstRow, int lastRow) {
		Cursor rows = data.FindRangeBounded(firstRow, lastRow, false);
		if (rows == null) {
			return;
		}
		IItemStore strings = worksheet.aihd().bctj;
		CellCollection3 formulas = worksheet.aier;
		bool hasStrings = strings.GetSize() > 0;
		bool hasFormulas = formulas.Count > 0;
		while (true) {
			int item = rows.ackx();
			if (item < 0) {
				break;
			}
			ValueBuffer buffer = data.mwp(item);
			if (buffer.Count() >= 1 && (hasStrings | hasFormulas)) {
				Cursor cells = buffer.GetFullRange();
				if (cells != null) {
					while (true) {
						item = cells.ackx();
						if (item < 0) {
							break;
						}
						ValueKind11 kind = buffer.GetHandle(item);
						if (kind == ValueKind11.String) {
							strings.RemoveAt(buffer.GetLength(item));
							if (strings.GetSize() >= 1) {
								continue;
							}
							hasStrings = false;
							if (hasFormulas) {
								continue;
							}
							break;
						}
						if (kind == ValueKind11.Formula) {
							formulas.RemoveAt(buffer.GetLength(item));
							if (formulas.Count < 1) {
								hasFormulas = false;
								if (!hasStrings) {
									break;
								}
							}
						}
					}
				}
			}
		}
		data.CountBetween(firstRow, lastRow);
	}

	/// <summary>
	/// On an empty collection it does nothing, not even the aifk call. Otherwise it clears every
	/// formula, releases the string-store entries of string cells, then clears data, resets the
	/// store and marks the sheet.
	/// </summary>
	public void ClearAll() {
		if (data.Count() < 1) {
			return;
		}
		worksheet.aifk(2);
		worksheet.aier.Clear();
		IItemStore strings = worksheet.aihd().bctj;
		// The cell scan runs only when the string store holds entries, and the break further down
		// ends the whole row walk as soon as it empties.
		if (strings.GetSize() > 0) {
			Cursor rows = data.ResolveRange(-1, -1, false);
			if (rows == null) {
				return;
			}
			while (true) {
				int item = rows.ackx();
				if (item < 0) {
					break;
				}
				ValueBuffer buffer = data.mwp(item);
				Cursor cells = buffer.FindRangeBounded(-1, -1, false);
				if (cells != null) {
					while (true) {
						item = cells.ackx();
						if (item < 0) {
							break;
						}
						if (buffer.GetHandle(item) == ValueKind11.String) {
							strings.RemoveAt(buffer.GetLength(item));
							if (strings.GetSize() < 1) {
								break;
							}
						}
					}
					if (strings.GetSize() < 1) {
						break;
					}
				}
			}
		}
		// RemoveAt(-1) is applied after the string release, so the cells are still readable while
		// their entries are released.
		data.RemoveAt(-1);
		store.Reset();
		worksheet.aigj();
	}

	/// <summary>
	/// Opens or creates the row first. If the row comes back null (possible when
	/// returnNullIfNotInit is true), no cell is created.
	/// </summary>
	internal CellEditor GetCellAnchor(int key, int col, bool returnNullIfNotInit, bool putRecord, bool mark) {
		Row row = GetCellWithOptions(key, returnNullIfNotInit, putRecord, mark);
		if (row == null) {
			return null;
		}
		return row.CreateCellWithBorder(this, col, returnNullIfNotInit, putRecord, mark);
	}

	/// <summary>
	/// key is mapped through UpperBound like GetRow. The record's string and formula entries are
	/// released before SetCursorRange(item, 1) takes that one record out. The buffer is read only
	/// when either store has entries.
	/// </summary>
	public void RemoveRow(int key) {
		worksheet.aifk(2);
		int item = data.UpperBound(key);
		IItemStore strings = worksheet.aihd().bctj;
		CellCollection3 formulas = worksheet.aier;
		bool hasStrings = strings.GetSize() > 0;
		bool hasFormulas = formulas.Count > 0;
		if (hasStrings | hasFormulas) {
			ValueBuffer buffer = data.mwp(item);
			if (buffer.Count() > 0) {
				Cursor cells = buffer.GetFullRange();
				while (true) {
					int cell = cells.ackx();
					if (cell < 0) {
						break;
					}
					ValueKind11 kind = buffer.GetHandle(cell);
					if (kind == ValueKind11.String) {
						strings.RemoveAt(buffer.GetLength(cell));
						if (strings.GetSize() >= 1) {
							continue;
						}
						hasStrings = false;
						if (hasFormulas) {
							continue;
						}
						break;
					}
					if (kind == ValueKind11.Formula) {
						formulas.RemoveAt(buffer.GetLength(cell));
						if (formulas.Count < 1) {
							hasFormulas = false;
							if (!hasStrings) {
								break;
							}
						}
					}
				}
			}
		}
		data.SetCursorRange(item, 1);
		worksheet.aigj();
		store.Reset();
	}

	/// <summary>
	/// Returns 0 both for an empty collection and when the last record's key is 0. Otherwise it
	/// reads the key of the record at FindBound(-1, true).
	/// </summary>
	internal int GetLastRowIndex() {
		if (data.Count() < 1) {
			return 0;
		}
		return data.IndexOf(data.FindBound(-1, true));
	}

	/// <summary>
	/// An exact hit returns data.CountAt at once. On a miss, -1 is returned when SearchRange gives
	/// back the same negative value. Otherwise index becomes the insertion point, and when the
	/// search also missed, -1 is returned if the neighbour FindBound reports from that point lies
	/// before it.
	/// </summary>
	internal int FindNextRow(int key, int col) {
		int index = data.LowerBound(key);
		if (index < 0) {
			int bound = data.SearchRange(col, index);
			if (index == bound) {
				return -1;
			}
			index = -index - 1;
			if (bound < 0) {
				bound = data.FindBound(-bound - 1, true);
				if (bound < index) {
					return -1;
				}
			}
		}
		return data.CountAt(index);
	}

	/// <summary>
	/// With col below zero, the span in this data between the first and last keys of olderRows is
	/// passed to CountBetween, and all of olderRows is placed at the first position. With col set,
	/// the span col..newCol is passed to CountBetween and olderRows is placed at col.
	/// </summary>
	internal void MoveRowsFrom(int col, int newCol, int numCols, RowCollection2 olderRows) {
		if (col < 0) {
			// First key of olderRows looked up here. On a miss, the insertion point is used as the
			// place to insert, and CountBetween is skipped.
			int first = data.LowerBound(olderRows.data.IndexOf(olderRows.data.FindBound(-1, false)));
			if (first > -1) {
				// A missing last key is replaced by the record FindBound reports next to its
				// insertion point, so CountBetween gets an existing position.
				int last = data.LowerBound(olderRows.data.IndexOf(olderRows.data.FindBound(-1, true)));
				if (last < 0) {
					last = data.FindBound(-last - 1, true);
				}
				data.CountBetween(first, last);
			} else {
				first = -first - 1;
			}
			data.mwp(first, olderRows.data, -1, olderRows.GetRowCount(), 2);
		} else {
			data.CountBetween(col, newCol);
			data.mwp(col, olderRows.data, olderRows.data.FindBound(-1, false), olderRows.GetRowCount(), 2);
		}
		store.Reset();
	}

	/// <summary>
	/// Shifts rows down by rowCount at firstRow. Formulas are moved first. Row content is then
	/// shifted, and the new rows may take format from a neighbour row. step.Validate() returning
	/// true ends the method at either check.
	/// </summary>
	internal void InsertRows(int firstRow, int rowCount, ChangeInfo change) {
		ProcessStep step = worksheet.workbook.oph().apmv;
		store.Reset();
		// Applies PositionOf from 1048575 - rowCount + 1 on, the rows the shift would move past
		// 1048575. For example, rowCount 10 starts at 1048566.
		data.PositionOf(1048575 - rowCount + 1, -1);
		// If no records remain after that step, any formulas are cleared and nothing is shifted.
		if (data.Count() < 1) {
			if (worksheet.aier.Count > 0) {
				worksheet.aier.Clear();
			}
			return;
		}
		worksheet.aier.ForwardRangeChange(firstRow, rowCount, -1, -1);
		if (step.Validate()) {
			return;
		}
		data.InsertSorted(firstRow, rowCount);
		// Row to copy format from: the one above by default, or the one below with
		// FormatSameAsBelow. For firstRow 5 and rowCount 3 that is row 4, or row 8.
		int row = firstRow - 1;
		if (change.anwt() == CellFlag.FormatSameAsBelow) {
			row = firstRow + rowCount;
		}
		// Copies only when change.anwp is set, there are rows, firstRow is not the top row, and
		// the source row exists with a nonzero byte value or CanMerge false. ClearFormatting
		// selects CopyCellFormat, and any other value selects CopyCellFrom.
		if (change.anwp && GetRowCount() != 0 && firstRow > 0) {
			Row source = GetCellWithOptions(row, true, false, false);
			if (source != null) {
				if (source.GetByteValue() != 0 || !source.CanMerge()) {
					for (int i = 0; i < rowCount; i++) {
						Row target = GetCellWithOptions(firstRow + i, false, false, false);
						if (change.anwt() == CellFlag.ClearFormatting) {
							target.CopyCellFormat(source);
						} else {
							target.CopyCellFrom(source);
						}
					}
				}
			}
		}
		if (step.Validate()) {
			return;
		}
		CopyRowStyles(row, firstRow, rowCount, change);
	}

	/// <summary>
	/// Copies per-cell styles of row rowIndex into the rowCount new rows from firstRow. Only cells
	/// whose style is set (above -1) and differs from the row's own style (Row.GetLastColumn) are
	/// copied. It skips ClearFormatting, a negative firstRow and a missing or empty source row.
	/// </summary>
	private void CopyRowStyles(int rowIndex, int firstRow, int rowCount, ChangeInfo change) {
		if (firstRow < 0) {
			return;
		}
		if (change.anwt() == CellFlag.ClearFormatting) {
			return;
		}
		ValueBuffer buffer = FindRow(rowIndex);
		if (buffer == null || buffer.Count() < 1) {
			return;
		}
		Hashtable styles = new Hashtable();
		int rowStyle = Row.GetLastColumn(buffer);
		Cursor cells = buffer.GetFullRange();
		while (true) {
			int item = cells.ackx();
			if (item < 0) {
				break;
			}
			int style = buffer.IndexOf2(item);
			if (style != rowStyle) {
				if (style > -1) {
					// Hashtable maps column to style. Columns come from buffer.IndexOf and styles
					// from IndexOf2.
					styles.Add(buffer.IndexOf(item), style);
				}
			}
		}
		if (styles.Count == 0) {
			return;
		}
		store.Reset();
		// A BorderInfo built from bit 15 of the source row is reused for each new row, and only
		// its row field andf changes per pass. step.ValidateAt(50) may stop the copy partway.
		BorderInfo info = new BorderInfo(buffer.GetBit(new BorderInfo(), 15));
		CellValue2 value = new CellValue2();
		ProcessStep step = worksheet.workbook.oph().apmv;
		for (int i = 0; i < rowCount; i++) {
			if (step.ValidateAt(50)) {
				return;
			}
			info.andf = firstRow + i;
			// data.bdlf(info, 0) gives the position for the row in info.andf, and each saved
			// column/style pair is written to that row with Write(value, 2).
			buffer = data.mwp(data.bdlf(info, 0));
			foreach (int column in styles.Keys) {
				value.aktq = (short)column;
				value.aktr = (int)styles[column];
				buffer.Write(value, 2);
			}
		}
	}

	/// <summary>
	/// Removes formulas in area, marks the sheet and resets the store first. Then every row's cells
	/// in the area are removed (their strings released) and later cells moved left. An empty
	/// collection only clears formulas.
	/// </summary>
	internal void DeleteCells(CellRange6 area) {
		if (data.Count() < 1) {
			if (worksheet.aier.Count > 0) {
				worksheet.aier.Clear();
			}
		} else {
			worksheet.aier.RemoveMatching(area, false);
			worksheet.aigj();
			store.Reset();
			Cursor rows = data.GetFullRange();
			IItemStore strings = worksheet.aihd().bctj;
			bool hasStrings = strings.GetSize() > 0;
			// When area.bhmf() is true, only the cell at column area.bhly is handled per row. The
			// found cell (or the insertion point on a miss) is where InsertAt(item, -1) shifts the
			// rest.
			if (area.bhmf()) {
				while (true) {
					int item = rows.ackx();
					if (item < 0) {
						break;
					}
					ValueBuffer buffer = data.mwp(item);
					if (buffer.Count() > 0) {
						item = buffer.LowerBound(area.bhly);
						if (item < 0) {
							item = -item - 1;
						} else {
							if (hasStrings && buffer.GetHandle(item) == ValueKind11.String) {
								strings.RemoveAt(buffer.GetLength(item));
								if (strings.GetSize() < 1) {
									hasStrings = false;
								}
							}
							buffer.SetCursorRange(item, 1);
						}
						buffer.InsertAt(item, -1);
					}
				}
			} else {
				// Otherwise the string entries of cells in bhly..bhlz are released. PositionOf
				// drops that span, and InsertSorted moves cells after bhlz by the negated bhmh().
				while (true) {
					int item = rows.ackx();
					if (item < 0) {
						break;
					}
					ValueBuffer buffer = data.mwp(item);
					if (buffer.Count() > 0) {
						// Once the string store empties, hasStrings turns false and later rows
						// skip straight to PositionOf.
						if (hasStrings) {
							Cursor cells = buffer.ResolveRange(area.bhly, area.bhlz, false);
							if (cells != null) {
								while (true) {
									item = cells.ackx();
									if (item < 0) {
										break;
									}
									if (buffer.GetHandle(item) == ValueKind11.String) {
										strings.RemoveAt(buffer.GetLength(item));
										if (strings.GetSize() < 1) {
											break;
										}
									}
								}
								if (strings.GetSize() < 1) {
									hasStrings = false;
								}
								buffer.PositionOf(area.bhly, area.bhlz);
							}
						} else {
							buffer.PositionOf(area.bhly, area.bhlz);
						}
						buffer.InsertSorted(area.bhlz + 1, -area.bhmh());
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes formulas in area and marks the sheet. Strings of the rows bhlw..bhlx are released,
	/// PositionOf is applied to those rows in data, and InsertSorted(bhlw, -bhmg()) moves the
	/// following rows.
	/// </summary>
	internal void ShiftCellsLeft(CellRange6 area) {
		if (data.Count() < 1) {
			if (worksheet.aier.Count > 0) {
				worksheet.aier.Clear();
			}
			return;
		}
		worksheet.aier.RemoveMatching(area, true);
		worksheet.aigj();
		store.Reset();
		if (worksheet.aihd().bctj.GetSize() > 0) {
			Cursor rows = data.ResolveRange(area.bhlw, area.bhlx, false);
			if (rows != null) {
				IItemStore strings = worksheet.aihd().bctj;
				while (true) {
					int item = rows.ackx();
					if (item < 0) {
						break;
					}
					ValueBuffer buffer = data.mwp(item);
					if (buffer.Count() >= 1) {
						Cursor cells = buffer.GetFullRange();
						while (true) {
							item = cells.ackx();
							if (item < 0) {
								break;
							}
							if (buffer.GetHandle(item) == ValueKind11.String) {
								strings.RemoveAt(buffer.GetLength(item));
								if (strings.GetSize() < 1) {
									break;
								}
							}
						}
						// item above -1 here means the cell loop ended early because the string
						// store emptied, so the row walk ends too.
						if (item > -1) {
							break;
						}
					}
				}
				data.PositionOf(area.bhlw, area.bhlx);
			}
		} else {
			data.PositionOf(area.bhlw, area.bhlx);
		}
		data.InsertSorted(area.bhlw, -area.bhmg());
	}

	/// <summary>
	/// Scans the rows from area.bhlx - refRow + 1 on. It throws a Limitation FormulaException if
	/// any cell in the column span has a handle other than None. If none is found, partial spans
	/// are cleared per row and a full-width span is passed to data.CountBetween from the first
	/// found position.
	/// </summary>
	internal void ClearRangeContent(CellRange6 area, int refRow) {
		Cursor rows = data.ResolveRange(area.bhlx - refRow + 1, -1, false);
		if (rows == null) {
			return;
		}
		int first = rows.ackx();
		if (first < 0) {
			return;
		}
		// partial is true unless the span starts at column 0 and reaches apov(). Partial spans use
		// ResolveRange and PositionOf per row, and full spans use GetFullRange.
		bool partial = area.bhly > 0 || area.bhlz < worksheet.workbook.oph().apov();
		int item = first;
		new LayoutMarker(worksheet, area.bhly, area.bhlz);
		do {
			ValueBuffer buffer = data.mwp(item);
			if (buffer.Count() > 0) {
				Cursor cells = partial ? buffer.ResolveRange(area.bhly, area.bhlz, false) : buffer.GetFullRange();
				if (cells != null) {
					while (true) {
						item = cells.ackx();
						if (item < 0) {
							break;
						}
						if (buffer.GetHandle(item) != ValueKind11.None) {
							throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187699836));
						}
					}
				}
				if (partial) {
					buffer.PositionOf(area.bhly, area.bhlz);
				}
			}
			item = rows.ackx();
		}
		while (item >= 0);
		if (!partial) {
			data.CountBetween(first, -1);
		}
	}

	/// <summary>
	/// For each row of the area, scans cells from column area.bhlz - refColumn + 1 on. Any non-None
	/// handle throws. A clean row passes its cell positions from the first found one to
	/// CountBetween.
	/// </summary>
	internal void ClearRangeStyles(CellRange6 area, int refColumn) {
		Cursor rows = data.ResolveRange(area.bhlw, area.bhlx, false);
		if (rows == null) {
			return;
		}
		int firstColumn = area.bhlz - refColumn + 1;
		while (true) {
			int item = rows.ackx();
			if (item < 0) {
				break;
			}
			ValueBuffer buffer = data.mwp(item);
			if (buffer.Count() < 1) {
				continue;
			}
			Cursor cells = buffer.ResolveRange(firstColumn, -1, false);
			if (cells == null) {
				continue;
			}
			int start = cells.ackx();
			if (start < 0) {
				continue;
			}
			int cell = start;
			do {
				if (buffer.GetHandle(cell) != ValueKind11.None) {
					throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187699836));
				}
				cell = cells.ackx();
			}
			while (cell >= 0);
			buffer.CountBetween(start, -1);
		}
	}

	/// <summary>
	/// maxLevel is copied before the beul() check, so it is taken from the source even when no rows
	/// are copied.
	/// </summary>
	internal void CopyFrom(RowCollection2 source, CopyContext context) {
		maxLevel = source.maxLevel;
		if (context.beul()) {
			return;
		}
		IMatrixSource sourceData = source.data;
		if (sourceData.Count() > 0) {
			Cursor rows = sourceData.FindRangeBounded(-1, -1, false);
			Worksheet2 sourceSheet = source.worksheet;
			while (true) {
				int item = rows.ackx();
				if (item < 0) {
					break;
				}
				// Each source row is wrapped with this collection but the source sheet. GetCellAt
				// then makes a target record at the same key (GetCount) with room for cellCount
				// cells.
				Row sourceRow = new Row(sourceSheet, this, sourceData.mwp(item), false);
				int cellCount = sourceRow.GetCellCount();
				Row targetRow = GetCellAt(sourceRow.GetCount(), cellCount);
				targetRow.CopyWithMap(sourceRow, context);
				// Row-level data is copied by CopyWithMap even for rows with no cells. The cell
				// loop runs only when the row has cells.
				if (cellCount <= 0) {
					continue;
				}
				Cursor cells = sourceRow.Data.FindRangeBounded(-1, -1, false);
				while (true) {
					item = cells.ackx();
					if (item < 0) {
						break;
					}
					CellEditor cell = new CellEditor(sourceRow, item);
					targetRow.InsertCell(cell.GetColumn()).CopyWithStyle(cell, context);
				}
			}
		}
		worksheet.aigj();
		store.Reset();
	}

	/// <summary>
	/// Copies count whole rows from sourceRow to destRow, rows that are missing in the source being
	/// hidden and removed at the target. It marks the sheet and resets the store first, and aigd is
	/// given the destination row span.
	/// </summary>
	internal void CopyRegion(RowCollection2 source, int sourceRow, int destRow, int count, CopyContext context) {
		worksheet.aigj();
		store.Reset();
		worksheet.aigd(destRow, destRow + count - 1, false);
		Worksheet2 sourceSheet = source.worksheet;
		// Across collections, every source column with aarn() whose info differs from the target
		// sheet's (aark(target) false) gets sourceSheet.aifr called for each copied row.
		if (source != this) {
			for (int i = 0; i < sourceSheet.aihl().Count; i++) {
				ColumnInfo2 column = sourceSheet.aihl().GetEntryAt(i);
				if (column.aarn()) {
					ColumnInfo2 target = worksheet.aihl().FindColumnInfo(column.aarf());
					if (!column.aark(target)) {
						for (int j = 0; j < count; j++) {
							sourceSheet.aifr(sourceRow + j, column.aarf(), false);
						}
					}
				}
			}
		}
		// Within one collection, when the destination starts inside the source rows, rows are
		// copied from the last one back. For example, source 2..5 to destination 4 copies 5→7,
		// 4→6, 3→5 and finally 2→4, so no source row is overwritten before it is read.
		bool overlapping = source == this && sourceRow < destRow && sourceRow + count > destRow;
		if (overlapping) {
			for (int i = count - 1; i >= 0; i--) {
				Row from = source.GetCellWithOptions(sourceRow + i, true, true, false);
				if (from != null) {
					int index = GetStyleIndex(i + destRow);
					Row to;
					// A negative GetStyleIndex gives the insertion point for a new record.
					// from.EnsureLoaded() is called after every insertion into the same data and
					// again after CopyCellFrom.
					if (index < 0) {
						to = GetOrCreateCell(i + destRow, -index - 1, true);
						from.EnsureLoaded();
					} else {
						to = GetCell(index, false);
					}
					to.CopyCellFrom(from);
					from.EnsureLoaded();
					for (int j = 0; j < from.GetCellCount(); j++) {
						CellEditor cell = from.GetCell(j);
						index = to.Data.LowerBound(cell.GetColumn());
						CellEditor target;
						// Each source cell goes to the same column in the target row, either a new
						// cell at the insertion point or the existing one. tom receives count and
						// context.
						if (index < 0) {
							target = to.CreateCell(this, cell.GetColumn(), -index - 1, false, true);
							cell.MoveToNextRow();
						} else {
							target = to.FetchCell(index);
						}
						target.tom(cell, count, context);
					}
				} else {
					// A source row without a record hides and removes the matching destination
					// row, if one exists.
					Row to = GetCellWithOptions(destRow + i, true, true, false);
					if (to != null) {
						to.SetVisible(false);
						to.RemoveRow();
					}
				}
			}
			return;
		}
		bool sameCollection = source == this;
		for (int i = 0; i < count; i++) {
			Row from = source.GetCellWithOptions(sourceRow + i, true, true, false);
			if (from != null) {
				int index = GetStyleIndex(i + destRow);
				Row to;
				if (index < 0) {
					to = GetOrCreateCell(i + destRow, -index - 1, true);
					if (sameCollection) {
						from.EnsureLoaded();
					}
				} else {
					to = GetCell(index, false);
				}
				// In the forward copy the destination row's cells are cleared with SetValueAt(0,
				// count) before the row and cell data are copied in.
				to.SetValueAt(0, to.GetCellCount());
				to.CopyCellFrom(from);
				if (sameCollection) {
					from.EnsureLoaded();
				}
				Cursor cells = from.Data.GetFullRange();
				int item = cells.ackx();
				while (item > -1) {
					CellEditor cell = new CellEditor(from, item);
					index = to.Data.LowerBound(cell.GetColumn());
					CellEditor target;
					if (index < 0) {
						target = to.CreateCell(this, cell.GetColumn(), -index - 1, false, true);
						if (sameCollection) {
							cell.MoveToNextRow();
						}
					} else {
						target = to.FetchCell(index);
					}
					target.tom(cell, count, context);
					// In the same collection the source is reloaded and the cursor is moved back
					// to the cell's column, so the walk continues from the right place after the
					// target row changes.
					if (sameCollection) {
						from.EnsureLoaded();
						cells.ackx(cell.GetColumn(), item);
					}
					item = cells.ackx();
				}
			} else {
				Row to = GetCellWithOptions(destRow + i, true, true, false);
				if (to != null) {
					to.SetVisible(false);
					to.RemoveRow();
				}
			}
		}
	}

	/// <summary>
	/// Copies the columns sourceColumn..sourceColumn+count-1 of every source row to destColumn on.
	/// CellWriter2.CountMatchingValues runs on each existing row for the destination columns first.
	/// Destination cells that start a merged rectangle are skipped.
	/// </summary>
	internal void PasteRegion(RowCollection2 source, int sourceColumn, int destColumn, int count, CopyContext context) {
		worksheet.aigj();
		store.Reset();
		Cursor rows = data.GetFullRange();
		int lastColumn = destColumn + count - 1;
		while (true) {
			int item = rows.ackx();
			if (item < 0) {
				break;
			}
			ValueBuffer buffer = data.mwp(item);
			CellWriter2.CountMatchingValues(worksheet, buffer, destColumn, lastColumn);
		}
		if (source.GetRowCount() < 1) {
			return;
		}
		bool sameCollection = this == source;
		// Same string store (or same collection) lets a row style be set by index. Otherwise the
		// style object is applied with ApplyStyleInternal.
		bool sameStrings = sameCollection || ReferenceEquals(worksheet.aihd(), source.worksheet.aihd());
		Cursor sourceRows = source.data.FindRangeBounded(-1, -1, false);
		// The rectangle covers rows 0..1048575 over the destination columns, so merges anywhere in
		// those columns are found.
		CellRange6 range = CellRange6.bhma(0, destColumn, 1048575, destColumn + count - 1);
		RectangleSet merged = worksheet.aiff.auae(range);
		while (true) {
			int item = sourceRows.ackx();
			if (item < 0) {
				break;
			}
			Row from = source.GetCell(item, false);
			// In the same collection the target row is the source row itself. Otherwise the target
			// row is opened only when something is about to be written.
			Row to = sameCollection ? from : null;
			// When the row HasValue, each destination column is handled. An existing source cell
			// is copied, and a missing one still gets a bordered cell carrying the row's style.
			if (from.HasValue()) {
				for (int i = 0; i < count; i++) {
					if (merged.IndexOfStartPoint(from.GetCount(), destColumn + i) != -1) {
						continue;
					}
					CellEditor cell = from.RequireCell(sourceColumn + i);
					if (cell != null) {
						if (to == null) {
							to = GetCellWithOptions(from.GetCount(), false, true, false);
						}
						int index = to.Data.LowerBound(destColumn + i);
						CellEditor target;
						if (index < 0) {
							target = to.CreateCell(this, destColumn + i, -index - 1, false, true);
							if (sameCollection) {
								cell.MoveToNextRow();
							}
						} else {
							target = to.FetchCell(index);
						}
						target.tom(cell, context);
					} else if (from.HasValue()) {
						if (to == null) {
							to = GetCellWithOptions(from.GetCount(), false, true, false);
						}
						CellEditor target = to.CreateCellWithBorder(this, destColumn + i, false, false, true);
						if (sameStrings) {
							target.SetStyleIndex(from.GetLastIndex());
							if (sameCollection) {
								from.EnsureLoaded();
							}
						} else {
							target.ApplyStyleInternal(from.GetStyleOrDefault());
						}
					}
				}
			} else {
				// Otherwise only stored cells are walked, which the loop expects in column order:
				// it skips until sourceColumn and breaks at the first column past the span. For
				// example, sourceColumn 2 and destColumn 5 send the cell at column 3 to column 6.
				int cellCount = from.GetCellCount();
				for (int j = 0; j < cellCount; j++) {
					CellEditor cell = from.GetCell(j);
					if (cell.GetColumn() < sourceColumn) {
						continue;
					}
					if (cell.GetColumn() >= sourceColumn + count) {
						break;
					}
					int column = destColumn + cell.GetColumn() - sourceColumn;
					if (merged.IndexOfStartPoint(from.GetCount(), column) == -1) {
						if (to == null) {
							to = GetCellWithOptions(from.GetCount(), false, true, false);
						}
						CellEditor target = to.CreateCellWithBorder(this, column, false, false, true);
						target.tom(cell, context);
						if (sameCollection) {
							from.EnsureLoaded();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves formulas with ForwardRangeUpdate and then calls InsertSorted(start, count) in every
	/// non-empty row buffer. An empty collection only clears formulas.
	/// </summary>
	internal void ApplyRangeShift(int start, int count) {
		if (data.Count() < 1) {
			if (worksheet.aier.Count > 0) {
				worksheet.aier.Clear();
			}
			return;
		}
		store.Reset();
		worksheet.aier.ForwardRangeUpdate(start, count, -1, -1);
		Cursor rows = data.GetFullRange();
		// The row cursor is prepared with acky() before the walk.
		rows.acky();
		while (true) {
			int item = rows.ackx();
			if (item < 0) {
				break;
			}
			ValueBuffer buffer = data.mwp(item);
			if (buffer.Count() > 0) {
				buffer.InsertSorted(start, count);
			}
		}
	}

	/// <summary>
	/// Shifts the cells of area by shift within each row and gives the new columns a style. Column
	/// infos are handled first, then the row buffers, then rows without a stored style entry. An
	/// empty collection only clears formulas, after the sheet was already marked and the store
	/// reset.
	/// </summary>
	internal void ApplyAutoFormat(CellRange6 area, int shift) {
		worksheet.aigj();
		store.Reset();
		if (data.Count() < 1) {
			if (worksheet.aier.Count > 0) {
				worksheet.aier.Clear();
			}
			return;
		}
		ColumnInfoCollection columns = worksheet.aihl();
		// firstStyled and lastStyled are the indices of the first and last column entries with
		// aarn() inside bhly..bhlz. The style fills below use them to skip styled columns.
		int firstStyled = -1;
		int lastStyled = -1;
		if (columns.Count > 0) {
			int nextColumn = area.bhly;
			int search = 0;
			int last = columns.Count - 1;
			// For each styled column entry at or after nextColumn, ApplyColumnStyle runs when no
			// matching entry is found at its position plus shift, or when the found entry's style
			// differs (aark(match) false). Entries passed on the way are styled with 15.
			for (int i = 0; i <= last; i++) {
				ColumnInfo2 column = columns.GetEntryAt(i);
				int index = column.aarf();
				if (index < nextColumn || !column.aarn()) {
					continue;
				}
				if (index <= area.bhlz) {
					if (firstStyled < 0) {
						firstStyled = i;
					}
					lastStyled = i;
				}
				if (search > last) {
					ApplyColumnStyle(area, index, column.aark());
					continue;
				}
				if (index > nextColumn) {
					// The binary search runs only over entries not yet matched (search..last). A
					// negative result gives the insertion point through -search-1.
					search = columns.BinarySearchIndex(nextColumn + shift, search, last);
					if (search < 0) {
						search = -search - 1;
					}
					if (search <= last) {
						ColumnInfo2 shifted = columns.GetEntryAt(search);
						int shiftedIndex = shifted.aarf() - shift;
						if (shiftedIndex < index) {
							do {
								if (shifted.aarn()) {
									ApplyColumnStyle(area, shiftedIndex, 15);
								}
								search++;
								if (search > last) {
									break;
								}
								shifted = columns.GetEntryAt(search);
								shiftedIndex = shifted.aarf() - shift;
							} while (shiftedIndex < index);
						}
						if (shiftedIndex == index) {
							if (column.aark(shifted)) {
								continue;
							}
							ApplyColumnStyle(area, index, column.aark());
							continue;
						}
					}
				}
				if (search <= i) {
					search = i + 1;
				}
				if (search > last) {
					ApplyColumnStyle(area, index, column.aark());
					continue;
				}
				nextColumn = index + 1;
				search = columns.BinarySearchIndex(index + shift, search, last);
				if (search < 0) {
					search = -search - 1;
					ApplyColumnStyle(area, index, column.aark());
				} else {
					ColumnInfo2 match = columns.GetEntryAt(search);
					if (!column.aark(match)) {
						ApplyColumnStyle(area, index, column.aark());
					}
					search++;
				}
			}
		}
		worksheet.aier.ForwardRangeUpdate(area.bhly, shift, area.bhlw, area.bhlx);
		Cursor rows = data.ResolveRange(area.bhlw, area.bhlx, false);
		BitArrayBase styledRows = null;
		int rowStyle;
		// rowStyle is the sheet's style for the column left of the area, or -1 when the area
		// starts at column 0. Only this value is needed when the area has no stored rows.
		if (rows == null) {
			rowStyle = area.bhly == 0 ? -1 : worksheet.aihi(area.bhly - 1);
		} else if (area.bhly == 0) {
			rowStyle = -1;
			while (true) {
				int item = rows.ackx();
				if (item < 0) {
					break;
				}
				ValueBuffer buffer = data.mwp(item);
				if (buffer.Count() > 0) {
					buffer.InsertAt(buffer.FindBound(-1, false), shift);
				}
			}
		} else {
			int previousColumn = area.bhly - 1;
			rowStyle = worksheet.aihi(previousColumn);
			while (true) {
				int item = rows.ackx();
				if (item < 0) {
					break;
				}
				ValueBuffer buffer = data.mwp(item);
				int defaultStyle = Row.GetLastColumn(buffer);
				int style;
				// The style to fill comes from the cell at bhly-1 if it has one, else the row's
				// default, else rowStyle. On a miss, -1 means insertion point 0, so the shift
				// starts at the first cell, while another negative value gives -item-1. An
				// insertion point past the last cell means nothing moves.
				item = buffer.LowerBound(previousColumn);
				if (item < 0) {
					if (defaultStyle > -1) {
						style = defaultStyle;
					} else if (rowStyle > -1) {
						style = rowStyle;
					} else {
						style = -1;
					}
					if (item == -1) {
						item = buffer.FindBound(-1, false);
					} else {
						int lastItem = buffer.FindBound(-1, true);
						item = -item - 1;
						if (item > lastItem) {
							item = -1;
						}
					}
					if (item > -1) {
						buffer.InsertAt(item, shift);
					}
				} else {
					style = buffer.IndexOf2(item);
					if (style < 0) {
						if (defaultStyle > -1) {
							style = defaultStyle;
						} else if (rowStyle > -1) {
							style = rowStyle;
						}
					}
					item = buffer.FindBound(item, false);
					if (item > -1) {
						buffer.InsertAt(item, shift);
					}
				}
				if (style > -1) {
					// New columns get entries only when the fill style differs from the row
					// default. With styled columns in the area and no row default, columns covered
					// by an entry of the same style are left out.
					if (style != defaultStyle) {
						CellValue2[] values = new CellValue2[area.bhmh()];
						if (firstStyled < 0 || defaultStyle > -1) {
							for (int i = 0; i < values.Length; i++) {
								CellValue2 value = new CellValue2(area.bhly + i);
								value.aktr = style;
								values[i] = value;
							}
							buffer.CopyItems(item, values, 0, values.Length);
						} else {
							int filled = 0;
							int from = area.bhly;
							// For example, area 3..8 with a same-style entry at column 5 fills 3
							// and 4, continues at 6, and the tail fills 6..8, five values in all.
							for (int i = firstStyled; i <= lastStyled; i++) {
								ColumnInfo2 column = columns.GetEntryAt(i);
								if (column.aark() == style) {
									int span = column.aarf() - from;
									for (int j = span - 1; j > -1; j--) {
										CellValue2 value = new CellValue2(from + j);
										value.aktr = style;
										values[filled + j] = value;
									}
									filled += span;
									from = column.aarf() + 1;
								}
							}
							if (from <= area.bhlz) {
								int span = area.bhlz - from + 1;
								for (int j = span - 1; j > -1; j--) {
									CellValue2 value = new CellValue2(from + j);
									value.aktr = style;
									values[filled + j] = value;
								}
								filled += span;
							}
							buffer.CopyItems(item, values, 0, filled);
						}
					}
					if (styledRows == null) {
						styledRows = BitArrayBase.bglq(area.bhmg());
					}
					// Rows handled here are marked by Capacity() minus bhlw, so the later passes
					// skip them.
					styledRows[buffer.Capacity() - area.bhlw] = true;
				}
				item = buffer.FindBound(-1, true);
				if (item > -1) {
					int column = buffer.IndexOf(item);
					// Keeps worksheet.aifg at least as large as the last cell column in any
					// shifted row.
					if (column > worksheet.aifg) {
						worksheet.aifg = (short)column;
					}
				}
			}
		}
		// Unmarked rows in the area are opened (created if needed) and given rowStyle on every new
		// column, except columns whose entry already carries that style.
		if (rowStyle > -1) {
			bool hasStyled = styledRows != null;
			for (int row = area.bhlw; row <= area.bhlx; row++) {
				if (hasStyled && styledRows[row - area.bhlw]) {
					continue;
				}
				Row target = GetCellWithOptions(row, false, true, true);
				if (firstStyled < 0) {
					for (int column = area.bhly; column <= area.bhlz; column++) {
						target.LoadCell(column, false, true).SetStyleIndex(rowStyle);
					}
				} else {
					int column = area.bhly;
					for (int i = firstStyled; i <= lastStyled; i++) {
						ColumnInfo2 info = columns.GetEntryAt(i);
						if (info.aark() == rowStyle) {
							for (; column < info.aarf(); column++) {
								target.LoadCell(column, false, true).SetStyleIndex(rowStyle);
							}
							column++;
						}
					}
					if (column <= area.bhlz) {
						for (; column <= area.bhlz; column++) {
							target.LoadCell(column, false, true).SetStyleIndex(rowStyle);
						}
					}
				}
			}
			return;
		}
		// With no rowStyle but styled columns, unmarked rows get style 15 on each styled column in
		// the area.
		if (firstStyled > -1) {
			bool hasStyled = styledRows != null;
			for (int row = area.bhlw; row <= area.bhlx; row++) {
				if (hasStyled && styledRows[row - area.bhlw]) {
					continue;
				}
				Row target = GetCellWithOptions(row, false, true, true);
				for (int i = firstStyled; i <= lastStyled; i++) {
					ColumnInfo2 info = columns.GetEntryAt(i);
					if (info.aarn()) {
						target.LoadCell(info.aarf(), false, true).SetStyleIndex(15);
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes the columns of area and closes the gap. shift is the negated bhmh(), so each column
	/// entry is looked up at its column plus bhmh(). Afterwards strings in the span are released,
	/// PositionOf drops it, and later cells move by shift.
	/// </summary>
	internal void ClearFormatting(CellRange6 area) {
		store.Reset();
		if (data.Count() < 1) {
			if (worksheet.aier.Count > 0) {
				worksheet.aier.Clear();
			}
			return;
		}
		int shift = -area.bhmh();
		ColumnInfoCollection columns = worksheet.aihl();
		if (columns.Count > 0) {
			int nextColumn = area.bhlz + 1;
			int search = 0;
			int last = columns.Count - 1;
			for (int i = 0; i <= last; i++) {
				ColumnInfo2 column = columns.GetEntryAt(i);
				int index = column.aarf() - shift;
				if (index < nextColumn || !column.aarn()) {
					continue;
				}
				// Entries between nextColumn and the current one are styled with their own style.
				// If the entry found at the target column has a different style, that style is
				// applied.
				if (index > nextColumn) {
					search = columns.BinarySearchIndex(nextColumn, search, last);
					if (search < 0) {
						search = -search - 1;
					}
					if (search <= last) {
						ColumnInfo2 other = columns.GetEntryAt(search);
						if (other.aarf() < index) {
							do {
								if (other.aarn()) {
									ApplyColumnStyle(area, other.aarf(), other.aark());
								}
								search++;
								if (search > last) {
									break;
								}
								other = columns.GetEntryAt(search);
							} while (other.aarf() < index);
						}
						if (other.aarf() == index) {
							if (column.aark(other)) {
								continue;
							}
							ApplyColumnStyle(area, index, other.aark());
							continue;
						}
					}
				}
				nextColumn = index + 1;
				// A target column without an entry gets style 15. A differing entry's style is
				// applied, and search then moves past it.
				search = columns.BinarySearchIndex(index, search, last);
				if (search < 0) {
					search = -search - 1;
					ApplyColumnStyle(area, index, 15);
				} else {
					ColumnInfo2 match = columns.GetEntryAt(search);
					if (!column.aark(match)) {
						ApplyColumnStyle(area, index, match.aark());
					}
					search++;
				}
			}
		}
		// Formulas in area are dropped before the row buffers change.
		worksheet.aier.RemoveMatching(area, false);
		Cursor rows = data.ResolveRange(area.bhlw, area.bhlx, false);
		if (rows == null) {
			return;
		}
		IItemStore strings = worksheet.aihd().bctj;
		bool hasStrings = strings.GetSize() > 0;
		int nextCell = area.bhlz + 1;
		while (true) {
			int item = rows.ackx();
			if (item < 0) {
				break;
			}
			ValueBuffer buffer = data.mwp(item);
			if (buffer.Count() < 1) {
				continue;
			}
			if (hasStrings) {
				Cursor cells = buffer.ResolveRange(area.bhly, area.bhlz, false);
				if (cells != null) {
					while (true) {
						item = cells.ackx();
						if (item < 0) {
							break;
						}
						if (buffer.GetHandle(item) == ValueKind11.String) {
							strings.RemoveAt(buffer.GetLength(item));
							if (strings.GetSize() < 1) {
								break;
							}
						}
					}
					if (strings.GetSize() < 1) {
						hasStrings = false;
					}
					buffer.PositionOf(area.bhly, area.bhlz);
				}
			} else {
				buffer.PositionOf(area.bhly, area.bhlz);
			}
			buffer.InsertSorted(nextCell, shift);
		}
	}

	/// <summary>
	/// Moves cells bhly..bhlz of each row downward by shift, walking the rows from the last record
	/// back until a row above bhlw. current is the row being read, next scans rows between it and
	/// its target, and target is current.Capacity()+shift (for example 10+3=13). Style defaults are
	/// made explicit wherever a row's default differs from its target's. When a write may have
	/// moved records, positions are read again through Count2().
	/// </summary>
	internal void MergeCellRange(CellRange6 area, int shift) {
		store.Reset();
		if (data.Count() < 1) {
			if (worksheet.aier.Count > 0) {
				worksheet.aier.Clear();
			}
			return;
		}
		int position = data.FindBound(-1, true);
		ValueBuffer current = data.mwp(position);
		// If the last record is above the area, nothing moves, unless it is the row just above
		// with a row default. In that case the loop runs once with position -1 to fill exposed
		// rows with styles.
		if (current.Capacity() < area.bhlw) {
			position = -1;
			if (current.Capacity() < area.bhlw - 1 || Row.GetLastColumn(current) < 0) {
				return;
			}
		}
		worksheet.aier.ForwardRangeChange(area.bhlw, shift, area.bhly, area.bhlz);
		CellValue2[] values = new CellValue2[area.bhmh()];
		LayoutMarker marker = new LayoutMarker(worksheet, area.bhly, area.bhlz);
		// A plain marker (omx() true) is set to null, so every marker.omw call below is guarded by
		// !plain.
		bool plain = marker.omx();
		if (plain) {
			marker = null;
		}
		int[] aboveStyles = null;
		// aboveStyles records, per column of the span, the style of row bhlw-1: its row default,
		// then its cell styles, and when it has no default any marker column style above 0. It
		// stays null if nothing was found.
		if (area.bhlw > 0) {
			ValueBuffer above = null;
			if (current.Capacity() == area.bhlw - 1) {
				above = current;
			} else {
				int index = data.LowerBound(area.bhlw - 1);
				if (index > -1) {
					above = data.mwp(index);
				}
			}
			if (above != null) {
				Cursor cells = above.ResolveRange(area.bhly, area.bhlz, false);
				int aboveDefault = Row.GetLastColumn(above);
				if (aboveDefault > -1) {
					aboveStyles = new int[values.Length];
					ArrayHelper.Fill(aboveStyles, 0, aboveStyles.Length, aboveDefault);
				}
				if (cells != null) {
					while (true) {
						int item = cells.ackx();
						if (item < 0) {
							break;
						}
						int style = above.IndexOf2(item);
						if (style > -1) {
							if (aboveStyles == null) {
								aboveStyles = new int[values.Length];
							}
							aboveStyles[above.IndexOf(item) - area.bhly] = style;
						} else if (aboveDefault < 0) {
							if (!plain) {
								item = above.IndexOf(item);
								style = marker.omw(item);
								if (style > 0) {
									if (aboveStyles == null) {
										aboveStyles = new int[values.Length];
									}
									aboveStyles[item - area.bhly] = style;
								}
							}
						}
					}
				}
			}
		}
		ValueBuffer next = current;
		int nextPosition = position;
		// fillLimit is the last row to receive aboveStyles, and -1 turns that fill off. After each
		// pass it is set to the row just below the current target.
		int fillLimit = aboveStyles == null ? -1 : Math.Max(area.bhlx, current.Capacity());
		int firstCell = -1;
		int lastCell = -1;
		while (true) {
			if (position > -1) {
				// firstCell and lastCell bound the current row's cells inside the span. On a miss
				// -lastCell-2 gives the cell before bhlz. For example, LowerBound returning -6
				// means insertion point 5, so lastCell is 4. Equal misses mean no cells in the
				// span.
				firstCell = current.LowerBound(area.bhly);
				if (firstCell < 0) {
					if (area.bhmf()) {
						lastCell = firstCell;
					} else {
						lastCell = current.LowerBound(area.bhlz);
						if (lastCell < 0 && lastCell != firstCell) {
							lastCell = -lastCell - 2;
						}
					}
					// A row with no cells in the span and no row default needs nothing, so the
					// walk moves to the previous record, and the loop ends if that one is above
					// the area.
					if (lastCell == firstCell && Row.GetLastColumn(current) < 0) {
						position = data.FindBound(position, true);
						if (position > -1) {
							current = data.mwp(position);
							if (current.Capacity() >= area.bhlw) {
								continue;
							}
							position = -1;
						}
					}
					if (lastCell > -1) {
						firstCell = -firstCell - 1;
					}
				} else if (area.bhmf()) {
					lastCell = firstCell;
				} else {
					lastCell = current.SearchRangeFrom(area.bhlz, firstCell, -1);
					if (lastCell < 0) {
						lastCell = -lastCell - 2;
					}
				}
			}
			bool changed = false;
			int target = (position < 0 ? area.bhlw - 1 : current.Capacity()) + shift;
			// Rows between current and its target keep their place but get their row default
			// written out as explicit entries over the span. The moved cells then do not take on
			// that row's default.
			if (next.Capacity() > target) {
				do {
					int style = Row.GetLastColumn(next);
					if (style > -1) {
						if (style != 15) {
							if (plain) {
								for (int i = 0; i < values.Length; i++) {
									CellValue2 added = new CellValue2(area.bhly + i);
									added.aktr = 15;
									values[i] = added;
								}
								next.CopyItems(-next.LowerBound(area.bhly) - 1, values, 0, values.Length);
								changed = true;
							} else {
								int filled = 0;
								for (int column = area.bhly; column <= area.bhlz; column++) {
									int columnStyle = marker.omw(column);
									if (columnStyle <= 15) {
										CellValue2 added = new CellValue2(column);
										added.aktr = 15;
										values[filled++] = added;
									} else if (columnStyle != style) {
										CellValue2 added = new CellValue2(column);
										added.aktr = columnStyle;
										values[filled++] = added;
									}
								}
								if (filled > 0) {
									next.CopyItems(-next.LowerBound(area.bhly) - 1, values, 0, filled);
									changed = true;
								}
							}
						} else if (!plain) {
							int filled = 0;
							for (int column = area.bhly; column <= area.bhlz; column++) {
								int columnStyle = marker.omw(column);
								if (columnStyle > 15) {
									CellValue2 added = new CellValue2(column);
									added.aktr = columnStyle;
									values[filled++] = added;
								}
							}
							if (filled > 0) {
								next.CopyItems(-next.LowerBound(area.bhly) - 1, values, 0, filled);
								changed = true;
							}
						}
					}
					nextPosition = data.FindBound(nextPosition, true);
					if (nextPosition == position) {
						next = current;
						break;
					}
					next = data.mwp(nextPosition);
				} while (next.Capacity() > target);
			}
			// Rows opened up above the first moved row, up to fillLimit and never past bhlx, get
			// the above row's styles where they differ from the marker. Records are created with
			// FindRowIndex when missing.
			if (fillLimit > -1) {
				int filled = target - shift;
				if (filled < fillLimit && filled < area.bhlx) {
					if (fillLimit > area.bhlx) {
						fillLimit = area.bhlx;
					}
					filled = 0;
					for (int column = area.bhly; column <= area.bhlz; column++) {
						int style = aboveStyles[column - area.bhly];
						if (style > 0) {
							if (plain || style != marker.omw(column)) {
								CellValue2 added = new CellValue2(column);
								added.aktr = style;
								values[filled++] = added;
							}
						}
					}
					if (filled > 0) {
						int row = target - shift + 1;
						int found = position;
						while (true) {
							found = data.SearchRangeFrom(row, found, -1);
							if (found < 0) {
								found = FindRowIndex(row, -found - 1);
								data.mwp(found).CopyItems(-1, values, 0, filled);
							} else {
								ValueBuffer buffer = data.mwp(found);
								buffer.CopyItems(-buffer.LowerBound(values[0].aktq) - 1, values, 0, filled);
							}
							row++;
							if (row > fillLimit) {
								break;
							}
							for (int i = 0; i < filled; i++) {
								values[i] = new CellValue2(values[i]);
							}
						}
						changed = !(nextPosition == position);
						nextPosition = next.Count2();
					}
				}
				fillLimit = target - shift - 1;
			}
			if (position < 0) {
				break;
			}
			if (changed) {
				position = current.Count2();
				changed = false;
			}
			int rowStyle = Row.GetLastColumn(current);
			ValueBuffer destination = null;
			int destinationStyle;
			// Destination is the record at target, found or created. A new record is made only
			// when there are cells to move or the row default must be kept (above 15, or 15 with a
			// non-plain marker).
			if (next.Capacity() < target) {
				int found = data.SearchRangeFrom(target, nextPosition, -1);
				if (found < 0) {
					destinationStyle = -1;
					if (firstCell > -1 || rowStyle > 15 || rowStyle == 15 && !plain) {
						found = FindRowIndex(target, -found - 1);
						destination = data.mwp(found);
						if (position != nextPosition) {
							position = current.Count2();
							nextPosition = next.Count2();
						} else {
							position = current.Count2();
						}
					}
				} else {
					destination = data.mwp(found);
					destinationStyle = Row.GetLastColumn(destination);
				}
			} else {
				destination = next;
				destinationStyle = Row.GetLastColumn(destination);
				nextPosition = data.FindBound(nextPosition, true);
				next = nextPosition == position ? current : data.mwp(nextPosition);
			}
			bool unchanged = true;
			// When source and destination defaults differ, the source's default is written onto
			// its moved cells (entries with no style) and onto empty columns, so the cells look
			// the same after the move.
			if (rowStyle != destinationStyle) {
				if (rowStyle > 15 || destinationStyle > 15 || !plain) {
					int cell = firstCell;
					CellValue2 entry = firstCell < 0 ? new CellValue2(-1) : current.Extract(cell, current.IsEmpty() ? null : new CellValue2(), 7);
					int filled;
					if (plain) {
						if (rowStyle == -1) {
							rowStyle = 15;
						}
						filled = values.Length;
						for (int column = area.bhly; column <= area.bhlz; column++) {
							if (entry.aktq == column) {
								values[column - area.bhly] = entry;
								if (entry.aktr < 0) {
									entry.aktr = rowStyle;
									unchanged = false;
								}
								cell = current.FindBound(cell, false);
								if (cell > -1 && cell <= lastCell) {
									entry = current.Extract(cell, current.IsEmpty() ? null : new CellValue2(), 7);
								}
							} else {
								CellValue2 added = new CellValue2(column);
								added.aktr = rowStyle;
								values[column - area.bhly] = added;
								unchanged = false;
							}
						}
					} else if (rowStyle == -1 && destinationStyle == 15 || rowStyle == 15 && destinationStyle == -1) {
						filled = 0;
						for (int column = area.bhly; column <= area.bhlz; column++) {
							if (entry.aktq == column) {
								values[filled++] = entry;
								cell = current.FindBound(cell, false);
								if (cell > -1 && cell <= lastCell) {
									entry = current.Extract(cell, current.IsEmpty() ? null : new CellValue2(), 7);
								}
							} else {
								int columnStyle = marker.omw(column);
								if (columnStyle > 15) {
									CellValue2 added = new CellValue2(column);
									added.aktr = rowStyle == -1 ? columnStyle : rowStyle;
									values[filled++] = added;
									unchanged = false;
								}
							}
						}
					} else {
						filled = 0;
						for (int column = area.bhly; column <= area.bhlz; column++) {
							if (entry.aktq == column) {
								values[filled++] = entry;
								if (entry.aktr < 0) {
									if (rowStyle > -1) {
										entry.aktr = rowStyle;
									} else if (marker.omw(column) > 15) {
										entry.aktr = marker.omw(column);
									} else {
										entry.aktr = 15;
									}
									unchanged = false;
								}
								cell = current.FindBound(cell, false);
								if (cell > -1 && cell <= lastCell) {
									entry = current.Extract(cell, current.IsEmpty() ? null : new CellValue2(), 7);
								}
							} else {
								int columnStyle = marker.omw(column);
								if (rowStyle < 0) {
									CellValue2 added = new CellValue2(column);
									values[filled++] = added;
									unchanged = false;
									added.aktr = columnStyle > 15 ? columnStyle : 15;
								} else if (columnStyle < 15 || destinationStyle > -1 || columnStyle != rowStyle) {
									CellValue2 added = new CellValue2(column);
									values[filled++] = added;
									unchanged = false;
									added.aktr = rowStyle;
								}
							}
						}
					}
					if (!unchanged && filled > 0) {
						destination.CopyItems(-destination.LowerBound(area.bhly) - 1, values, 0, filled);
						changed = true;
					}
				}
			}
			// Cells are copied with CopyFrom only when no style rewrite produced values. Either
			// way, CountBetween then removes firstCell..lastCell from the source row.
			if (firstCell > -1) {
				if (unchanged) {
					if (changed) {
						position = current.Count2();
						changed = false;
					}
					destination.CopyFrom(-destination.LowerBound(area.bhly) - 1, current, firstCell, lastCell - firstCell + 1, 1);
					nextPosition = next.Count2();
				}
				if (changed) {
					position = current.Count2();
					nextPosition = next.Count2();
				}
				current.CountBetween(firstCell, lastCell);
				changed = false;
			}
			// A row inside the area that keeps its place after losing its cells gets the above
			// row's styles, or its own default written out, over the span.
			if (current.Capacity() <= area.bhlx) {
				int filled = 0;
				if (aboveStyles != null) {
					if (rowStyle < 0) {
						for (int column = area.bhly; column <= area.bhlz; column++) {
							int style = aboveStyles[column - area.bhly];
							if (style > 0) {
								if (plain || style != marker.omw(column)) {
									CellValue2 added = new CellValue2(column);
									added.aktr = style;
									values[filled++] = added;
								}
							}
						}
					} else {
						for (int i = 0; i < aboveStyles.Length; i++) {
							int style = aboveStyles[i];
							if (style != rowStyle) {
								CellValue2 added = new CellValue2(area.bhly + i);
								added.aktr = style > 15 ? style : 15;
								values[filled++] = added;
							}
						}
					}
				} else if (rowStyle > -1) {
					if (plain) {
						filled = values.Length;
						for (int i = 0; i < values.Length; i++) {
							CellValue2 added = new CellValue2(area.bhly + i);
							added.aktr = 15;
							values[i] = added;
						}
					} else {
						for (int column = area.bhly; column <= area.bhlz; column++) {
							int columnStyle = marker.omw(column);
							if (columnStyle != rowStyle) {
								CellValue2 added = new CellValue2(column);
								added.aktr = columnStyle > 15 ? columnStyle : 15;
								values[filled++] = added;
							}
						}
					}
				}
				if (filled > 0) {
					current.CopyItems(-current.LowerBound(area.bhly) - 1, values, 0, filled);
					changed = true;
				}
			}
			if (changed) {
				nextPosition = next.Count2();
			}
			// Steps to the previous record. A row above bhlw sets position to -1, which ends the
			// loop after the final fill pass.
			position = data.FindBound(position, true);
			if (position > -1) {
				current = data.mwp(position);
				if (current.Capacity() < area.bhlw) {
					position = -1;
				}
			}
		}
	}

	/// <summary>
	/// Inverse walk to MergeCellRange. It moves rows after bhlx upward by bhmg() (shift is
	/// negative), clears the span in rows of the area, and makes row defaults explicit the same
	/// way. Records are walked forward from the first at or after bhlw. An empty collection only
	/// clears formulas.
	/// </summary>
	internal void UnmergeRange(CellRange6 area) {
		store.Reset();
		if (data.Count() < 1) {
			if (worksheet.aier.Count > 0) {
				worksheet.aier.Clear();
			}
			return;
		}
		int position = data.LowerBound(area.bhlw);
		if (position < 0) {
			position = -position - 1;
			if (position > data.FindBound(-1, true)) {
				return;
			}
		}
		worksheet.aier.RemoveMatching(area, true);
		ValueBuffer current = data.mwp(position);
		int sourcePosition;
		ValueBuffer source;
		// source is the first record after bhlx. If there is none, sourcePosition is -1, and the
		// loop only clears and restyles the remaining rows.
		if (current.Capacity() > area.bhlx) {
			sourcePosition = position;
			source = current;
		} else {
			sourcePosition = data.SearchRangeFrom(area.bhlx + 1, position, -1);
			if (sourcePosition < 0) {
				sourcePosition = -sourcePosition - 1;
				if (sourcePosition > data.FindBound(-1, true)) {
					sourcePosition = -1;
					source = null;
				} else {
					source = data.mwp(sourcePosition);
				}
			} else {
				source = data.mwp(sourcePosition);
			}
		}
		int shift = -area.bhmg();
		CellValue2[] values = new CellValue2[area.bhmh()];
		LayoutMarker marker = new LayoutMarker(worksheet, area.bhly, area.bhlz);
		bool plain = marker.omx();
		if (plain) {
			marker = null;
		}
		IItemStore strings = worksheet.aihd().bctj;
		bool hasStrings = strings.GetSize() > 0;
		int firstCell = -1;
		int lastCell = -1;
		while (true) {
			if (sourcePosition > -1) {
				firstCell = source.LowerBound(area.bhly);
				if (firstCell < 0) {
					if (area.bhmf()) {
						lastCell = firstCell;
					} else {
						lastCell = source.LowerBound(area.bhlz);
						if (lastCell < 0 && lastCell != firstCell) {
							lastCell = -lastCell - 2;
						}
					}
					if (lastCell == firstCell && Row.GetLastColumn(source) < 0) {
						sourcePosition = data.FindBound(sourcePosition, false);
						if (sourcePosition > -1) {
							source = data.mwp(sourcePosition);
							continue;
						}
					}
					if (lastCell > -1) {
						firstCell = -firstCell - 1;
					}
				} else if (area.bhmf()) {
					lastCell = firstCell;
				} else {
					lastCell = source.SearchRangeFrom(area.bhlz, firstCell, -1);
					if (lastCell < 0) {
						lastCell = -lastCell - 2;
					}
				}
			}
			bool changed = false;
			// With no source row left, target is 1048576+shift, so every remaining row below that
			// is treated as a row left behind.
			int target = (sourcePosition < 0 ? 1048576 : source.Capacity()) + shift;
			if (current.Capacity() < target) {
				do {
					// Rows still inside the area lose the span's cells. Their strings are released
					// first, and PositionOf reporting a removal marks the row as changed.
					if (current.Capacity() <= area.bhlx) {
						if (hasStrings) {
							Cursor cells = current.ResolveRange(area.bhly, area.bhlz, false);
							if (cells != null) {
								while (true) {
									int cell = cells.ackx();
									if (cell < 0) {
										break;
									}
									if (current.GetHandle(cell) == ValueKind11.String) {
										strings.RemoveAt(current.GetLength(cell));
										if (strings.GetSize() < 1) {
											break;
										}
									}
								}
								if (strings.GetSize() < 1) {
									hasStrings = false;
								}
								if (current.PositionOf(area.bhly, area.bhlz) > 0) {
									changed = true;
								}
							}
						} else if (current.PositionOf(area.bhly, area.bhlz) > 0) {
							changed = true;
						}
					}
					int rowStyle = Row.GetLastColumn(current);
					if (rowStyle > -1) {
						if (rowStyle != 15) {
							if (plain) {
								for (int i = 0; i < values.Length; i++) {
									CellValue2 added = new CellValue2(area.bhly + i);
									added.aktr = 15;
									values[i] = added;
								}
								current.CopyItems(-current.LowerBound(area.bhly) - 1, values, 0, values.Length);
								changed = true;
							} else {
								int filled = 0;
								for (int column = area.bhly; column <= area.bhlz; column++) {
									int columnStyle = marker.omw(column);
									if (columnStyle <= 15) {
										CellValue2 added = new CellValue2(column);
										added.aktr = 15;
										values[filled++] = added;
									} else if (columnStyle != rowStyle) {
										CellValue2 added = new CellValue2(column);
										added.aktr = columnStyle;
										values[filled++] = added;
									}
								}
								if (filled > 0) {
									current.CopyItems(-current.LowerBound(area.bhly) - 1, values, 0, filled);
									changed = true;
								}
							}
						} else if (!plain) {
							int filled = 0;
							for (int column = area.bhly; column <= area.bhlz; column++) {
								int columnStyle = marker.omw(column);
								if (columnStyle > 15) {
									CellValue2 added = new CellValue2(column);
									added.aktr = columnStyle;
									values[filled++] = added;
								}
							}
							if (filled > 0) {
								current.CopyItems(-current.LowerBound(area.bhly) - 1, values, 0, filled);
								changed = true;
							}
						}
					}
					// Steps to the next record. Reaching the source row hands control back to it,
					// so the moved cells are handled below.
					position = data.FindBound(position, false);
					if (position < 0) {
						break;
					}
					if (position == sourcePosition) {
						current = source;
						break;
					}
					current = data.mwp(position);
				} while (current.Capacity() < target);
			}
			if (position > -1 && current.Capacity() <= area.bhlx) {
				if (hasStrings) {
					Cursor cells = current.ResolveRange(area.bhly, area.bhlz, false);
					if (cells != null) {
						while (true) {
							int cell = cells.ackx();
							if (cell < 0) {
								break;
							}
							if (current.GetHandle(cell) == ValueKind11.String) {
								strings.RemoveAt(current.GetLength(cell));
								if (strings.GetSize() < 1) {
									break;
								}
							}
						}
						if (strings.GetSize() < 1) {
							hasStrings = false;
						}
						if (current.PositionOf(area.bhly, area.bhlz) > 0) {
							changed = true;
						}
					}
				} else if (current.PositionOf(area.bhly, area.bhlz) > 0) {
					changed = true;
				}
			}
			if (sourcePosition < 0) {
				break;
			}
			if (changed) {
				sourcePosition = source.Count2();
				changed = false;
			}
			int sourceStyle = Row.GetLastColumn(source);
			ValueBuffer destination = null;
			int destinationStyle;
			// When current is past target, the destination record is searched before position, and
			// it is created only when there is something to move.
			if (current.Capacity() > target) {
				int found = data.SearchRangeFrom(target, -1, position);
				if (found < 0) {
					destinationStyle = -1;
					if (firstCell > -1 || sourceStyle > 15 || sourceStyle == 15 && !plain) {
						found = FindRowIndex(target, -found - 1);
						destination = data.mwp(found);
						sourcePosition = source.Count2();
						position = ReferenceEquals(source, current) ? sourcePosition : current.Count2();
					}
				} else {
					destination = data.mwp(found);
					destinationStyle = Row.GetLastColumn(destination);
				}
			} else {
				destination = current;
				destinationStyle = Row.GetLastColumn(destination);
				position = data.FindBound(position, false);
				current = position == sourcePosition ? source : data.mwp(position);
			}
			bool unchanged = true;
			if (sourceStyle != destinationStyle) {
				if (sourceStyle > 15 || destinationStyle > 15 || !plain) {
					int cell = firstCell;
					CellValue2 entry = firstCell < 0 ? new CellValue2(-1) : source.Extract(cell, source.IsEmpty() ? null : new CellValue2(), 7);
					int filled;
					if (plain) {
						if (sourceStyle == -1) {
							sourceStyle = 15;
						}
						filled = values.Length;
						for (int column = area.bhly; column <= area.bhlz; column++) {
							if (entry.aktq == column) {
								values[column - area.bhly] = entry;
								if (entry.aktr < 0) {
									entry.aktr = sourceStyle;
									unchanged = false;
								}
								cell = source.FindBound(cell, false);
								if (cell > -1 && cell <= lastCell) {
									entry = source.Extract(cell, source.IsEmpty() ? null : new CellValue2(), 7);
								}
							} else {
								CellValue2 added = new CellValue2(column);
								added.aktr = sourceStyle;
								values[column - area.bhly] = added;
								unchanged = false;
							}
						}
					} else if (sourceStyle == -1 && destinationStyle == 15 || sourceStyle == 15 && destinationStyle == -1) {
						filled = 0;
						for (int column = area.bhly; column <= area.bhlz; column++) {
							if (entry.aktq == column) {
								values[filled++] = entry;
								cell = source.FindBound(cell, false);
								if (cell > -1 && cell <= lastCell) {
									entry = source.Extract(cell, source.IsEmpty() ? null : new CellValue2(), 7);
								}
							} else {
								int columnStyle = marker.omw(column);
								if (columnStyle > 15) {
									CellValue2 added = new CellValue2(column);
									added.aktr = sourceStyle == -1 ? columnStyle : sourceStyle;
									values[filled++] = added;
									unchanged = false;
								}
							}
						}
					} else {
						filled = 0;
						for (int column = area.bhly; column <= area.bhlz; column++) {
							if (entry.aktq == column) {
								values[filled++] = entry;
								if (entry.aktr < 0) {
									if (sourceStyle > -1) {
										entry.aktr = sourceStyle;
									} else if (marker.omw(column) > 15) {
										entry.aktr = marker.omw(column);
									} else {
										entry.aktr = 15;
									}
									unchanged = false;
								}
								cell = source.FindBound(cell, false);
								if (cell > -1 && cell <= lastCell) {
									entry = source.Extract(cell, source.IsEmpty() ? null : new CellValue2(), 7);
								}
							} else {
								int columnStyle = marker.omw(column);
								if (sourceStyle < 0) {
									CellValue2 added = new CellValue2(column);
									values[filled++] = added;
									unchanged = false;
									added.aktr = columnStyle > 15 ? columnStyle : 15;
								} else if (columnStyle < 15 || destinationStyle > -1 || columnStyle != sourceStyle) {
									CellValue2 added = new CellValue2(column);
									values[filled++] = added;
									unchanged = false;
									added.aktr = sourceStyle;
								}
							}
						}
					}
					if (!unchanged && filled > 0) {
						destination.CopyItems(-destination.LowerBound(area.bhly) - 1, values, 0, filled);
						changed = true;
					}
				}
			}
			if (firstCell > -1) {
				if (unchanged) {
					if (changed) {
						sourcePosition = source.Count2();
						changed = false;
					}
					destination.CopyFrom(-destination.LowerBound(area.bhly) - 1, source, firstCell, lastCell - firstCell + 1, 1);
					position = current.Count2();
				}
				if (changed) {
					sourcePosition = source.Count2();
					position = current.Count2();
				}
				source.CountBetween(firstCell, lastCell);
			} else if (changed) {
				position = current.Count2();
			}
			// The next source row is always the record after the one just handled.
			sourcePosition = data.FindBound(sourcePosition, false);
			if (sourcePosition > -1) {
				source = data.mwp(sourcePosition);
			}
		}
	}

	/// <summary>
	/// Gives column in each area row a cell with style only for rows with no row style
	/// (GetLastIndex at or below -1). An existing cell keeps its format if GetStoredFormat is not
	/// -1. Rows are created as needed.
	/// </summary>
	private void ApplyColumnStyle(CellRange6 area, int column, int style) {
		for (int row = area.bhlw; row <= area.bhlx; row++) {
			Row target = GetCellWithOptions(row, false, true, true);
			if (target.GetLastIndex() <= -1) {
				CellEditor cell = target.CreateCellWithBorder(this, column, false, true, true);
				if (cell.GetStoredFormat() == -1) {
					cell.SetStyleIndex(style);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first row after a run of consecutive rows whose level is at least that of row.
	/// For example, row 10 at level 2, rows 11 and 12 at level 2 or more, and row 13 at level 1
	/// give 13. A row without a record or at level 0 is returned as it is.
	/// </summary>
	internal int FindContiguousEnd(int row) {
		int index = data.LowerBound(row);
		if (index < 0) {
			return row;
		}
		int level = Row.GetNibbleAt(data, index);
		if (level < 1) {
			return row;
		}
		row++;
		index = data.FindBound(index, false);
		if (index < 0) {
			return row;
		}
		Cursor cursor = data.FindRangeBounded(index, -1, false);
		BorderInfo buffer = new BorderInfo();
		while (true) {
			index = cursor.ackx();
			if (index < 0) {
				return row;
			}
			// One BorderInfo is reused for each read. A gap in row numbers (andf past the expected
			// row) ends the run like a lower level does.
			BorderInfo info = data.nlc(index, buffer, 3);
			if (info.andf > row || info.GetWeightCode() < level) {
				return row;
			}
			row++;
		}
	}

	/// <summary>
	/// Raises the outline level of every row in the span by one, never above 7, creating rows as
	/// needed, and keeps maxLevel in step.
	/// </summary>
	internal void SetRowLevel(int firstRow, int lastRow) {
		FormatUtilities.ValidateRowSpan(firstRow, lastRow);
		for (int row = firstRow; row <= lastRow; row++) {
			Row target = GetCellWithOptions(row, false, true, false);
			if (target.GetByteValue() < 7) {
				target.SetByteValue((byte)(target.GetByteValue() + 1));
			}
			if (target.GetByteValue() > maxLevel) {
				maxLevel = target.GetByteValue();
			}
		}
	}

	/// <summary>
	/// Raises each row's level in flag byte 0 by one, up to 7. The outlined bit is written when
	/// collapsing, or when the row's level is not above the first row's level.
	/// </summary>
	internal void SetRowFlag(int firstRow, int lastRow, bool collapse) {
		FormatUtilities.ValidateRowSpan(firstRow, lastRow);
		byte firstLevel = 0;
		for (int row = firstRow; row <= lastRow; row++) {
			Row target = GetCellWithOptions(row, false, true, false);
			byte flags = target.Data.GetByte(0);
			byte level = (byte)BorderInfo.ReadWeightCode(flags);
			if (level < 7) {
				level++;
				flags = BorderInfo.WriteWeightCode(flags, level);
			}
			if (row == firstRow) {
				firstLevel = level;
			}
			// firstLevel is the first row's level after its increment, so later rows at or below
			// it get the outlined bit even when not collapsing.
			if (collapse || firstLevel >= level) {
				flags = BorderInfo.WriteOutlined(flags, collapse);
			}
			if (level > maxLevel) {
				maxLevel = level;
			}
			// On collapse the shaded bit goes to the row after lastRow when oru().auba is set, or
			// else to the row before firstRow. The current row's byte is saved before target moves
			// to that neighbour, whose byte gets the final write.
			if (collapse) {
				if (row == lastRow && worksheet.workbook.oru().auba) {
					if (row < 1048575) {
						target.Data.SetByte(0, flags);
						target = GetCellWithOptions(row + 1, false, true, false);
						flags = target.Data.GetByte(0);
						flags = BorderInfo.WriteShaded(flags, true);
					}
				} else if (row == firstRow && !worksheet.workbook.oru().auba && row > 0) {
					target.Data.SetByte(0, flags);
					target = GetCellWithOptions(row - 1, false, true, false);
					flags = target.Data.GetByte(0);
					flags = BorderInfo.WriteShaded(flags, true);
				}
			}
			target.Data.SetByte(0, flags);
		}
	}

	/// <summary>
	/// In clear mode every row in the span has its level and shaded bit zeroed. Otherwise levels
	/// drop by one, a row reaching 0 loses the shaded bit, and a row already at 0 has a stray
	/// shaded bit cleared.
	/// </summary>
	internal void ResetRowFlags(IMatrixSource source, int firstRow, int lastRow, bool clear) {
		FormatUtilities.ValidateRowSpan(firstRow, lastRow);
		Cursor cursor = source.ResolveRange(firstRow, lastRow, false);
		// A span with no stored rows has nothing to clear or lower, but maxLevel is still
		// recomputed below.
		if (cursor != null && clear) {
			while (true) {
				int item = cursor.ackx();
				if (item < 0) {
					break;
				}
				byte flags = source.nle(item, 0);
				flags = BorderInfo.WriteWeightCode(flags, 0);
				flags = BorderInfo.WriteShaded(flags, false);
				source.mwp(item, 0, flags);
			}
		} else if (cursor != null) {
			while (true) {
				int item = cursor.ackx();
				if (item < 0) {
					break;
				}
				byte flags = source.nle(item, 0);
				byte level = (byte)BorderInfo.ReadWeightCode(flags);
				if (level > 0) {
					level--;
					flags = BorderInfo.WriteWeightCode(flags, level);
					if (level == 0) {
						flags = BorderInfo.WriteShaded(flags, false);
					}
					source.mwp(item, 0, flags);
				} else if (BorderInfo.ReadShaded(flags)) {
					flags = BorderInfo.WriteShaded(flags, false);
					source.mwp(item, 0, flags);
				}
			}
		}
		int highest = 0;
		cursor = source.GetFullRange();
		while (true) {
			int item = cursor.ackx();
			if (item < 0) {
				break;
			}
			int level = BorderInfo.ReadWeightCode(source.nle(item, 0));
			// maxLevel stays as it is once any row still reaches it. Otherwise it becomes the
			// highest level left. For example, maxLevel 3 with levels now 2 and 1 becomes 2.
			if (level >= maxLevel) {
				return;
			}
			if (level > highest) {
				highest = level;
			}
		}
		maxLevel = (byte)highest;
	}

	/// <summary>
	/// Walks the outline group around row in the sheet's aifw() source, first down from row, then
	/// up from the row before. Each consecutive row at the starting level or deeper gets
	/// SetFlagWithDefault(hide). A row with level 0 or no record does nothing.
	/// </summary>
	internal void ApplyBorderAround(int row, bool hide) {
		Worksheet3 book = worksheet.workbook;
		IMatrixSource source = worksheet.aifw();
		int index = source.LowerBound(row);
		if (index < 0) {
			return;
		}
		int start = index;
		ValueBuffer buffer = source.mwp(index);
		int level = Row.GetLowNibble(buffer);
		if (level == 0) {
			return;
		}
		ValueBuffer last = null;
		int expected = row;
		Cursor cursor = source.FindRangeBounded(index, -1, false);
		bool interrupted = false;
		while (true) {
			index = cursor.ackx();
			if (index < 0) {
				break;
			}
			buffer = source.mwp(index);
			// The run ends at a gap in row numbers or a shallower row. When showing, that row's
			// flag bit is cleared only if oru().aubc() is true for the downward walk (false for
			// the upward one).
			if (buffer.Capacity() != expected || Row.GetLowNibble(buffer) < level) {
				interrupted = true;
				break;
			}
			last = buffer;
			Row.SetFlagWithDefault(worksheet, buffer, hide);
			expected++;
		}
		if (interrupted && !hide && book.oru().aubc()) {
			Row.SetFlagBit(buffer, false);
		}
		// When hiding, the row just past a run whose last row is at the same level is hidden too,
		// going through the indexer so the row is created if needed. It stays inside 0..1048575.
		if (book.oru().aubc() && hide && last != null && last.Capacity() < 1048575 && Row.GetLowNibble(last) == level) {
			this[last.Capacity() + 1].SetHidden(true);
		}
		last = null;
		index = source.FindBound(start, true);
		if (index < 0) {
			return;
		}
		expected = row - 1;
		cursor = source.FindRangeBounded(-1, index, true);
		interrupted = false;
		while (true) {
			index = cursor.ackx();
			if (index < 0) {
				break;
			}
			buffer = source.mwp(index);
			if (buffer.Capacity() != expected || Row.GetLowNibble(buffer) < level) {
				interrupted = true;
				break;
			}
			Row.SetFlagWithDefault(worksheet, buffer, hide);
			expected--;
			last = buffer;
		}
		if (interrupted && !hide && !book.oru().aubc()) {
			Row.SetFlagBit(buffer, false);
		}
		if (!book.oru().aubc() && hide && last != null && last.Capacity() > 0 && Row.GetLowNibble(last) == level) {
			this[last.Capacity() - 1].SetHidden(true);
		}
	}

	/// <summary>
	/// A row with a record gets the outlined bit set if it is missing. A row without one is created
	/// and locked only when aigy() is false.
	/// </summary>
	internal void EnsureRowExists(int row) {
		int index = GetStyleIndex(row);
		if (index > -1) {
			byte flags = data.nle(index, 0);
			if (!BorderInfo.ReadOutlined(flags)) {
				data.mwp(index, 0, BorderInfo.WriteOutlined(flags, true));
				return;
			}
		} else if (!worksheet.aigy()) {
			GetCellWithOptions(row, false, false, false).SetLocked(true);
		}
	}

	/// <summary>
	/// A single row uses EnsureRowExists. When aigy() is false, every row in the span is created
	/// and locked. Otherwise only existing records get the outlined bit.
	/// </summary>
	internal void LockRows(int row, int count) {
		if (count == 1) {
			EnsureRowExists(row);
			return;
		}
		if (!worksheet.aigy()) {
			for (int i = 0; i < count; i++) {
				GetCellWithOptions(row + i, false, false, false).SetLocked(true);
			}
			return;
		}
		Cursor cursor = data.ResolveRange(row, row + count - 1, false);
		if (cursor == null) {
			return;
		}
		while (true) {
			int item = cursor.ackx();
			if (item < 0) {
				return;
			}
			byte flags = data.nle(item, 0);
			if (!BorderInfo.ReadOutlined(flags)) {
				data.mwp(item, 0, BorderInfo.WriteOutlined(flags, true));
			}
		}
	}

	/// <summary>
	/// A stored row with the outlined bit has the bit cleared and, for a positive height, the
	/// height stored as height*20 rounded to nearest. For example, 15.36 gives 307. If the bit is
	/// clear, nothing changes. A missing row is created, unlocked and sized only when aigy() is
	/// true.
	/// </summary>
	internal void SetRowHeight(int row, double height) {
		int index = GetStyleIndex(row);
		if (index > -1) {
			byte flags = data.nle(index, 0);
			if (BorderInfo.ReadOutlined(flags)) {
				data.mwp(index, 0, BorderInfo.WriteOutlined(flags, false));
				if (height > 0d) {
					int twips = (int)(height * 20d + 0.5);
					if (data.nlc(index) != twips) {
						data.nlc(index, twips);
						return;
					}
				}
			}
		} else if (worksheet.aigy()) {
			Row target = GetCellWithOptions(row, false, false, false);
			target.SetLocked(false);
			if (height > 0d) {
				target.SetHeight(height);
			}
		}
	}

	/// <summary>
	/// When aigy() is true every row is created and unlocked, and given the height when it is
	/// positive. Otherwise only existing outlined rows change: the bit is cleared, plus the height
	/// in andj through nld with mode 5 when positive.
	/// </summary>
	internal void SetRowHeightRange(int row, int count, double height) {
		if (count == 1) {
			SetRowHeight(row, height);
			return;
		}
		if (worksheet.aigy()) {
			if (height > 0d) {
				for (int i = 0; i < count; i++) {
					Row target = GetCellWithOptions(row + i, false, false, false);
					target.SetLocked(false);
					target.SetHeight(height);
				}
				return;
			}
			for (int i = 0; i < count; i++) {
				GetCellWithOptions(row + i, false, false, false).SetLocked(false);
			}
			return;
		}
		Cursor cursor = data.ResolveRange(row, row + count - 1, false);
		if (cursor == null) {
			return;
		}
		if (height > 0d) {
			// The rounded height is cast to short here but to int in SetRowHeight.
			short twips = (short)(height * 20d + 0.5);
			int mode = 5;
			BorderInfo buffer = new BorderInfo();
			while (true) {
				int item = cursor.ackx();
				if (item < 0) {
					return;
				}
				BorderInfo info = data.nlc(item, buffer, 1);
				if (info.IsOutlined()) {
					info.SetOutlined(false);
					info.andj = twips;
					data.nld(item, info, mode);
				}
			}
		}
		// Reached only for a height of zero or less: outlined rows just lose the bit.
		while (true) {
			int item = cursor.ackx();
			if (item < 0) {
				return;
			}
			byte flags = data.nle(item, 0);
			if (BorderInfo.ReadOutlined(flags)) {
				data.mwp(item, 0, BorderInfo.WriteOutlined(flags, false));
			}
		}
	}

	/// <summary>
	/// Wraps a CellItem so each MoveNext re-seats it on the row and position read by the last
	/// Current call. The iterator therefore resumes from that row even if the records changed
	/// meanwhile.
	/// </summary>
	private sealed class RowEnumerator : IEnumerator
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly CellItem iterator;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int position = -1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int row = -1;

		public object Current
		{
			get
			{
				// Reading Current records where the iterator stands (tzc and the row from
				// tzd().Capacity()) before returning the item.
				position = iterator.tzc();
				row = iterator.tzd().Capacity();
				return iterator.GetResult();
			}
		}

		public RowEnumerator(CellItem source)
		{
			iterator = source;
		}

		public bool MoveNext()
		{
			// Before the first Current read row is -1, so the iterator is not re-seated and
			// IsReady decides alone.
			if (row > -1)
			{
				iterator.tyy(row, position);
			}
			return iterator.IsReady();
		}

		public void Reset()
		{
			// Clearing row stops the next MoveNext from re-seating the iterator on the old row.
			// position keeps its value until Current is read again.
			row = -1;
			iterator.Reset();
		}
	}
}
