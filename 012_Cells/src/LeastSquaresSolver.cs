/*
 * Fits least-squares models for spreadsheet-style regression functions, and pairs two ranges for
 * resolver-driven statistics. FitRegression reads the known y and x cursors into double arrays and
 * takes logarithms of y for exponential fits. It then passes them to SolveLeastSquares, which adds
 * a ones column when a constant is wanted and drops columns that ColumnReducer reports as
 * dependent. It returns coefficients with the constant last, plus four statistic rows on request.
 * FitLinearModel runs FitRegression and evaluates the fitted model at new x values.
 * EvaluateArrayArguments walks two cursors in index order, feeding number pairs to an
 * IFunctionResolver, and ValidateDimensions checks their sizes before calling it; every member is
 * static and no state is shared.
 */
using System;

internal sealed class LeastSquaresSolver
{
	/// <summary>
	/// Indices that the cursors' MoveNext does not visit form gaps. Each cursor's gap value is read
	/// once from MinValue() and reused for every gap cell. A run where both cursors are in a gap is
	/// added with one AddRepeated call that carries the run length. A fault from a cell, from
	/// AddPair or from AddRepeated ends the walk at once. When no usable pair was seen, the result
	/// is InvalidValue, the blank fault or the resolver's empty result; otherwise it is
	/// resolver.GetResult().
	/// </summary>
	public static Cell2 EvaluateArrayArguments(EvalContext context, ICursor xCursor, ICursor yCursor, IFunctionResolver resolver)
	{
		// These are set from the resolver's blank value. A fault sets blankIsError, which makes a
		// non-number cell return that fault. A number sets blankIsNumber, which makes non-number
		// cells count as blankValue. Any other blank value, or none, leaves both flags false, so
		// pairs with non-number cells are not added.
		double blankValue = 0.0;
		bool blankIsError = false;
		bool blankIsNumber = false;
		// xIndex and yIndex hold each cursor's current index, and nextIndex is the first index not
		// yet consumed, so indices from nextIndex up to a cursor's current index are that cursor's
		// gap. The single exhausted flag is shared by both cursors: it is set when either runs
		// out, and a further run-out ends the loop.
		int xIndex = 0;
		bool exhausted = false;
		// The pending flags make each MinValue() read happen at most once. hasXFirst and hasYFirst
		// record that the read gave a number, which is kept in xFirst and yFirst. noXNumber and
		// noYNumber stay true until a number, or a blank counted as one, is seen on that side.
		bool xFirstPending = true;
		bool yFirstPending = true;
		bool noYNumber = true;
		bool noXNumber = true;
		bool hasXFirst = false;
		bool hasYFirst = false;
		double xFirst = 0.0;
		double yFirst = 0.0;
		int nextIndex = 0;
		Cell2 xValue;
		Cell2 yValue;
		Cell2 result;
		if (resolver.GetBlankValue() != null)
		{
			Cell2 blank = resolver.GetBlankValue();
			if (blank.IsFault())
			{
				blankIsError = true;
			}
			else if (blank.IsNumber())
			{
				blankIsNumber = true;
				blankValue = ((NumberValue)blank).ToDouble();
			}
		}
		// A single-cell x is paired with y's cell (0,0) without iterating. If both are numbers,
		// there is one AddPair followed by GetResult. Otherwise a fault is returned first, and a
		// non-number cell passing IsNonEmptySingleCell gives InvalidValue instead of the empty
		// result.
		if (xCursor.IsSingleCell())
		{
			xValue = xCursor.GetValue(0, 0).Evaluate(context);
			if (xValue.IsNumber())
			{
				yValue = yCursor.GetValue(0, 0).Evaluate(context);
				if (yValue.IsNumber())
				{
					result = resolver.AddPair(((NumberValue)xValue).ToDouble(), ((NumberValue)yValue).ToDouble());
					if (result != null && result.IsFault())
					{
						return result;
					}
					return resolver.GetResult();
				}
				if (yValue.IsFault())
				{
					return yValue;
				}
				if (IsNonEmptySingleCell(yCursor))
				{
					return ErrorValue.InvalidValue;
				}
				if (blankIsError)
				{
					return resolver.GetBlankValue();
				}
				return resolver.GetEmptyResult();
			}
			if (xValue.IsFault())
			{
				return xValue;
			}
			yValue = yCursor.GetValue(0, 0).Evaluate(context);
			if (yValue.IsFault())
			{
				return yValue;
			}
			// x was not a number here. InvalidValue is chosen if x's cell passes
			// IsNonEmptySingleCell, or if y is not of the Double kind and y's cell passes it.
			// Otherwise the blank fault or the empty result is returned.
			if (IsNonEmptySingleCell(xCursor) || (yValue.ErrorKind() != ValueKind4.Double && IsNonEmptySingleCell(yCursor)))
			{
				return ErrorValue.InvalidValue;
			}
			if (blankIsError)
			{
				return resolver.GetBlankValue();
			}
			return resolver.GetEmptyResult();
		}
		// Both cursors restart before the walk. A cursor with no visited cell starts with its
		// index at CellCount(), so its whole range counts as gap.
		xCursor.Reset();
		yCursor.Reset();
		if (xCursor.MoveNext())
		{
			xIndex = xCursor.CurrentIndex();
		}
		else
		{
			xIndex = xCursor.CellCount();
			exhausted = true;
		}
		int yIndex;
		if (yCursor.MoveNext())
		{
			yIndex = yCursor.CurrentIndex();
		}
		else
		{
			yIndex = yCursor.CellCount();
			exhausted = true;
		}
		// Each pass handles one of four cases by comparing xIndex and yIndex with nextIndex: both
		// in a gap, only x in a gap, only y in a gap, or both on visited cells. nextIndex then
		// moves past the consumed index, and each consumed cursor advances.
		while (true)
		{
			// x has a gap before xIndex, so its gap value is read now if it has not been read yet.
			if (xIndex > nextIndex)
			{
				if (xFirstPending)
				{
					xFirstPending = false;
					xValue = xCursor.MinValue().Evaluate(context);
					if (xValue.IsNumber())
					{
						noXNumber = false;
						hasXFirst = true;
						xFirst = ((NumberValue)xValue).ToDouble();
					}
					else
					{
						if (xValue.IsFault())
						{
							return xValue;
						}
						if (blankIsError)
						{
							return resolver.GetBlankValue();
						}
					}
				}
				// Both sides are in a gap, and the shared run ends at the smaller of xIndex and
				// yIndex. For example, nextIndex 2 with xIndex 5 and yIndex 5 adds the gap pair 3
				// times (indices 2 to 4), then pairs the two visited cells at index 5.
				if (yIndex > nextIndex)
				{
					if (yFirstPending)
					{
						yFirstPending = false;
						yValue = yCursor.MinValue().Evaluate(context);
						if (yValue.IsNumber())
						{
							noYNumber = false;
							hasYFirst = true;
							yFirst = ((NumberValue)yValue).ToDouble();
						}
						else
						{
							if (yValue.IsFault())
							{
								return yValue;
							}
							if (blankIsError)
							{
								return resolver.GetBlankValue();
							}
						}
					}
					if (yIndex == xIndex)
					{
						// A gap pair is added only when both gap values are numbers, or when a
						// numeric blank stands in for the missing one.
						if (blankIsNumber || (hasXFirst && hasYFirst))
						{
							result = resolver.AddRepeated(hasXFirst ? xFirst : blankValue, hasYFirst ? yFirst : blankValue, xIndex - nextIndex);
							if (result != null && result.IsFault())
							{
								return result;
							}
						}
						if (exhausted)
						{
							break;
						}
						xValue = xCursor.Current().Evaluate(context);
						if (xValue.IsFault())
						{
							return xValue;
						}
						// y is paired only once x counts as a number. When x does not, y is still
						// evaluated so that a fault in y is returned.
						if (blankIsNumber || xValue.IsNumber())
						{
							noXNumber = false;
							yValue = yCursor.Current().Evaluate(context);
							if (yValue.IsFault())
							{
								return yValue;
							}
							if (blankIsNumber || yValue.IsNumber())
							{
								noYNumber = false;
								result = resolver.AddPair(xValue.IsNumber() ? ((NumberValue)xValue).ToDouble() : blankValue, yValue.IsNumber() ? ((NumberValue)yValue).ToDouble() : blankValue);
								if (result != null && result.IsFault())
								{
									return result;
								}
							}
						}
						else
						{
							if (blankIsError)
							{
								return resolver.GetBlankValue();
							}
							yValue = yCursor.Current().Evaluate(context);
							if (yValue.IsFault())
							{
								return yValue;
							}
						}
						// Both cursors consumed index xIndex. If x runs out and its CellCount
						// equals nextIndex, nothing is left. Otherwise the remainder becomes a gap
						// that runs up to CellCount.
						nextIndex = xIndex + 1;
						if (xCursor.MoveNext())
						{
							xIndex = xCursor.CurrentIndex();
						}
						else
						{
							exhausted = true;
							xIndex = xCursor.CellCount();
							if (xIndex == nextIndex)
							{
								break;
							}
						}
						// If y cannot advance and a cursor has already run out, the loop ends.
						// Otherwise y's remainder becomes a gap that runs up to its CellCount.
						if (yCursor.MoveNext())
						{
							yIndex = yCursor.CurrentIndex();
							continue;
						}
						if (exhausted)
						{
							break;
						}
						exhausted = true;
						yIndex = yCursor.CellCount();
						continue;
					}
					// y's gap reaches past xIndex. The shared gap is added up to xIndex, then x's
					// visited cell is paired with y's gap value, and only x advances.
					if (yIndex > xIndex)
					{
						if (blankIsNumber || (hasXFirst && hasYFirst))
						{
							result = resolver.AddRepeated(hasXFirst ? xFirst : blankValue, hasYFirst ? yFirst : blankValue, xIndex - nextIndex);
							if (result != null && result.IsFault())
							{
								return result;
							}
						}
						xValue = xCursor.Current().Evaluate(context);
						if (xValue.IsFault())
						{
							return xValue;
						}
						if (blankIsNumber || xValue.IsNumber())
						{
							noXNumber = false;
							if (blankIsNumber || hasYFirst)
							{
								result = resolver.AddPair(xValue.IsNumber() ? ((NumberValue)xValue).ToDouble() : blankValue, hasYFirst ? yFirst : blankValue);
								if (result != null && result.IsFault())
								{
									return result;
								}
							}
						}
						else if (blankIsError)
						{
							return resolver.GetBlankValue();
						}
						nextIndex = xIndex + 1;
						if (xCursor.MoveNext())
						{
							xIndex = xCursor.CurrentIndex();
							continue;
						}
						exhausted = true;
						xIndex = xCursor.CellCount();
						if (xIndex != nextIndex)
						{
							continue;
						}
						break;
					}
					// Here yIndex lies before xIndex, so the shared gap ends at yIndex, y's
					// visited cell pairs with x's gap value, and only y advances. Example:
					// nextIndex 0, yIndex 2 and xIndex 4 add the gap pair twice, pair index 2 and
					// set nextIndex to 3.
					if (blankIsNumber || (hasXFirst && hasYFirst))
					{
						result = resolver.AddRepeated(hasXFirst ? xFirst : blankValue, hasYFirst ? yFirst : blankValue, yIndex - nextIndex);
						if (result != null && result.IsFault())
						{
							return result;
						}
					}
					yValue = yCursor.Current().Evaluate(context);
					if (yValue.IsFault())
					{
						return yValue;
					}
					if (blankIsNumber || yValue.IsNumber())
					{
						noYNumber = false;
						if (blankIsNumber || hasXFirst)
						{
							result = resolver.AddPair(hasXFirst ? xFirst : blankValue, yValue.IsNumber() ? ((NumberValue)yValue).ToDouble() : blankValue);
							if (result != null && result.IsFault())
							{
								return result;
							}
						}
					}
					else if (blankIsError)
					{
						return resolver.GetBlankValue();
					}
					nextIndex = yIndex + 1;
					if (yCursor.MoveNext())
					{
						yIndex = yCursor.CurrentIndex();
						continue;
					}
					exhausted = true;
					yIndex = yCursor.CellCount();
					if (yIndex != nextIndex)
					{
						continue;
					}
					break;
				}
				// Only x is in a gap, and y is not past nextIndex, so y's visited cell is paired
				// with x's gap value and y advances.
				yValue = yCursor.Current().Evaluate(context);
				if (yValue.IsFault())
				{
					return yValue;
				}
				if (blankIsNumber || yValue.IsNumber())
				{
					noYNumber = false;
					if (blankIsNumber || hasXFirst)
					{
						result = resolver.AddPair(hasXFirst ? xFirst : blankValue, yValue.IsNumber() ? ((NumberValue)yValue).ToDouble() : blankValue);
						if (result != null && result.IsFault())
						{
							return result;
						}
					}
				}
				else if (blankIsError)
				{
					return resolver.GetBlankValue();
				}
				nextIndex = yIndex + 1;
				if (yCursor.MoveNext())
				{
					yIndex = yCursor.CurrentIndex();
					continue;
				}
				exhausted = true;
				yIndex = yCursor.CellCount();
				if (yIndex != nextIndex)
				{
					continue;
				}
				break;
			}
			// Only y is in a gap. x's visited cell pairs with y's gap value, which is read from
			// MinValue() here if it was not read yet, and x advances.
			if (yIndex > nextIndex)
			{
				xValue = xCursor.Current().Evaluate(context);
				if (xValue.IsFault())
				{
					return xValue;
				}
				if (blankIsNumber || xValue.IsNumber())
				{
					noXNumber = false;
					if (yFirstPending)
					{
						yFirstPending = false;
						yValue = yCursor.MinValue();
						if (yValue.IsNumber())
						{
							noYNumber = false;
							hasYFirst = true;
							yFirst = ((NumberValue)yValue).ToDouble();
						}
						else if (yValue.IsFault())
						{
							return yValue;
						}
					}
					if (blankIsNumber || hasYFirst)
					{
						result = resolver.AddPair(xValue.IsNumber() ? ((NumberValue)xValue).ToDouble() : blankValue, hasYFirst ? yFirst : blankValue);
						if (result != null && result.IsFault())
						{
							return result;
						}
					}
					else if (blankIsError)
					{
						return resolver.GetBlankValue();
					}
				}
				else
				{
					if (blankIsError)
					{
						return resolver.GetBlankValue();
					}
					if (yFirstPending)
					{
						yFirstPending = false;
						yValue = yCursor.MinValue();
						if (yValue.IsNumber())
						{
							noYNumber = false;
							hasYFirst = true;
							yFirst = ((NumberValue)yValue).ToDouble();
						}
						else if (yValue.IsFault())
						{
							return yValue;
						}
						if (blankIsNumber || hasYFirst)
						{
							result = resolver.AddPair(blankValue, hasYFirst ? yFirst : blankValue);
							if (result != null && result.IsFault())
							{
								return result;
							}
						}
					}
				}
				nextIndex = xIndex + 1;
				if (xCursor.MoveNext())
				{
					xIndex = xCursor.CurrentIndex();
					continue;
				}
				exhausted = true;
				xIndex = xCursor.CellCount();
				if (xIndex != nextIndex)
				{
					continue;
				}
				break;
			}
			// Both cursors sit on visited cells at the same index and pair directly. When x is not
			// a number, y is still evaluated, so a fault in y is returned and a number in y still
			// clears noYNumber.
			xValue = xCursor.Current().Evaluate(context);
			if (xValue.IsFault())
			{
				return xValue;
			}
			if (blankIsNumber || xValue.IsNumber())
			{
				noXNumber = false;
				yValue = yCursor.Current().Evaluate(context);
				if (yValue.IsFault())
				{
					return yValue;
				}
				if (blankIsNumber || yValue.IsNumber())
				{
					noYNumber = false;
					result = resolver.AddPair(xValue.IsNumber() ? ((NumberValue)xValue).ToDouble() : blankValue, yValue.IsNumber() ? ((NumberValue)yValue).ToDouble() : blankValue);
					if (result != null && result.IsFault())
					{
						return result;
					}
				}
				else if (blankIsError)
				{
					return resolver.GetBlankValue();
				}
			}
			else
			{
				if (blankIsError)
				{
					return resolver.GetBlankValue();
				}
				yValue = yCursor.Current().Evaluate(context);
				if (yValue.IsNumber())
				{
					noYNumber = false;
				}
				else if (yValue.IsFault())
				{
					return yValue;
				}
			}
			// The advance works as in the equal case of the both-gap branch: x first, then y. The
			// loop ends once x is finished exactly at nextIndex, or once both cursors have run
			// out.
			nextIndex = xIndex + 1;
			if (xCursor.MoveNext())
			{
				xIndex = xCursor.CurrentIndex();
			}
			else
			{
				exhausted = true;
				xIndex = xCursor.CellCount();
				if (xIndex == nextIndex)
				{
					break;
				}
			}
			if (yCursor.MoveNext())
			{
				yIndex = yCursor.CurrentIndex();
			}
			else
			{
				if (exhausted)
				{
					break;
				}
				exhausted = true;
				yIndex = yCursor.CellCount();
			}
		}
		// No number was seen on x. InvalidValue comes from a single x cell passing
		// IsNonEmptySingleCell, or, if y also had no number, from such a y cell. Otherwise the
		// resolver's empty result is returned.
		if (noXNumber)
		{
			if (blankIsError)
			{
				return resolver.GetBlankValue();
			}
			if (IsNonEmptySingleCell(xCursor) || (noYNumber && IsNonEmptySingleCell(yCursor)))
			{
				return ErrorValue.InvalidValue;
			}
			return resolver.GetEmptyResult();
		}
		if (noYNumber)
		{
			if (blankIsError)
			{
				return resolver.GetBlankValue();
			}
			if (IsNonEmptySingleCell(yCursor))
			{
				return ErrorValue.InvalidValue;
			}
			return resolver.GetEmptyResult();
		}
		return resolver.GetResult();
	}

