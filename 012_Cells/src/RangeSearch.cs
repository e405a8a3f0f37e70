/*
 * Implements the lookup functions over cell ranges and arrays: a table lookup that returns the
 * cell at a 1-based offset from the matched key, a position match that returns a 1-based index, a
 * vector lookup with an optional separate result vector, and a criteria lookup with a not-found
 * value, a match mode and a search mode that can spill over many lookup values. Most entry points
 * first try a cursor built straight from a reference (FindExactInReference or
 * FindApproximateInReference, which return -2 when none can be built) and otherwise navigate the
 * values and search them with LinearSearch, SearchDescending, BinarySearch or FindNearest. Cursors
 * may list only some cells; in the linear and nearest searches, unlisted positions are treated as
 * a run of the cursor's MinValue. Positions pass between methods in sign-coded form: index+1 for
 * an exact hit, a negated candidate for a miss, and 0 or -1 for nothing.
 */
using System;
using System.Text;

internal sealed class RangeSearch {
	/// <summary>
	/// Returns the cell in the matched row (vertical) or column (otherwise) at the 1-based offset
	/// given by the third argument; a fourth argument that is false forces an exact match. Errors
	/// in the offset and range arguments are held back, so a key that is not found yields
	/// NotAvailable even when the offset is also invalid.
	/// </summary>
	internal static Cell2 FindRangeOrSpan(Cell2[] args, EvalContext context, bool vertical) {
		Cell2 lookupValue = args[0].Measure(context);
		if (lookupValue.IsFault()) {
			return lookupValue;
		}
		// Text keys longer than 255 characters are rejected before any search is made.
		if (lookupValue.IsText() && ((SortKey)lookupValue).Text().Length > 255) {
			return ErrorValue.InvalidValue;
		}
		// An empty argument is looked up as the number zero.
		if (ReferenceEquals(lookupValue, ArgumentSentinels.Empty2)) {
			lookupValue = NumberValue.Zero;
		}
		Cell2 table = args[1];
		if (table.IsMissing()) {
			return ErrorValue.NotAvailable;
		}
		if (table.IsFault()) {
			return table;
		}
		// In array mode the table is left as given; otherwise it is resolved to its range
		// reference first.
		if (!context.IsArrayMode) {
			table = ValueFactory2.ResolveRangeReference(table, context);
		}
		if (table.IsFault()) {
			return table;
		}
		// A plain value that is not an array cannot be searched, so the result is NotAvailable.
		if (table.ValueType() == CellFlags.Value && table.GetElementCodeFor(context) != CellFlags.Array) {
			return ErrorValue.NotAvailable;
		}
		// Matching is approximate by default; a text key becomes exact only if the settings ask
		// for it.
		bool approximate = true;
		if (lookupValue.IsText()) {
			if (context.Settings.UseExactTextLookup()) {
				approximate = false;
			}
		}
		int resultIndex;
		double[] indexArg = new double[1];
		// The offset is converted to a 0-based column or row: 1 becomes 0, and 0 or a negative
		// number becomes -1 with InvalidValue kept for later.
		ErrorValue indexError = ValueFactory2.FillDoubleArgs(args, context, 2, indexArg, ArgFlags.All);
		if (indexError != null) {
			resultIndex = -1;
		} else {
			resultIndex = (int)indexArg[0] - 1;
			if (resultIndex < 0) {
				resultIndex = -1;
				indexError = ErrorValue.InvalidValue;
			}
		}
		ErrorValue rangeError = null;
		if (args.Length > 3) {
			bool[] rangeArg = new bool[1];
			rangeError = ValueFactory2.FillBoolArgs(args, context, 3, rangeArg);
			if (rangeError == null && !rangeArg[0]) {
				approximate = false;
			}
		}
		ValueMatcher matcher = null;
		// Exact lookups on a reference first try a cursor over the key vector of the reference;
		// found == -2 means no such cursor could be built, and the general path below runs
		// instead.
		if (!approximate && table.IsReference()) {
			ReferenceOperand2 reference = (ReferenceOperand2)table;
			matcher = new EntryFactory(2).Dispatch(11, lookupValue, context);
			int found = FindExactInReference((ReferenceOperand2)(vertical ? reference.GetPreviousIndex(new int[1], context) : reference.GetNextIndex(new int[1], context)), matcher, context, false);
			if (found != -2) {
				if (found < 0) {
					return ErrorValue.NotAvailable;
				}
				if (resultIndex < 0) {
					return indexError;
				}
				if (vertical) {
					// The offset must fall inside the table width (vertical) or height; otherwise
					// the result is InvalidReference, not NotAvailable.
					if (resultIndex < reference.GetArea().ColumnCount()) {
						return reference.Crop(new int[]{found, resultIndex}, context, false);
					}
					return ErrorValue.InvalidReference;
				}
				if (resultIndex < reference.GetArea().RowCount()) {
					return reference.Crop(new int[]{resultIndex, found}, context, false);
				}
				return ErrorValue.InvalidReference;
			}
		}
		ICursor rows = table.Navigate(context, CellFlags.Value);
		// A single-cell operand that holds an error returns that error, and a single plain value
		// returns NotAvailable, before any error from the range argument is reported.
		if (rows.IsSingleCell()) {
			if (rows.Context() == ValueKind4.Error) {
				((ComponentBase)rows).SetFlag(true);
				return rows.GetValue(0, 0);
			}
			if (table.ValueType() == CellFlags.Value) {
				((ComponentBase)rows).SetFlag(true);
				return ErrorValue.NotAvailable;
			}
		}
		if (rangeError != null) {
			return rangeError;
		}
		// The keys are the first vector of the navigated table, chosen by orientation; position
		// indexes along it, and the result is read from the same position on the other axis.
		ICursor keys = vertical ? rows.GetRow(0) : rows.Column(0);
		int position;
		if (approximate) {
			matcher = new EntryFactory(0).Dispatch(11, lookupValue, context);
			// BinarySearch returns index+1 on an exact hit and -candidate on a miss. For example,
			// 3 (a hit at index 2) becomes 2, -4 (the last smaller key at index 3) becomes 3, and
			// 0 (no key at or below the target) becomes -1.
			position = BinarySearch(matcher, keys, context, true, true, true);
			if (position < 0) {
				position = -position - 1;
			} else if (position == 0) {
				position = -1;
			} else {
				position--;
			}
		} else {
			// A matcher left over from the reference attempt is reused, since it was built the
			// same way.
			if (matcher == null) {
				matcher = new EntryFactory(2).Dispatch(11, lookupValue, context);
			}
			position = LinearSearch(matcher, keys, context);
		}
		((ComponentBase)rows).SetFlag(true);
		((ComponentBase)keys).SetFlag(true);
		if (position < 0) {
			return ErrorValue.NotAvailable;
		}
		if (resultIndex < 0) {
			return indexError;
		}
		if (vertical) {
			if (resultIndex < rows.ColumnCount()) {
				return rows.GetValue(position, resultIndex);
			}
			return ErrorValue.InvalidReference;
		}
		if (resultIndex < rows.RowCount()) {
			return rows.GetValue(resultIndex, position);
		}
		return ErrorValue.InvalidReference;
	}
	/// <summary>
	/// Returns the 1-based position of the lookup value in a single row or column. A positive third
	/// argument, or none, makes matchType 1 (ascending binary search for the last value not above
	/// the key); zero makes it 0 (exact linear scan); a negative number makes it -1
	/// (SearchDescending). An error in that argument is kept as matchType -2 and reported only
	/// after the shape checks.
	/// </summary>
	internal static Cell2 MatchRange(Cell2[] args, EvalContext context) {
		Cell2 lookupValue = args[0].Measure(context);
		if (lookupValue.IsFault()) {
			return lookupValue;
		}
		if (lookupValue.IsText() && ((SortKey)lookupValue).Text().Length > 255) {
			return ErrorValue.InvalidValue;
		}
		if (ReferenceEquals(lookupValue, ArgumentSentinels.Empty2)) {
			lookupValue = NumberValue.Zero;
		}
		// Names and functions that yield references are evaluated so that the exact reference path
		// below can see a real reference.
		Cell2 lookupArray = ResolveOperand(args[1], context);
		if (ReferenceEquals(lookupArray, ArgumentSentinels.Empty2)) {
			return ErrorValue.NotAvailable;
		}
		if (lookupArray.IsFault()) {
			return lookupArray;
		}
		int matchType = 1;
		ErrorValue matchError = null;
		if (args.Length > 2) {
			double[] matchArg = new double[1];
			matchError = ValueFactory2.FillDoubleArgs(args, context, 2, matchArg, ArgFlags.All);
			if (matchError != null) {
				matchType = -2;
			} else if (matchArg[0] > 0) {
				matchType = 1;
			} else if (matchArg[0] < 0) {
				matchType = -1;
			} else {
				matchType = 0;
			}
		}
		ValueMatcher matcher = null;
		if (matchType == 0 && lookupArray.IsReference()) {
			ReferenceOperand2 reference = (ReferenceOperand2)lookupArray;
			// An exact match needs a one-dimensional area; a block of several rows and columns
			// gives NotAvailable straight away.
			if (!reference.GetArea().IsSingleRow() && !reference.GetArea().IsSingleColumn()) {
				return ErrorValue.NotAvailable;
			}
			matcher = new EntryFactory(2).Dispatch(11, lookupValue, context);
			int found = FindExactInReference(reference, matcher, context, false);
			if (found != -2) {
				if (found < 0) {
					return ErrorValue.NotAvailable;
				}
				// FindExactInReference returns a 0-based index, so one is added for the 1-based
				// result.
				return new NumberValue(found + 1);
			}
		}
		ICursor cursor = lookupArray.Navigate(context, CellFlags.Value);
		if (cursor.IsSingleCell()) {
			if (cursor.Context() == ValueKind4.Error) {
				((ComponentBase)cursor).SetFlag(true);
				return cursor.GetValue(0, 0);
			}
			if (lookupArray.ValueType() == CellFlags.Value) {
				((ComponentBase)cursor).SetFlag(true);
				return ErrorValue.NotAvailable;
			}
		}
		// A cursor that is neither a single row nor a single column gives NotAvailable.
		if (!cursor.IsRowWise() && !cursor.IsColumnWise()) {
			((ComponentBase)cursor).SetFlag(true);
			return ErrorValue.NotAvailable;
		}
		if (matchType == -2) {
			return matchError;
		}
		int position;
		if (matchType == 0) {
			if (matcher == null) {
				matcher = new EntryFactory(2).Dispatch(11, lookupValue, context);
			}
			position = LinearSearch(matcher, cursor, context);
		} else {
			matcher = new EntryFactory(0).Dispatch(11, lookupValue, context);
			if (matchType < 0) {
				position = SearchDescending(matcher, cursor, context);
			} else {
				// The sign-coded result of BinarySearch is turned into a 0-based index as in
				// FindRangeOrSpan; for example -3 becomes 2.
				position = BinarySearch(matcher, cursor, context, true, true, true);
				if (position < 0) {
					position = -position - 1;
				} else if (position == 0) {
					position = -1;
				} else {
					position--;
				}
			}
		}
		((ComponentBase)cursor).SetFlag(true);
		if (position < 0) {
			return ErrorValue.NotAvailable;
		}
		return new NumberValue(position + 1);
	}
	/// <summary>
	/// Looks a value up in a sorted vector by binary search and returns the matching entry of a
	/// result vector. With two arguments the result comes from the last column or row of the lookup
	/// area; with three it comes from the third argument, which may be shorter than the lookup
	/// vector and is then extended.
	/// </summary>
	internal static Cell2 IndexRange(Cell2[] args, EvalContext context) {
		Cell2 lookupValue = args[0].Measure(context);
		if (lookupValue.IsFault()) {
			return lookupValue;
		}
		if (lookupValue.IsText() && ((SortKey)lookupValue).Text().Length > 255) {
			return ErrorValue.InvalidValue;
		}
		if (ReferenceEquals(lookupValue, ArgumentSentinels.Empty2)) {
			lookupValue = NumberValue.Zero;
		}
		Cell2 lookupVector = args[1];
		if (ReferenceEquals(lookupVector, ArgumentSentinels.Empty2)) {
			return ErrorValue.NotAvailable;
		}
		Cell2 resultVector = null;
		if (args.Length > 2) {
			// With two arguments, ResolveLookupVector also fills lastVector with the last column
			// or row of a two-dimensional reference; for a one-dimensional one it stays null.
			lookupVector = ResolveLookupVector(lookupVector, (Cell2[])null, context);
		} else {
			Cell2[] lastVector = new Cell2[1];
			lookupVector = ResolveLookupVector(lookupVector, lastVector, context);
			resultVector = lastVector[0];
		}
		if (lookupVector.IsFault()) {
			return lookupVector;
		}
		// The lookup vector is navigated in an array context so that its whole shape is available.
		ICursor cursor = lookupVector.Navigate(context.CreateArrayContext(), CellFlags.Value);
		if (cursor.Context() == ValueKind4.Error) {
			return cursor.GetValue(0, 0);
		}
		int rowCount = cursor.RowCount();
		int columnCount = cursor.ColumnCount();
		bool tall;
		int length;
		// The lookup vector runs down the rows when it has at least as many rows as columns;
		// length is its longer side. A 3 by 3 block therefore counts as tall.
		if (columnCount <= rowCount) {
			tall = true;
			length = rowCount;
		} else {
			tall = false;
			length = columnCount;
		}
		bool resultTall = tall;
		if (args.Length > 2) {
			// length is reset so that it is taken from the result vector, first from its reference
			// area and otherwise from its size.
			length = -1;
			resultVector = args[2];
			if (resultVector.IsMissing()) {
				return ErrorValue.InvalidValue;
			}
			if (resultVector.GetElementCodeFor(context) == CellFlags.Reference) {
				Cell2 evaluated = resultVector.Evaluate(context);
				if (evaluated.IsReference()) {
					resultVector = evaluated;
					AreaToken area = ((ReferenceOperand2)resultVector).GetArea();
					length = area.RowCount();
					// A result range of several rows must be a single column, or the result is
					// NotAvailable.
					if (length > 1) {
						if (area.ColumnCount() > 1) {
							((ComponentBase)cursor).SetFlag(true);
							return ErrorValue.NotAvailable;
						}
						resultTall = true;
						// A shorter result column is extended downward to the lookup length: A1:A2
						// against a 5-row lookup becomes A1:A5.
						if (length < (tall ? rowCount : columnCount)) {
							length = tall ? rowCount : columnCount;
							area = area.CreateArea(area.FirstRow(), area.FirstColumn(), area.FirstRow() + length - 1, area.LastColumn());
							resultVector = new ReferenceOperand2(resultVector.ValueType(), area);
						}
					} else {
						length = area.ColumnCount();
						resultTall = false;
						if (area.ColumnCount() < (tall ? rowCount : columnCount)) {
							length = tall ? rowCount : columnCount;
							// A result row is extended to the right, but never beyond the
							// workbook's last column.
							area = area.CreateArea(area.FirstRow(), area.FirstColumn(), area.LastRow(), Math.Min(context.Workbook.MaxColumn(), area.FirstColumn() + length - 1));
							resultVector = new ReferenceOperand2(resultVector.ValueType(), area);
						}
					}
				}
			}
			if (length < 0) {
				// For a result vector that is not a reference, its row and column counts are read
				// from the size that Weight returns.
				long size = resultVector.Weight(context, CellFlags.Value);
				length = Calculator.RowCountOf(size);
				if (length > 1) {
					if (Calculator.ColumnCountOf(size) > 1) {
						((ComponentBase)cursor).SetFlag(true);
						return ErrorValue.NotAvailable;
					}
					resultTall = true;
				} else {
					resultTall = false;
					length = Calculator.ColumnCountOf(size);
				}
			}
		}
		// This search uses a matcher made with EntryFactory(4) and keeps the last of equal keys; a
		// return of 0 means that no key is at or below the lookup value.
		int position = BinarySearch(new EntryFactory(4).Dispatch(11, lookupValue, context), tall ? cursor.GetRow(0) : cursor.Column(0), context, true, true, true);
		((ComponentBase)cursor).SetFlag(true);
		if (position == 0) {
			return ErrorValue.NotAvailable;
		}
		if (position < 0) {
			position = -position - 1;
		} else {
			position--;
		}
		// A position past the end of the result vector gives NotAvailable.
		if (position >= length) {
			return ErrorValue.NotAvailable;
		}
		if (resultVector != null) {
			if (resultTall) {
				return resultVector.Crop(new int[]{position, 0}, context, false);
			}
			return resultVector.Crop(new int[]{0, position}, context, false);
		}
		// Without a result vector the answer comes from the last column (tall) or last row of the
		// navigated lookup data.
		if (tall) {
			return cursor.GetValue(position, columnCount - 1);
		}
		return cursor.GetValue(rowCount - 1, position);
	}
	/// <summary>
	/// Looks each lookup value up in a one-dimensional lookup range and returns the matching slice
	/// of a return array. An optional fourth argument gives the not-found value, a fifth the match
	/// mode (-1 to 2) and a sixth the search mode (1, -1, 2 or -2). When there are several lookup
	/// values, every error is spread over the result by BroadcastValue and the search itself is
	/// left to a lazy cursor.
	/// </summary>
	internal static Cell2 CriteriaMatch(Cell2[] args, EvalContext context) {
		ICursor lookupValues = args[0].Navigate(context, CellFlags.Value);
		if (lookupValues.IsSingleCell()) {
			if (lookupValues.Context() == ValueKind4.Error) {
				((ComponentBase)lookupValues).SetFlag(true);
				return lookupValues.GetValue(0, 0);
			}
		}
		// A lookup operand that resolves to an error is returned once for each lookup value.
		Cell2 operand = ValueFactory2.ResolveRangeReference(args[1], context);
		if (operand.IsFault()) {
			return BroadcastValue(lookupValues, operand, context);
		}
		ReferenceOperand2 lookupReference;
		ICursor lookupArray;
		int length;
		bool byRows;
		// For a reference the shape is read from its area without navigating it; lookupArray stays
		// null so that the reference cursors can be used later.
		if (operand.IsReference()) {
			lookupReference = (ReferenceOperand2)operand;
			lookupArray = null;
			length = lookupReference.GetArea().RowCount();
			if (length > 1) {
				if (!lookupReference.GetArea().IsSingleColumn()) {
					// A block with several rows and several columns is marked by length -1 and
					// later rejected as InvalidValue.
					length = -1;
				}
				byRows = true;
			} else {
				length = lookupReference.GetArea().ColumnCount();
				byRows = false;
			}
		} else {
			lookupReference = null;
			lookupArray = operand.Navigate(context, CellFlags.Value);
			if (lookupArray.IsSingleCell()) {
				if (lookupArray.Context() == ValueKind4.Error) {
					((ComponentBase)lookupArray).SetFlag(true);
					return BroadcastValue(lookupValues, lookupArray.GetValue(0, 0), context);
				}
			}
			length = lookupArray.RowCount();
			if (length > 1) {
				if (!lookupArray.IsColumnWise()) {
					length = -1;
				}
				byRows = true;
			} else {
				length = lookupArray.ColumnCount();
				byRows = false;
			}
		}
		ICursor returnArray = args[2].Navigate(context, CellFlags.Value);
		if (returnArray.IsSingleCell() && returnArray.Context() == ValueKind4.Error) {
			if (lookupArray != null) {
				((ComponentBase)lookupArray).SetFlag(true);
			}
			((ComponentBase)returnArray).SetFlag(true);
			return BroadcastValue(lookupValues, returnArray.GetValue(0, 0), context);
		}
		// The return array must have as many rows (byRows) or columns as the lookup vector. For
		// example, a lookup over A1:A10 accepts B1:C10 but gives InvalidValue for B1:B9.
		if (length < 0 || (byRows && returnArray.RowCount() != length || !byRows && returnArray.ColumnCount() != length)) {
			if (lookupArray != null) {
				((ComponentBase)lookupArray).SetFlag(true);
			}
			((ComponentBase)returnArray).SetFlag(true);
			return BroadcastValue(lookupValues, ErrorValue.InvalidValue, context);
		}
		Cell2 notFound = ErrorValue.NotAvailable;
		int matchMode = 0;
		int searchMode = 1;
		if (args.Length > 3) {
			Cell2 arg = args[3];
			if (!arg.IsMissing()) {
				ICursor notFoundCursor = arg.Navigate(context, CellFlags.Value);
				// A not-found argument that is a reference to more than one cell gives
				// InvalidValue; otherwise its first value is used.
				if (!notFoundCursor.IsSingleCell() && notFoundCursor.Context() == ValueKind4.Reference) {
					notFound = ErrorValue.InvalidValue;
				} else {
					notFound = notFoundCursor.GetValue(0, 0);
				}
				((ComponentBase)notFoundCursor).SetFlag(true);
			}
			if (args.Length > 4) {
				arg = args[4];
				if (!arg.IsMissing()) {
					arg = arg.Measure(context);
					if (!arg.IsFault()) {
						NumberValue number = arg.Resolve(context, ArgFlags.All);
						if (number == null) {
							arg = ErrorValue.InvalidValue;
						} else {
							double value = number.ToDouble();
							if (NumericText.IsNormalDouble(value)) {
								matchMode = 0;
							} else {
								// The mode is rounded toward negative infinity: the cast truncates
								// toward zero, so negative fractions are moved down by one. For
								// example, -1.5 becomes -2, which is outside -1..2 and therefore
								// invalid.
								matchMode = (int)value;
								if (value < 0 && matchMode > value) {
									matchMode--;
								}
							}
							if (matchMode < -1 || matchMode > 2) {
								arg = ErrorValue.InvalidValue;
							}
						}
					}
					// An invalid mode argument returns its error once, not once for each lookup
					// value.
					if (arg.IsFault()) {
						((ComponentBase)lookupValues).SetFlag(true);
						if (lookupArray != null) {
							((ComponentBase)lookupArray).SetFlag(true);
						}
						((ComponentBase)returnArray).SetFlag(true);
						return arg;
					}
				}
				if (args.Length > 5) {
					arg = args[5];
					if (!arg.IsMissing()) {
						arg = arg.Measure(context);
						if (!arg.IsFault()) {
							NumberValue number = arg.Resolve(context, ArgFlags.All);
							if (number == null) {
								arg = ErrorValue.InvalidValue;
							} else {
								double value = number.ToDouble();
								if (NumericText.IsNormalDouble(value)) {
									searchMode = 0;
								} else {
									searchMode = (int)value;
									if (value < 0 && searchMode > value) {
										searchMode--;
									}
								}
								// Search mode 0 and any value beyond ±2 are invalid.
								if (searchMode > 2 || searchMode < -2 || searchMode == 0) {
									arg = ErrorValue.InvalidValue;
								}
							}
						}
						if (arg.IsFault()) {
							((ComponentBase)lookupValues).SetFlag(true);
							if (lookupArray != null) {
								((ComponentBase)lookupArray).SetFlag(true);
							}
							((ComponentBase)returnArray).SetFlag(true);
							return arg;
						}
						// The reference cursors do not handle binary search modes, so with search
						// mode ±2 the reference is navigated into an ordinary lookup array.
						if (searchMode != 1 && searchMode != -1 && lookupArray == null) {
							lookupArray = lookupReference.Navigate(context, CellFlags.Value);
						}
					}
				}
			}
		}
		// A single lookup value is searched at once and gives one result.
		if (lookupValues.IsSingleCell()) {
			Cell2 value = lookupValues.GetValue(0, 0).Measure(context);
			((ComponentBase)lookupValues).SetFlag(true);
			int position;
			if (lookupArray != null) {
				position = SearchValue(value, lookupArray, matchMode, searchMode, context);
				((ComponentBase)lookupArray).SetFlag(true);
			} else {
				ValueMatcher matcher;
				if (matchMode == 2) {
					matcher = new EntryFactory(2).Dispatch(11, value, context);
					position = FindExactInReference(lookupReference, matcher, context, searchMode == -1);
				} else {
					matcher = new EntryFactory(0).Dispatch(11, value, context);
					if (matchMode == 1) {
						position = FindApproximateInReference(lookupReference, matcher, context, true, searchMode == -1);
					} else if (matchMode == -1) {
						position = FindApproximateInReference(lookupReference, matcher, context, false, searchMode == -1);
					} else {
						position = FindExactInReference(lookupReference, matcher, context, searchMode == -1);
					}
				}
				// A position below -1 means that no reference cursor could be built; the reference
				// is then navigated, and reversed for a reverse search so that Search can map the
				// index back.
				if (position < -1) {
					lookupArray = lookupReference.Navigate(context, CellFlags.Value);
					if (searchMode == -1) {
						lookupArray = lookupArray.CreateSequence();
					}
					position = Search(matcher, lookupArray, matchMode, searchMode, context);
					((ComponentBase)lookupArray).SetFlag(true);
				}
			}
			((ComponentBase)returnArray).SetFlag(true);
			if (position < 0) {
				return notFound;
			}
			// An exact position picks one element when the return array is a single vector;
			// otherwise the whole slice at that position is wrapped in a GridMatrixView.
			if (byRows) {
				if (returnArray.IsColumnWise()) {
					return returnArray.Evaluate(position);
				}
				return new GridMatrixView(returnArray.Column(position));
			}
			if (returnArray.IsRowWise()) {
				return returnArray.Evaluate(position);
			}
			return new GridMatrixView(returnArray.GetRow(position));
		}
		// When there are several lookup values, a return array that is not a single vector along
		// the search axis is cut down to its first vector before the lazy cursor is built.
		if (byRows) {
			if (!returnArray.IsColumnWise()) {
				returnArray = returnArray.GetRow(0);
			}
		} else if (!returnArray.IsRowWise()) {
			returnArray = returnArray.Column(0);
		}
		if (lookupArray != null) {
			return new GridMatrixView(new SingleCursor(lookupValues, lookupArray, returnArray, notFound, matchMode, searchMode, context));
		}
		return new GridMatrixView(new RangeCursor(lookupValues, lookupReference, returnArray, notFound, matchMode, searchMode == -1, context));
	}
	/// <summary>
	/// Finds the first position that the matcher-filtered reference cursor yields, reading backward
	/// when reverse is set. Only the data kind is compared here; the matcher is applied by
	/// CreateCursor. The return is a 0-based index, -1 for none, or -2 when CreateCursor returns
	/// null.
	/// </summary>
	private static int FindExactInReference(ReferenceOperand2 reference, ValueMatcher matcher, EvalContext context, bool reverse) {
		ICursor cursor = reference.CreateCursor(context, matcher, 1 | (reverse ? 32 : 16));
		if (cursor == null) {
			return -2;
		}
		cursor.Reset();
		ValueKind4 kind = matcher.GetValueKind();
		// When the gap value has the matcher's kind, the first unlisted position counts as a hit.
		// index counts the positions, and CurrentIndex jumping past it shows that a gap begins at
		// index.
		if (kind == cursor.MinValue().DataType()) {
			for (int index = 0; cursor.MoveNext(); index++) {
				if (index < cursor.CurrentIndex() || kind == cursor.Current().DataType()) {
					((ComponentBase)cursor).SetFlag(true);
					return index;
				}
			}
			((ComponentBase)cursor).SetFlag(true);
			return -1;
		}
		while (cursor.MoveNext()) {
			if (kind == cursor.Current().DataType()) {
				((ComponentBase)cursor).SetFlag(true);
				return cursor.CurrentIndex();
			}
		}
		((ComponentBase)cursor).SetFlag(true);
		return -1;
	}
	/// <summary>
	/// Like FindExactInReference, but with the cursor flag chosen by nextLarger. In reverse the
	/// cursor is read as a reversed sequence and the hit is mapped back with CellCount - index - 1;
	/// for example, reversed index 2 of 10 cells is index 7.
	/// </summary>
	private static int FindApproximateInReference(ReferenceOperand2 reference, ValueMatcher matcher, EvalContext context, bool nextLarger, bool reverse) {
		ICursor cursor = reference.CreateCursor(context, matcher, 1 | (nextLarger ? 64 : 128));
		if (cursor == null) {
			return -2;
		}
		if (reverse) {
			cursor = cursor.CreateSequence();
		}
		cursor.Reset();
		ValueKind4 kind = matcher.GetValueKind();
		if (kind == cursor.MinValue().DataType()) {
			int index = 0;
			while (cursor.MoveNext()) {
				if (index < cursor.CurrentIndex() || kind == cursor.Current().DataType()) {
					((ComponentBase)cursor).SetFlag(true);
					if (!reverse) {
						return index;
					}
					return cursor.CellCount() - index - 1;
				}
				index++;
			}
			((ComponentBase)cursor).SetFlag(true);
			return -1;
		}
		while (cursor.MoveNext()) {
			if (kind == cursor.Current().DataType()) {
				((ComponentBase)cursor).SetFlag(true);
				if (!reverse) {
					return cursor.CurrentIndex();
				}
				return cursor.CellCount() - cursor.CurrentIndex() - 1;
			}
		}
		((ComponentBase)cursor).SetFlag(true);
		return -1;
	}
	/// <summary>
	/// Builds a text key from a flags byte (1 for reverse, 2 for match mode 1), a NUL separator,
	/// the formatted value, another NUL, and the range text. The current sheet name and '!' are put
	/// before the range unless it is a reference whose area already names a sheet. For example,
	/// reverse with match mode 1 starts with "3".
	/// </summary>
	private static string BuildCacheKey(bool reverse, int matchMode, Cell2 value, Cell2 range, EvalContext context) {
		byte flags = 0;
		if (reverse) {
			flags |= 1;
		}
		if (matchMode == 1) {
			flags |= 2;
		}
		StringBuilder builder = new StringBuilder(32);
		builder.Append(flags);
		builder.Append('\0');
		value.WriteTo(builder, context.FormatSettings());
		builder.Append('\0');
		if (!range.IsReference() || !((ReferenceOperand2)range).GetArea().HasSheet()) {
			builder.Append(context.SheetName);
			builder.Append('!');
		}
		range.WriteTo(builder, context.FormatSettings());
		return builder.ToString();
	}
	/// <summary>
	/// Reduces a lookup operand to a single vector. References go to FirstVector; names, and
	/// functions whose result root is a reference, are evaluated and resolved again, except in
	/// array mode; anything else is returned as it is.
	/// </summary>
	private static Cell2 ResolveLookupVector(Cell2 operand, Cell2[] lastVector, EvalContext context) {
		switch (operand.DataType()) {
			case ValueKind4.Reference:
				return FirstVector((ReferenceOperand2)operand, lastVector);
			case ValueKind4.Function:
				FormulaFunctionContext function = (FormulaFunctionContext)operand;
				if (context.IsArrayMode || ((FunctionInfo2)function.GetFunction().GetInfo()).InnerRoot() != CellFlags.Reference) {
					return operand;
				}
				return ResolveLookupVector(function.Evaluate(context), lastVector, context);
			case ValueKind4.Name:
				return ResolveLookupVector(operand.Evaluate(context), lastVector, context);
			default:
				return operand;
		}
	}
	/// <summary>
	/// Returns the first column of an area that has at least as many rows as columns, otherwise its
	/// first row, and writes the opposite edge to lastVector[0] when that array is given. For
	/// example, B2:D10 gives B2:B10 and stores D2:D10. An area that is already a single vector is
	/// returned unchanged, and lastVector is not set.
	/// </summary>
	private static ReferenceOperand2 FirstVector(ReferenceOperand2 reference, Cell2[] lastVector) {
		AreaToken area = reference.GetArea();
		if (area.ColumnCount() <= area.RowCount()) {
			if (area.IsSingleColumn()) {
				return reference;
			}
			int column = area.FirstColumn();
			ReferenceOperand2 first = new ReferenceOperand2(reference.ValueType(), area.CreateArea(area.FirstRow(), column, area.LastRow(), column));
			if (lastVector != null) {
				column = area.LastColumn();
				lastVector[0] = new ReferenceOperand2(reference.ValueType(), area.CreateArea(area.FirstRow(), column, area.LastRow(), column));
			}
			return first;
		}
		if (area.RowCount() == 1) {
			return reference;
		}
		int row = area.FirstRow();
		ReferenceOperand2 firstRow = new ReferenceOperand2(reference.ValueType(), area.CreateArea(row, area.FirstColumn(), row, area.LastColumn()));
		if (lastVector != null) {
			row = area.LastRow();
			lastVector[0] = new ReferenceOperand2(reference.ValueType(), area.CreateArea(row, area.FirstColumn(), row, area.LastColumn()));
		}
		return firstRow;
	}
	/// <summary>
	/// Evaluates names, and functions whose result root is a reference, until neither remains. IF
	/// is not evaluated here and stays a function operand.
	/// </summary>
	private static Cell2 ResolveOperand(Cell2 operand, EvalContext context) {
		ValueKind4 kind = operand.DataType();
		if (kind == ValueKind4.Name) {
			return ResolveOperand(operand.Evaluate(context), context);
		}
		if (kind == ValueKind4.Function) {
			FormulaFunctionContext function = (FormulaFunctionContext)operand;
			if (((FunctionInfo2)function.GetFunction().GetInfo()).InnerRoot() == CellFlags.Reference) {
				if (function.GetFunction().GetId() != FunctionId.IF) {
					return ResolveOperand(function.Evaluate(context), context);
				}
			}
		}
		return operand;
	}
	/// <summary>
	/// Returns the 0-based index of the first cell whose kind matches and that the matcher accepts,
	/// or -1. If the gap value itself matches, the first unlisted position wins. For example, with
	/// listed indices 0, 1 and 4 and no hit at 0 or 1, reaching index 4 while expected is 2 returns
	/// 2.
	/// </summary>
	private static int LinearSearch(ValueMatcher matcher, ICursor cursor, EvalContext context) {
		ValueKind4 kind = matcher.GetValueKind();
		Cell2 value = cursor.MinValue();
		cursor.Reset();
		if (value.DataType() == kind && matcher.MatchesOperand(value)) {
			int count = cursor.CellCount();
			int expected = 0;
			while (cursor.MoveNext()) {
				int index = cursor.CurrentIndex();
				if (index > expected) {
					return expected;
				}
				expected++;
				value = cursor.Current().Measure(context);
				if (value.DataType() == kind && matcher.MatchesOperand(value)) {
					return index;
				}
			}
			// Positions after the last listed cell are also gap cells, so a matching gap value
			// returns the first of them.
			if (expected < count) {
				return expected;
			}
			return -1;
		}
		while (cursor.MoveNext()) {
			value = cursor.Current().Measure(context);
			if (value.DataType() == kind && matcher.MatchesOperand(value)) {
				return cursor.CurrentIndex();
			}
		}
		return -1;
	}
	/// <summary>
	/// Scans data sorted in descending order for the key. A rank of 0 returns the position at once,
	/// a positive rank records the position as best and goes on, and a negative rank stops and
	/// returns the best so far (-1 if none). Cells of another kind are skipped.
	/// </summary>
	private static int SearchDescending(ValueMatcher matcher, ICursor cursor, EvalContext context) {
		ValueKind4 kind = matcher.GetValueKind();
		int best = -1;
		Cell2 value = cursor.MinValue();
		cursor.Reset();
		if (value.DataType() == kind) {
			int gapRank = matcher.ComputeRank(value);
			int expected = 0;
			while (cursor.MoveNext()) {
				int index = cursor.CurrentIndex();
				// A gap is a run of cells holding the gap value: a rank of 0 returns its first
				// position, a negative rank stops, and a positive rank records the last cell of
				// the gap as best.
				if (index > expected) {
					if (gapRank == 0) {
						return expected;
					}
					if (gapRank < 0) {
						return best;
					}
					best = index - 1;
					expected = index + 1;
				} else {
					expected++;
				}
				value = cursor.Current().Measure(context);
				if (value.DataType() == kind) {
					int rank = matcher.ComputeRank(value);
					if (rank == 0) {
						return index;
					}
					if (rank < 0) {
						return best;
					}
					best = cursor.CurrentIndex();
				}
			}
			// A trailing gap is ranked the same way; a positive gap rank makes the final cell the
			// best.
			if (expected < cursor.CellCount()) {
				if (gapRank == 0) {
					return expected;
				}
				if (gapRank > 0) {
					best = cursor.CellCount() - 1;
				}
			}
			return best;
		}
		while (cursor.MoveNext()) {
			value = cursor.Current().Measure(context);
			if (value.DataType() == kind) {
				int rank = matcher.ComputeRank(value);
				if (rank == 0) {
					return cursor.CurrentIndex();
				}
				if (rank < 0) {
					return best;
				}
				best = cursor.CurrentIndex();
			}
		}
		return best;
	}
	/// <summary>
	/// Binary search over a sparse cursor. It returns index+1 for an exact hit (the last equal cell
	/// when findLast is set) and -candidate otherwise, where candidate is index+1 of the closest
	/// cell on the side chosen by preferSmaller. For example, with 3 cells, middle 1 ranking
	/// negative (ascending) sets candidate 2 and low 2; cell 2 ranking positive sets high 1; the
	/// result is -2, which callers turn into index 1.
	/// </summary>
	private static int BinarySearch(ValueMatcher matcher, ICursor cursor, EvalContext context, bool ascending, bool preferSmaller, bool findLast) {
		int low = 0;
		int high = cursor.CellCount() - 1;
		int candidate = 0;
		ValueKind4 kind = matcher.GetValueKind();
		int middle = (low + high) / 2;
		while (low <= high) {
			// IsValidIndex moves the cursor to middle or to a later listed cell; when it fails,
			// the upper half is dropped.
			if (!cursor.IsValidIndex(middle)) {
				high = middle - 1;
				middle = (low + high) / 2;
				continue;
			}
			int index = cursor.CurrentIndex();
			if (index > high) {
				high = middle - 1;
				middle = (low + high) / 2;
				continue;
			}
			Cell2 value = cursor.Current().Measure(context);
			// A probe whose kind differs from the key's moves forward to the next cell of the
			// right kind within the bounds; if there is none, the upper half is dropped.
			if (value.DataType() != kind) {
				bool skip = true;
				if (index < high) {
					while (cursor.MoveNext()) {
						index = cursor.CurrentIndex();
						if (index > high) {
							break;
						}
						value = cursor.Current().Measure(context);
						if (value.DataType() == kind) {
							skip = false;
							break;
						}
					}
				}
				if (skip) {
					high = middle - 1;
					middle = (low + high) / 2;
					continue;
				}
			}
			int rank = matcher.ComputeRank(value);
			if (rank == 0) {
				if (!findLast) {
					return index + 1;
				}
				// FindLastEqual continues from where the cursor now stands, so it must run right
				// after this probe and before the cursor is moved again.
				return Math.Max(index, FindLastEqual(matcher, cursor, index + 1, context)) + 1;
			}
			if (rank < 0 == ascending) {
				if (preferSmaller == ascending) {
					candidate = index + 1;
				}
				low = index + 1;
				middle = (low + high) / 2;
			} else {
				if (preferSmaller != ascending) {
					candidate = index + 1;
				}
				// When the probe landed past middle, the next middle is taken between low and the
				// landed index, so that the unlisted cells in between are still searched.
				if (index > middle) {
					high = middle - 1;
					middle = (low + index) / 2;
					if (middle > high) {
						middle = (low + high) / 2;
					}
				} else {
					high = middle - 1;
					middle = (low + high) / 2;
				}
			}
		}
		return -candidate;
	}
	/// <summary>
	/// Walks on from the cursor's current position and returns the last index in the run of cells
	/// equal to the key, or -1 if the run ends at once. Gaps continue the run only when the gap
	/// value matches; a matching trailing gap reaches the last cell.
	/// </summary>
	private static int FindLastEqual(ValueMatcher matcher, ICursor cursor, int start, EvalContext context) {
		Cell2 value = cursor.MinValue();
		ValueKind4 kind = matcher.GetValueKind();
		bool gapMatches = value.DataType() == kind && matcher.MatchesOperand(value);
		int last = -1;
		while (cursor.MoveNext()) {
			int index = cursor.CurrentIndex();
			if (index > start) {
				if (gapMatches) {
					last = index - 1;
				} else {
					return last;
				}
				start = index + 1;
			} else {
				start++;
			}
			value = cursor.Current().Measure(context);
			if (value.DataType() != kind || !matcher.MatchesOperand(value)) {
				return last;
			}
			last = index;
		}
		if (gapMatches && start < cursor.CellCount()) {
			return cursor.CellCount() - 1;
		}
		return last;
	}
	/// <summary>
	/// Several lookup values receive value once each through a lazy ValueCursor view; a single
	/// lookup value receives value itself.
	/// </summary>
	private static Cell2 BroadcastValue(ICursor lookupValues, Cell2 value, EvalContext context) {
		if (!lookupValues.IsSingleCell()) {
			return new GridMatrixView(new ValueCursor(lookupValues, value, context));
		}
		((ComponentBase)lookupValues).SetFlag(true);
		return value;
	}
	/// <summary>
	/// Finds an exact match or the nearest value on one side of the key: the larger side when
	/// nextLarger is set, the smaller otherwise. It returns index+1 for an exact hit and
	/// -bestIndex-1 for the nearest one, so 0 means nothing qualified. Callers map a negative
	/// result back with -found-1.
	/// </summary>
	private static int FindNearest(ValueMatcher matcher, ICursor cursor, EvalContext context, bool nextLarger) {
		ValueKind4 kind = matcher.GetValueKind();
		Cell2 best = null;
		int bestIndex = -1;
		cursor.Reset();
		Cell2 gapValue = cursor.MinValue();
		if (gapValue.DataType() == kind) {
			bool inGap = true;
			int gapRank = matcher.ComputeRank(gapValue);
			// A gap value on the wrong side of the key is never a candidate. Only the earliest gap
			// is examined, since every gap holds the same MinValue.
			if (gapRank != 0 && gapRank > 0 != nextLarger) {
				inGap = false;
			}
			int count = cursor.CellCount();
			int expected = 0;
			while (cursor.MoveNext()) {
				int index = cursor.CurrentIndex();
				if (inGap) {
					if (index > expected) {
						if (gapRank == 0) {
							return expected + 1;
						}
						inGap = false;
						if (bestIndex < 0 || matcher.CompareValues(gapValue, best) < 0 == nextLarger) {
							bestIndex = expected;
							best = gapValue;
						}
					} else {
						expected++;
					}
				}
				Cell2 value = cursor.Current().Measure(context);
				if (value.DataType() == kind) {
					int rank = matcher.ComputeRank(value);
					if (rank == 0) {
						return index + 1;
					}
					if (rank > 0 == nextLarger) {
						if (bestIndex < 0 || matcher.CompareValues(value, best) < 0 == nextLarger) {
							bestIndex = index;
							best = value;
						}
					}
				}
			}
			// A gap remaining after the last listed cell is handled like an earlier gap: an exact
			// match returns its first index plus one, otherwise it competes as a nearest value.
			if (inGap && expected < count) {
				if (gapRank == 0) {
					return expected + 1;
				}
				if (bestIndex < 0 || matcher.CompareValues(gapValue, best) < 0 == nextLarger) {
					bestIndex = expected;
				}
			}
			return -bestIndex - 1;
		}
		while (cursor.MoveNext()) {
			Cell2 value = cursor.Current().Measure(context);
			if (value.DataType() == kind) {
				int rank = matcher.ComputeRank(value);
				if (rank == 0) {
					return cursor.CurrentIndex() + 1;
				}
				if (rank > 0 == nextLarger) {
					if (best == null || matcher.CompareValues(value, best) < 0 == nextLarger) {
						bestIndex = cursor.CurrentIndex();
						best = value;
					}
				}
			}
		}
		return -bestIndex - 1;
	}
	/// <summary>
	/// Dispatches a search over an already navigated cursor by match mode and search mode, and
	/// returns a 0-based index or a negative value. For reverse modes the cursor is expected to be
	/// reversed already, and the index is mapped back to forward order.
	/// </summary>
	private static int Search(ValueMatcher matcher, ICursor cursor, int matchMode, int searchMode, EvalContext context) {
		switch (matchMode) {
			case 0:
				switch (searchMode) {
					case 1:
						return LinearSearch(matcher, cursor, context);
					case -1: {
						int position = LinearSearch(matcher, cursor, context);
						if (position < 0) {
							return -1;
						}
						// For a reversed cursor of 10 cells, a hit at reversed index 2 is forward
						// index 7.
						return cursor.CellCount() - position - 1;
					}
					case -2:
					case 2:
						// Subtracting one makes an exact hit a 0-based index and keeps every miss
						// negative: a candidate of 3 becomes -4. The order is ascending only for
						// search mode 2, and the last equal cell is kept only for -2.
						return BinarySearch(matcher, cursor, context, searchMode == 2, true, searchMode != 2) - 1;
					default:
						return -1;
				}
			case -1:
			case 1:
				switch (searchMode) {
					case 1: {
						int found = FindNearest(matcher, cursor, context, matchMode == 1);
						if (found == 0) {
							return -1;
						}
						if (found >= 0) {
							return found - 1;
						}
						return -found - 1;
					}
					case -1: {
						int found = FindNearest(matcher, cursor, context, matchMode == 1);
						if (found == 0) {
							return -1;
						}
						if (found < 0) {
							// A negative found encodes -bestIndex-1, so CellCount + found gives
							// CellCount - bestIndex - 1, the mirrored forward index.
							return cursor.CellCount() + found;
						}
						return cursor.CellCount() - found;
					}
					case -2:
					case 2: {
						int found = BinarySearch(matcher, cursor, context, searchMode == 2, matchMode == -1, searchMode != 2);
						if (found == 0) {
							return -1;
						}
						if (found >= 0) {
							return found - 1;
						}
						return -found - 1;
					}
					default:
						return -1;
				}
			case 2:
				// Wildcard text patterns cannot be ordered, so they always use a linear scan;
				// other values in mode 2 are searched like exact mode 0.
				if (matcher.GetValueKind() == ValueKind4.String && ((WildcardFilter2)matcher).GetMatcher().HasWildcards()) {
					return LinearSearch(matcher, cursor, context);
				}
				return Search(matcher, cursor, 0, searchMode, context);
			default:
				return -1;
		}
	}
	/// <summary>
	/// Works like Search but builds its own matcher from the raw value, and for reverse search mode
	/// reverses the cursor itself.
	/// </summary>
	private static int SearchValue(Cell2 value, ICursor cursor, int matchMode, int searchMode, EvalContext context) {
		switch (matchMode) {
			case 0: {
				ValueMatcher matcher = new EntryFactory(0).Dispatch(11, value, context);
				switch (searchMode) {
					case 1:
						return LinearSearch(matcher, cursor, context);
					case -1: {
						int position = LinearSearch(matcher, cursor.CreateSequence(), context);
						if (position < 0) {
							return -1;
						}
						return cursor.CellCount() - position - 1;
					}
					case -2:
					case 2:
						return BinarySearch(matcher, cursor, context, searchMode == 2, matchMode == -1, searchMode != 2) - 1;
					default:
						return -1;
				}
			}
			case -1:
			case 1: {
				ValueMatcher matcher = new EntryFactory(0).Dispatch(11, value, context);
				switch (searchMode) {
					case 1: {
						int found = FindNearest(matcher, cursor, context, matchMode == 1);
						if (found > 0) {
							return found - 1;
						}
						return -found - 1;
					}
					case -1: {
						int found = FindNearest(matcher, cursor.CreateSequence(), context, matchMode == 1);
						if (found == 0) {
							return -1;
						}
						if (found < 0) {
							return cursor.CellCount() + found;
						}
						return cursor.CellCount() - found;
					}
					case -2:
					case 2: {
						int found = BinarySearch(matcher, cursor, context, searchMode == 2, matchMode == -1, searchMode != 2);
						if (found == 0) {
							return -1;
						}
						if (found >= 0) {
							return found - 1;
						}
						return -found - 1;
					}
					default:
						return -1;
				}
			}
			case 2: {
				ValueMatcher matcher = new EntryFactory(2).Dispatch(11, value, context);
				if (matcher.GetValueKind() == ValueKind4.String && ((WildcardFilter2)matcher).GetMatcher().HasWildcards()) {
					return LinearSearch(matcher, cursor, context);
				}
				return Search(matcher, cursor, 0, searchMode, context);
			}
			default:
				return -1;
		}
	}
	/// <summary>
	/// Base of the lazy cursors that run one search for each lookup value and read the answer from
	/// the return values. The second constructor copies the shared settings but not the caches, so
	/// each copy starts with empty caches.
	/// </summary>
	private abstract class SearchCursorBase : ForwardingNode {
		protected readonly ICursor returnValues;
		protected readonly Cell2 notFoundValue;
		protected readonly EvalContext context;
		protected readonly int matchMode;
		protected readonly ComparerKind Comparer;
		private Cell2 cachedKey;
		private Cell2 cachedResult;
		private Cell2 cachedValue;
		protected abstract int Compare(Cell2 value);
		protected abstract ICursor Source();
		internal SearchCursorBase(ICursor lookupValues, ICursor returnValues, Cell2 notFoundValue, int matchMode, EvalContext context) : base(lookupValues) {
			this.returnValues = returnValues;
			this.notFoundValue = notFoundValue;
			this.context = context;
			this.matchMode = matchMode;
			// Match mode 2 compares with EntryFactory(2) and every other mode with
			// EntryFactory(0), as the single-value path does.
			Comparer = new EntryFactory(this.matchMode == 2 ? 2 : 0);
		}
		protected SearchCursorBase(SearchCursorBase source, ICursor cursor) : base(cursor) {
			returnValues = source.returnValues;
			notFoundValue = source.notFoundValue;
			context = source.context;
			matchMode = source.matchMode;
			Comparer = source.Comparer;
		}
	}
	private sealed class SingleCursor : SearchCursorBase {
		private readonly ICursor lookupArray;
		private readonly int searchMode;
		/// <summary>
		/// For a reverse search the lookup values are read as a reversed sequence.
		/// </summary>
		internal SingleCursor(ICursor lookupValues, ICursor lookupArray, ICursor returnValues, Cell2 notFoundValue, int matchMode, int searchMode, EvalContext context) : base(searchMode == -1 ? lookupValues.CreateSequence() : lookupValues, returnValues, notFoundValue, matchMode, context) {
			this.lookupArray = lookupArray;
			this.searchMode = searchMode;
		}
		private SingleCursor(SingleCursor source, ICursor cursor) : base(source, cursor) {
			searchMode = source.searchMode;
			lookupArray = source.lookupArray;
		}
	}
	/// <summary>
	/// Lazy cursor that searches the lookup reference directly. Its flags combine 3 with the same
	/// mode bits that FindExactInReference and FindApproximateInReference use: 64 or 128 for match
	/// modes 1 and -1, and otherwise 32 or 16 by direction.
	/// </summary>
	private sealed class RangeCursor : SearchCursorBase {
		private readonly ReferenceOperand2 lookupReference;
		private readonly int cursorFlags;
		private readonly bool reverse;
		private ICursor lookupCursor;
		private bool isFirst = true;
		internal RangeCursor(ICursor lookupValues, ReferenceOperand2 lookupReference, ICursor returnValues, Cell2 notFoundValue, int matchMode, bool reverse, EvalContext context) : base(reverse ? lookupValues.CreateSequence() : lookupValues, returnValues, notFoundValue, matchMode, context) {
			this.lookupReference = lookupReference;
			this.reverse = reverse;
			int flags = 3;
			if (matchMode == 1) {
				flags |= 64;
			} else if (matchMode == -1) {
				flags |= 128;
			} else if (reverse) {
				flags |= 32;
			} else {
				flags |= 16;
			}
			cursorFlags = flags;
		}
		private RangeCursor(RangeCursor source, ICursor cursor) : base(source, cursor) {
			lookupReference = source.lookupReference;
			cursorFlags = source.cursorFlags;
			reverse = source.reverse;
			isFirst = source.isFirst;
			// A copy gets its own slice of the lookup cursor instead of sharing its position.
			if (source.lookupCursor != null) {
				lookupCursor = source.lookupCursor.Slice(context);
			}
		}
	}
	/// <summary>
	/// Lazy cursor that pairs every lookup value with one fixed value, used by BroadcastValue to
	/// spread an error over the result.
	/// </summary>
	private sealed class ValueCursor : ForwardingNode {
		private readonly Cell2 value;
		private readonly EvalContext context;
		private Cell2 cachedKey;
		private Cell2 cachedResult;
		internal ValueCursor(ICursor lookupValues, Cell2 value, EvalContext context) : base(lookupValues) {
			this.value = value;
			this.context = context;
		}
	}
}
