/*
 * Evaluates a group of worksheet statistical and dynamic-array functions: order statistics over a
 * sorted sample, ranks, two-range regressions and sums, matrix products, bin counts, conditional
 * sums and averages, and array reshaping such as filtering, sorting, deduplicating, picking lines,
 * flattening and stacking. Each public method receives already parsed arguments and an
 * EvalContext, turns ranges into ICursor views, and returns a Cell2 that is a number, an error
 * value or an array view. Failures are returned as ErrorValue results rather than thrown, and the
 * cursors a method obtains get SetFlag(true) on its exit paths. While context.IsCaching is set,
 * some methods keep per-function state in the function's CacheEntry: sorted samples for the order
 * statistics, and compiled CompositeNode condition sets for the condition-driven methods.
 */
using System;

internal sealed class StatisticalFunctions
{
	/// <summary>
	/// Operator codes that ParseCriteria passes to the ValueMatcher factory; the factory and
	/// matchers interpret them, and ParseCriteria only picks one from the leading operator of the
	/// criteria text.
	/// </summary>
	private const byte OperatorLessThan = 9;
	private const byte OperatorLessOrEqual = 10;
	private const byte OperatorEqual = 11;
	private const byte OperatorGreaterOrEqual = 12;
	private const byte OperatorGreaterThan = 13;
	private const byte OperatorNotEqual = 14;