	/// <summary>
	/// Returns true only for a single-cell cursor whose Context() converts to a nonzero int.
	/// </summary>
	private static bool IsNonEmptySingleCell(ICursor cursor)
	{
		if (cursor.IsSingleCell())
		{
			return (int)cursor.Context() != 0;
		}
		return false;
	}

	/// <summary>
	/// Returns null when the cursor fails that test or its value is a number. Otherwise it returns
	/// the value's own fault, or InvalidValue for any other value.
	/// </summary>
	private static Cell2 GetSingleCellError(ICursor cursor, EvalContext context)
	{
		if (cursor.IsSingleCell() && (int)cursor.Context() != 0)
		{
			Cell2 value = cursor.GetValue(0, 0).Evaluate(context);
			if (value.IsNumber())
			{
				return null;
			}
			if (value.IsFault())
			{
				return value;
			}
			return ErrorValue.InvalidValue;
		}
		return null;
	}

	/// <summary>
	/// Requires both ranges to hold the same number of cells, and returns NotAvailable if they
	/// differ. It derives degreesOfFreedom from x's shape and hands it to ConstantResultFactory
	/// before the pair walk. Examples: 5 rows by 1 column gives 4, 1 row by 6 columns gives 5, and
	/// 3 rows by 4 columns gives 2 × 3 = 6.
	/// </summary>
	public static Cell2 ValidateDimensions(ICursor xCursor, ICursor yCursor, EvalContext context)
	{
		if (xCursor.CellCount() != yCursor.CellCount())
		{
			return ErrorValue.NotAvailable;
		}
		int degreesOfFreedom = 0;
		if (xCursor.RowCount() > 1)
		{
			degreesOfFreedom = ((xCursor.ColumnCount() <= 1) ? (xCursor.RowCount() - 1) : ((xCursor.RowCount() - 1) * (xCursor.ColumnCount() - 1)));
		}
		else
		{
			// A single x cell gives no count. The first error from GetSingleCellError, checked on
			// x and then on y, is returned; if there is none, the result is NotAvailable.
			if (xCursor.ColumnCount() <= 1)
			{
				Cell2 error = GetSingleCellError(xCursor, context);
				if (error != null)
				{
					return error;
				}
				error = GetSingleCellError(yCursor, context);
				if (error != null)
				{
					return error;
				}
				return ErrorValue.NotAvailable;
			}
			degreesOfFreedom = xCursor.ColumnCount() - 1;
		}
		return EvaluateArrayArguments(context, xCursor, yCursor, new ConstantResultFactory(degreesOfFreedom));
	}

	/// <summary>
	/// Evaluates a fitted model at new x values, using coefficients from FitRegression without
	/// statistics. A number result means the single-observation case, which scales y directly. Two
	/// coefficients mean one variable: element 0 times x plus element 1, or for exponential fits
	/// element 1 times element 0 raised to x. More coefficients are applied one per variable, with
	/// the constant last in the array. arrayResult chooses an array of results over a single
	/// number.
	/// </summary>
	public static Cell2 FitLinearModel(ICursor knownY, ICursor knownX, ICursor newX, EvalContext context, bool withConstant, bool exponential, bool arrayResult)
	{
		if (knownY == null)
		{
			return ErrorValue.InvalidValue;
		}
		// A single-cell knownX equal to ArgumentSentinels.Empty2 counts as omitted. Otherwise,
		// when newX is given and knownX has a different orientation from knownY, knownX must match
		// newX's column count (column-wise y) or row count (row-wise y), or InvalidReference is
		// returned. When newX is omitted, knownX is reused.
		if (knownX != null)
		{
			if (knownX.IsSingleCell() && knownX.GetValue(0, 0) == ArgumentSentinels.Empty2)
			{
				knownX = null;
			}
			else if (newX != null)
			{
				if (knownY.IsColumnWise())
				{
					if (!knownX.IsColumnWise() && knownX.ColumnCount() != newX.ColumnCount())
					{
						return ErrorValue.InvalidReference;
					}
				}
				else if (knownY.IsRowWise() && !knownX.IsRowWise() && knownX.RowCount() != newX.RowCount())
				{
					return ErrorValue.InvalidReference;
				}
			}
			else
			{
				newX = knownX;
			}
		}
		Cell2 result = FitRegression(knownY, knownX, context, withConstant, false, exponential);
		if (result.IsFault())
		{
			return result;
		}
		// A number here means y had one observation. With a constant, the first y value is
		// returned as it is. Otherwise the result is y / knownX × newX, with newX defaulting to 1,
		// or y raised to newX / knownX for exponential fits. For example, y 6, knownX 2 and newX 3
		// give 9. A zero knownX returns FitRegression's result unchanged.
		if (result.IsNumber())
		{
			NumberValue first = knownY.GetValue(0, 0).Resolve(context, ArgFlags.None);
			if (withConstant)
			{
				return first;
			}
			double yValue = first.ToDouble();
			double xValue;
			if (newX != null)
			{
				Cell2 newValue = newX.GetValue(0, 0).Evaluate(context);
				if (newValue.IsFault())
				{
					return newValue;
				}
				NumberValue number = newValue.Resolve(context, ArgFlags.None);
				if (number == null)
				{
					return ErrorValue.InvalidValue;
				}
				xValue = number.ToDouble();
			}
			else
			{
				xValue = 1.0;
			}
			if (knownX != null)
			{
				double divisor = knownX.GetValue(0, 0).Resolve(context, ArgFlags.None).ToDouble();
				if (divisor == 0.0)
				{
					return result;
				}
				return new NumberValue(exponential ? Math.Pow(yValue, xValue / divisor) : (yValue / divisor * xValue));
			}
			return new NumberValue(exponential ? Math.Pow(yValue, xValue) : (yValue * xValue));
		}
		// Row 0 of the result holds the coefficients, with the last variable first and the
		// constant in the final slot.
		IValueArray coefficients = ((IReaderSource)result.GetBoxedCode()).GetReader(0);
		// This is the one-variable case. With slope 2 and intercept 1, x = 3 gives 2 × 3 + 1 = 7,
		// or 2³ × 1 = 8 for an exponential fit.
		if (coefficients.Length() == 2)
		{
			double slope = ((NumberValue)coefficients.GetElement(0)).ToDouble();
			double intercept = ((NumberValue)coefficients.GetElement(1)).ToDouble();
			if (newX != null)
			{
				result = newX.GetValue(0, 0).Evaluate(context);
				if (result.IsFault())
				{
					return result;
				}
				// Even for array results, newX's first cell must be a Double. Any other kind gives
				// InvalidValue before the array is read.
				if (result.ErrorKind() != ValueKind4.Double)
				{
					return ErrorValue.InvalidValue;
				}
				if (!arrayResult)
				{
					return new NumberValue(exponential ? (Math.Pow(slope, ((NumberValue)result).ToDouble()) * intercept) : (slope * ((NumberValue)result).ToDouble() + intercept));
				}
				int columnCount = newX.ColumnCount();
				double[][] inputs = new double[newX.RowCount()][];
				for (int i = 0; i < inputs.Length; i++)
				{
					inputs[i] = new double[columnCount];
				}
				newX.Reset();
				CopyOptions options = new CopyOptions();
				options.SetFlags(ArgFlags.None);
				options.SetDefaultError(ErrorValue.InvalidValue);
				options.SetBlankError(true, ErrorValue.InvalidValue);
				// ConvertFromMatrix returns null on success here, and any other return becomes
				// InvalidValue.
				if (newX.ConvertFromMatrix(inputs, context, options) != null)
				{
					return ErrorValue.InvalidValue;
				}
				double[][] outputs = new double[inputs.Length][];
				for (int j = 0; j < outputs.Length; j++)
				{
					double[] inputRow = inputs[j];
					double[] outputRow = new double[inputRow.Length];
					outputs[j] = outputRow;
					for (int k = 0; k < inputRow.Length; k++)
					{
						outputRow[k] = (exponential ? (Math.Pow(slope, inputRow[k]) * intercept) : (slope * inputRow[k] + intercept));
					}
				}
				return new ArrayResult(new ArrayData(outputs));
			}
			// Without newX, the x values are positions 1, 2, 3 and so on, counted row by row
			// across knownY's shape. A 2 × 2 knownY gets positions 1 and 2 in its first row and 3
			// and 4 in its second.
			double[][] values = new double[knownY.RowCount()][];
			int knownColumnCount = knownY.ColumnCount();
			int position = 1;
			for (int l = 0; l < values.Length; l++)
			{
				double[] row = new double[knownColumnCount];
				values[l] = row;
				for (int m = 0; m < row.Length; m++)
				{
					row[m] = (exponential ? (Math.Pow(slope, position) * intercept) : (slope * (double)position + intercept));
					position++;
				}
			}
			return new ArrayResult(new ArrayData(values));
		}
		// This is the multi-variable case. A missing newX is replaced by a one-dimensional
		// ArrayCell of positions 1 to n along knownY's orientation.
		if (newX == null)
		{
			double[] positions = ((!knownY.IsRowWise()) ? new double[knownY.RowCount()] : new double[knownY.ColumnCount()]);
			for (int n = 0; n < positions.Length; n++)
			{
				positions[n] = (double)n + 1.0;
			}
			newX = new ArrayCell(new DoubleArray(positions), knownY.IsRowWise(), 0, positions.Length, ValueKind4.Array, ArgumentSentinels.Empty2, 0, false, false);
		}
		// For a single number, the total starts from the constant and adds, or multiplies in, one
		// term per variable. Input index i uses coefficient Length − 2 − i, because coefficients
		// are stored last variable first. With coefficients [b2, b1, c], inputs x1 and x2 give c +
		// b1·x1 + b2·x2. Variables lie along newX's rows when knownY is row-wise, and along its
		// columns otherwise.
		if (!arrayResult)
		{
			double total = ((NumberValue)coefficients.GetElement(coefficients.Length() - 1)).ToDouble();
			bool byRow = false;
			int inputCount;
			if (knownY.IsRowWise())
			{
				byRow = true;
				inputCount = newX.RowCount();
			}
			else
			{
				byRow = false;
				inputCount = newX.ColumnCount();
			}
			for (int index = 0; index < inputCount; index++)
			{
				Cell2 input = (byRow ? newX.GetValue(index, 0) : newX.GetValue(0, index)).Evaluate(context);
				if (input.IsFault())
				{
					return input;
				}
				if (input.ErrorKind() != ValueKind4.Double)
				{
					return ErrorValue.InvalidValue;
				}
				if (exponential)
				{
					total *= Math.Pow(((NumberValue)coefficients.GetElement(coefficients.Length() - 2 - index)).ToDouble(), ((NumberValue)input).ToDouble());
				}
				else
				{
					total += ((NumberValue)coefficients.GetElement(coefficients.Length() - 2 - index)).ToDouble() * ((NumberValue)input).ToDouble();
				}
			}
			return new NumberValue(total);
		}
		double[][] matrix = new double[newX.RowCount()][];
		int matrixColumns = newX.ColumnCount();
		for (int r = 0; r < matrix.Length; r++)
		{
			matrix[r] = new double[matrixColumns];
		}
		newX.Reset();
		CopyOptions matrixOptions = new CopyOptions();
		matrixOptions.SetFlags(ArgFlags.None);
		matrixOptions.SetDefaultError(ErrorValue.InvalidValue);
		matrixOptions.SetBlankError(true, ErrorValue.InvalidValue);
		if (newX.ConvertFromMatrix(matrix, context, matrixOptions) != null)
		{
			return ErrorValue.InvalidValue;
		}
		// factors reverses the coefficient order, so factors[f] belongs to variable f and the
		// constant is left out.
		double[] factors = new double[coefficients.Length() - 1];
		for (int f = 0; f < coefficients.Length() - 1; f++)
		{
			factors[f] = ((NumberValue)coefficients.GetElement(coefficients.Length() - 2 - f)).ToDouble();
		}
		double constant = ((NumberValue)coefficients.GetElement(coefficients.Length() - 1)).ToDouble();
		// With a row-wise knownY, each column of newX is one observation with its variables down
		// the rows, giving one result per column. Otherwise each row of newX is one observation.
		if (knownY.IsRowWise())
		{
			double[] columnResults = new double[matrixColumns];
			for (int c = 0; c < matrixColumns; c++)
			{
				double value = constant;
				if (exponential)
				{
					for (int p = 0; p < matrix.Length; p++)
					{
						value *= Math.Pow(factors[p], matrix[p][c]);
					}
				}
				else
				{
					for (int q = 0; q < matrix.Length; q++)
					{
						value += factors[q] * matrix[q][c];
					}
				}
				columnResults[c] = value;
			}
			return new Alternation(new DoubleArray(columnResults), false, 0, columnResults.Length, 0, 1, ArgumentSentinels.Empty2);
		}
		double[] rowResults = new double[matrix.Length];
		for (int s = 0; s < rowResults.Length; s++)
		{
			double[] matrixRow = matrix[s];
			double value = constant;
			if (exponential)
			{
				for (int u = 0; u < matrixRow.Length; u++)
				{
					value *= Math.Pow(factors[u], matrixRow[u]);
				}
			}
			else
			{
				for (int w = 0; w < matrixRow.Length; w++)
				{
					value += factors[w] * matrixRow[w];
				}
			}
			rowResults[s] = value;
		}
		return new Alternation(new DoubleArray(rowResults), true, 0, rowResults.Length, 0, 1, ArgumentSentinels.Empty2);
	}