	/// <summary>
	/// Computes LARGE, SMALL, TRIMMEAN, the percentile and quartile families, PERCENTRANK, MIRR,
	/// the Z-tests and IRR from the numeric sample in args[0], with args[1..] read into numbers.
	/// The sample is sorted in place only by functions that need order. While caching, the sample
	/// is kept in the function's cache either as one array or as one array per row or column of
	/// context.Range, so later cells of the same range skip both collection and sorting. An
	/// unhandled function id returns null.
	/// </summary>
	public static Cell2 EvaluateOrderStatistic( FormulaFunctionContext function, Cell2[] args, EvalContext context, ArgFlags flags )
	{
		// values and count describe the sample; count can be smaller than values.Length because
		// the sink may allocate more room than it fills, and it stays -1 until a cached or freshly
		// collected sample is found.
		double[] values = null;
		int count = -1;
		ComponentState state = null;
		// needsSort is cleared only for a cached sample, which was stored already sorted; state
		// stays non-null only while a fresh sample still has to be written into the cache.
		bool needsSort = true;
		CacheEntry cache;
		// A missing entry or empty Data gets a new ComponentState whose kind is None, meaning the
		// cache shape is decided after collection. Whole holds one sample for the entire range;
		// ByRow and ByColumn hold one sample per row or column, indexed relative to the range's
		// first row or column.
		if ( context.IsCaching )
		{
			cache = function.GetCache();
			if ( cache == null )
			{
				cache = new CacheEntry();
				state = new ComponentState();
				cache.Data = state;
			}
			else if ( cache.Data == null )
			{
				state = new ComponentState();
				cache.Data = state;
			}
			else
			{
				state = (ComponentState)cache.Data;
				if ( state.kind == CellFlags3.Whole )
				{
					values = (double[])state.tag;
					count = values.Length;
					needsSort = false;
					state = null;
				}
				else if ( state.kind == CellFlags3.ByRow )
				{
					values = ( (double[][])state.tag )[context.Row - context.Range.FirstRow];
					// A null slot means this row has not been collected yet, so state is kept and
					// the fresh sample fills that slot below.
					if ( values != null )
					{
						count = values.Length;
						needsSort = false;
						state = null;
					}
				}
				else if ( state.kind == CellFlags3.ByColumn )
				{
					values = ( (double[][])state.tag )[context.Column - context.Range.FirstColumn];
					if ( values != null )
					{
						count = values.Length;
						needsSort = false;
						state = null;
					}
				}
				else
				{
					// A kind still None, or any other kind, is not reusable, so nothing is cached
					// for this call.
					state = null;
				}
			}
		}
		else
		{
			state = null;
		}

		// Fresh collection. An error-valued cursor yields its top-left error; a single value cell
		// is resolved directly with the caller's flags, and a value that cannot become a number
		// gives ValueError.
		if ( count < 0 )
		{
			Cell2 argument = args[0];
			ICursor cursor = argument.ToCursor( context, CellFlags.Value );
			if ( cursor.Context() == ValueKind4.Error )
			{
				return cursor.GetValue( 0, 0 );
			}
			if ( cursor.IsSingleCell() && argument.ValueType() == CellFlags.Value )
			{
				NumberValue number = argument.Resolve( context, flags );
				if ( number == null )
				{
					return ErrorValue.ValueError;
				}
				values = new double[]{ number.Value() };
				count = 1;
			}
			else
			{
				// The sink's first argument is the expected size: the cell count, but capped at
				// 128 whenever either dimension or the count exceeds 128. The last argument
				// follows whether context.Mode is Compatible. FindElement then streams the
				// cursor's values into the sink.
				DoubleSink sink = new DoubleSink( cursor.RowCount() > 128 || cursor.ColumnCount() > 128 || cursor.CellCount() > 128 ? 128 : cursor.CellCount(), false, false, context.Mode == Context2.Compatible );

				argument = ArrayViewFactory.FindElement( cursor, sink, context, true, true );
				( (ComponentBase)cursor ).SetFlag( true );
				// A fault met during the scan is returned as is, except that IRR reports
				// ValueError instead.
				if ( argument != null && argument.IsFault() )
				{
					if ( function.GetFunction().GetId() == FunctionId.IRR )
					{
						return ErrorValue.ValueError;
					}
					return argument;
				}

				values = sink.GetSamples();
				count = sink.GetSampleCount();
			}

			// On the first fresh collection under caching, args[0] reports which cache shape
			// applies; None means the argument cannot be cached, and caching is dropped.
			if ( state != null )
			{
				if ( state.kind == CellFlags3.None )
				{
					state.kind = args[0].GetCacheKind( context, true );
				}
				if ( state.kind == CellFlags3.None )
				{
					state = null;
				}
				else
				{
					// A cached array must have exactly count entries, because a later hit takes
					// its length as the sample size. Example: a sink array of 128 holding 40
					// samples is copied into a 40-element array.
					if ( values.Length != count )
					{
						double[] trimmed = new double[count];
						Array.Copy( values, 0, trimmed, 0, count );
						values = trimmed;
					}
					// The stored array is the same object that is sorted in place further down, so
					// the cache ends up holding the sorted sample. That is why the error exits of
					// the ordering functions sort when state is non-null: a cached entry must be
					// sorted before a later hit reads it with needsSort false.
					if ( state.kind == CellFlags3.Whole )
					{
						state.tag = values;
					}
					else if ( state.kind == CellFlags3.ByRow )
					{
						double[][] rowValues;
						if ( state.tag == null )
						{
							// Per-row slots are allocated once for the whole range and filled as
							// each row is evaluated; row r goes to slot r minus the range's first
							// row.
							rowValues = new double[context.Range.RowCount()][];
							state.tag = rowValues;
						}
						else
						{
							rowValues = (double[][])state.tag;
						}
						rowValues[context.Row - context.Range.FirstRow] = values;
					}
					else
					{
						double[][] columnValues;
						if ( state.tag == null )
						{
							// Same scheme by column. Example: a range of 5 columns starting at
							// column 3 stores the sample for column 6 in slot 3.
							columnValues = new double[context.Range.ColumnCount()][];
							state.tag = columnValues;
						}
						else
						{
							columnValues = (double[][])state.tag;
						}
						columnValues[context.Column - context.Range.FirstColumn] = values;
					}
				}
			}
		}

		// args[1..] are read as plain numbers, with text, logical and blank arguments handled per
		// the flags; numbers stays null when only the sample was given, and only the IRR case
		// checks for that.
		double[] numbers = null;
		if ( args.Length > 1 )
		{
			numbers = new double[args.Length - 1];
			Cell2 error = ValueFactory2.FillDoubleArgs( args, context, 1, numbers, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
			if ( error != null )
			{
				return error;
			}
		}

		FunctionId functionId = function.GetFunction().GetId();
		switch ( functionId )
		{
			case FunctionId.LARGE:
				// LARGE rounds the requested rank up, so 2.1 selects the 3rd largest. After an
				// ascending sort the k-th largest sits at count - k. Example: sorted {1, 4, 7, 9}
				// with k = 2 returns values[2] = 7.
				int largeRank = (int)Math.Ceiling( numbers[0] );
				if ( largeRank < 1 || largeRank > count )
				{
					if ( needsSort && state != null )
					{
						Array.Sort( values, 0, count );
					}
					return ErrorValue.NumberInvalid;
				}
				if ( needsSort )
				{
					Array.Sort( values, 0, count );
				}
				return new NumberValue( values[count - largeRank] );
			case FunctionId.SMALL:
				// SMALL truncates the rank, so 2.9 asks for the 2nd smallest, found at index k - 1
				// of the ascending sort.
				int smallRank = (int)numbers[0];
				if ( smallRank < 1 || smallRank > count )
				{
					if ( needsSort && state != null )
					{
						Array.Sort( values, 0, count );
					}
					return ErrorValue.NumberInvalid;
				}
				if ( needsSort )
				{
					Array.Sort( values, 0, count );
				}
				return new NumberValue( values[smallRank - 1] );
			case FunctionId.TRIMMEAN:
				if ( count < 1 )
				{
					return ErrorValue.NumberInvalid;
				}
				double fraction = numbers[0];
				if ( fraction < 0.0 || fraction >= 1.0 )
				{
					if ( needsSort && state != null )
					{
						Array.Sort( values, 0, count );
					}
					return ErrorValue.NumberInvalid;
				}
				if ( needsSort )
				{
					Array.Sort( values, 0, count );
				}
				// count times the fraction, truncated, then halved with integer division, is the
				// number dropped from each end. Example: 10 values with fraction 0.25 give 2.5,
				// then 2, then 1, so Mean receives 1 and 9 as its bounds over the sorted sample.
				int trimmedCount = (int)( count * fraction ) / 2;
				return new NumberValue( StatisticsHelper.Mean( values, trimmedCount, count - trimmedCount ) );
			case FunctionId.PERCENTILE:
			case FunctionId.PERCENTILE_INC:
				if ( count < 1 )
				{
					return ErrorValue.NumberInvalid;
				}
				double percent = numbers[0];
				if ( percent < 0.0 || percent > 1.0 )
				{
					if ( needsSort && state != null )
					{
						Array.Sort( values, 0, count );
					}
					return ErrorValue.NumberInvalid;
				}
				if ( needsSort )
				{
					Array.Sort( values, 0, count );
				}
				// Inclusive percentile: the zero-based position is (count - 1) × p, interpolated
				// between neighbours. Example: 5 values and p = 0.3 give position 1.2, between
				// values[1] and values[2].
				return new NumberValue( StatisticalDistributions.Interpolate( values, ( count - 1 ) * percent ) );
			case FunctionId.PERCENTILE_EXC:
				if ( count < 1 )
				{
					return ErrorValue.NumberInvalid;
				}
				// The exclusive position p × (count + 1) - 1 must lie within 0 .. count - 1.
				// Example: 4 values with p = 0.5 give 1.5; p = 0.1 gives -0.5 and returns
				// NumberInvalid.
				double position = numbers[0] * ( count + 1 ) - 1;
				if ( position < 0 || position > count - 1 )
				{
					if ( needsSort && state != null )
					{
						Array.Sort( values, 0, count );
					}
					return ErrorValue.NumberInvalid;
				}
				if ( needsSort )
				{
					Array.Sort( values, 0, count );
				}
				return new NumberValue( StatisticalDistributions.Interpolate( values, position ) );
			case FunctionId.QUARTILE:
			case FunctionId.QUARTILE_INC:
				if ( count < 1 )
				{
					return ErrorValue.NumberInvalid;
				}
				// The quartile number is truncated. 0 and 4 are the minimum and maximum and need
				// no interpolation; 1 to 3 use positions (count - 1) × 0.25, 0.5 and 0.75.
				// Example: 5 values, quartile 1 gives position 1.
				int quartile = (int)numbers[0];
				switch ( quartile )
				{
					case 0:
						// A fresh sample that is being cached must be sorted anyway, so the
						// minimum is read from the sort; otherwise a linear scan finds it without
						// sorting.
						if ( needsSort && state != null )
						{
							Array.Sort( values, 0, count );
							return new NumberValue( values[0] );
						}
						double minimum = values[0];
						for ( int minIndex = 1; minIndex < count; minIndex++ )
						{
							if ( values[minIndex] < minimum )
							{
								minimum = values[minIndex];
							}
						}
						return new NumberValue( minimum );
					case 1:
						if ( needsSort )
						{
							Array.Sort( values, 0, count );
						}
						return new NumberValue( StatisticalDistributions.Interpolate( values, ( count - 1 ) * 0.25 ) );
					case 2:
						if ( needsSort )
						{
							Array.Sort( values, 0, count );
						}
						return new NumberValue( StatisticalDistributions.Interpolate( values, ( count - 1 ) * 0.5 ) );
					case 3:
						if ( needsSort )
						{
							Array.Sort( values, 0, count );
						}
						return new NumberValue( StatisticalDistributions.Interpolate( values, ( count - 1 ) * 0.75 ) );
					case 4:
						// A fresh sample is sorted and its last element returned; an already
						// sorted cached sample falls through to the linear scan, which finds the
						// same maximum.
						if ( needsSort )
						{
							Array.Sort( values, 0, count );
							return new NumberValue( values[count - 1] );
						}
						double maximum = values[0];
						for ( int maxIndex = 1; maxIndex < count; maxIndex++ )
						{
							if ( values[maxIndex] > maximum )
							{
								maximum = values[maxIndex];
							}
						}
						return new NumberValue( maximum );
					default:
						if ( needsSort && state != null )
						{
							Array.Sort( values, 0, count );
						}
						return ErrorValue.NumberInvalid;
				}
			case FunctionId.QUARTILE_EXC:
				if ( count < 1 )
				{
					return ErrorValue.NumberInvalid;
				}
				// Exclusive quartiles use position (count + 1) × q / 4 - 1. Quartiles 1 and 3 need
				// at least 3 values, since 2 values would give position -0.25 for quartile 1;
				// quartile 2 has no such check. Example: 3 values, quartile 1 gives 4 × 0.25 - 1 =
				// 0, the smallest value.
				quartile = (int)numbers[0];
				switch ( quartile )
				{
					case 1:
						if ( count < 3 )
						{
							if ( needsSort && state != null )
							{
								Array.Sort( values, 0, count );
							}
							return ErrorValue.NumberInvalid;
						}
						if ( needsSort )
						{
							Array.Sort( values, 0, count );
						}
						return new NumberValue( StatisticalDistributions.Interpolate( values, ( count + 1 ) * 0.25 - 1 ) );
					case 2:
						if ( needsSort )
						{
							Array.Sort( values, 0, count );
						}
						return new NumberValue( StatisticalDistributions.Interpolate( values, ( count + 1 ) * 0.5 - 1 ) );
					case 3:
						if ( count < 3 )
						{
							if ( needsSort && state != null )
							{
								Array.Sort( values, 0, count );
							}
							return ErrorValue.NumberInvalid;
						}
						if ( needsSort )
						{
							Array.Sort( values, 0, count );
						}
						return new NumberValue( StatisticalDistributions.Interpolate( values, ( count + 1 ) * 0.75 - 1 ) );
					default:
						if ( needsSort && state != null )
						{
							Array.Sort( values, 0, count );
						}
						return ErrorValue.NumberInvalid;
				}
			case FunctionId.PERCENTRANK:
			case FunctionId.PERCENTRANK_INC:
			case FunctionId.PERCENTRANK_EXC:
				if ( count < 1 )
				{
					return ErrorValue.NotAvailable;
				}
				// A one-value sample gives 1 when x equals that value and NotAvailable otherwise,
				// before the significance argument or the sort are looked at.
				if ( count == 1 )
				{
					if ( numbers[0] == values[0] )
						return NumberValue.One;
					return ErrorValue.NotAvailable;
				}
				// Significance defaults to 3 digits, and a third argument below 1 after truncation
				// is NumberInvalid. After sorting, an x outside the sample's minimum to maximum is
				// NotAvailable.
				int digits = 3;
				if ( numbers.Length > 1 )
				{
					digits = (int)numbers[1];
					if ( digits < 1 )
					{
						if ( needsSort && state != null )
						{
							Array.Sort( values, 0, count );
						}
						return ErrorValue.NumberInvalid;
					}
				}
				if ( needsSort )
				{
					Array.Sort( values, 0, count );
				}
				if ( numbers[0] < values[0] || numbers[0] > values[count - 1] )
				{
					return ErrorValue.NotAvailable;
				}
				double rank;
				// PERCENTRANK.EXC uses MidRank and the other two use PercentileRank; both receive
				// the sorted sample, its length and x.
				if ( function.GetFunction().GetId() == FunctionId.PERCENTRANK_EXC )
				{
					rank = StatisticalDistributions.MidRank( values, count, numbers[0] );
				}
				else
				{
					rank = StatisticalDistributions.PercentileRank( values, count, numbers[0] );
				}
				if ( NumericText.IsNormalDouble( rank ) )
				{
					return NumberValue.Zero;
				}
				// The rank is rounded by RoundToPrecision; an exact 1 is returned unchanged, and
				// above 15 digits no truncation is applied.
				rank = MathUtil.RoundToPrecision( rank );
				if ( rank == 1 )
				{
					return NumberValue.One;
				}
				if ( digits > 15 )
				{
					return new NumberValue( rank );
				}
				// The rank is truncated, not rounded, to the requested digits. Example: 0.66666
				// with 3 digits becomes (long)666.66 = 666, then 0.666.
				double scale = Math.Pow( 10, digits );
				return new NumberValue( (long)( rank * scale ) / scale );
			case FunctionId.MIRR:
				// An empty sample gives DivByZero; the second and third arguments are passed as
				// the two rates.
				if ( count < 1 )
				{
					return ErrorValue.DivByZero;
				}
				return FinancialMath.ModifiedInternalRateOfReturn( values, 0, count, numbers[0], numbers[1] );
			case FunctionId.ZTEST:
			case FunctionId.Z_TEST:
				// At least 2 values are required. With a sigma argument, a zero sigma is DivByZero
				// and OneSampleTPValue is used; without it OneSampleZPValue is used. An infinite
				// result is reported as DivByZero.
				if ( count < 2 )
				{
					return ErrorValue.DivByZero;
				}
				double probability;
				if ( numbers.Length > 1 )
				{
					if ( numbers[1] == 0 )
					{
						return ErrorValue.DivByZero;
					}
					probability = StatisticalDistributions.OneSampleTPValue( values, 0, count, numbers[0], numbers[1] );
				}
				else
				{
					probability = StatisticalDistributions.OneSampleZPValue( values, 0, count, numbers[0] );
				}
				if ( double.IsInfinity( probability ) )
				{
					return ErrorValue.DivByZero;
				}
				return new NumberValue( probability );
			case FunctionId.IRR:
				// An empty sample whose argument is blank and not flagged as exactly a value
				// reference gives ValueError.
				if ( count == 0 && args[0].IsBlank( context ) && args[0].GetFlags( context ) != ( CellFlags.Value | CellFlags.Reference ) )
				{
					return ErrorValue.ValueError;
				}
				// Leading and trailing zero cash flows are cut off: start moves to the first
				// non-zero flow and count shrinks to one past the last non-zero. Example: {0, 0,
				// -100, 50, 60, 0} gives start 2 and count 5, so -100, 50 and 60 are solved. All
				// zeros leave start equal to count.
				int start;
				for ( start = 0; start < count; start++ )
				{
					if ( values[start] != 0 )
					{
						count--;
						for ( ; count > start; count-- )
						{
							if ( values[count] != 0 )
							{
								break;
							}
						}
						count++;
						break;
					}
				}
				// At least two flows must remain after trimming; the guess defaults to 0.1 when
				// only the flows were given.
				if ( start >= count - 1 )
				{
					return ErrorValue.NumberInvalid;
				}
				return SeriesRootSolver.SolveRate( values, start, count, numbers == null ? 0.1 : numbers[0] );
			default:
				return null;
		}
	}

	/// <summary>
	/// Handles RANK, RANK.EQ and RANK.AVG: numberCount values are read from the arguments starting
	/// at index 0, args[1] is converted into a numeric sample that is sorted ascending, and the
	/// position of numbers[0] in it gives the rank. The order is descending unless a true third
	/// argument asks for ascending. An empty sample, or a value absent from it, is NotAvailable.
	/// Other function ids return null.
	/// </summary>
	public static Cell2 EvaluateRankFunction( FunctionId functionId, Cell2[] args, EvalContext context, int numberCount, CopyOptions options )
	{
		double[] numbers = new double[numberCount];
		Cell2 result = ValueFactory2.FillDoubleArgs( args, context, 0, numbers, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
		if ( result != null )
		{
			return result;
		}

		double[] values = null;
		int count = 0;
		if ( args[1] != null )
		{
			ICursor cursor = args[1].ToCursor( context, CellFlags.Value );
			if ( cursor.Context() == ValueKind4.Error )
			{
				return cursor.GetValue( 0, 0 );
			}
			// The cursor converts what it can into values under the caller's options and returns
			// the number it stored, which becomes count; a null args[1] leaves count 0.
			values = new double[cursor.CellCount()];
			cursor.Reset();
			result = cursor.ConvertFromArray( values, context, options );
			( (ComponentBase)cursor ).SetFlag( true );
			if ( result.IsFault() )
			{
				return result;
			}
			count = (int)( (NumberValue)result ).Value();
		}

		if ( functionId == FunctionId.RANK || functionId == FunctionId.RANK_EQ || functionId == FunctionId.RANK_AVG )
		{
			bool ascending = false;
			if ( args.Length > 2 )
			{
				bool[] order = new bool[1];
				result = ValueFactory2.FillBoolArgs( args, context, 2, order );
				if ( result != null )
				{
					return result;
				}
				ascending = order[0];
			}

			if ( count < 1 )
			{
				return ErrorValue.NotAvailable;
			}
			// BinarySearch on the ascending sort may land on any one of several equal entries, so
			// the code below scans outward to the ends of the run of ties.
			Array.Sort( values, 0, count );
			int index = Array.BinarySearch( values, 0, count, numbers[0] );
			if ( index < 0 )
			{
				return ErrorValue.NotAvailable;
			}
			if ( functionId == FunctionId.RANK_AVG )
			{
				// Ascending average rank: ties counts the run of equal values and index ends on
				// its first element, so ranks index + 1 .. index + ties are averaged. Example: {1,
				// 3, 3, 5} with x = 3 lands on index 1 or 2, giving ties 2, first index 1 and (2 +
				// 3) / 2 = 2.5.
				int ties = 1;
				double target = numbers[0];
				if ( ascending )
				{
					if ( index < count - 1 && values[index + 1] == target )
					{
						ties++;
						for ( int next = index + 2; next < count && values[next] == target; next++ )
						{
							ties++;
						}
					}
					if ( index > 0 && values[index - 1] == target )
					{
						ties++;
						index -= 2;
						for ( ; index > -1 && values[index] == target; index-- )
						{
							ties++;
						}
						index++;
					}
					if ( ties > 1 )
					{
						return new NumberValue( ( index + 1 + index + ties ) / 2.0 );
					}
					return new NumberValue( index + 1 );
				}
				else
				{
					// Descending: index ends on the last tie, whose descending rank is count -
					// index, and the first tie's rank is count - (index - ties + 1). Example: {1,
					// 3, 3, 5} with x = 3 gives index 2, ranks 2 and 3, and 2.5.
					if ( index > 0 && values[index - 1] == target )
					{
						ties++;
						for ( int previous = index - 2; previous > -1 && values[previous] == target; previous-- )
						{
							ties++;
						}
					}
					if ( index < count - 1 && values[index + 1] == target )
					{
						ties++;
						index += 2;
						for ( ; index < count && values[index] == target; index++ )
						{
							ties++;
						}
						index--;
					}
					if ( ties > 1 )
					{
						return new NumberValue( ( count - index + count - ( index - ties + 1 ) ) / 2.0 );
					}
					return new NumberValue( count - index );
				}
			}
			else
			{
				// Ascending returns the lowest rank of the run: the loop steps left past the ties
				// and stops one before the run, so index + 2 is the run's 1-based start. Example:
				// {1, 3, 3, 5} with x = 3 found at index 2 stops at 0 and returns 2.
				if ( ascending )
				{
					if ( index > 0 && values[index - 1] == numbers[0] )
					{
						index -= 2;
						for ( double target = numbers[0]; index > -1 && values[index] == target; index-- )
						{
						}
						return new NumberValue( index + 2 );
					}
					return new NumberValue( index + 1 );
				}
				else
				{
					// Descending returns count - index + 1, where the loop stops one past the last
					// tie. Example: {1, 3, 3, 5} with x = 3 found at index 1 stops at 3 and
					// returns 4 - 3 + 1 = 2, the rank of 3 in 5, 3, 3, 1.
					if ( index < count - 1 && values[index + 1] == numbers[0] )
					{
						index += 2;
						for ( double target = numbers[0]; index < count && values[index] == target; index++ )
						{
						}
						return new NumberValue( count - index + 1 );
					}
					return new NumberValue( count - index );
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Evaluates the two-range functions in the switch below. At most maxCount cursors are
	/// collected from args starting at firstIndex. Most cases require both ranges to have the same
	/// cell count, returning NotAvailable otherwise, and then stream both through
	/// LeastSquaresSolver with a resolver object that computes the statistic; CHITEST goes to
	/// ValidateDimensions and LINEST/LOGEST to FitRegression.
	/// </summary>
	public static Cell2 EvaluatePairedStatistic( FunctionId functionId, Cell2[] args, EvalContext context, int firstIndex, int maxCount )
	{
		ICursor[] cursors = new ICursor[Math.Min( args.Length - firstIndex, maxCount )];

		Cell2 result;
		// References are collected as if inside an array formula; a full-row or full-column
		// context range is swapped for a range from the current cell to two rows and two columns
		// beyond it. The flag and the range are restored afterwards, so the caller's context is
		// unchanged.
		if ( !context.IsArrayFormula )
		{
			context.IsArrayFormula = true;
			CellRange6 savedRange = context.Range;
			if ( savedRange.IsFullRow() || savedRange.IsFullColumn() )
			{
				context.Range = CellRange6.Create( context.Row, context.Column, context.Row + 2, context.Column + 2 );
			}
			result = ValueFactory2.FillReferenceArgs( args, context, firstIndex, cursors, null );
			context.IsArrayFormula = false;
			context.Range = savedRange;
		}
		else
		{
			result = ValueFactory2.FillReferenceArgs( args, context, firstIndex, cursors, null );
		}
		if ( result != null )
		{
			return result;
		}

		switch ( functionId )
		{
			case FunctionId.CORREL:
			case FunctionId.COVAR:
			case FunctionId.STEYX:
			case FunctionId.COVARIANCE_P:
			case FunctionId.COVARIANCE_S:
				ICursor first = cursors[0];
				int cellCount = first.CellCount();
				if ( cellCount != cursors[1].CellCount() )
				{
					result = ErrorValue.NotAvailable;
					break;
				}
				result = LeastSquaresSolver.EvaluateArrayArguments( context, first, cursors[1], new PairedMomentResolver( functionId, cellCount ) );
				break;
			case FunctionId.FORECAST:
			case FunctionId.INTERCEPT:
			case FunctionId.SLOPE:
			case FunctionId.FORECAST_LINEAR:
				if ( cursors[0].CellCount() != cursors[1].CellCount() )
				{
					result = ErrorValue.NotAvailable;
					break;
				}
				result = LeastSquaresSolver.EvaluateArrayArguments( context, cursors[0], cursors[1], new LinearTrendResolver( functionId, context, args[0] ) );
				break;
			case FunctionId.CHITEST:
			case FunctionId.CHISQ_TEST:
				result = LeastSquaresSolver.ValidateDimensions( cursors[0], cursors[1], context );
				break;
			case FunctionId.PEARSON:
				if ( cursors[0].CellCount() != cursors[1].CellCount() )
				{
					result = ErrorValue.NotAvailable;
					break;
				}
				result = LeastSquaresSolver.EvaluateArrayArguments( context, cursors[0], cursors[1], new CorrelationResolver() );
				break;
			case FunctionId.SUMXMY2:
				if ( cursors[0].CellCount() != cursors[1].CellCount() )
				{
					result = ErrorValue.NotAvailable;
					break;
				}
				result = LeastSquaresSolver.EvaluateArrayArguments( context, cursors[0], cursors[1], new SumSquaredDifferenceResolver() );
				break;
			case FunctionId.SUMX2MY2:
				if ( cursors[0].CellCount() != cursors[1].CellCount() )
				{
					result = ErrorValue.NotAvailable;
					break;
				}
				result = LeastSquaresSolver.EvaluateArrayArguments( context, cursors[0], cursors[1], new SumSquaresDifferenceResolver() );
				break;
			case FunctionId.SUMX2PY2:
				if ( cursors[0].CellCount() != cursors[1].CellCount() )
				{
					result = ErrorValue.NotAvailable;
					break;
				}
				result = LeastSquaresSolver.EvaluateArrayArguments( context, cursors[0], cursors[1], new SumSquaresSumResolver() );
				break;
			case FunctionId.RSQ:
				if ( cursors[0].CellCount() != cursors[1].CellCount() )
				{
					result = ErrorValue.NotAvailable;
					break;
				}
				result = LeastSquaresSolver.EvaluateArrayArguments( context, cursors[0], cursors[1], new CorrelationResolver() );
				// RSQ squares the correlation from the same resolver PEARSON uses; an error result
				// passes through unsquared. Example: r = -0.8 gives 0.64.
				if ( result.IsNumber() )
				{
					double correlation = ( (NumberValue)result ).Value();
					result = new NumberValue( correlation * correlation );
				}
				break;
			case FunctionId.LINEST:
			case FunctionId.LOGEST:
				// Optional booleans: the third argument decides whether a constant is fitted
				// unless it is the empty placeholder, which keeps the default true, and the fourth
				// asks for extra statistics. LOGEST uses the same fit with its own flag passed
				// last.
				bool useConstant = true;
				bool returnStatistics = false;
				if ( args.Length > 2 )
				{
					bool[] options = new bool[args.Length - 2];
					Cell2 optionError = ValueFactory2.FillBoolArgs( args, context, 2, options );
					if ( optionError != null )
					{
						return optionError;
					}
					if ( args[2] != ArgumentSentinels.Empty2 )
					{
						useConstant = options[0];
					}
					if ( options.Length > 1 )
					{
						returnStatistics = options[1];
					}
				}
				result = LeastSquaresSolver.FitRegression( cursors[0], cursors.Length > 1 ? cursors[1] : null, context, useConstant, returnStatistics, functionId == FunctionId.LOGEST );
				break;
		}

		// Each collected cursor is flagged on the way out; slots that FillReferenceArgs left null
		// are skipped.
		for ( int index = 0; index < cursors.Length; index++ )
		{
			if ( cursors[index] != null )
			{
				( (ComponentBase)cursors[index] ).SetFlag( true );
			}
		}
		return result;
	}

	/// <summary>
	/// Fits a linear model from up to three reference arguments and an optional constant flag in
	/// args[3], passing firstFlag and secondFlag through to FitLinearModel. References are
	/// collected with the same temporary array-formula setup as EvaluatePairedStatistic, and a
	/// missing first range is ValueError.
	/// </summary>
	public static Cell2 EvaluateAggregate( Cell2[] args, EvalContext context, bool firstFlag, bool secondFlag )
	{
		ICursor[] cursors = new ICursor[Math.Min( args.Length, 3 )];

		Cell2 result;
		if ( !context.IsArrayFormula )
		{
			context.IsArrayFormula = true;
			CellRange6 savedRange = context.Range;
			if ( savedRange.IsFullRow() || savedRange.IsFullColumn() )
			{
				context.Range = CellRange6.Create( context.Row, context.Column, context.Row + 2, context.Column + 2 );
			}
			result = ValueFactory2.FillReferenceArgs( args, context, 0, cursors, null );
			context.IsArrayFormula = false;
			context.Range = savedRange;
		}
		else
		{
			result = ValueFactory2.FillReferenceArgs( args, context, 0, cursors, null );
		}
		if ( result != null )
		{
			return result;
		}

		if ( cursors[0] == null )
		{
			for ( int index = 0; index < cursors.Length; index++ )
			{
				if ( cursors[index] != null )
				{
					( (ComponentBase)cursors[index] ).SetFlag( true );
				}
			}
			return ErrorValue.ValueError;
		}

		bool useConstant = true;
		if ( args.Length > 3 )
		{
			result = args[3];
			// Outside an array formula, or for a vector argument, the flag is resolved normally;
			// inside an array formula a non-vector argument contributes only its top-left cell.
			if ( !context.IsArrayFormula || result.IsVector() )
			{
				result = result.Resolve( context );
			}
			else
			{
				ICursor constantCursor = result.ToCursor( context, CellFlags.Value );
				result = constantCursor.GetValue( 0, 0 );
				( (ComponentBase)constantCursor ).SetFlag( true );
			}

			// An error flag is returned, a boolean is used as is, and any number counts as true;
			// any other kind, such as text, is InvalidReference.
			switch ( result.DataType() )
			{
				case ValueKind4.Error:
					for ( int index = 0; index < cursors.Length; index++ )
					{
						if ( cursors[index] != null )
						{
							( (ComponentBase)cursors[index] ).SetFlag( true );
						}
					}
					return result;
				case ValueKind4.Boolean:
					useConstant = ( (BoolValue)result ).Value();
					break;
				case ValueKind4.Double:
					useConstant = true;
					break;
				default:
					for ( int index = 0; index < cursors.Length; index++ )
					{
						if ( cursors[index] != null )
						{
							( (ComponentBase)cursors[index] ).SetFlag( true );
						}
					}
					return ErrorValue.InvalidReference;
			}
		}

		result = LeastSquaresSolver.FitLinearModel( cursors[0], cursors.Length > 1 ? cursors[1] : null, cursors.Length > 2 ? cursors[2] : null, context, useConstant, firstFlag, secondFlag );

		for ( int index = 0; index < cursors.Length; index++ )
		{
			if ( cursors[index] != null )
			{
				( (ComponentBase)cursors[index] ).SetFlag( true );
			}
		}
		return result;
	}

	/// <summary>
	/// Computes the determinant (determinant true) or the inverse of a numeric matrix. The cursor's
	/// cells are copied into a rows × columns jagged array, and ConvertFromMatrix returns non-null
	/// only on failure. The determinant needs a square input; when Invert returns null, the result
	/// is an array filled with NumberInvalid, sized from the matrix's column and row counts.
	/// </summary>
	public static Cell2 EvaluateArrayResult( bool determinant, Cell2[] args, EvalContext context )
	{
		Cell2 argument = args[0];
		if ( argument == ArgumentSentinels.Empty2 )
		{
			return ErrorValue.ValueError;
		}
		if ( argument.IsFault() )
		{
			return argument;
		}
		ICursor cursor = argument.ToCursor( context, CellFlags.Value );
		if ( cursor.Context() == ValueKind4.Error )
		{
			return cursor.GetValue( 0, 0 );
		}

		if ( determinant && cursor.RowCount() != cursor.ColumnCount() )
		{
			( (ComponentBase)cursor ).SetFlag( true );
			return ErrorValue.ValueError;
		}

		double[][] matrix = new double[cursor.RowCount()][];
		int columnCount = cursor.ColumnCount();
		int row;
		for ( row = 0; row < matrix.Length; row++ )
		{
			matrix[row] = new double[columnCount];
		}

		cursor.Reset();
		CopyOptions options = new CopyOptions();
		options.SetArgFlags( ArgFlags.None );
		options.SetErrorValue( ErrorValue.ValueError );
		options.SetIgnoreInvalid( true, null );
		argument = cursor.ConvertFromMatrix( matrix, context, options );
		( (ComponentBase)cursor ).SetFlag( true );
		if ( argument != null )
		{
			return argument;
		}
		if ( determinant )
		{
			return new NumberValue( LeastSquaresSolver.Determinant( matrix ) );
		}
		double[][] inverse = LeastSquaresSolver.Invert( matrix );
		if ( inverse == null )
		{
			return new SliceReference( ErrorValue.NumberInvalid, matrix[0].Length, matrix.Length );
		}
		return new ArrayResult( new ArrayData( inverse ) );
	}

	/// <summary>
	/// Multiplies two matrices, choosing a path from the shapes that IsRowWise (one row) and
	/// IsColumnWise (one column) report; left's column count must equal right's row count. The
	/// paths are: two single cells, a row times a column giving one number, a single cell times a
	/// vector through ScaleByScalar, a row times a matrix or a matrix times a column giving one
	/// pairing per output cell, a column times a row giving an outer product, and the general
	/// triple loop.
	/// </summary>
	public static Cell2 MultiplyMatrices( Cell2[] args, EvalContext context )
	{
		ICursor left = args[0].ToCursor( context, CellFlags.Value );
		if ( left.Context() == ValueKind4.Error )
		{
			return left.GetValue( 0, 0 );
		}

		ICursor right = args[1].ToCursor( context, CellFlags.Value );
		if ( right.Context() == ValueKind4.Error )
		{
			return right.GetValue( 0, 0 );
		}

		if ( left.ColumnCount() != right.RowCount() )
		{
			( (ComponentBase)left ).SetFlag( true );
			( (ComponentBase)right ).SetFlag( true );
			return ErrorValue.ValueError;
		}

		if ( left.IsRowWise() )
		{
			if ( right.IsColumnWise() )
			{
				if ( left.IsColumnWise() )
				{
					( (ComponentBase)left ).SetFlag( true );
					( (ComponentBase)right ).SetFlag( true );
					// Both operands are single cells: each must resolve to a number, and errors
					// pass through.
					Cell2 first = left.GetValue( 0, 0 ).Resolve( context );
					if ( first.IsFault() )
					{
						return first;
					}
					if ( !first.IsNumber() )
					{
						return ErrorValue.ValueError;
					}
					Cell2 second = right.GetValue( 0, 0 ).Resolve( context );
					if ( second.IsFault() )
					{
						return second;
					}
					if ( !second.IsNumber() )
					{
						return ErrorValue.ValueError;
					}
					return new NumberValue( ( (NumberValue)first ).Value() * ( (NumberValue)second ).Value() );
				}
				else
				{
					// A row times a column gives one number, produced by EvaluateArrayArguments
					// with an Accumulator2 over the two rewound cursors.
					left.Reset();
					right.Reset();
					Cell2 product = LeastSquaresSolver.EvaluateArrayArguments( context, left, right, new Accumulator2() );
					( (ComponentBase)left ).SetFlag( true );
					( (ComponentBase)right ).SetFlag( true );

					return product;
				}
			}
			else
			{
				if ( left.IsColumnWise() )
				{
					return ScaleByScalar( left, right, context );
				}
				// A row times a matrix gives one output per column of right: for each, left is
				// rewound and paired with right.GetRow(column), with the accumulator reset between
				// columns. The result is laid out with orientation false.
				double[] products = new double[right.ColumnCount()];
				Accumulator2 accumulator = new Accumulator2();

				for ( int column = 0; column < products.Length; column++ )
				{
					left.Reset();
					ICursor rightLine = right.GetRow( column );
					rightLine.Reset();

					accumulator.Reset();

					Cell2 dotProduct = LeastSquaresSolver.EvaluateArrayArguments( context, left, rightLine, accumulator );
					( (ComponentBase)rightLine ).SetFlag( true );
					if ( dotProduct.IsFault() )
					{
						( (ComponentBase)left ).SetFlag( true );
						( (ComponentBase)right ).SetFlag( true );
						return dotProduct;
					}
					products[column] = ( (NumberValue)dotProduct ).Value();
				}

				( (ComponentBase)left ).SetFlag( true );
				( (ComponentBase)right ).SetFlag( true );
				return new Alternation( new DoubleArray( products ), false );

			}
		}
		else
		{
			if ( left.IsColumnWise() )
			{
				if ( right.IsColumnWise() )
				{
					return ScaleByScalar( left, right, context );
				}
				// A column times a row: left has one column, so right has one row, and the outer
				// product has left's row count and right's column count, with cell [r][c] =
				// left[r] × right[c]. Example: {1; 2} times {3, 4} gives {3, 4; 6, 8}.
				double[] leftValues = new double[left.RowCount()];
				left.Reset();
				CopyOptions options = new CopyOptions();
				options.SetArgFlags( ArgFlags.None );
				options.SetErrorValue( ErrorValue.ValueError );
				options.SetIgnoreInvalid( true, null );
				Cell2 converted = left.ConvertFromArray( leftValues, context, options );
				( (ComponentBase)left ).SetFlag( true );
				if ( converted.IsFault() )
				{
					( (ComponentBase)right ).SetFlag( true );
					return converted;
				}

				double[] rightValues = new double[right.ColumnCount()];
				right.Reset();
				converted = right.ConvertFromArray( rightValues, context, options );
				( (ComponentBase)right ).SetFlag( true );
				if ( converted.IsFault() )
				{
					return converted;
				}

				double[][] outer = new double[leftValues.Length][];
				for ( int row = 0; row < outer.Length; row++ )
				{
					double[] line = new double[rightValues.Length];
					outer[row] = line;
					double factor = leftValues[row];
					for ( int column = 0; column < line.Length; column++ )
					{
						line[column] = factor * rightValues[column];
					}
				}
				return new ArrayResult( new ArrayData( outer ) );
			}
			else
			{
				if ( right.IsColumnWise() )
				{
					// A matrix times a column gives one output per row of left, pairing
					// left.Column(row) with the rewound right; the result is laid out with
					// orientation true.
					double[] products = new double[left.RowCount()];
					Accumulator2 accumulator = new Accumulator2();
					for ( int row = 0; row < products.Length; row++ )
					{
						right.Reset();
						ICursor leftLine = left.Column( row );
						leftLine.Reset();

						accumulator.Reset();

						Cell2 dotProduct = LeastSquaresSolver.EvaluateArrayArguments( context, leftLine, right, accumulator );
						( (ComponentBase)leftLine ).SetFlag( true );
						if ( dotProduct.IsFault() )
						{
							( (ComponentBase)left ).SetFlag( true );
							( (ComponentBase)right ).SetFlag( true );
							return dotProduct;
						}
						products[row] = ( (NumberValue)dotProduct ).Value();
					}
					( (ComponentBase)left ).SetFlag( true );
					( (ComponentBase)right ).SetFlag( true );
					return new Alternation( new DoubleArray( products ), true );
				}

				// General case: both operands are copied into dense arrays, and a non-null
				// ConvertFromMatrix result is an error that is returned.
				double[][] leftMatrix = new double[left.RowCount()][];
				int columnCount = left.ColumnCount();
				for ( int row = 0; row < leftMatrix.Length; row++ )
				{
					leftMatrix[row] = new double[columnCount];
				}

				left.Reset();
				CopyOptions options = new CopyOptions();
				options.SetArgFlags( ArgFlags.None );
				options.SetErrorValue( ErrorValue.ValueError );
				options.SetIgnoreInvalid( true, null );
				Cell2 converted = left.ConvertFromMatrix( leftMatrix, context, options );
				( (ComponentBase)left ).SetFlag( true );
				if ( converted != null )
				{
					( (ComponentBase)right ).SetFlag( true );
					return converted;
				}

				double[][] rightMatrix = new double[right.RowCount()][];
				columnCount = right.ColumnCount();
				for ( int row = 0; row < rightMatrix.Length; row++ )
				{
					rightMatrix[row] = new double[columnCount];
				}

				right.Reset();
				converted = right.ConvertFromMatrix( rightMatrix, context, options );
				( (ComponentBase)right ).SetFlag( true );
				if ( converted != null )
				{
					return converted;
				}

				// Each output cell is the sum over inner of left[row][inner] ×
				// right[inner][column]; columnCount now holds right's width, which is the
				// product's width. Example: 2 × 3 times 3 × 2 gives 2 × 2.
				double[][] product = new double[leftMatrix.Length][];
				for ( int row = 0; row < product.Length; row++ )
				{
					double[] line = new double[columnCount];
					product[row] = line;

					double[] leftRow = leftMatrix[row];
					for ( int column = 0; column < line.Length; column++ )
					{
						double sum = 0;
						for ( int inner = 0; inner < leftRow.Length; inner++ )
						{
							sum += ( leftRow[inner] * rightMatrix[inner][column] );
						}
						line[column] = sum;
					}
				}

				return new ArrayResult( new ArrayData( product ) );
			}
		}
	}

	/// <summary>
	/// Multiplies a vector by a single-cell operand: whichever of first and second is a single cell
	/// supplies the scalar, which must resolve to a number, and the other is walked. The vector
	/// cursor can skip positions; skipped positions get its MinValue, resolved once at the first
	/// gap and multiplied by the scalar as well. A scalar of exactly 1 takes a loop without
	/// multiplications. The output orientation follows second.IsSingleCell(), that is, whether the
	/// vector came from first.
	/// </summary>
	private static Cell2 ScaleByScalar( ICursor first, ICursor second, EvalContext context )
	{
		ICursor vector;
		double[] values;
		int position;
		bool fillPending;
		double scalar;
		double fillValue;
		if ( first.IsSingleCell() )
		{
			( (ComponentBase)first ).SetFlag( true );

			Cell2 scalarValue = first.GetValue( 0, 0 ).Resolve( context );

			if ( scalarValue.IsFault() )
			{
				( (ComponentBase)second ).SetFlag( true );
				return scalarValue;
			}
			if ( !scalarValue.IsNumber() )
			{
				( (ComponentBase)second ).SetFlag( true );
				return ErrorValue.ValueError;
			}

			scalar = ( (NumberValue)scalarValue ).Value();
			vector = second;
			values = new double[vector.CellCount()];
		}
		else
		{
			( (ComponentBase)second ).SetFlag( true );

			Cell2 scalarValue = second.GetValue( 0, 0 ).Resolve( context );

			if ( scalarValue.IsFault() )
			{
				( (ComponentBase)first ).SetFlag( true );
				return scalarValue;
			}
			if ( !scalarValue.IsNumber() )
			{
				( (ComponentBase)first ).SetFlag( true );
				return ErrorValue.ValueError;
			}

			scalar = ( (NumberValue)scalarValue ).Value();
			vector = first;
			values = new double[vector.CellCount()];
		}

		position = 0;
		vector.Reset();
		fillPending = true;
		fillValue = 0;
		if ( scalar == 1 )
		{
			// When CurrentIndex jumps past position, the positions up to it take fillValue.
			// Example: 5 cells with stored cells at 0 and 3 write values[0], fill 1 and 2, write
			// values[3], and the tail fill then covers 4.
			while ( vector.MoveNext() )
			{
				if ( vector.CurrentIndex() != position )
				{
					if ( fillPending )
					{
						Cell2 gapValue = vector.MinValue().Resolve( context );
						if ( gapValue.IsFault() )
						{
							( (ComponentBase)vector ).SetFlag( true );
							return gapValue;
						}
						if ( !gapValue.IsNumber() )
						{
							( (ComponentBase)vector ).SetFlag( true );
							return ErrorValue.ValueError;
						}

						fillPending = false;
						fillValue = ( (NumberValue)gapValue ).Value();
					}
					ArrayHelper.Fill( values, position, vector.CurrentIndex(), fillValue );
					position = vector.CurrentIndex();
				}

				Cell2 item = vector.Current().Resolve( context );
				if ( item.IsFault() )
				{
					( (ComponentBase)vector ).SetFlag( true );
					return item;
				}
				if ( !item.IsNumber() )
				{
					( (ComponentBase)vector ).SetFlag( true );
					return ErrorValue.ValueError;
				}

				values[position++] = ( (NumberValue)item ).Value();
			}
			// Positions after the last stored cell are filled too, resolving the gap value here if
			// no gap was met earlier.
			if ( position < values.Length )
			{
				if ( fillPending )
				{
					Cell2 gapValue = vector.MinValue().Resolve( context );
					if ( gapValue.IsFault() )
					{
						( (ComponentBase)vector ).SetFlag( true );
						return gapValue;
					}
					if ( !gapValue.IsNumber() )
					{
						( (ComponentBase)vector ).SetFlag( true );
						return ErrorValue.ValueError;
					}
					fillValue = ( (NumberValue)gapValue ).Value();
				}
				ArrayHelper.Fill( values, position, values.Length, fillValue );
			}
		}
		else
		{
			while ( vector.MoveNext() )
			{
				if ( vector.CurrentIndex() != position )
				{
					if ( fillPending )
					{
						Cell2 gapValue = vector.MinValue().Resolve( context );
						if ( gapValue.IsFault() )
						{
							( (ComponentBase)vector ).SetFlag( true );
							return gapValue;
						}
						if ( !gapValue.IsNumber() )
						{
							( (ComponentBase)vector ).SetFlag( true );
							return ErrorValue.ValueError;
						}

						fillPending = false;
						fillValue = ( (NumberValue)gapValue ).Value() * scalar;
					}

					ArrayHelper.Fill( values, position, vector.CurrentIndex(), fillValue );
					position = vector.CurrentIndex();
				}

				Cell2 item = vector.Current().Resolve( context );

				if ( item.IsFault() )
				{
					( (ComponentBase)vector ).SetFlag( true );
					return item;
				}
				if ( !item.IsNumber() )
				{
					( (ComponentBase)vector ).SetFlag( true );
					return ErrorValue.ValueError;
				}
				values[position++] = ( (NumberValue)item ).Value() * scalar;
			}

			if ( position < values.Length )
			{
				if ( fillPending )
				{
					Cell2 gapValue = vector.MinValue().Resolve( context );
					if ( gapValue.IsFault() )
					{
						( (ComponentBase)vector ).SetFlag( true );
						return gapValue;
					}
					if ( !gapValue.IsNumber() )
					{
						( (ComponentBase)vector ).SetFlag( true );
						return ErrorValue.ValueError;
					}
					fillValue = ( (NumberValue)gapValue ).Value() * scalar;
				}
				ArrayHelper.Fill( values, position, values.Length, fillValue );
			}
		}

		( (ComponentBase)vector ).SetFlag( true );
		return new Alternation( new DoubleArray( values ), second.IsSingleCell() );
	}

	/// <summary>
	/// Counts how many numbers in the data fall into each bin: bin i takes values above bin i - 1
	/// and up to bin i, and one extra last slot takes values above the last bin. Bins are sorted
	/// for binary search when needed, and the counts are put back in the bins' original order. The
	/// result is a column of binCount + 1 counts.
	/// </summary>
	public static Cell2 EvaluateFrequency( Cell2[] args, EvalContext context )
	{
		Cell2 argument = args[0];
		if ( argument == ArgumentSentinels.Empty2 )
		{
			return ErrorValue.ValueError;
		}
		ICursor data = argument.ToCursor( context, CellFlags.Value );
		if ( data.Context() == ValueKind4.Error )
		{
			return data.GetValue( 0, 0 );
		}

		argument = args[1];
		if ( argument == ArgumentSentinels.Empty2 )
		{
			return ErrorValue.ValueError;
		}
		ICursor bins = argument.ToCursor( context, CellFlags.Value );
		if ( bins.Context() == ValueKind4.Error )
		{
			( (ComponentBase)data ).SetFlag( true );
			return bins.GetValue( 0, 0 );
		}

		// Bins are sized by LastIndex() + 1, and the conversion returns the number of bins it
		// stored, which becomes binCount.
		double[] binValues = new double[bins.LastIndex() + 1];
		bins.Reset();
		CopyOptions options = new CopyOptions();
		options.SetArgFlags( ArgFlags.None );
		options.SetIgnoreInvalid( true );
		argument = bins.ConvertFromArray( binValues, context, options );
		( (ComponentBase)bins ).SetFlag( true );

		// When the bins fail to convert, an error inside the data takes precedence: the data is
		// scanned for the first fault, and only if none is found is the bins' error returned.
		if ( argument.IsFault() )
		{
			data.Reset();
			while ( data.MoveNext() )
			{
				Cell2 item = data.Current().Resolve( context );
				if ( item.IsFault() )
				{
					( (ComponentBase)data ).SetFlag( true );
					return item;
				}
			}
			( (ComponentBase)data ).SetFlag( true );
			return argument;
		}

		int binCount = (int)( (NumberValue)argument ).Value();

		int[] originalOrder = null;
		// The bins are checked from the end for any descending pair, and only then sorted, with
		// originalOrder recording the original index of each sorted position.
		if ( binCount > 0 )
		{
			for ( int index = binCount - 2; index > -1; index-- )
			{
				if ( binValues[index] > binValues[index + 1] )
				{
					originalOrder = new int[binCount];
					BinarySearchHelper.SortDoublesWithIndices( binValues, 0, binCount, originalOrder, 0 );
					break;
				}
			}
		}

		int[] counts = new int[binCount + 1];
		data.Reset();
		while ( data.MoveNext() )
		{
			Cell2 item = data.Current().Resolve( context );
			// Only numbers are counted; text, booleans and blanks are skipped, and an error in the
			// data ends the scan and is returned.
			switch ( item.DataType() )
			{
				case ValueKind4.Double:
					// With no bins, every number lands in the single overflow slot.
					if ( binCount < 1 )
					{
						counts[0]++;
					}
					else
					{
						// An exact match counts in that bin; otherwise the complement of the
						// insertion point names the first larger bin or the overflow slot.
						// Example: bins {10, 20}: 10 goes to slot 0, 15 gives ~1 and slot 1, 25
						// gives ~2 and slot 2, the overflow.
						int slot = Array.BinarySearch( binValues, 0, binCount, ( (NumberValue)item ).Value() );
						if ( slot < 0 )
						{
							counts[-slot - 1]++;
						}
						else
						{
							counts[slot]++;
						}
					}
					break;
				case ValueKind4.Error:
					( (ComponentBase)data ).SetFlag( true );
					return item;
			}
		}

		( (ComponentBase)data ).SetFlag( true );
		if ( originalOrder != null )
		{
			// Counts are moved back to the bins' original order, and the overflow count stays
			// last.
			int[] reordered = new int[counts.Length];
			reordered[binCount] = counts[binCount];
			for ( int index = binCount - 1; index > -1; index-- )
			{
				reordered[originalOrder[index]] = counts[index];
			}
			counts = reordered;
		}
		return new Alternation( new IntColumn( counts ), true );
	}

	/// <summary>
	/// Summarises paired values from two ranges of equal cell count against one or two numeric
	/// limits from args[2..]. The pairs come from BuildPairView and are reduced by a
	/// WeightedRangeMatcher, whose Current() is the result; errors met while pairing are collected
	/// into errors, which the matcher also receives.
	/// </summary>
	internal static Cell2 EvaluateArrayPairSummary( Cell2[] args, EvalContext context )
	{
		ICursor[] cursors = new ICursor[2];
		Cell2 result = ValueFactory2.FillReferenceArgs( args, context, 0, cursors, ErrorValue.NotAvailable );
		if ( result != null )
		{
			if ( cursors[0] != null )
			{
				( (ComponentBase)cursors[0] ).SetFlag( true );
			}
			if ( cursors[1] != null )
			{
				( (ComponentBase)cursors[1] ).SetFlag( true );
			}
			return result;
		}

		ICursor first = cursors[0];
		ICursor second = cursors[1];
		int index = first.CellCount();
		if ( index != second.CellCount() )
		{
			( (ComponentBase)first ).SetFlag( true );
			( (ComponentBase)second ).SetFlag( true );
			return ErrorValue.NotAvailable;
		}

		double[] limits = new double[args.Length - 2];
		result = ValueFactory2.FillDoubleArgs( args, context, 2, limits, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
		// If a limit fails to convert, CompareTo is asked about the first range and then the
		// second; an index of 0 or more makes Evaluate(index) of that range the result instead of
		// the limit's error.
		if ( result != null )
		{
			index = first.CompareTo( context, true );
			if ( index > -1 )
			{
				result = first.Evaluate( index );
			}
			else
			{
				index = second.CompareTo( context, true );
				if ( index > -1 )
				{
					result = second.Evaluate( index );
				}
			}
			( (ComponentBase)first ).SetFlag( true );
			( (ComponentBase)second ).SetFlag( true );
			return result;
		}

		Cell2[] errors = new Cell2[2];
		PairErrorCollector collector = new PairErrorCollector( errors );
		ICursor pairs = ArrayViewFactory.BuildPairView( first, second, context, collector );

		WeightedRangeMatcher matcher;
		if ( limits.Length > 1 )
		{
			matcher = new WeightedRangeMatcher( limits[0], limits[1], errors );
		}
		else
		{
			matcher = new WeightedRangeMatcher( limits[0], errors );
		}
		pairs.Reset();
		Cell2 found = ArrayViewFactory.FindElementInRange( pairs, matcher, context, false, true, true );
		if ( found != null && found.IsFault() )
		{
			return found;
		}
		return matcher.Current();
	}

	/// <summary>
	/// Multiplies a principal by one plus each rate in args[1]. Example: 1000 with rates 0.1 and
	/// 0.2 gives 1000 × 1.1 × 1.2 = 1320. Blank rates are handled per the Blank flag; a rate that
	/// cannot become a number gives ValueError.
	/// </summary>
	public static Cell2 EvaluateCompoundProduct( Cell2[] args, EvalContext context )
	{
		if ( args[0] == ArgumentSentinels.Empty2 || args[1] == ArgumentSentinels.Empty2 )
		{
			return ErrorValue.NotAvailable;
		}

		double[] principal = new double[1];
		Cell2 error = ValueFactory2.FillDoubleArgs( args, context, 0, principal, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
		if ( error != null )
		{
			return error;
		}

		ICursor rates = args[1].ToCursor( context, CellFlags.Value );
		if ( rates.Context() == ValueKind4.Error )
		{
			return rates.GetValue( 0, 0 );
		}
		double total = principal[0];
		rates.Reset();
		while ( rates.MoveNext() )
		{
			NumberValue rate = rates.Current().Resolve( context, ArgFlags.Blank );
			if ( rate == null )
			{
				( (ComponentBase)rates ).SetFlag( true );
				return ErrorValue.ValueError;
			}
			total *= 1 + rate.Value();
		}

		( (ComponentBase)rates ).SetFlag( true );
		return new NumberValue( total );
	}

	/// <summary>
	/// Turns a criteria argument into a ValueMatcher from the given factory. A number, boolean,
	/// error or null value becomes an equality test on that value, with null as 0, and an empty
	/// string becomes an equality test with empty text; other values are read as text with an
	/// optional leading operator. The rest of the text is parsed by ParseTextOperand and handed to
	/// Dispatch with the operator code.
	/// </summary>
	internal static ValueMatcher ParseCriteria( Cell2 criteria, EvalContext context, ComparerKind factory )
	{
		criteria = criteria.Resolve( context );
		ValueKind4 kind = criteria.DataType();
		switch ( kind )
		{
			case ValueKind4.Double:
				return factory.VisitNumber( OperatorEqual, ( (NumberValue)criteria ).Value(), context );
			case ValueKind4.String:
				if ( ( (SortKey)criteria ).IsEmpty() )
				{
					return factory.VisitText( OperatorEqual, SortKey.Empty, context );
				}
				break;
			case ValueKind4.Boolean:
				return factory.VisitBoolean( OperatorEqual, ( (BoolValue)criteria ).Value(), context );
			case ValueKind4.Error:
				return factory.VisitError( OperatorEqual, (ErrorValue)criteria, context );
			case ValueKind4.Null:
				return factory.VisitNumber( OperatorEqual, (double)0, context );
		}
		string text = criteria.ToObject().ToString();
		char first = text[0];
		byte comparison = 0;
		switch ( first )
		{
			case '>':
				if ( text.Length > 1 && text[1] == '=' )
				{
					comparison = OperatorGreaterOrEqual;
					text = text.Substring( 2 );
				}
				else
				{
					comparison = OperatorGreaterThan;
					text = text.Substring( 1 );
				}
				break;
			case '<':
				if ( text.Length > 1 )
				{
					if ( text[1] == '=' )
					{
						comparison = OperatorLessOrEqual;
						text = text.Substring( 2 );
					}
					else if ( text[1] == '>' )
					{
						comparison = OperatorNotEqual;
						if ( text.Length == 2 )
						{
							return factory.VisitEmpty( comparison, context );
						}
						text = text.Substring( 2 );
					}
					else
					{
						comparison = OperatorLessThan;
						text = text.Substring( 1 );
					}
				}
				else
				{
					return factory.VisitText( OperatorLessThan, SortKey.Empty, context );
				}
				break;
			case '=':
				comparison = OperatorEqual;
				if ( text.Length == 1 )
				{
					return factory.VisitEmpty( comparison, context );
				}
				text = text.Substring( 1 );
				break;
			default:
				comparison = OperatorEqual;
				break;
		}

		return factory.Dispatch( comparison, ValueFactory2.ParseTextOperand( text, context ), context );
	}

	/// <summary>
	/// Evaluates SUMIF, AVERAGEIF, SUMIFS and AVERAGEIFS over one criteria range: args[0] must
	/// follow to a reference (anything else is returned), args[1] is the criteria and args[2] the
	/// optional range to sum. Without a separate sum range the criteria range's own numbers are
	/// summed. With one, a GetMatchingCells cursor is used when the range provides it, and
	/// otherwise both sparse cursors are walked position by position.
	/// </summary>
	public static Cell2 EvaluateConditionalSum( FunctionId functionId, Cell2[] args, EvalContext context )
	{
		ICursor sumCursor, criteriaCursor;
		double sum;
		int count;
		AreaToken sumArea;
		CellRef sheetRef;
		Cell2 value = ValueFactory2.FollowReferenceChain( args[0], context );
		if ( value.DataType() != ValueKind4.Reference )
		{
			return value;
		}

		ValueMatcher matcher;
		AreaToken criteriaArea;
		int criteriaRow, criteriaColumn, sumRow, sumColumn;
		Cell2 item;
		bool hasSumRange;
		ReferenceOperand2 criteriaRange = (ReferenceOperand2)value;
		matcher = ParseCriteria( args[1], context, new ValueFactory() );
		sumCursor = null;
		hasSumRange = false;
		if ( args.Length > 2 )
		{
			criteriaArea = criteriaRange.GetArea();
			value = ValueFactory2.FollowReferenceChain( args[2], context );
			if ( value.DataType() != ValueKind4.Reference )
			{
				return value;
			}
			hasSumRange = true;
			sumArea = ( (ReferenceOperand2)value ).GetArea();

			// A sum range with the same top-left cell on the same sheet is the criteria range
			// itself and is treated as absent. The sheets count as the same when both refs are
			// equal, when one is null and the other names only the current sheet of the local
			// book, or when both name the same book and sheet span.
			if ( criteriaArea.FirstRow() == sumArea.FirstRow() )
			{
				if ( criteriaArea.FirstColumn() == sumArea.FirstColumn() )
				{
					if ( criteriaArea.GetSheetRef() != sumArea.GetSheetRef() )
					{
						sheetRef = null;
						if ( criteriaArea.GetSheetRef() == null )
						{
							sheetRef = sumArea.GetSheetRef();
						}
						else if ( sumArea.GetSheetRef() == null )
						{
							sheetRef = criteriaArea.GetSheetRef();
						}
						if ( sheetRef != null )
						{
							if ( context.Workbook.IsLocalBook( sheetRef.BookIndex ) && sheetRef.FirstSheet == sheetRef.LastSheet && sheetRef.FirstSheet == context.SheetIndex )
							{
								hasSumRange = false;
							}
						}
						else
						{
							sheetRef = criteriaArea.GetSheetRef();
							CellRef otherRef = sumArea.GetSheetRef();
							if ( sheetRef.BookIndex == otherRef.BookIndex && sheetRef.FirstSheet == otherRef.FirstSheet && sheetRef.LastSheet == otherRef.LastSheet )
							{
								hasSumRange = false;
							}
						}
					}
					else
					{
						hasSumRange = false;
					}
				}
			}

			if ( hasSumRange )
			{
				int columns = criteriaArea.ColumnCount();
				int rows = criteriaArea.RowCount();
				// A differently sized sum range is ValueError for SUMIFS and AVERAGEIFS; for SUMIF
				// and AVERAGEIF it is reshaped to the criteria range's size from its own top-left
				// cell, capped at the workbook's last row and column. Example: criteria A1:B3 with
				// sum range C5 uses C5:D7.
				if ( sumArea.RowCount() != rows || sumArea.ColumnCount() != columns )
				{
					if ( functionId == FunctionId.SUMIFS || functionId == FunctionId.AVERAGEIFS )
					{
						return ErrorValue.ValueError;
					}
					value = new ReferenceOperand2( ( (ReferenceOperand2)value ).ValueType(), sumArea.WithBounds( sumArea.FirstRow(), sumArea.FirstColumn(), Math.Min( sumArea.FirstRow() + rows - 1, context.Workbook.MaxRow() ), Math.Min( sumArea.FirstColumn() + columns - 1, context.Workbook.MaxColumn() ) ) );
				}
				sumCursor = value.ToCursor( context, CellFlags.Value );
			}
		}

		sum = 0;
		count = 0;
		if ( !hasSumRange )
		{
			// When the criteria range is summed itself, only numeric cells can count. A numeric
			// matcher uses MatchesNumber and a non-equality operator uses Matches; an equality
			// test on a non-numeric value skips the scan, so the result is built from sum 0 and
			// count 0.
			sumCursor = criteriaRange.ToCursor( context, CellFlags.Value );
			if ( matcher.ValueKind() == ValueKind4.Double )
			{
				sumCursor.Reset();
				while ( sumCursor.MoveNext() )
				{
					Cell2 cell = sumCursor.Current().Resolve( context );
					if ( cell.IsNumber() && matcher.MatchesNumber( cell ) )
					{
						count++;
						sum += ( (NumberValue)cell ).Value();
					}
				}
			}
			else if ( matcher.Operator() != OperatorEqual )
			{
				sumCursor.Reset();
				while ( sumCursor.MoveNext() )
				{
					Cell2 cell = sumCursor.Current().Resolve( context );
					if ( cell.IsNumber() && matcher.Matches( cell ) )
					{
						count++;
						sum += ( (NumberValue)cell ).Value();
					}
				}
			}

			( (ComponentBase)sumCursor ).SetFlag( true );
			return CreateConditionalResult( functionId, sum, count );
		}

		sumCursor.Reset();
		if ( !sumCursor.MoveNext() )
		{
			( (ComponentBase)sumCursor ).SetFlag( true );
			return CreateConditionalResult( functionId, 0, 0 );
		}

		int matchMode;
		// matchMode is 0 for an equality test on a non-text value and 1 otherwise; a null result
		// from GetMatchingCells falls through to the explicit walk below.
		if ( matcher.Operator() == OperatorEqual && matcher.ValueKind() != ValueKind4.String )
		{
			matchMode = 0;
		}
		else
		{
			matchMode = 1;
		}
		ICursor matches = criteriaRange.GetMatchingCells( context, matcher, matchMode );
		if ( matches != null )
		{
			// The matching cells drive a ComparisonOperation over the sum cursor, reduced by a
			// ScalarAccumulator for the sums or a RunningMean for the averages.
			ComparisonOperation operation = new ComparisonOperation( matches, sumCursor, new LinkHandler( context ), context );
			ICursorOps accumulator;
			if ( functionId == FunctionId.SUMIF || functionId == FunctionId.SUMIFS )
			{
				accumulator = new ScalarAccumulator( false );
			}
			else
			{
				accumulator = new RunningMean( false, false );
			}
			Cell2 found = ArrayViewFactory.FindElement( operation, accumulator, context, true, true );
			( (ComponentBase)operation ).SetFlag( true );
			if ( found != null && found.IsFault() )
			{
				return found;
			}
			return accumulator.Current();
		}

		criteriaCursor = criteriaRange.ToCursor( context, CellFlags.Value );
		criteriaCursor.Reset();
		// Blank criteria cells are absent from the sparse criteria cursor, so whether the matcher
		// accepts an empty cell decides what happens to sum cells that have no criteria cell at
		// their position.
		bool matchesEmpty = matcher.Matches( ArgumentSentinels.Empty2 );

		if ( criteriaCursor.MoveNext() )
		{
			criteriaRow = criteriaCursor.CurrentRow();
			criteriaColumn = criteriaCursor.CurrentColumn();
			sumRow = sumCursor.CurrentRow();
			sumColumn = sumCursor.CurrentColumn();
			// Merge walk in row, then column order. Criteria behind the sum position is moved up
			// with Contains, and a false return ends the walk; equal positions test the criteria
			// value and add the sum cell when it is a number, returning an error found there;
			// criteria ahead means the sum cell has blank criteria and is added only when blanks
			// match. Running out of sum cells returns at once.
			while ( true )
			{
				if ( criteriaRow == sumRow && criteriaColumn <= sumColumn )
				{
					if ( criteriaColumn == sumColumn )
					{
						if ( matcher.Matches( criteriaCursor.Current().Resolve( context ) ) )
						{
							item = sumCursor.Current().Resolve( context );
							if ( item.IsNumber() )
							{
								count++;
								sum += ( (NumberValue)item ).Value();
							}
							else if ( item.IsFault() )
							{
								( (ComponentBase)criteriaCursor ).SetFlag( true );
								( (ComponentBase)sumCursor ).SetFlag( true );
								return item;
							}
						}

						if ( !sumCursor.MoveNext() )
						{
							( (ComponentBase)criteriaCursor ).SetFlag( true );
							( (ComponentBase)sumCursor ).SetFlag( true );
							return CreateConditionalResult( functionId, sum, count );
						}

						if ( !criteriaCursor.MoveNext() )
						{
							break;
						}

						criteriaRow = criteriaCursor.CurrentRow();
						criteriaColumn = criteriaCursor.CurrentColumn();
						sumRow = sumCursor.CurrentRow();
						sumColumn = sumCursor.CurrentColumn();
					}
					else
					{
						if ( !criteriaCursor.Contains( sumRow, sumColumn ) )
						{
							break;
						}
						criteriaRow = criteriaCursor.CurrentRow();
						criteriaColumn = criteriaCursor.CurrentColumn();
					}
				}
				else if ( criteriaRow < sumRow )
				{
					if ( !criteriaCursor.Contains( sumRow, sumColumn ) )
					{
						break;
					}
					criteriaRow = criteriaCursor.CurrentRow();
					criteriaColumn = criteriaCursor.CurrentColumn();
				}
				else
				{
					if ( matchesEmpty )
					{
						item = sumCursor.Current().Resolve( context );
						if ( item.IsNumber() )
						{
							count++;
							sum += ( (NumberValue)item ).Value();
						}
						if ( !sumCursor.MoveNext() )
						{
							( (ComponentBase)criteriaCursor ).SetFlag( true );
							( (ComponentBase)sumCursor ).SetFlag( true );
							return CreateConditionalResult( functionId, sum, count );
						}
					}
					else if ( !sumCursor.Contains( criteriaRow, criteriaColumn ) )
					{
						( (ComponentBase)criteriaCursor ).SetFlag( true );
						( (ComponentBase)sumCursor ).SetFlag( true );
						return CreateConditionalResult( functionId, sum, count );
					}
					sumRow = sumCursor.CurrentRow();
					sumColumn = sumCursor.CurrentColumn();
				}
			}
		}

		( (ComponentBase)criteriaCursor ).SetFlag( true );

		// The criteria walk ended before the sum cells did, so the current and remaining sum cells
		// all have blank criteria and count only when blanks match.
		if ( matchesEmpty )
		{
			do
			{
				Cell2 remaining = sumCursor.Current().Resolve( context );
				if ( remaining.IsNumber() )
				{
					count++;
					sum += ( (NumberValue)remaining ).Value();
				}
			} while ( sumCursor.MoveNext() );
			( (ComponentBase)sumCursor ).SetFlag( true );
			return CreateConditionalResult( functionId, sum, count );
		}

		( (ComponentBase)sumCursor ).SetFlag( true );

		return CreateConditionalResult( functionId, sum, count );
	}

	/// <summary>
	/// SUMIF and SUMIFS give the sum, AVERAGEIF and AVERAGEIFS give sum / count or DivByZero when
	/// no number matched, and any other id gives 0. Example: sum 12 over count 3 gives 4.
	/// </summary>
	private static Cell2 CreateConditionalResult( FunctionId functionId, double sum, int count )
	{
		if ( functionId == FunctionId.SUMIF || functionId == FunctionId.SUMIFS )
		{
			return new NumberValue( sum );
		}
		if ( functionId == FunctionId.AVERAGEIF || functionId == FunctionId.AVERAGEIFS )
		{
			if ( count == 0 )
			{
				return ErrorValue.DivByZero;
			}
			return new NumberValue( sum / count );
		}
		return new NumberValue( 0 );
	}

	/// <summary>
	/// Evaluates one condition and branch through a CompositeNode, which is kept in the function
	/// cache while caching and made fresh otherwise. While caching, the context state is cleared
	/// during compilation and restored afterwards. A non-null CompileBranch result is returned
	/// directly; otherwise the node's collapsed results are reduced by a ConditionAccumulator
	/// seeded with true, and its Current() is the answer.
	/// </summary>
	public static Cell2 EvaluateBinaryChoice( FormulaFunctionContext function, Cell2 condition, Cell2 branch, EvalContext context )
	{
		CacheEntry cache;
		CellFlags3 savedState = context.State;

		CompositeNode node = null;

		if ( context.IsCaching )
		{
			cache = function.GetCache();
			context.ClearState();
			if ( cache == null )
			{
				cache = new CacheEntry();
				node = new CompositeNode( 1 );
				cache.Data = node;
			}
			else if ( cache.Data == null )
			{
				node = new CompositeNode( 1 );
				cache.Data = node;
			}
			else
			{
				node = (CompositeNode)cache.Data;
			}
		}
		else
		{
			node = new CompositeNode( 1 );
		}

		Cell2 result = node.CompileBranch( condition, branch, context );

		if ( context.IsCaching )
		{
			context.RestoreState( savedState );
		}

		if ( result != null )
		{
			return result;
		}

		ConditionAccumulator accumulator = new ConditionAccumulator( BoolValue.TrueValue );

		ICursor results = node.CollapseResults( context );
		result = ArrayViewFactory.FindElement( results, accumulator, context, true, true );
		( (ComponentBase)results ).SetFlag( true );

		if ( result != null && result.IsFault() )
		{
			return result;
		}
		return accumulator.Current();
	}

	/// <summary>
	/// Same as EvaluateBinaryChoice for a list of condition and branch pairs, with one node slot
	/// per pair.
	/// </summary>
	public static Cell2 EvaluateMultiCondition( FormulaFunctionContext function, Cell2[] args, EvalContext context )
	{
		CacheEntry cache;

		CompositeNode node = null;

		CellFlags3 savedState = context.State;
		if ( context.IsCaching )
		{
			cache = function.GetCache();
			context.ClearState();
			if ( cache == null )
			{
				cache = new CacheEntry();
				node = new CompositeNode( args.Length / 2 );
				cache.Data = node;
			}
			else if ( cache.Data == null )
			{
				node = new CompositeNode( args.Length / 2 );
				cache.Data = node;
			}
			else
			{
				node = (CompositeNode)cache.Data;
			}
		}
		else
		{
			node = new CompositeNode( args.Length / 2 );
		}

		Cell2 result;

		// Pairs are (args[0], args[1]), (args[2], args[3]) and so on; the first pair whose
		// compilation returns a value ends the evaluation, and the saved state is restored on that
		// early exit as well as on the normal one.
		for ( int index = 0; index < args.Length; index += 2 )
		{
			result = node.CompileBranch( args[index], args[index + 1], context );
			if ( result != null )
			{
				if ( context.IsCaching )
				{
					context.RestoreState( savedState );
				}

				return result;
			}
		}

		if ( context.IsCaching )
		{
			context.RestoreState( savedState );
		}

		ConditionAccumulator accumulator = new ConditionAccumulator( BoolValue.TrueValue );

		ICursor results = node.CollapseResults( context );
		Cell2 found = ArrayViewFactory.FindElement( results, accumulator, context, true, true );
		( (ComponentBase)results ).SetFlag( true );

		if ( found != null && found.IsFault() )
		{
			return found;
		}
		return accumulator.Current();
	}

	/// <summary>
	/// Applies the condition and branch pairs in args[1..] to the range in args[0], reducing the
	/// result with the caller's accumulator. The node is sized by the pair count and the target
	/// area's rows and columns. The collapsed results and the target cursor are combined by a
	/// ComparisonOperation and streamed into accumulator, whose Current() is returned.
	/// </summary>
	public static Cell2 EvaluateConditionalMatch( FormulaFunctionContext function, Cell2[] args, EvalContext context, ICursorOps accumulator )
	{
		Cell2 target = ValueFactory2.FollowReferenceChain( args[0], context );
		if ( target.DataType() != ValueKind4.Reference )
		{
			return target;
		}

		CacheEntry cache;

		CompositeNode node = null;

		CellFlags3 savedState = context.State;
		if ( context.IsCaching )
		{
			cache = function.GetCache();
			context.ClearState();
			if ( cache == null )
			{
				cache = new CacheEntry();
				AreaToken area = ( (ReferenceOperand2)target ).GetArea();
				node = new CompositeNode( args.Length / 2, area.RowCount(), area.ColumnCount() );
				cache.Data = node;
			}
			else if ( cache.Data == null )
			{
				AreaToken area = ( (ReferenceOperand2)target ).GetArea();
				node = new CompositeNode( args.Length / 2, area.RowCount(), area.ColumnCount() );
				cache.Data = node;
			}
			else
			{
				node = (CompositeNode)cache.Data;
			}
		}
		else
		{
			AreaToken area = ( (ReferenceOperand2)target ).GetArea();
			node = new CompositeNode( args.Length / 2, area.RowCount(), area.ColumnCount() );
		}

		// A node that is already active, which can only come from the cache, already holds the
		// compiled pairs, so compilation is skipped.
		if ( !node.IsActive() )
		{
			for ( int index = 1; index < args.Length; index += 2 )
			{
				Cell2 branchResult = node.CompileBranch( args[index], args[index + 1], context );
				if ( branchResult != null )
				{
					if ( context.IsCaching )
					{
						context.RestoreState( savedState );
					}

					return branchResult;
				}
			}
		}

		if ( context.IsCaching )
		{
			context.RestoreState( savedState );
		}

		ComparisonOperation operation = new ComparisonOperation( node.CollapseResults( context ), target.ToCursor( context, CellFlags.Value ), new LinkHandler( context ), context );

		Cell2 found = ArrayViewFactory.FindElement( operation, accumulator, context, true, true );
		( (ComponentBase)operation ).SetFlag( true );
		if ( found != null && found.IsFault() )
		{
			return found;
		}
		return accumulator.Current();
	}

	/// <summary>
	/// Counts empty cells in a reference: cells resolving to null or to an empty string are not
	/// counted as filled, and the result is the area's rows × columns minus the filled count, so
	/// cells the sparse cursor never yields count as empty. Example: a 3 × 2 area with 4 filled
	/// cells gives 2. A non-reference argument is returned unchanged.
	/// </summary>
	public static Cell2 CountNonBlank( Cell2 argument, EvalContext context )
	{
		argument = ValueFactory2.FollowReferenceChain( argument, context );
		if ( argument.DataType() != ValueKind4.Reference )
		{
			return argument;
		}

		ICursor cursor = argument.ToCursor( context, CellFlags.Value );
		cursor.Reset();
		int filled = 0;
		while ( cursor.MoveNext() )
		{
			Cell2 item = cursor.Current().Resolve( context );
			if ( item.DataType() != ValueKind4.Null )
			{
				if ( item.DataType() != ValueKind4.String || !( (SortKey)item ).IsEmpty() )
				{
					filled++;
				}
			}
		}

		( (ComponentBase)cursor ).SetFlag( true );
		return new NumberValue( cursor.RowCount() * cursor.ColumnCount() - filled );
	}

	/// <summary>
	/// Evaluates the power series sum of c_i × x^(n + i × m), with x, n and m from the first three
	/// arguments and the coefficients from args[3] in cursor order. Example: x = 2, n = 1, m = 1
	/// with coefficients 1 and 1 gives 2 + 4 = 6. A missing coefficient argument is NotAvailable; a
	/// coefficient that cannot become a number gives ValueError.
	/// </summary>
	public static Cell2 EvaluatePowerSeries( Cell2[] args, EvalContext context )
	{
		double[] parameters = new double[3];
		Cell2 error = ValueFactory2.FillDoubleArgs( args, context, 0, parameters, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
		if ( error != null )
		{
			return error;
		}
		if ( args[3] == ArgumentSentinels.Empty2 )
		{
			return ErrorValue.NotAvailable;
		}

		ICursor coefficients = args[3].ToCursor( context, CellFlags.Value );
		if ( coefficients.Context() == ValueKind4.Error )
		{
			return coefficients.GetValue( 0, 0 );
		}

		double x = parameters[0];
		double power = parameters[1];
		double step = parameters[2];
		double sum = 0;
		double term = 1;
		int index = 0;
		coefficients.Reset();
		while ( coefficients.MoveNext() )
		{
			NumberValue coefficient = coefficients.Current().Resolve( context, ArgFlags.Blank );
			if ( coefficient == null )
			{
				( (ComponentBase)coefficients ).SetFlag( true );
				return ErrorValue.ValueError;
			}
			term = Math.Pow( x, power + index * step );
			sum += coefficient.Value() * term;
			index++;
		}
		( (ComponentBase)coefficients ).SetFlag( true );
		return new NumberValue( sum );
	}

	/// <summary>
	/// Runs a two-sample t-test on the two arrays, with tails and type taken from args[2] and
	/// args[3] and truncated. Tails must be 1 or 2; type 1 requires samples of equal length, and
	/// otherwise the type must be 2 or 3, anything else being NumberInvalid.
	/// </summary>
	public static Cell2 EvaluateTestStatistic( Cell2[] args, EvalContext context )
	{
		if ( args[0] == ArgumentSentinels.Empty2 || args[1] == ArgumentSentinels.Empty2 )
		{
			return ErrorValue.NotAvailable;
		}

		double[][] samples = new double[2][];
		CopyOptions options = new CopyOptions();
		options.SetArgFlags( ArgFlags.None );
		options.SetIgnoreInvalid( true, null );
		Cell2 error = ValueFactory2.FillMatrixArgs( args, context, 0, samples, options, 0 );
		if ( error != null )
		{
			return error;
		}

		double[] settings = new double[2];
		error = ValueFactory2.FillDoubleArgs( args, context, 2, settings, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
		if ( error != null )
		{
			return error;
		}

		int setting = (int)settings[0];
		if ( setting < 1 || setting > 2 )
		{
			return ErrorValue.NumberInvalid;
		}
		setting = (int)settings[1];
		if ( setting == 1 )
		{
			if ( samples[0].Length != samples[1].Length )
			{
				return ErrorValue.NotAvailable;
			}
		}
		else if ( setting < 2 || setting > 3 )
		{
			return ErrorValue.NumberInvalid;
		}

		return StatisticalDistributions.TwoSampleTTest( samples[0], samples[1], (int)settings[0], (int)settings[1] );
	}

	/// <summary>
	/// Discounts irregular cash flows: rate in args[0], amounts in args[1], dates in args[2]. Both
	/// cursors must have the same cell count and be dense, since each step checks that both current
	/// indices equal the running position. The first date is the base and later dates may not come
	/// before it; each amount is divided by (1 + rate) raised to (date - base) / 365.
	/// </summary>
	public static Cell2 EvaluateXnpv( Cell2[] args, EvalContext context )
	{
		if ( args[0] == ArgumentSentinels.Empty2 )
		{
			return ErrorValue.NotAvailable;
		}

		ICursor amounts, dates;
		Cell2 argument, item;
		int position;
		double rate;
		int index, startDate;
		double total;
		int date;
		double[] rateArgs = new double[1];
		argument = ValueFactory2.FillDoubleArgs( args, context, 0, rateArgs, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
		if ( argument != null )
		{
			return argument;
		}
		rate = rateArgs[0];
		if ( rate <= 0 )
		{
			return ErrorValue.NumberInvalid;
		}

		argument = args[1];
		if ( argument == ArgumentSentinels.Empty2 )
		{
			return ErrorValue.NotAvailable;
		}
		if ( argument.IsFault() )
		{
			return argument;
		}
		amounts = argument.ToCursor( context, CellFlags.Value );
		if ( amounts.Context() == ValueKind4.Error )
		{
			return amounts.GetValue( 0, 0 );
		}

		argument = args[2];
		if ( argument == ArgumentSentinels.Empty2 )
		{
			( (ComponentBase)amounts ).SetFlag( true );
			return ErrorValue.NotAvailable;
		}
		if ( argument.IsFault() )
		{
			( (ComponentBase)amounts ).SetFlag( true );
			return argument;
		}
		dates = argument.ToCursor( context, CellFlags.Value );
		if ( dates.Context() == ValueKind4.Error )
		{
			( (ComponentBase)amounts ).SetFlag( true );
			return dates.GetValue( 0, 0 );
		}

		int cellCount = amounts.RowCount() * amounts.ColumnCount();
		if ( dates.RowCount() * dates.ColumnCount() != cellCount )
		{
			( (ComponentBase)amounts ).SetFlag( true );
			( (ComponentBase)dates ).SetFlag( true );
			return ErrorValue.NumberInvalid;
		}

		// rate now holds 1 + rate, the discount base.
		rate++;
		position = 0;
		amounts.Reset();
		dates.Reset();
		startDate = 0;
		total = 0;
		while ( dates.MoveNext() )
		{
			if ( !amounts.MoveNext() )
			{
				( (ComponentBase)amounts ).SetFlag( true );
				( (ComponentBase)dates ).SetFlag( true );
				return ErrorValue.NumberInvalid;
			}
			index = dates.CurrentIndex();
			if ( index != position )
			{
				( (ComponentBase)amounts ).SetFlag( true );
				( (ComponentBase)dates ).SetFlag( true );
				return ErrorValue.NumberInvalid;
			}
			index = amounts.CurrentIndex();
			if ( index != position )
			{
				( (ComponentBase)amounts ).SetFlag( true );
				( (ComponentBase)dates ).SetFlag( true );
				return ErrorValue.NumberInvalid;
			}
			position++;

			item = dates.Current().Resolve( context );
			if ( item.DataType() != ValueKind4.Double )
			{
				( (ComponentBase)amounts ).SetFlag( true );
				( (ComponentBase)dates ).SetFlag( true );
				if ( !item.IsFault() )
				{
					return ErrorValue.ValueError;
				}
				return item;
			}
			// Dates are truncated to whole days, and the first flow sets the base date; the check
			// before that compares with 0, so a negative first date is rejected. Example: rate 0.1
			// and 110 paid 365 days after the base contribute 110 / 1.1 = 100.
			date = (int)( (NumberValue)item ).Value();
			if ( date < startDate )
			{
				( (ComponentBase)amounts ).SetFlag( true );
				( (ComponentBase)dates ).SetFlag( true );
				return ErrorValue.NumberInvalid;
			}
			if ( index < 1 )
			{
				startDate = date;
			}

			item = amounts.Current().Resolve( context );
			if ( item.DataType() != ValueKind4.Double )
			{
				( (ComponentBase)amounts ).SetFlag( true );
				( (ComponentBase)dates ).SetFlag( true );
				return ErrorValue.NumberInvalid;
			}
			double amount = ( (NumberValue)item ).Value();
			total += amount / Math.Pow( rate, ( date - startDate ) / 365d );
		}

		( (ComponentBase)amounts ).SetFlag( true );
		( (ComponentBase)dates ).SetFlag( true );
		// Fewer cells walked than cellCount means a cursor ended early, which is NumberInvalid.
		if ( position != cellCount )
		{
			return ErrorValue.NumberInvalid;
		}
		return new NumberValue( total );
	}

	/// <summary>
	/// Wraps args[0] as an array view with cells typed ValueKind4.Function. Single cells and
	/// error-valued cursors yield their top-left value, vectors are sliced over their full length
	/// in their own direction, and other shapes go through CreateIterator, with a reference-valued
	/// iterator wrapped in a NestedWrapper. The empty sentinel passes through unchanged.
	/// </summary>
	public static Cell2 EvaluateToFunctionRange( Cell2[] args, EvalContext context )
	{
		if ( args[0] == ArgumentSentinels.Empty2 )
		{
			return ArgumentSentinels.Empty2;
		}
		ICursor cursor = args[0].ToCursor( context, CellFlags.Value );
		if ( cursor.IsSingleCell() || cursor.Context() == ValueKind4.Error )
		{
			return cursor.GetValue( 0, 0 );
		}
		if ( cursor.IsRowWise() )
		{
			cursor = cursor.SliceWithRange( 0, cursor.ColumnCount(), true, ValueKind4.Function );
		}
		else
		{
			if ( cursor.IsColumnWise() )
			{
				cursor = cursor.SliceWithRange( 0, cursor.RowCount(), false, ValueKind4.Function );
			}
			else
			{
				cursor = cursor.CreateIterator();
				if ( cursor.Context() == ValueKind4.Reference )
				{
					cursor = new NestedWrapper( ValueKind4.Function, cursor );
				}
			}
		}
		return new GridMatrixView( cursor );
	}

	/// <summary>
	/// Solves for a rate from irregular cash flows: amounts in args[0], dates in args[1], and an
	/// optional guess in args[2] that defaults to 0.1. Both must have the same shape and more than
	/// one cell, and each date must be a valid serial date, truncated to whole days. Zero amounts
	/// after the first are dropped with their dates before GeneralizedSeries.SolveRoot runs.
	/// </summary>
	public static Cell2 EvaluateCrossTabulation( Cell2[] args, EvalContext context )
	{
		if ( args[0] == ArgumentSentinels.Empty2 || args[1] == ArgumentSentinels.Empty2 )
		{
			return ErrorValue.NotAvailable;
		}

		double[] dates;
		ICursor amountCursor = args[0].ToCursor( context, CellFlags.Value );
		if ( amountCursor.Context() == ValueKind4.Error )
		{
			return amountCursor.GetValue( 0, 0 );
		}

		double[] amounts;
		int index;
		ICursor dateCursor = args[1].ToCursor( context, CellFlags.Value );
		if ( dateCursor.Context() == ValueKind4.Error )
		{
			( (ComponentBase)amountCursor ).SetFlag( true );
			return dateCursor.GetValue( 0, 0 );
		}

		if ( amountCursor.RowCount() != dateCursor.RowCount() || amountCursor.ColumnCount() != dateCursor.ColumnCount() )
		{
			( (ComponentBase)amountCursor ).SetFlag( true );
			( (ComponentBase)dateCursor ).SetFlag( true );
			return ErrorValue.NumberInvalid;
		}

		if ( amountCursor.IsSingleCell() )
		{
			( (ComponentBase)amountCursor ).SetFlag( true );
			( (ComponentBase)dateCursor ).SetFlag( true );
			return ErrorValue.NotAvailable;
		}

		amounts = new double[amountCursor.CellCount()];
		amountCursor.Reset();

		Cell2 result;
		int remaining;
		int[] days;
		IntList zeroPositions;
		int removedPosition;

		CopyOptions options = new CopyOptions();
		options.SetArgFlags( ArgFlags.Text | ArgFlags.Blank );
		options.SetErrorValue( ErrorValue.ValueError );
		options.SetIgnoreInvalid( true, null );
		result = amountCursor.ConvertFromArray( amounts, context, options );
		( (ComponentBase)amountCursor ).SetFlag( true );
		if ( result.IsFault() )
		{
			return result;
		}

		dates = new double[amounts.Length];
		dateCursor.Reset();
		result = dateCursor.ConvertFromArray( dates, context, options );
		( (ComponentBase)dateCursor ).SetFlag( true );

		if ( result.IsFault() )
		{
			return result;
		}

		days = new int[dates.Length];
		if ( !context.IsValidSerialDate( dates[0] ) )
		{
			return ErrorValue.NumberInvalid;
		}
		days[0] = (int)dates[0];
		zeroPositions = new IntList( Math.Min( 4, dates.Length - 2 ) );
		for ( index = 1; index < dates.Length; index++ )
		{
			if ( !context.IsValidSerialDate( dates[index] ) )
			{
				return ErrorValue.NumberInvalid;
			}

			// An amount strictly between -2.2250738585072014e-308 and 2.2250738585072014e-308, the
			// smallest normal double, counts as zero; position 0 is never dropped because the loop
			// starts at 1.
			if ( amounts[index] < 2.2250738585072014e-308 && amounts[index] > -2.2250738585072014e-308 )
			{
				zeroPositions.Add( index );
			}

			days[index] = (int)dates[index];
		}

		double guess = 0.1;
		if ( args.Length > 2 )
		{
			// The dates array is reused to read the optional guess.
			dates = new double[1];
			result = ValueFactory2.FillDoubleArgs( args, context, 2, dates, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
			if ( result != null )
			{
				return result;
			}
			guess = dates[0];
		}

		// Compaction from the back: the block after each zero is copied to its own position minus
		// the number of earlier zeros, then the head before the first zero is copied. Example: 6
		// amounts with zeros at 2 and 4 copy [5] to 3, [3] to 2, then [0] and [1], giving a0, a1,
		// a3, a5.
		if ( zeroPositions.GetCount() > 0 )
		{
			double[] keptAmounts = new double[amounts.Length - zeroPositions.GetCount()];
			int[] keptDays = new int[keptAmounts.Length];
			remaining = amounts.Length;
			for ( int zeroIndex = zeroPositions.GetCount() - 1; zeroIndex > -1; zeroIndex-- )
			{
				removedPosition = zeroPositions[zeroIndex];
				remaining -= removedPosition + 1;
				if ( remaining > 0 )
				{
					Array.Copy( amounts, removedPosition + 1, keptAmounts, removedPosition - zeroIndex, remaining );
					Array.Copy( days, removedPosition + 1, keptDays, removedPosition - zeroIndex, remaining );
				}
				remaining = removedPosition;
			}
			Array.Copy( amounts, 0, keptAmounts, 0, remaining );
			Array.Copy( days, 0, keptDays, 0, remaining );
			amounts = keptAmounts;
			days = keptDays;
		}

		return GeneralizedSeries.SolveRoot( amounts, days, guess );
	}

	/// <summary>
	/// Removes duplicates from args[0], comparing rows by default or columns when the second
	/// argument is true; a true third argument keeps only entries that occur exactly once. Vectors
	/// that are compared element by element are collected by a ListBase or PendingRemovalList, and
	/// two-dimensional inputs go through RemoveDuplicateRows.
	/// </summary>
	public static Cell2 EvaluateUnique( Cell2[] args, EvalContext context )
	{
		ICursor cursor = args[0].ToCursor( context, CellFlags.Value );
		if ( cursor.Context() == ValueKind4.Error )
		{
			( (ComponentBase)cursor ).SetFlag( true );
			return cursor.GetValue( 0, 0 );
		}
		bool byColumn = false;
		bool exactlyOnce = false;
		if ( args.Length > 1 )
		{
			bool[] options = new bool[args.Length - 1];
			ErrorValue error = ValueFactory2.FillBoolArgs( args, context, 1, options );
			if ( error != null )
			{
				( (ComponentBase)cursor ).SetFlag( true );
				return error;
			}
			byColumn = options[0];
			if ( options.Length > 1 )
			{
				exactlyOnce = options[1];
			}
		}

		// When both shape tests hold, the top-left value is returned. A column compared by
		// columns, or a row compared by rows, holds only one line and is returned whole.
		if ( cursor.IsColumnWise() )
		{
			if ( cursor.IsRowWise() )
			{
				( (ComponentBase)cursor ).SetFlag( true );
				return cursor.GetValue( 0, 0 );
			}
			else if ( byColumn )
			{
				return new GridMatrixView( cursor );
			}
		}
		else if ( cursor.IsRowWise() )
		{
			if ( !byColumn )
			{
				return new GridMatrixView( cursor );
			}
		}
		else
		{
			if ( byColumn )
			{
				// Column comparison runs the row deduplication over cursor.CreateIterator() and
				// applies CreateIterator again to the result only when that returned a different
				// cursor.
				ICursor transposed = cursor.CreateIterator();
				ICursor unique = RemoveDuplicateRows( transposed, exactlyOnce, context );
				if ( unique != transposed )
				{
					cursor = unique.CreateIterator();
				}
			}
			else
			{
				cursor = RemoveDuplicateRows( cursor, exactlyOnce, context );
			}
			return new GridMatrixView( cursor );
		}

		// Element-wise case: exactlyOnce uses a PendingRemovalList, otherwise a ListBase; the list
		// is sized to the cursor, fed by FindElement, and Compact(!byColumn) builds the result.
		ListBase list;
		if ( exactlyOnce )
		{
			list = new PendingRemovalList();
		}
		else
		{
			list = new ListBase();
		}
		list.Initialize( cursor.RowCount(), cursor.ColumnCount() );
		ArrayViewFactory.FindElement( cursor, list, context, true, true );
		return list.Compact( !byColumn );
	}

	/// <summary>
	/// Deduplicates the rows of a sparse cursor, walking it in row order and building each row in
	/// currentRow. Cells skipped within a row take the resolved MinValue, and rows skipped entirely
	/// share one blank row. Each finished row is compared with the kept rows from last to first
	/// using IsSameAs; a match drops it, and with exactlyOnce the matched kept row is marked in
	/// duplicates. The input is returned unchanged when nothing was removed.
	/// </summary>
	private static ICursor RemoveDuplicateRows( ICursor source, bool exactlyOnce, EvalContext context )
	{
		int rowCount;
		// Row storage starts with at most 32 slots and doubles when full.
		Cell2[][] rows = new Cell2[Math.Min( source.RowCount(), 32 )][];
		Cell2[] currentRow;
		int index;
		StyleTracker duplicates;
		if ( exactlyOnce )
		{
			duplicates = new StyleTracker( rows.Length );
		}
		else
		{
			duplicates = null;
		}

		rowCount = 0;
		currentRow = new Cell2[source.ColumnCount()];
		int lastRow = -1;
		bool isNew;
		object[] fillTarget;
		int blankRow = -1;
		isNew = false;
		Cell2 defaultValue = source.MinValue().Resolve( context );
		fillTarget = currentRow;
		ArrayHelper.Fill( fillTarget, 0, currentRow.Length, defaultValue );
		source.Reset();
		int column, compareColumn, rowIndex, keptCount;
		while ( source.MoveNext() )
		{
			// A new row number starts: the finished currentRow is compared and stored or dropped
			// before the next row's defaults are filled in.
			if ( source.CurrentRow() > lastRow )
			{
				if ( lastRow > -1 )
				{
					if ( rowCount > 0 )
					{
						isNew = false;
						index = rowCount - 1;
						// Search loop: isNew ends true only when every kept row differs, with
						// index 0; it ends false with index on the first matching row counted from
						// the end.
						while ( true )
						{
							Cell2[] existing = rows[index];
							for ( column = existing.Length - 1; column > -1; column-- )
							{
								if ( !existing[column].IsSameAs( currentRow[column] ) )
								{
									isNew = true;
									break;
								}
							}
							if ( !isNew )
							{
								break;
							}
							if ( index == 0 )
							{
								break;
							}
							isNew = false;
							index--;
						}
						if ( !isNew && exactlyOnce )
						{
							duplicates[index] = true;
						}
						if ( isNew )
						{
							if ( rowCount == rows.Length )
							{
								Cell2[][] grown = new Cell2[rowCount << 1][];
								Array.Copy( rows, 0, grown, 0, rowCount );
								rows = grown;
							}
							rows[rowCount++] = currentRow;
							if ( exactlyOnce )
							{
								duplicates.Add( false );
							}
							currentRow = new Cell2[currentRow.Length];
						}
					}
					else
					{
						rows[0] = currentRow;
						if ( exactlyOnce )
						{
							duplicates.Add( false );
						}
						rowCount = 1;
						currentRow = new Cell2[currentRow.Length];
					}
					fillTarget = currentRow;
					ArrayHelper.Fill( fillTarget, 0, currentRow.Length, defaultValue );
				}
				index = source.CurrentRow();
				// A jump in row number means the rows in between had no cells. Example: after row
				// 0 the cursor jumps to row 3, so rows 1 and 2 are blank. The first such gap adds
				// the blank row and records blankRow; later gaps only mark it duplicated when
				// exactlyOnce.
				lastRow++;
				if ( lastRow < index )
				{
					lastRow = index;
					if ( blankRow < 0 )
					{
						if ( rowCount == rows.Length )
						{
							Cell2[][] grown = new Cell2[rowCount << 1][];
							Array.Copy( rows, 0, grown, 0, rowCount );
							rows = grown;
						}
						rows[rowCount++] = currentRow;
						if ( exactlyOnce )
						{
							duplicates.Add( false );
						}
						blankRow = rowCount - 1;
						currentRow = new Cell2[currentRow.Length];
						fillTarget = currentRow;
						ArrayHelper.Fill( fillTarget, 0, currentRow.Length, defaultValue );
					}
					else if ( exactlyOnce )
					{
						duplicates[blankRow] = true;
					}
				}
			}
			currentRow[source.CurrentColumn()] = source.Current().Resolve( context );
		}
		// The last row built by the loop has not been compared yet, so it gets the same search
		// here; when it is new, the array grows with room for a trailing blank row as well.
		if ( rowCount > 0 )
		{
			isNew = false;
			index = rowCount - 1;
			while ( true )
			{
				Cell2[] existing = rows[index];
				for ( compareColumn = existing.Length - 1; compareColumn > -1; compareColumn-- )
				{
					if ( !existing[compareColumn].IsSameAs( currentRow[compareColumn] ) )
					{
						isNew = true;
						break;
					}
				}
				if ( !isNew )
				{
					break;
				}
				if ( index == 0 )
				{
					break;
				}
				isNew = false;
				index--;
			}
			if ( !isNew && exactlyOnce )
			{
				duplicates[index] = true;
			}
			index = source.RowCount();
			lastRow++;
			if ( isNew )
			{
				if ( rowCount == rows.Length )
				{
					Cell2[][] grown = new Cell2[rowCount + ( lastRow < index ? 2 : 1 )][];
					Array.Copy( rows, 0, grown, 0, rowCount );
					rows = grown;
				}
				rows[rowCount++] = currentRow;
				if ( exactlyOnce )
				{
					duplicates.Add( false );
				}
			}
		}
		else
		{
			index = source.RowCount();
			lastRow++;
		}
		// Rows after the last cell are blank: they add the blank row if none exists yet, reusing
		// currentRow when the last row was a duplicate, or else mark the existing blank row.
		if ( lastRow < index )
		{
			if ( blankRow < 0 )
			{
				if ( rowCount == rows.Length )
				{
					Cell2[][] grown = new Cell2[rowCount + 1][];
					Array.Copy( rows, 0, grown, 0, rowCount );
					rows = grown;
				}
				if ( isNew )
				{
					currentRow = new Cell2[currentRow.Length];
				}
				fillTarget = currentRow;
				ArrayHelper.Fill( fillTarget, 0, currentRow.Length, defaultValue );
				rows[rowCount++] = currentRow;
				if ( exactlyOnce )
				{
					duplicates.Add( false );
				}
			}
			else if ( exactlyOnce )
			{
				duplicates[blankRow] = true;
			}
		}
		// Exactly-once filtering keeps the rows never marked, and marking every row gives a single
		// ValueError. Otherwise, as many rows as the source means nothing was removed, so the
		// source is returned.
		if ( exactlyOnce && duplicates.AnySet() )
		{
			if ( !duplicates.AnyClear() )
			{
				return new ScalarTensorWrapper( ErrorValue.ValueError );
			}
			Cell2[][] kept = new Cell2[rowCount][];
			keptCount = 0;
			for ( rowIndex = 0; rowIndex < rowCount; rowIndex++ )
			{
				if ( !duplicates[rowIndex] )
				{
					kept[keptCount++] = rows[rowIndex];
				}
			}
			rows = kept;
			rowCount = keptCount;
		}
		else if ( rowCount == source.RowCount() )
		{
			return source;
		}
		// A single remaining row becomes an ArrayCell; more rows are trimmed to rowCount and
		// wrapped in an ArrayCursor.
		if ( rowCount == 1 )
		{
			return new ArrayCell( new ArrayValue( rows[0] ), false, 0, currentRow.Length, ValueKind4.Function, defaultValue, 0, false, false );
		}
		if ( rowCount < rows.Length )
		{
			Cell2[][] trimmed = new Cell2[rowCount][];
			Array.Copy( rows, 0, trimmed, 0, rowCount );
			rows = trimmed;
		}
		return new ArrayCursor( new CellMatrixSource( rows ), false );
	}

	/// <summary>
	/// Filters the rows of args[0] by the include values in args[1], or its columns when the
	/// include is a single row matching the source's width. Include cells are turned into booleans,
	/// and the true ones give the indices kept. No kept index returns args[2] when given, else
	/// ValueError.
	/// </summary>
	public static Cell2 EvaluateFilter( Cell2[] args, EvalContext context )
	{
		ICursor source = args[0].ToCursor( context, CellFlags.Value );
		if ( source.Context() == ValueKind4.Error )
		{
			( (ComponentBase)source ).SetFlag( true );
			return source.GetValue( 0, 0 );
		}
		ICursor include = args[1].ToCursor( context, CellFlags.Value );
		if ( include.Context() == ValueKind4.Error )
		{
			( (ComponentBase)source ).SetFlag( true );
			( (ComponentBase)include ).SetFlag( true );
			return include.GetValue( 0, 0 );
		}

		int position;
		IntList selected;
		int tail, tailIndex;
		bool fillGaps, atStart;
		BoolValue flag;
		if ( include.IsRowWise() )
		{
			// A single-cell include keeps the whole source only when it is true and the source is
			// a vector; a false value goes to the if-empty argument.
			if ( include.IsColumnWise() )
			{
				( (ComponentBase)include ).SetFlag( true );
				( (ComponentBase)source ).SetFlag( true );
				if ( !source.IsRowWise() && !source.IsColumnWise() )
				{
					return ErrorValue.ValueError;
				}
				flag = include.GetValue( 0, 0 ).ToBoolean( context );
				if ( flag == null )
				{
					return ErrorValue.ValueError;
				}
				if ( flag.Value() )
				{
					return new GridMatrixView( source );
				}
				if ( args.Length <= 2 )
				{
					return ErrorValue.ValueError;
				}
				return args[2];
			}
			if ( include.ColumnCount() != source.ColumnCount() )
			{
				( (ComponentBase)source ).SetFlag( true );
				( (ComponentBase)include ).SetFlag( true );
				return ErrorValue.ValueError;
			}
		}
		else if ( !include.IsColumnWise() || include.RowCount() != source.RowCount() )
		{
			( (ComponentBase)source ).SetFlag( true );
			( (ComponentBase)include ).SetFlag( true );
			return ErrorValue.ValueError;
		}

		// For a sparse include cursor, the first jump in CurrentIndex decides, from MinValue as a
		// boolean, whether skipped cells count as true; if they do, fillGaps keeps adding skipped
		// indices for the rest of the walk. Example: include cells stored at 0 and 3 of 5 with a
		// true MinValue select 1, 2 and 4, plus whichever of 0 and 3 are true.
		selected = new IntList( Math.Min( 16, include.CellCount() ) );
		include.Reset();
		fillGaps = false;
		atStart = true;
		position = 0;
		int current;
		BoolValue gapFlag;
		int next;
		BoolValue itemFlag;
		while ( include.MoveNext() )
		{
			if ( atStart )
			{
				current = include.CurrentIndex();
				if ( current > position )
				{
					atStart = false;
					gapFlag = include.MinValue().ToBoolean( context );
					if ( gapFlag != null )
					{
						if ( gapFlag.Value() )
						{
							fillGaps = true;
							for ( ; position < current; position++ )
							{
								selected.Add( position );
							}
						}
					}
				}
				position++;
			}
			else if ( fillGaps )
			{
				next = include.CurrentIndex();
				if ( next > position )
				{
					for ( ; position < next; position++ )
					{
						selected.Add( position );
					}
				}
				position++;
			}
			itemFlag = include.Current().ToBoolean( context );
			if ( itemFlag != null && itemFlag.Value() )
			{
				selected.Add( include.CurrentIndex() );
			}
		}
		BoolValue tailFlag;
		// Cells after the last stored one are decided by MinValue when no gap was met, or filled
		// when fillGaps is set; these tail indices are appended from the last index downward.
		if ( atStart )
		{
			if ( position < include.CellCount() )
			{
				tailFlag = include.MinValue().ToBoolean( context );
				if ( tailFlag != null && tailFlag.Value() )
				{
					for ( tail = include.CellCount() - 1; tail >= position; tail-- )
					{
						selected.Add( tail );
					}
				}
			}
		}
		else if ( fillGaps && position < include.CellCount() )
		{
			for ( tailIndex = include.CellCount() - 1; tailIndex >= position; tailIndex-- )
			{
				selected.Add( tailIndex );
			}
		}
		( (ComponentBase)include ).SetFlag( true );
		if ( selected.GetCount() < 1 )
		{
			( (ComponentBase)source ).SetFlag( true );
			if ( args.Length <= 2 )
			{
				return ErrorValue.ValueError;
			}
			return args[2];
		}
		// A kept count equal to the source's cell count returns the source whole. One kept index
		// returns that line, or a single value when the source is a vector in that direction;
		// otherwise a ColumnSelectionCursor or FilteredCursor selects the indices.
		if ( selected.GetCount() == source.CellCount() )
		{
			return new GridMatrixView( source );
		}
		if ( selected.GetCount() == 1 )
		{
			if ( include.IsRowWise() )
			{
				if ( source.IsRowWise() )
				{
					return source.GetValue( 0, selected[0] );
				}
				return new GridMatrixView( source.GetRow( selected[0] ) );
			}
			if ( source.IsColumnWise() )
			{
				return source.GetValue( selected[0], 0 );
			}
			return new GridMatrixView( source.Column( selected[0] ) );
		}
		int[] indices = selected.ToArray( false );
		if ( include.IsRowWise() )
		{
			return new GridMatrixView( new ColumnSelectionCursor( source, indices, false ) );
		}
		return new GridMatrixView( new FilteredCursor( source, indices, false ) );
	}

	/// <summary>
	/// Reorders the rows of args[0], or its columns when args[3] is true, by key lines chosen by
	/// 1-based index in args[1], with sort orders of 1 or -1 in args[2]. A range reference is
	/// handled through AreaToken sub-areas and any other value through cursors; with no index
	/// argument the first line is the key. ComputeDiffRanges gives the order, applied by a
	/// ColumnSelectionCursor or FilteredCursor; a null order returns the reference unchanged.
	/// </summary>
	public static Cell2 EvaluateIndex( Cell2[] args, EvalContext context )
	{
		ICursor source;
		Cell2 reference = ValueFactory2.ResolveRangeReference( args[0], context );
		if ( reference.IsFault() )
		{
			return reference;
		}
		if ( reference.IsReference() )
		{
			source = null;
		}
		else
		{
			source = args[0].ToCursor( context, CellFlags.Value );
			if ( source.Context() == ValueKind4.Error )
			{
				( (ComponentBase)source ).SetFlag( true );
				return source.GetValue( 0, 0 );
			}
		}

		ICursor indexCursor, orderCursor;
		bool byColumn;
		int selectedCount;
		AreaToken area;
		AreaToken[] areas;
		double[] indices;
		AreaToken baseArea;
		ICursor[] cursors = null;
		areas = null;
		Cell2 orderValue;
		NumberValue index;
		BitArrayBase descending = null;
		byColumn = false;
		Cell2 byColumnValue;
		AreaToken wholeArea;
		int orderIndex, selectedIndex, selectedValue;
		CopyOptions orderOptions, indexOptions;
		int checkIndex, previousIndex;
		double[] orders;
		int[] order;
		if ( args.Length > 1 )
		{
			indexCursor = args[1].ToCursor( context, CellFlags.Value );
			if ( indexCursor.Context() == ValueKind4.Error )
			{
				if ( source != null )
				{
					( (ComponentBase)source ).SetFlag( true );
				}
				( (ComponentBase)indexCursor ).SetFlag( true );
				return indexCursor.GetValue( 0, 0 );
			}
			// The index argument must be a single row or column of indices.
			if ( !indexCursor.IsRowWise() && !indexCursor.IsColumnWise() )
			{
				if ( source != null )
				{
					( (ComponentBase)source ).SetFlag( true );
				}
				( (ComponentBase)indexCursor ).SetFlag( true );
				return ErrorValue.ValueError;
			}
			int sortOrder, orderEntry;
			if ( args.Length > 2 )
			{
				orderCursor = args[2].ToCursor( context, CellFlags.Value );
				if ( orderCursor.Context() == ValueKind4.Error )
				{
					if ( source != null )
					{
						( (ComponentBase)source ).SetFlag( true );
					}
					( (ComponentBase)indexCursor ).SetFlag( true );
					( (ComponentBase)orderCursor ).SetFlag( true );
					return orderCursor.GetValue( 0, 0 );
				}
				// A single order value of -1 marks every key descending and 1 keeps them
				// ascending; an order array must match the index array's shape, with each entry 1
				// or -1. Anything else is ValueError.
				if ( orderCursor.IsSingleCell() )
				{
					orderValue = orderCursor.GetValue( 0, 0 ).Resolve( context );
					if ( orderValue.IsFault() )
					{
						if ( source != null )
						{
							( (ComponentBase)source ).SetFlag( true );
						}
						( (ComponentBase)indexCursor ).SetFlag( true );
						( (ComponentBase)orderCursor ).SetFlag( true );
						return orderValue;
					}
					orderValue = orderValue.Resolve( context, ArgFlags.Text | ArgFlags.Logical );
					if ( orderValue == null )
					{
						if ( source != null )
						{
							( (ComponentBase)source ).SetFlag( true );
						}
						( (ComponentBase)indexCursor ).SetFlag( true );
						( (ComponentBase)orderCursor ).SetFlag( true );
						return ErrorValue.ValueError;
					}
					sortOrder = ( (NumberValue)orderValue ).IntValue();
					if ( sortOrder == -1 )
					{
						descending = BitArrayBase.Create( indexCursor.CellCount() );
						descending.SetRange( 0, descending.GetLength(), true );
					}
					else if ( sortOrder != 1 )
					{
						if ( source != null )
						{
							( (ComponentBase)source ).SetFlag( true );
						}
						( (ComponentBase)indexCursor ).SetFlag( true );
						( (ComponentBase)orderCursor ).SetFlag( true );
						return ErrorValue.ValueError;
					}
				}
				else
				{
					if ( orderCursor.RowCount() != indexCursor.RowCount() || orderCursor.ColumnCount() != indexCursor.ColumnCount() )
					{
						if ( source != null )
						{
							( (ComponentBase)source ).SetFlag( true );
						}
						( (ComponentBase)indexCursor ).SetFlag( true );
						( (ComponentBase)orderCursor ).SetFlag( true );
						return ErrorValue.ValueError;
					}
					orderOptions = new CopyOptions();
					orderOptions.SetArgFlags( ArgFlags.Text | ArgFlags.Logical );
					orderOptions.SetIgnoreInvalid( true, ErrorValue.ValueError );
					orderOptions.SetErrorValue( ErrorValue.ValueError );
					orders = new double[orderCursor.CellCount()];
					orderCursor.Reset();
					if ( orderCursor.ConvertFromArray( orders, context, orderOptions ).IsFault() )
					{
						if ( source != null )
						{
							( (ComponentBase)source ).SetFlag( true );
						}
						( (ComponentBase)indexCursor ).SetFlag( true );
						( (ComponentBase)orderCursor ).SetFlag( true );
						return ErrorValue.ValueError;
					}
					descending = BitArrayBase.Create( indexCursor.CellCount() );
					for ( orderIndex = 0; orderIndex < orders.Length; orderIndex++ )
					{
						orderEntry = (int)orders[orderIndex];
						if ( orderEntry == -1 )
						{
							descending[orderIndex] = true;
						}
						else if ( orderEntry != 1 )
						{
							if ( source != null )
							{
								( (ComponentBase)source ).SetFlag( true );
							}
							( (ComponentBase)indexCursor ).SetFlag( true );
							( (ComponentBase)orderCursor ).SetFlag( true );
							return ErrorValue.ValueError;
						}
					}
				}
				( (ComponentBase)orderCursor ).SetFlag( true );
				if ( args.Length > 3 )
				{
					byColumnValue = args[3].Resolve( context );
					if ( byColumnValue.IsFault() )
					{
						if ( source != null )
						{
							( (ComponentBase)source ).SetFlag( true );
						}
						( (ComponentBase)indexCursor ).SetFlag( true );
						return byColumnValue;
					}
					byColumnValue = byColumnValue.ToBoolean( context );
					if ( byColumnValue == null )
					{
						if ( source != null )
						{
							( (ComponentBase)source ).SetFlag( true );
						}
						( (ComponentBase)indexCursor ).SetFlag( true );
						return ErrorValue.ValueError;
					}
					byColumn = ( (BoolValue)byColumnValue ).Value();
				}
			}

			int startRow, startColumn, limit, selectedRow, selectedColumn;
			bool isFirst;
			AreaToken[] trimmedAreas;
			ICursor[] trimmedCursors;
			if ( indexCursor.IsSingleCell() )
			{
				index = indexCursor.GetValue( 0, 0 ).Resolve( context, ArgFlags.Text | ArgFlags.Logical );
				( (ComponentBase)indexCursor ).SetFlag( true );
				// The limit is the number of lines that can serve as keys: rows when sorting by
				// column, columns otherwise. Example: a 4 × 3 array sorted by rows accepts indices
				// 1 to 3.
				if ( index == null || index.IntValue() < 1 || index.IntValue() > ( reference.IsReference() ? byColumn ? ( (ReferenceOperand2)reference ).GetArea().RowCount() : ( (ReferenceOperand2)reference ).GetArea().ColumnCount() : byColumn ? source.RowCount() : source.ColumnCount() ) )
				{
					if ( source != null )
					{
						( (ComponentBase)source ).SetFlag( true );
					}
					return ErrorValue.ValueError;
				}
				if ( reference.IsReference() )
				{
					area = ( (ReferenceOperand2)reference ).GetArea();
					if ( byColumn )
					{
						if ( area.IsSingleRow() )
						{
							return reference;
						}
						// The key is a row of the area when sorting by column and a column
						// otherwise, offset from its first row or column. Example: an area
						// starting at row 5 with index 2 uses row 6.
						startRow = area.FirstRow() + index.IntValue() - 1;
						areas = new AreaToken[]{ area.SubArea( startRow, area.FirstColumn(), startRow, area.LastColumn() ) };
					}
					else
					{
						if ( area.IsSingleColumn() )
						{
							return reference;
						}
						startColumn = area.FirstColumn() + index.IntValue() - 1;
						areas = new AreaToken[]{ area.SubArea( area.FirstRow(), startColumn, area.LastRow(), startColumn ) };
					}
				}
				else
				{
					if ( byColumn )
					{
						if ( source.IsColumnWise() )
						{
							return new GridMatrixView( source );
						}
					}
					else if ( source.IsRowWise() )
					{
						return new GridMatrixView( source );
					}
					ICursor line = byColumn ? source.Column( index.IntValue() - 1 ) : source.GetRow( index.IntValue() - 1 );
					cursors = new ICursor[]{ line };
				}
			}
			else
			{
				limit = reference.IsReference() ? byColumn ? ( (ReferenceOperand2)reference ).GetArea().RowCount() : ( (ReferenceOperand2)reference ).GetArea().ColumnCount() : byColumn ? source.RowCount() : source.ColumnCount();
				if ( indexCursor.CellCount() > limit )
				{
					if ( source != null )
					{
						( (ComponentBase)source ).SetFlag( true );
					}
					( (ComponentBase)indexCursor ).SetFlag( true );
					return ErrorValue.ValueError;
				}
				indices = new double[indexCursor.CellCount()];
				indexOptions = new CopyOptions();
				indexOptions.SetArgFlags( ArgFlags.Text | ArgFlags.Logical );
				indexOptions.SetIgnoreInvalid( true, ErrorValue.ValueError );
				indexOptions.SetErrorValue( ErrorValue.ValueError );
				indexCursor.Reset();
				if ( indexCursor.ConvertFromArray( indices, context, indexOptions ).IsFault() )
				{
					if ( source != null )
					{
						( (ComponentBase)source ).SetFlag( true );
					}
					( (ComponentBase)indexCursor ).SetFlag( true );
					return ErrorValue.ValueError;
				}
				( (ComponentBase)indexCursor ).SetFlag( true );
				// Every index is checked against the limit before any is used; a repeated index
				// keeps only its first occurrence, and the key arrays are trimmed to the distinct
				// count.
				for ( checkIndex = 0; checkIndex < indices.Length; checkIndex++ )
				{
					selectedValue = (int)indices[checkIndex];
					if ( selectedValue < 1 || selectedValue > limit )
					{
						if ( source != null )
						{
							( (ComponentBase)source ).SetFlag( true );
						}
						return ErrorValue.ValueError;
					}
				}
				if ( byColumn )
				{
					if ( reference.IsReference() )
					{
						if ( ( (ReferenceOperand2)reference ).GetArea().IsSingleRow() )
						{
							return reference;
						}
					}
					else if ( source.IsColumnWise() )
					{
						return new GridMatrixView( source );
					}
				}
				else if ( reference.IsReference() )
				{
					if ( ( (ReferenceOperand2)reference ).GetArea().IsSingleColumn() )
					{
						return reference;
					}
				}
				else if ( source.IsRowWise() )
				{
					return new GridMatrixView( source );
				}
				if ( reference.IsReference() )
				{
					baseArea = ( (ReferenceOperand2)reference ).GetArea();
					areas = new AreaToken[indices.Length];
				}
				else
				{
					baseArea = null;
					cursors = new ICursor[indices.Length];
				}
				selectedCount = 0;
				for ( selectedIndex = 0; selectedIndex < indices.Length; selectedIndex++ )
				{
					selectedValue = (int)indices[selectedIndex];
					isFirst = true;
					for ( previousIndex = 0; previousIndex < selectedIndex; previousIndex++ )
					{
						if ( (int)indices[previousIndex] == selectedValue )
						{
							isFirst = false;
							break;
						}
					}
					if ( isFirst )
					{
						if ( reference.IsReference() )
						{
							if ( byColumn )
							{
								selectedRow = baseArea.FirstRow() + selectedValue - 1;
								areas[selectedCount++] = baseArea.SubArea( selectedRow, baseArea.FirstColumn(), selectedRow, baseArea.LastColumn() );
							}
							else
							{
								selectedColumn = baseArea.FirstColumn() + selectedValue - 1;
								areas[selectedCount++] = baseArea.SubArea( baseArea.FirstRow(), selectedColumn, baseArea.LastRow(), selectedColumn );
							}
						}
						else
						{
							cursors[selectedCount++] = byColumn ? source.Column( selectedValue - 1 ) : source.GetRow( selectedValue - 1 );
						}
					}
				}
				if ( selectedCount < indices.Length )
				{
					if ( reference.IsReference() )
					{
						trimmedAreas = new AreaToken[selectedCount];
						Array.Copy( areas, 0, trimmedAreas, 0, selectedCount );
						areas = trimmedAreas;
					}
					else
					{
						trimmedCursors = new ICursor[selectedCount];
						Array.Copy( cursors, 0, trimmedCursors, 0, selectedCount );
						cursors = trimmedCursors;
					}
				}
			}
		}
		else if ( reference.IsReference() )
		{
			// Without an index argument, a reference uses its first column as the key and an array
			// source uses GetRow(0).
			wholeArea = ( (ReferenceOperand2)reference ).GetArea();
			if ( wholeArea.IsSingleColumn() )
			{
				return reference;
			}
			areas = new AreaToken[]{ wholeArea.SubArea( wholeArea.FirstRow(), wholeArea.FirstColumn(), wholeArea.LastRow(), wholeArea.FirstColumn() ) };
		}
		else
		{
			if ( source.IsRowWise() )
			{
				return new GridMatrixView( source );
			}
			cursors = new ICursor[]{ source.GetRow( 0 ) };
		}

		// The keys and the descending flags produce the new order; for a reference input the
		// source view is built from the reference only at this point.
		order = ArrayViewFactory.ComputeDiffRanges( areas, cursors, context, descending, true, false );
		if ( order == null )
		{
			return reference;
		}
		if ( reference.IsReference() )
		{
			source = reference.ToCursor( context, CellFlags.Value );
		}
		if ( byColumn )
		{
			source = new ColumnSelectionCursor( source, order, true );
		}
		else
		{
			source = new FilteredCursor( source, order, true );
		}
		return new GridMatrixView( source );
	}

	/// <summary>
	/// Reorders args[0] by key arrays in args[1], args[3] and so on, each followed by an optional
	/// order of 1 or -1. Row-shaped keys must match the source's column count and reorder columns;
	/// column-shaped keys must match its row count and reorder rows. A single-cell key returns a
	/// vector source unchanged and is ValueError for a two-dimensional one. ComputeMergedIndices
	/// gives the order, and a null order leaves the source as it is.
	/// </summary>
	public static Cell2 EvaluateArrayIf( Cell2[] args, EvalContext context )
	{
		ICursor source = args[0].ToCursor( context, CellFlags.Value );
		if ( source.Context() == ValueKind4.Error )
		{
			( (ComponentBase)source ).SetFlag( true );
			return source.GetValue( 0, 0 );
		}

		ICursor keys = args[1].ToCursor( context, CellFlags.Value );
		if ( keys.Context() == ValueKind4.Error )
		{
			( (ComponentBase)source ).SetFlag( true );
			( (ComponentBase)keys ).SetFlag( true );
			return keys.GetValue( 0, 0 );
		}

		if ( keys.IsSingleCell() )
		{
			( (ComponentBase)keys ).SetFlag( true );
			if ( !source.IsRowWise() && !source.IsColumnWise() )
			{
				return ErrorValue.ValueError;
			}
			return new GridMatrixView( source );
		}

		ICursor[] keyCursors;
		int keyIndex;
		BitArrayBase descending;
		int releaseIndex;
		Cell2 orderValue;
		bool byRow;

		if ( keys.IsRowWise() )
		{
			if ( keys.ColumnCount() != source.ColumnCount() )
			{
				( (ComponentBase)source ).SetFlag( true );
				( (ComponentBase)keys ).SetFlag( true );
				return ErrorValue.ValueError;
			}
			byRow = true;
		}
		else
		{
			if ( !keys.IsColumnWise() || keys.RowCount() != source.RowCount() )
			{
				( (ComponentBase)source ).SetFlag( true );
				( (ComponentBase)keys ).SetFlag( true );
				return ErrorValue.ValueError;
			}
			byRow = false;
		}

		descending = null;
		if ( args.Length > 2 )
		{
			orderValue = args[2].Resolve( context );
			if ( orderValue.IsFault() )
			{
				( (ComponentBase)source ).SetFlag( true );
				( (ComponentBase)keys ).SetFlag( true );
				return orderValue;
			}
			NumberValue order = orderValue.Resolve( context, ArgFlags.Text | ArgFlags.Logical );
			if ( order == null )
			{
				( (ComponentBase)source ).SetFlag( true );
				( (ComponentBase)keys ).SetFlag( true );
				return ErrorValue.ValueError;
			}
			int sortOrder = order.IntValue();
			if ( sortOrder == -1 )
			{
				// descending has one flag per key, (args.Length - 1) >> 1; for example 5 arguments
				// give 2 keys.
				descending = BitArrayBase.Create( args.Length - 1 >> 1 );
				descending[0] = true;
			}
			else if ( sortOrder != 1 )
			{
				( (ComponentBase)source ).SetFlag( true );
				( (ComponentBase)keys ).SetFlag( true );
				return ErrorValue.ValueError;
			}
		}

		// Further keys exist only beyond four arguments; each must have the first key's
		// orientation and length, and its order comes from the next argument. Every failure flags
		// the source, this key and all earlier keys.
		if ( args.Length > 4 )
		{
			keyCursors = new ICursor[args.Length - 1 >> 1];
			keyCursors[0] = keys;
			for ( keyIndex = 1; keyIndex < keyCursors.Length; keyIndex++ )
			{
				keys = args[1 + ( keyIndex << 1 )].ToCursor( context, CellFlags.Value );
				if ( keys.Context() == ValueKind4.Error )
				{
					( (ComponentBase)source ).SetFlag( true );
					( (ComponentBase)keys ).SetFlag( true );
					for ( releaseIndex = keyIndex - 1; releaseIndex > -1; releaseIndex-- )
					{
						( (ComponentBase)keyCursors[releaseIndex] ).SetFlag( true );
					}
					return keys.GetValue( 0, 0 );
				}

				if ( byRow )
				{
					if ( !keys.IsRowWise() || keys.ColumnCount() != source.ColumnCount() )
					{
						( (ComponentBase)source ).SetFlag( true );
						( (ComponentBase)keys ).SetFlag( true );
						for ( releaseIndex = keyIndex - 1; releaseIndex > -1; releaseIndex-- )
						{
							( (ComponentBase)keyCursors[releaseIndex] ).SetFlag( true );
						}
						return ErrorValue.ValueError;
					}
				}
				else if ( !keys.IsColumnWise() || keys.RowCount() != source.RowCount() )
				{
					( (ComponentBase)source ).SetFlag( true );
					( (ComponentBase)keys ).SetFlag( true );
					for ( releaseIndex = keyIndex - 1; releaseIndex > -1; releaseIndex-- )
					{
						( (ComponentBase)keyCursors[releaseIndex] ).SetFlag( true );
					}
					return ErrorValue.ValueError;
				}

				orderValue = args[2 + ( keyIndex << 1 )].Resolve( context );
				if ( orderValue.IsFault() )
				{
					( (ComponentBase)source ).SetFlag( true );
					( (ComponentBase)keys ).SetFlag( true );
					for ( releaseIndex = keyIndex - 1; releaseIndex > -1; releaseIndex-- )
					{
						( (ComponentBase)keyCursors[releaseIndex] ).SetFlag( true );
					}
					return orderValue;
				}
				NumberValue order = orderValue.Resolve( context, ArgFlags.Text | ArgFlags.Logical );
				if ( order == null )
				{
					( (ComponentBase)source ).SetFlag( true );
					( (ComponentBase)keys ).SetFlag( true );
					for ( releaseIndex = keyIndex - 1; releaseIndex > -1; releaseIndex-- )
					{
						( (ComponentBase)keyCursors[releaseIndex] ).SetFlag( true );
					}
					return ErrorValue.ValueError;
				}
				int sortOrder = order.IntValue();
				if ( sortOrder == -1 )
				{
					if ( descending == null )
					{
						descending = BitArrayBase.Create( keyCursors.Length );
					}
					descending[keyIndex] = true;
				}
				else if ( sortOrder != 1 )
				{
					( (ComponentBase)source ).SetFlag( true );
					( (ComponentBase)keys ).SetFlag( true );
					for ( releaseIndex = keyIndex - 1; releaseIndex > -1; releaseIndex-- )
					{
						( (ComponentBase)keyCursors[releaseIndex] ).SetFlag( true );
					}
					return ErrorValue.ValueError;
				}

				keyCursors[keyIndex] = keys;
			}
		}
		else
		{
			keyCursors = new ICursor[]{ keys };
		}

		int[] sortedIndices = ArrayViewFactory.ComputeMergedIndices( keyCursors, context, descending, true, false, null );
		foreach ( ICursor keyCursor in keyCursors )
		{
			( (ComponentBase)keyCursor ).SetFlag( true );
		}
		if ( sortedIndices != null )
		{
			if ( byRow )
			{
				source = new ColumnSelectionCursor( source, sortedIndices, true );
			}
			else
			{
				source = new FilteredCursor( source, sortedIndices, true );
			}
		}

		return new GridMatrixView( source );
	}

	/// <summary>
	/// Picks rows (selectRows) or columns of args[0] by indices from args[1..], each a single value
	/// or a vector. Positive indices are 1-based and negative ones count from the end; results
	/// outside the range are ValueError. Example with 5 lines: 2 gives 1, -1 gives 4, -5 gives 0,
	/// and 6 or 0 fail. ascending stays true while the chosen indices strictly increase, and its
	/// negation is passed to the selection cursor.
	/// </summary>
	internal static Cell2 EvaluateIndexSelection( Cell2[] args, EvalContext context, bool selectRows )
	{
		ICursor source = args[0].ToCursor( context, CellFlags.Value );

		if ( source.Context() == ValueKind4.Error )
		{
			( (ComponentBase)source ).SetFlag( true );
			return source.GetValue( 0, 0 );
		}

		ICursor indexCursor;
		int single, item;
		IntList selected = new IntList( args.Length - 1 );
		bool ascending;
		int limit = selectRows ? source.RowCount() : source.ColumnCount();

		int lastIndex = -1;
		ascending = true;
		for ( int argIndex = 1; argIndex < args.Length; argIndex++ )
		{
			indexCursor = args[argIndex].ToCursor( context, CellFlags.Value );
			if ( indexCursor.Context() == ValueKind4.Error )
			{
				( (ComponentBase)source ).SetFlag( true );
				( (ComponentBase)indexCursor ).SetFlag( true );
				return indexCursor.GetValue( 0, 0 );
			}
			if ( indexCursor.IsSingleCell() )
			{
				NumberValue number = indexCursor.GetValue( 0, 0 ).Resolve( context ).Resolve( context, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
				if ( number == null )
				{
					( (ComponentBase)source ).SetFlag( true );
					( (ComponentBase)indexCursor ).SetFlag( true );
					return ErrorValue.ValueError;
				}

				single = number.IntValue();
				if ( single < 0 )
				{
					single += limit;
				}
				else
				{
					single--;
				}
				if ( single < 0 || single >= limit )
				{
					( (ComponentBase)source ).SetFlag( true );
					( (ComponentBase)indexCursor ).SetFlag( true );
					return ErrorValue.ValueError;
				}
				if ( ascending )
				{
					if ( single > lastIndex )
					{
						lastIndex = single;
					}
					else
					{
						ascending = false;
					}
				}

				selected.Add( single );
			}
			else if ( indexCursor.IsRowWise() || indexCursor.IsColumnWise() )
			{
				indexCursor.Reset();
				while ( indexCursor.MoveNext() )
				{
					NumberValue number = indexCursor.Current().Resolve( context ).Resolve( context, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
					if ( number == null )
					{
						( (ComponentBase)source ).SetFlag( true );
						( (ComponentBase)indexCursor ).SetFlag( true );
						return ErrorValue.ValueError;
					}

					item = number.IntValue();
					if ( item < 0 )
					{
						item += limit;
					}
					else
					{
						item--;
					}
					if ( item < 0 || item >= limit )
					{
						( (ComponentBase)source ).SetFlag( true );
						( (ComponentBase)indexCursor ).SetFlag( true );
						return ErrorValue.ValueError;
					}
					if ( ascending )
					{
						if ( item > lastIndex )
						{
							lastIndex = item;
						}
						else
						{
							ascending = false;
						}
					}

					selected.Add( item );
				}
			}
			else
			{
				( (ComponentBase)indexCursor ).SetFlag( true );
				( (ComponentBase)source ).SetFlag( true );
				return ErrorValue.ValueError;
			}
			( (ComponentBase)indexCursor ).SetFlag( true );
		}

		if ( selected.GetCount() < 1 )
		{
			( (ComponentBase)source ).SetFlag( true );
			return ErrorValue.ValueError;
		}
		if ( selectRows )
		{
			// One chosen index returns that single line through source.Column for rows and
			// source.GetRow for columns; several use FilteredCursor or ColumnSelectionCursor.
			if ( selected.GetCount() == 1 )
			{
				return new GridMatrixView( source.Column( selected[0] ) );
			}
			return new GridMatrixView( new FilteredCursor( source, selected.ToArray( false ), !ascending ) );
		}

		if ( selected.GetCount() == 1 )
		{
			return new GridMatrixView( source.GetRow( selected[0] ) );
		}
		return new GridMatrixView( new ColumnSelectionCursor( source, selected.ToArray( false ), !ascending ) );
	}

	/// <summary>
	/// Flattens args[0] into a single line whose orientation follows byColumn, optionally dropping
	/// cells by the mode in args[1]: 0 keeps every cell, 1 drops empty cells, 2 drops error cells,
	/// and 3 drops both. A true args[2] walks the source through CreateIterator instead. Mode 0 is
	/// a plain slice over all cells; the other modes copy the kept cells into an array.
	/// </summary>
	internal static Cell2 EvaluateTakeOrDrop( Cell2[] args, EvalContext context, bool byColumn )
	{
		ICursor source = args[0].ToCursor( context, CellFlags.Value );
		if ( source.IsSingleCell() )
		{
			( (ComponentBase)source ).SetFlag( true );
			if ( source.Context() == ValueKind4.Error )
			{
				return source.GetValue( 0, 0 );
			}
		}

		int position;

		int ignoreMode = 0;
		Cell2 gapValue;
		Cell2[] items;
		bool fillGaps;
		Cell2 argument;
		int visited, gap;
		Cell2 item;
		NumberValue mode;
		object[] fillTarget;
		int remaining;

		if ( args.Length > 1 )
		{
			argument = args[1].Resolve( context );
			if ( argument.IsFault() )
			{
				return argument;
			}

			mode = argument.Resolve( context, ArgFlags.Text | ArgFlags.Logical | ArgFlags.Blank );
			if ( args.Length > 2 )
			{
				argument = args[2].Resolve( context );
				if ( argument.IsFault() )
				{
					return argument;
				}
				// With a third argument, the mode is checked for null after that argument is resolved.
				if ( mode == null )
				{
					return ErrorValue.ValueError;
				}

				ignoreMode = mode.IntValue();
				if ( ignoreMode < 0 || ignoreMode > 3 )
				{
					return ErrorValue.ValueError;
				}

				BoolValue scanByColumn = argument.ToBoolean( context );
				if ( scanByColumn == null )
				{
					return ErrorValue.ValueError;
				}
				if ( scanByColumn.Value() )
				{
					source = source.CreateIterator();
				}
			}
			else
			{
				if ( mode == null )
				{
					return ErrorValue.ValueError;
				}
				ignoreMode = mode.IntValue();
				if ( ignoreMode < 0 || ignoreMode > 3 )
				{
					return ErrorValue.ValueError;
				}
			}
		}

		// After the optional arguments, a single-cell source is returned as its value.
		if ( source.IsSingleCell() )
		{
			return source.GetValue( 0, 0 );
		}

		// For a two-dimensional source rows × columns must fit in an int, and dividing instead of
		// multiplying avoids overflowing in the test itself. Example: 65536 rows by 65536 columns
		// exceed int.MaxValue and give NumberInvalid.
		if ( !source.IsRowWise() && !source.IsColumnWise() && source.RowCount() > int.MaxValue / source.ColumnCount() )
		{
			return ErrorValue.NumberInvalid;
		}
		if ( ignoreMode == 0 )
		{
			return new GridMatrixView( source.Slice( 0, source.CellCount(), !byColumn ) );
		}

		items = new Cell2[source.CellCount()];
		source.Reset();
		gapValue = null;
		fillGaps = true;
		position = 0;
		visited = 0;
		// Skipped positions take MinValue, resolved once, and are kept only if that value passes
		// the same mode filter as real cells; if it fails, fillGaps turns off and later gaps are
		// skipped. visited counts the source positions covered so far and position the output
		// length.
		while ( source.MoveNext() )
		{
			if ( fillGaps )
			{
				gap = source.CurrentIndex() - visited;
				if ( gap > 0 )
				{
					if ( gapValue == null )
					{
						gapValue = source.MinValue().Resolve( context );

						if ( gapValue.IsEmpty() )
						{
							if ( ignoreMode != 2 )
							{
								fillGaps = false;
							}
						}
						else if ( gapValue.IsFault() && ignoreMode != 1 )
						{
							fillGaps = false;
						}
					}

					if ( fillGaps )
					{
						if ( gap == 1 )
						{
							items[position++] = gapValue;
						}
						else
						{
							fillTarget = items;
							ArrayHelper.Fill( fillTarget, position, position + gap, gapValue );
							position += gap;
						}
						visited += gap;
					}
				}
			}

			item = source.Current().Resolve( context );
			if ( item.IsEmpty() )
			{
				if ( ignoreMode == 2 )
				{
					items[position++] = item;
				}
			}
			else if ( !item.IsFault() || ignoreMode == 1 )
			{
				items[position++] = item;
			}

			visited++;
		}

		// Skipped positions after the last stored cell are handled the same way.
		if ( fillGaps && visited < items.Length )
		{
			if ( gapValue == null )
			{
				gapValue = source.MinValue().Resolve( context );

				if ( gapValue.IsEmpty() )
				{
					if ( ignoreMode != 2 )
					{
						fillGaps = false;
					}
				}
				else if ( gapValue.IsFault() && ignoreMode != 1 )
				{
					fillGaps = false;
				}
			}

			if ( fillGaps )
			{
				remaining = items.Length - visited;
				if ( remaining == 1 )
				{
					items[position++] = gapValue;
				}
				else
				{
					fillTarget = items;
					ArrayHelper.Fill( fillTarget, position, position + remaining, gapValue );
					position += remaining;
				}
			}
		}

		// Only the first position entries of items form the result.
		return new Alternation( new ArrayValue( items ), !byColumn, 0, position, 0, 1, ArgumentSentinels.Empty2 );
	}

	/// <summary>
	/// Stacks the arguments side by side (horizontal) or one below another. When sizes differ,
	/// every part is padded to the largest height or width: single cells become ScalarViews with
	/// NotAvailable as their second argument, vectors are wrapped by length, and other arrays by
	/// columns or rows. The stack's filler is FirstDefined when it is the same object for every
	/// part, else NotAvailable. A single argument is returned as is.
	/// </summary>
	internal static Cell2 EvaluateStack( Cell2[] args, EvalContext context, bool horizontal )
	{
		if ( args.Length == 1 )
		{
			return args[0];
		}

		ICursor cursor = args[0].ToCursor( context, CellFlags.Value );
		if ( cursor.Context() == ValueKind4.Error )
		{
			( (ComponentBase)cursor ).SetFlag( true );
			return cursor.GetValue( 0, 0 );
		}

		ICursor[] cursors = new ICursor[args.Length];
		cursors[0] = cursor;

		int size, index, padIndex;
		Cell2 filler = cursor.FirstDefined();
		size = horizontal ? cursor.RowCount() : cursor.ColumnCount();
		bool needsPadding = false;
		int length;
		for ( index = 1; index < cursors.Length; index++ )
		{
			cursor = args[index].ToCursor( context, CellFlags.Value );
			// On an error part, this cursor and all earlier ones are flagged before its top-left
			// error is returned.
			if ( cursor.Context() == ValueKind4.Error )
			{
				( (ComponentBase)cursor ).SetFlag( true );
				index -= 1;
				while ( index > -1 )
				{
					( (ComponentBase)cursors[index] ).SetFlag( true );
					index--;
				}
				return cursor.GetValue( 0, 0 );
			}

			// size tracks the largest height (horizontal) or width (vertical), and any difference
			// sets needsPadding. Example: stacking a 2-column array above a 3-column one gives
			// size 3 and pads the first.
			length = horizontal ? cursor.RowCount() : cursor.ColumnCount();
			if ( length > size )
			{
				size = length;
				needsPadding = true;
			}
			else if ( length < size )
			{
				needsPadding = true;
			}
			cursors[index] = cursor;
			if ( filler != null && filler != cursor.FirstDefined() )
			{
				filler = null;
			}
		}

		if ( needsPadding )
		{
			for ( padIndex = cursors.Length - 1; padIndex > -1; padIndex-- )
			{
				cursor = cursors[padIndex];
				if ( horizontal )
				{
					if ( cursor.RowCount() < size )
					{
						if ( cursor.IsSingleCell() )
						{
							cursors[padIndex] = new ScalarView( cursor.GetValue( 0, 0 ), ErrorValue.NotAvailable, ValueKind4.Function, size, 1, 0, 0 );
						}
						else if ( cursor.IsColumnWise() )
						{
							cursors[padIndex] = ArrayViewFactory.WrapByLength( cursor, size );
						}
						else
						{
							cursors[padIndex] = ArrayViewFactory.WrapByColumns( cursor, size );
						}
					}
				}
				else if ( cursor.ColumnCount() < size )
				{
					if ( cursor.IsSingleCell() )
					{
						cursors[padIndex] = new ScalarView( cursor.GetValue( 0, 0 ), ErrorValue.NotAvailable, ValueKind4.Function, 1, size, 0, 0 );
					}
					else if ( cursor.IsRowWise() )
					{
						cursors[padIndex] = ArrayViewFactory.WrapByLength( cursor, size );
					}
					else
					{
						cursors[padIndex] = ArrayViewFactory.WrapByRows( cursor, size );
					}
				}
			}
		}

		if ( horizontal )
		{
			return new GridMatrixView( new HorizontalStackCursor( cursors, filler ?? ErrorValue.NotAvailable, ValueKind4.Function ) );
		}

		return new GridMatrixView( new VerticalStackCursor( cursors, filler ?? ErrorValue.NotAvailable, ValueKind4.Function ) );
	}
}