	/// <summary>
	/// The shape decides the x layout. A multi-row, multi-column y needs an x of the same size, and
	/// both are flattened into one variable. A single-column y takes x as a matrix with one row per
	/// observation (rowMajor). A single-row y takes each x row as one variable, and a missing x
	/// becomes positions 1 to n. Mismatched counts give InvalidReference, and faults from reading
	/// are returned as they are.
	/// </summary>
	public static Cell2 FitRegression(ICursor knownY, ICursor knownX, EvalContext context, bool withConstant, bool withStatistics, bool exponential)
	{
		int count = knownY.RowCount();
		CopyOptions options = new CopyOptions();
		options.SetFlags(ArgFlags.None);
		options.SetDefaultError(ErrorValue.InvalidValue);
		options.SetBlankError(true, ErrorValue.InvalidValue);
		bool rowMajor = false;
		double[] yValues;
		double[][] xValues;
		if (count > 1)
		{
			if (knownX != null)
			{
				if (knownX.RowCount() != count)
				{
					return ErrorValue.InvalidReference;
				}
				if (knownY.ColumnCount() > 1)
				{
					if (knownX.ColumnCount() != knownY.ColumnCount())
					{
						return ErrorValue.InvalidReference;
					}
					count *= knownY.ColumnCount();
					yValues = new double[count];
					knownY.Reset();
					Cell2 result = knownY.ConvertFromArray(yValues, context, options);
					if (result.IsFault())
					{
						return result;
					}
					double[] row = new double[count];
					knownX.Reset();
					result = knownX.ConvertFromArray(row, context, options);
					if (result.IsFault())
					{
						return result;
					}
					xValues = new double[1][] { row };
				}
				else
				{
					yValues = new double[count];
					knownY.Reset();
					Cell2 result = knownY.ConvertFromArray(yValues, context, options);
					if (result.IsFault())
					{
						return result;
					}
					xValues = new double[count][];
					int columnCount = knownX.ColumnCount();
					for (int i = 0; i < count; i++)
					{
						xValues[i] = new double[columnCount];
					}
					knownX.Reset();
					result = knownX.ConvertFromMatrix(xValues, context, options);
					if (result != null)
					{
						return result;
					}
					rowMajor = true;
				}
			}
			else
			{
				yValues = new double[knownY.CellCount()];
				knownY.Reset();
				Cell2 result = knownY.ConvertFromArray(yValues, context, options);
				if (result.IsFault())
				{
					return result;
				}
				double[] positions = new double[yValues.Length];
				for (int j = 0; j < positions.Length; j++)
				{
					positions[j] = (double)j + 1.0;
				}
				xValues = new double[1][] { positions };
			}
		}
		else
		{
			count = knownY.ColumnCount();
			if (knownX != null)
			{
				if (knownX.ColumnCount() != count)
				{
					return ErrorValue.InvalidReference;
				}
				yValues = new double[count];
				knownY.Reset();
				Cell2 result = knownY.ConvertFromArray(yValues, context, options);
				if (result.IsFault())
				{
					return result;
				}
				xValues = new double[knownX.RowCount()][];
				for (int k = 0; k < xValues.Length; k++)
				{
					xValues[k] = new double[count];
				}
				knownX.Reset();
				result = knownX.ConvertFromMatrix(xValues, context, options);
				if (result != null)
				{
					return result;
				}
			}
			else
			{
				yValues = new double[count];
				knownY.Reset();
				Cell2 result = knownY.ConvertFromArray(yValues, context, options);
				if (result.IsFault())
				{
					return result;
				}
				double[] positions = new double[yValues.Length];
				for (int l = 0; l < positions.Length; l++)
				{
					positions[l] = (double)l + 1.0;
				}
				xValues = new double[1][] { positions };
			}
		}
		// Exponential fits regress ln y, so any y at or below zero gives NumberInvalid.
		if (exponential)
		{
			for (int m = 0; m < yValues.Length; m++)
			{
				if (yValues[m] <= 0.0)
				{
					return ErrorValue.NumberInvalid;
				}
				yValues[m] = Math.Log(yValues[m]);
			}
		}
		// A single observation is not solved as a system. Without a constant and with a nonzero x,
		// the slope is y / x; for example, y 8 and x 2 give 4. The exponential form gives y raised
		// to 1 / x, which undoes the log. A zero x, or a constant, falls back to 0, or to 1 for
		// exponential fits.
		if (yValues.Length == 1)
		{
			if (!withConstant)
			{
				double divisor = xValues[0][0];
				if (divisor != 0.0)
				{
					return new NumberValue(exponential ? Math.Pow(Math.Exp(yValues[0]), 1.0 / divisor) : (yValues[0] / divisor));
				}
			}
			if (!exponential)
			{
				return NumberValue.Zero;
			}
			return NumberValue.One;
		}
		IValueArray[] results = SolveLeastSquares(yValues, xValues, rowMajor, withConstant, withStatistics);
		// The coefficients were fitted to ln y, so Math.Exp turns them back into the multiplier
		// and bases of the exponential model. The statistics rows keep their log-scale values.
		if (exponential)
		{
			double[] coefficients = ((DoubleArray)results[0]).GetValues();
			for (int n = 0; n < coefficients.Length; n++)
			{
				coefficients[n] = Math.Exp(coefficients[n]);
			}
		}
		// The result has one row of coefficients, or five rows when statistics were requested, and
		// its width is the coefficient count.
		return new ArrayResult(new SegmentCollection(results), 0, results.Length, 0, results[0].Length(), ErrorValue.NotAvailable);
	}

	/// <summary>
	/// xValues arrives either row-major (xValues[observation][variable]) or column-major
	/// (xValues[variable][observation]). Dependent columns are removed using ColumnReducer's
	/// diagonal. The kept columns are solved through the inverse of its upper triangle times its
	/// transposed orthogonal factor. The estimates are then scattered into an array of length
	/// variableCount + 1, with the constant last and zeros for dropped variables.
	/// </summary>
	private static IValueArray[] SolveLeastSquares(double[] yValues, double[][] xValues, bool rowMajor, bool withConstant, bool withStatistics)
	{
		int count = yValues.Length;
		int variableCount;
		int[] selected = null;
		// With a constant, a column of ones is put first and the layout becomes column-major,
		// which copies every row-major value into new columns. Row-major input without a constant
		// is transposed only when there are more variables than observations.
		if (rowMajor)
		{
			variableCount = xValues[0].Length;
			if (withConstant)
			{
				double[][] columns = new double[variableCount + 1][];
				columns[0] = new double[count];
				ArrayHelper.Fill(columns[0], 0, count, 1.0);
				for (int i = 0; i < variableCount; i++)
				{
					double[] column = new double[count];
					columns[i + 1] = column;
					for (int j = 0; j < count; j++)
					{
						column[j] = xValues[j][i];
					}
				}
				xValues = columns;
				rowMajor = false;
			}
			else if (variableCount > count)
			{
				xValues = Transpose(xValues);
				rowMajor = false;
			}
		}
		else
		{
			variableCount = xValues.Length;
			if (withConstant)
			{
				double[][] columns = new double[variableCount + 1][];
				columns[0] = new double[count];
				ArrayHelper.Fill(columns[0], 0, count, 1.0);
				Array.Copy(xValues, 0, columns, 1, variableCount);
				xValues = columns;
			}
		}
		// There are more columns than observations, so SelectIndependent returns column indices
		// and only the first count of them are kept. selected records their original indices so
		// that coefficients can be placed later.
		if (!rowMajor && xValues.Length > count)
		{
			selected = ColumnReducer.SelectIndependent(xValues, withConstant);
			double[][] reduced = new double[count][];
			for (int k = 0; k < count; k++)
			{
				reduced[k] = xValues[selected[k]];
			}
			xValues = reduced;
		}
		ColumnReducer reducer = new ColumnReducer(xValues, !rowMajor);
		double[] diagonal = reducer.GetDiagonal();
		IntList removed = null;
		// Any diagonal entry with magnitude below 1E-12 triggers one rebuild with the columns in
		// reversed order, with the ones column staying first when it exists. Each small entry at u
		// is recorded as index diagonal.Length − u − 1, and scanning u downward keeps removed in
		// ascending order. The loop always stops after the first small entry.
		for (int d = 0; d < diagonal.Length; d++)
		{
			if (!(Math.Abs(diagonal[d]) < 1E-12))
			{
				continue;
			}
			double[][] reordered;
			if (rowMajor)
			{
				reordered = new double[variableCount][];
				for (int m = 0; m < variableCount; m++)
				{
					double[] column = new double[count];
					reordered[m] = column;
					for (int n = 0; n < count; n++)
					{
						column[n] = xValues[n][variableCount - 1 - m];
					}
				}
			}
			else
			{
				reordered = new double[xValues.Length][];
				if (withConstant)
				{
					reordered[0] = xValues[0];
					for (int s = 1; s < xValues.Length; s++)
					{
						reordered[s] = xValues[xValues.Length - s];
					}
				}
				else
				{
					for (int s = 0; s < xValues.Length; s++)
					{
						reordered[s] = xValues[xValues.Length - 1 - s];
					}
				}
			}
			reducer = new ColumnReducer(reordered, true);
			diagonal = reducer.GetDiagonal();
			for (int u = diagonal.Length - 1; u > -1; u--)
			{
				if (Math.Abs(diagonal[u]) < 1E-12)
				{
					if (removed == null)
					{
						removed = new IntList(diagonal.Length - 1);
					}
					removed.Add(diagonal.Length - u - 1);
				}
			}
			// Row-major input was rewritten column-major in reversed order. Reversing it back
			// restores the original column order and the column-major layout.
			if (!rowMajor)
			{
				break;
			}
			xValues = reordered;
			for (int w = xValues.Length / 2 - 1; w > -1; w--)
			{
				double[] swap = xValues[w];
				xValues[w] = xValues[xValues.Length - 1 - w];
				xValues[xValues.Length - 1 - w] = swap;
			}
			rowMajor = false;
			break;
		}
		// Builds the list of kept indices, filling it from the end and skipping each removed
		// index. For example, 4 columns with removed {1} give selected {0, 2, 3}. When selected
		// already exists, the same skip is applied to positions within it.
		if (removed != null)
		{
			if (selected == null)
			{
				selected = new int[diagonal.Length - removed.GetCount()];
				int target = selected.Length - 1;
				int source = xValues.Length - 1;
				for (int k = removed.GetCount() - 1; k > -1; k--)
				{
					for (int limit = removed[k]; source > limit; )
					{
						selected[target--] = source--;
					}
					source--;
				}
				while (target >= 0)
				{
					selected[target] = target--;
				}
			}
			else
			{
				int[] remaining = new int[diagonal.Length - removed.GetCount()];
				int target = remaining.Length - 1;
				int source = selected.Length - 1;
				for (int k = removed.GetCount() - 1; k > -1; k--)
				{
					for (int limit = removed[k]; source > limit; )
					{
						remaining[target--] = selected[source--];
					}
					source--;
				}
				while (target >= 0)
				{
					remaining[target] = selected[target--];
				}
				selected = remaining;
			}
			double[][] kept = new double[selected.Length][];
			for (int k = 0; k < kept.Length; k++)
			{
				kept[k] = xValues[selected[k]];
			}
			xValues = kept;
			reducer = new ColumnReducer(xValues, !rowMajor);
		}
		// Each estimate is one row of solver dotted with y, giving one estimate per kept column.
		double[][] solver = Multiply(Invert(reducer.GetUpperTriangle()), reducer.GetTransposedOrthogonal());
		double[] estimates = new double[solver.Length];
		for (int i = 0; i < solver.Length; i++)
		{
			double[] solverRow = solver[i];
			double sum = 0.0;
			for (int j = 0; j < solverRow.Length; j++)
			{
				sum += solverRow[j] * yValues[j];
			}
			estimates[i] = sum;
		}
		// Estimates are stored in reverse order. With a constant, estimates [c, b1, b2] become
		// coefficients [b2, b1, c]; without one, the last slot stays 0. When selected is set,
		// estimate i goes to the slot of its original column.
		double[] coefficients = new double[variableCount + 1];
		if (selected != null)
		{
			ArrayHelper.Fill(coefficients, 0, coefficients.Length, 0.0);
			if (withConstant)
			{
				for (int i = 0; i < selected.Length; i++)
				{
					coefficients[variableCount - selected[i]] = estimates[i];
				}
			}
			else
			{
				for (int i = 0; i < selected.Length; i++)
				{
					coefficients[variableCount - selected[i] - 1] = estimates[i];
				}
			}
		}
		else if (withConstant)
		{
			for (int i = 0; i < estimates.Length; i++)
			{
				coefficients[variableCount - i] = estimates[i];
			}
		}
		else
		{
			coefficients[variableCount] = 0.0;
			for (int i = 0; i < estimates.Length; i++)
			{
				coefficients[variableCount - i - 1] = estimates[i];
			}
		}
		if (!withStatistics)
		{
			return new IValueArray[1] { new DoubleArray(coefficients) };
		}
		// Row 1 holds the standard errors. Row 2 holds regressionSum / (regressionSum +
		// residualSum) and the square root of the residual variance. Row 3 holds the F value and
		// the degrees of freedom, and row 4 holds the two sums of squares.
		IValueArray[] results = new IValueArray[5];
		results[0] = new DoubleArray(coefficients);
		double[] fitted = new double[count];
		for (int i = 0; i < count; i++)
		{
			double sum = 0.0;
			if (rowMajor)
			{
				double[] row = xValues[i];
				for (int j = 0; j < row.Length; j++)
				{
					sum += estimates[j] * row[j];
				}
			}
			else
			{
				for (int j = 0; j < xValues.Length; j++)
				{
					sum += estimates[j] * xValues[j][i];
				}
			}
			fitted[i] = sum;
		}
		double regressionSum = 0.0;
		double residualSum = 0.0;
		// With a constant, both sums are centred on the mean of y. Without one, the regression sum
		// is the uncentred Σy² minus the residual sum.
		if (withConstant)
		{
			double mean = StatisticsHelper.Mean(yValues, 0, yValues.Length);
			for (int i = 0; i < count; i++)
			{
				double difference = yValues[i] - fitted[i];
				residualSum += difference * difference;
				difference = fitted[i] - mean;
				regressionSum += difference * difference;
			}
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				double value = yValues[i];
				regressionSum += value * value;
				value -= fitted[i];
				residualSum += value * value;
			}
			regressionSum -= residualSum;
		}
		double[] determination = new double[2]
		{
			regressionSum / (regressionSum + residualSum),
			0.0
		};
		results[2] = new DoubleArray(determination);
		results[4] = new DoubleArray(new double[2] { regressionSum, residualSum });
		// Degrees of freedom are the observations minus the kept columns, counting the ones
		// column. Zero or fewer leaves the error row at zeros and puts NumberInvalid and 0 in row
		// 3, while the second entry of row 2 stays 0.
		double degreesOfFreedom = count - (rowMajor ? xValues[0].Length : xValues.Length);
		if (degreesOfFreedom <= 0.0)
		{
			results[1] = new DoubleArray(new double[coefficients.Length]);
			results[3] = new ArrayValue(new Cell2[2] { ErrorValue.NumberInvalid, NumberValue.Zero });
			return results;
		}
		// variance is the residual sum divided by the degrees of freedom, and F is the regression
		// sum / variableCount / variance. For example, a regression sum of 30, variableCount 2 and
		// a residual sum of 12 with 6 degrees of freedom give variance 2 and F 7.5.
		double variance = residualSum / degreesOfFreedom;
		double standardError = Math.Sqrt(variance);
		double fStatistic = regressionSum / variableCount / variance;
		determination[1] = standardError;
		results[3] = new DoubleArray(new double[2] { fStatistic, degreesOfFreedom });
		// Both branches form XᵀX for their layout. Each squared standard error is a diagonal entry
		// of its inverse times variance. When Invert returns null, the error row is left at zeros.
		double[][] covariance = Invert(rowMajor ? Multiply(Transpose(xValues), xValues) : Multiply(xValues, Transpose(xValues)));
		if (covariance == null)
		{
			results[1] = new DoubleArray(new double[coefficients.Length]);
			return results;
		}
		// Errors are written in reverse order to match the coefficient order. Without a constant,
		// the constant's slot holds NotAvailable, so that row is built from Cell2 values instead
		// of doubles.
		if (withConstant)
		{
			double[] errors = new double[coefficients.Length];
			results[1] = new DoubleArray(errors);
			if (selected == null)
			{
				for (int i = 0; i < covariance.Length; i++)
				{
					errors[covariance.Length - i - 1] = Math.Sqrt(covariance[i][i] * variance);
				}
			}
			else
			{
				for (int i = 0; i < covariance.Length; i++)
				{
					errors[variableCount - i] = Math.Sqrt(covariance[i][i] * variance);
				}
			}
		}
		else
		{
			Cell2[] errors = new Cell2[coefficients.Length];
			results[1] = new ArrayValue(errors);
			errors[variableCount] = ErrorValue.NotAvailable;
			if (selected == null)
			{
				for (int i = 0; i < covariance.Length; i++)
				{
					errors[covariance.Length - i - 1] = new NumberValue(Math.Sqrt(covariance[i][i] * variance));
				}
			}
			else
			{
				for (int i = 0; i < covariance.Length; i++)
				{
					errors[variableCount - i - 1] = new NumberValue(Math.Sqrt(covariance[i][i] * variance));
				}
			}
		}
		return results;
	}

	/// <summary>
	/// Returns a new matrix, or null for null input. The column count is taken from row 0, so every
	/// row must be at least that long.
	/// </summary>
	public static double[][] Transpose(double[][] matrix)
	{
		if (matrix == null)
		{
			return null;
		}
		int rowCount = matrix.Length;
		int columnCount = matrix[0].Length;
		double[][] transposed = new double[columnCount][];
		for (int i = 0; i < columnCount; i++)
		{
			transposed[i] = new double[rowCount];
		}
		for (int j = 0; j < columnCount; j++)
		{
			for (int k = 0; k < rowCount; k++)
			{
				transposed[j][k] = matrix[k][j];
			}
		}
		return transposed;
	}

	/// <summary>
	/// Computes the r × n by n × m product. It returns null when either input is null, or when
	/// left's row width exceeds right's row count. Extra rows in right are ignored.
	/// </summary>
	public static double[][] Multiply(double[][] left, double[][] right)
	{
		if (left == null || right == null)
		{
			return null;
		}
		int rowCount = left.Length;
		int innerCount = left[0].Length;
		int columnCount = right[0].Length;
		if (innerCount > right.Length)
		{
			return null;
		}
		double[][] product = new double[rowCount][];
		for (int i = 0; i < rowCount; i++)
		{
			product[i] = new double[columnCount];
		}
		for (int j = 0; j < rowCount; j++)
		{
			for (int k = 0; k < columnCount; k++)
			{
				double sum = 0.0;
				for (int l = 0; l < innerCount; l++)
				{
					sum += left[j][l] * right[l][k];
				}
				product[j][k] = sum;
			}
		}
		return product;
	}

	/// <summary>
	/// Gauss–Jordan inversion: the matrix is copied beside an identity block, eliminated below each
	/// pivot, cleared above it and divided row by row, leaving the inverse in the right half. It
	/// returns null as soon as a zero pivot appears. The input is not changed, and it is treated as
	/// square, with its width taken from row 0.
	/// </summary>
	public static double[][] Invert(double[][] matrix)
	{
		double[][] augmented = new double[matrix.Length][];
		for (int i = 0; i < augmented.Length; i++)
		{
			augmented[i] = new double[matrix[0].Length + matrix[0].Length];
			for (int j = 0; j < augmented[i].Length; j++)
			{
				if (j < matrix[0].Length)
				{
					augmented[i][j] = matrix[i][j];
				}
				else if (j == i + matrix[0].Length)
				{
					augmented[i][j] = 1.0;
				}
			}
		}
		int size = augmented.Length;
		int width = augmented[0].Length;
		for (int k = 1; k <= augmented.Length; k++)
		{
			// Partial pivoting: the row at or below k − 1 with the largest magnitude in column k −
			// 1 is swapped into place.
			double pivot = Math.Abs(augmented[k - 1][k - 1]);
			int pivotRow = k - 1;
			for (int l = k - 1; l < size; l++)
			{
				if (Math.Abs(augmented[l][k - 1]) > pivot)
				{
					pivot = Math.Abs(augmented[l][k - 1]);
					pivotRow = l;
				}
			}
			if (pivotRow != k - 1)
			{
				for (int m = 0; m < width; m++)
				{
					double swap = augmented[k - 1][m];
					augmented[k - 1][m] = augmented[pivotRow][m];
					augmented[pivotRow][m] = swap;
				}
			}
			for (int n = k; n < size; n++)
			{
				if (augmented[k - 1][k - 1] == 0.0)
				{
					return null;
				}
				double factor = augmented[n][k - 1] / augmented[k - 1][k - 1];
				for (int c = 0; c < width; c++)
				{
					augmented[n][c] -= factor * augmented[k - 1][c];
				}
			}
		}
		// The backward pass clears the entries above each pivot, working from the bottom up.
		for (int p = augmented.Length - 2; p >= 0; p--)
		{
			for (int q = p; q >= 0; q--)
			{
				if (augmented[p + 1][p + 1] == 0.0)
				{
					return null;
				}
				double factor = augmented[q][p + 1] / augmented[p + 1][p + 1];
				for (int c = 0; c < width; c++)
				{
					augmented[q][c] -= factor * augmented[p + 1][c];
				}
			}
		}
		for (int r = 0; r < size; r++)
		{
			double divisor = augmented[r][r];
			if (divisor == 0.0)
			{
				return null;
			}
			for (int c = 0; c < width; c++)
			{
				augmented[r][c] /= divisor;
			}
		}
		double[][] inverse = new double[matrix.Length][];
		for (int s = 0; s < size; s++)
		{
			inverse[s] = new double[size];
			for (int t = 0; t < size; t++)
			{
				inverse[s][t] = augmented[s][t + size];
			}
		}
		return inverse;
	}

	/// <summary>
	/// Reduces the matrix to upper-triangular form in place, without row swaps, overwriting the
	/// caller's array. It returns the product of the diagonal over the leading min(rows, columns)
	/// square.
	/// </summary>
	public static double Determinant(double[][] matrix)
	{
		int size = Math.Min(matrix.Length, matrix[0].Length);
		for (int i = 0; i < size - 1; i++)
		{
			double[] pivotRow = matrix[i];
			double pivot = pivotRow[i];
			// double.Epsilon is the smallest positive double, so this is a test for zero or a
			// subnormal. A zero pivot is replaced by subtracting the first lower row with a
			// nonzero entry in that column, which leaves the determinant unchanged. If there is no
			// such row, the determinant is 0.
			if (Math.Abs(pivot) < double.Epsilon)
			{
				int found = i + 1;
				for (; found < size; found++)
				{
					if (Math.Abs(matrix[found][i]) >= double.Epsilon)
					{
						break;
					}
				}
				if (found == size)
				{
					return 0.0;
				}
				for (int k = i + 1; k < size; k++)
				{
					pivotRow[k] -= matrix[found][k];
				}
				pivot = -matrix[found][i];
				pivotRow[i] = pivot;
			}
			for (int l = i + 1; l < size; l++)
			{
				double[] row = matrix[l];
				double factor = row[i] / pivot;
				matrix[l][i] = 0.0;
				for (int m = i + 1; m < size; m++)
				{
					row[m] -= factor * pivotRow[m];
				}
			}
		}
		double determinant = matrix[0][0];
		for (int n = 1; n < size; n++)
		{
			determinant *= matrix[n][n];
		}
		return determinant;
	}

	/// <summary>
	/// For each starting column i, forms one wrapped product along the anti-diagonal direction
	/// (descending) and one along the main-diagonal direction (ascending), and adds ascending minus
	/// descending to the total. A product that falls below double.Epsilon stops early. For a 3 × 3
	/// matrix, the six products are exactly the terms of the rule of Sarrus, so the total is its
	/// determinant.
	/// </summary>
	public static double ComputeDiagonalDifferenceSum(double[][] matrix)
	{
		double total = 0.0;
		for (int i = 0; i < matrix.Length; i++)
		{
			double descending = 1.0;
			double ascending = 1.0;
			for (int j = 0; j <= i; j++)
			{
				descending *= matrix[j][i - j];
				if (Math.Abs(descending) < double.Epsilon)
				{
					break;
				}
			}
			if (Math.Abs(descending) >= double.Epsilon)
			{
				for (int k = i + 1; k < matrix.Length; k++)
				{
					descending *= matrix[matrix.Length - k + i][k];
					if (Math.Abs(descending) < double.Epsilon)
					{
						break;
					}
				}
			}
			for (int l = 0; l <= i; l++)
			{
				ascending *= matrix[matrix.Length - 1 - l][i - l];
				if (Math.Abs(ascending) < double.Epsilon)
				{
					break;
				}
			}
			if (Math.Abs(ascending) >= double.Epsilon)
			{
				for (int m = i; m < matrix.Length - 1; m++)
				{
					ascending *= matrix[m - i][m + 1];
					if (Math.Abs(ascending) < double.Epsilon)
					{
						break;
					}
				}
			}
			total += ascending - descending;
		}
		return total;
	}

	/// <summary>
	/// Ignores every argument and always returns NumberInvalid.
	/// </summary>
	public static Cell2 ReturnDefaultError(double[] values, double[] timeline, double target, int seasonality, int completion, int aggregation, double confidence, int statistic)
	{
		return ErrorValue.NumberInvalid;
	}
}
