/*
 * Stands for count copies of one Cell2 value without storing them: every index reads the same
 * value, equality ignores the index, and resizing only changes the count. The three Concat methods
 * join a slice of this run with an array, with a slice of another value array, or with a single
 * value repeated. ConcatWithRun and ConcatWithValue keep a run when the other side matches this
 * value. Otherwise the result is written out in the narrowest storage both sides fit: ints,
 * doubles, bits or plain cells. thisFirst decides whether this run's slice comes before or after
 * the other part.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Data;
using System.IO;

internal sealed class RepeatedValueRun : IValueArray
{
	/// <summary>
	/// Number of elements the run stands for. Resize and the Concat methods make new runs rather
	/// than changing it.
	/// </summary>
	private readonly int count;
	private readonly Cell2 value;

	internal RepeatedValueRun(Cell2 value, int count)
	{
		this.count = count;
		this.value = value;
	}

	[SpecialName]
	public ArrayLayout GetKind()
	{
		return ArrayLayout.Repeated;
	}

	[SpecialName]
	public int GetRepeatCount()
	{
		return count;
	}

	public void AppendTo(StringBuilder builder)
	{
		// Writes the count, then the value twice, with fixed separators around them.
		builder.Append(count);
		builder.Append("!");
		builder.Append(value);
		builder.Append(",");
		builder.Append(value);
		builder.Append("!N");
	}

	public bool ValueEquals(int index, Cell2 other)
	{
		// The index is ignored since every element is the same value.
		return value.IsSameAs(other);
	}

	public IValueArray ConcatWithArray(int start, int end, Cell2[] values, int from, int to, bool thisFirst)
	{
		// From here on, end holds the length of this run's slice. The scan stops at the first
		// incoming value that differs from the run value, and that value together with all later
		// ones decides the storage type.
		end -= start;
		for (int index = from; index < to; index++)
		{
			if (value.IsSameAs(values[index]))
			{
				continue;
			}
			if (value.IsNumber())
			{
				if (!values[index].IsNumber())
				{
					break;
				}
				// Int storage is used only when the run's value and every later incoming value are
				// integers. The value at index itself is checked as well.
				bool allIntegers = ((NumberValue)value).IsInteger() && ((NumberValue)values[index]).IsInteger();
				bool allNumbers = true;
				for (int j = index + 1; j < to; j++)
				{
					if (!values[j].IsNumber())
					{
						allNumbers = false;
						break;
					}
					if (allIntegers && !((NumberValue)values[j]).IsInteger())
					{
						allIntegers = false;
					}
				}
				if (!allNumbers)
				{
					break;
				}
				// Example with thisFirst, a slice length of 3, value 5 and values [5, 7]. Index 1
				// differs, both values are integers, and the result is [5, 5, 5, 5, 7].
				if (allIntegers)
				{
					int[] ints = new int[end + to - from];
					if (thisFirst)
					{
						ArrayHelper.Fill(ints, 0, end, ((NumberValue)value).GetIntValue());
						for (int k = from; k < to; k++)
						{
							ints[end + k - from] = ((NumberValue)values[k]).GetIntValue();
						}
					}
					else
					{
						for (int k = from; k < to; k++)
						{
							ints[k - from] = ((NumberValue)values[k]).GetIntValue();
						}
						ArrayHelper.Fill(ints, to - from, ints.Length, ((NumberValue)value).GetIntValue());
					}
					return new IntColumn(ints);
				}
				// A mix of integer and fractional numbers widens to doubles.
				double[] doubles = new double[end + to - from];
				if (thisFirst)
				{
					ArrayHelper.Fill(doubles, 0, end, ((NumberValue)value).GetDoubleValue());
					for (int k = from; k < to; k++)
					{
						doubles[end + k - from] = ((NumberValue)values[k]).GetDoubleValue();
					}
				}
				else
				{
					for (int k = from; k < to; k++)
					{
						doubles[k - from] = ((NumberValue)values[k]).GetDoubleValue();
					}
					ArrayHelper.Fill(doubles, to - from, doubles.Length, ((NumberValue)value).GetDoubleValue());
				}
				return new DoubleArray(doubles);
			}
			// A non-number run gets bit storage only when its value and the differing value are
			// both booleans. Every break, and a slice with no differing value, falls through to
			// the plain cell array below.
			if (!value.IsBoolean() || !values[index].IsBoolean())
			{
				break;
			}
			bool allBooleans = true;
			for (int j = index + 1; j < to; j++)
			{
				if (!values[j].IsBoolean())
				{
					allBooleans = false;
					break;
				}
			}
			if (!allBooleans)
			{
				break;
			}
			BitArrayBase bits = BitArrayBase.Create(end + to - from);
			if (thisFirst)
			{
				bits.SetRange(0, end, ((BoolValue)value).GetValue());
				for (int k = from; k < to; k++)
				{
					bits[end + k - from] = ((BoolValue)values[k]).GetValue();
				}
			}
			else
			{
				for (int k = from; k < to; k++)
				{
					bits[k - from] = ((BoolValue)values[k]).GetValue();
				}
				bits.SetRange(to - from, bits.GetLength(), ((BoolValue)value).GetValue());
			}
			return new BufferValue(bits);
		}
		// to becomes the incoming count, so the result length is both counts added.
		to -= from;
		Cell2[] cells = new Cell2[end + to];
		if (thisFirst)
		{
			ArrayHelper.Fill(cells, 0, end, value);
			Array.Copy(values, from, cells, end, to);
		}
		else
		{
			Array.Copy(values, from, cells, 0, to);
			ArrayHelper.Fill(cells, to, cells.Length, value);
		}
		return new ArrayValue(cells);
	}

	public IValueArray ConcatWithRun(int start, int end, IValueArray other, int from, int to, bool thisFirst)
	{
		// IndexOf returns the first element of other, from position from, that differs from this
		// value. A hit below to means the two slices cannot merge into one run.
		int position = other.IndexOf(from, value);
		if (position >= 0 && position < to)
		{
			// Two runs with different values give a typed array: ints when both values are
			// integers, else doubles. Two booleans give bits, and anything else gives cells.
			if (other.GetKind() == ArrayLayout.Repeated)
			{
				RepeatedValueRun run = (RepeatedValueRun)other;
				Cell2 otherValue = run.value;
				end -= start;
				to -= from;
				if (value.IsNumber() && otherValue.IsNumber())
				{
					if (((NumberValue)value).IsInteger() && ((NumberValue)otherValue).IsInteger())
					{
						int[] ints = new int[end + to];
						if (thisFirst)
						{
							ArrayHelper.Fill(ints, 0, end, ((NumberValue)value).GetIntValue());
							ArrayHelper.Fill(ints, end, ints.Length, ((NumberValue)otherValue).GetIntValue());
						}
						else
						{
							ArrayHelper.Fill(ints, 0, to, ((NumberValue)otherValue).GetIntValue());
							ArrayHelper.Fill(ints, to, ints.Length, ((NumberValue)value).GetIntValue());
						}
						return new IntColumn(ints);
					}
					double[] doubles = new double[end + to];
					if (thisFirst)
					{
						ArrayHelper.Fill(doubles, 0, end, ((NumberValue)value).GetDoubleValue());
						ArrayHelper.Fill(doubles, end, doubles.Length, ((NumberValue)otherValue).GetDoubleValue());
					}
					else
					{
						ArrayHelper.Fill(doubles, 0, to, ((NumberValue)otherValue).GetDoubleValue());
						ArrayHelper.Fill(doubles, to, doubles.Length, ((NumberValue)value).GetDoubleValue());
					}
					return new DoubleArray(doubles);
				}
				if (value.IsBoolean() && otherValue.IsBoolean())
				{
					BitArrayBase bits = BitArrayBase.Create(end + to);
					if (thisFirst)
					{
						bits.SetRange(0, end, ((BoolValue)value).GetValue());
						bits.SetRange(end, bits.GetLength(), ((BoolValue)otherValue).GetValue());
					}
					else
					{
						bits.SetRange(0, to, ((BoolValue)otherValue).GetValue());
						bits.SetRange(to, bits.GetLength(), ((BoolValue)value).GetValue());
					}
					return new BufferValue(bits);
				}
				Cell2[] cells = new Cell2[end + to];
				if (thisFirst)
				{
					ArrayHelper.Fill(cells, 0, end, value);
					ArrayHelper.Fill(cells, end, cells.Length, otherValue);
				}
				else
				{
					ArrayHelper.Fill(cells, 0, to, otherValue);
					ArrayHelper.Fill(cells, to, cells.Length, value);
				}
				return new ArrayValue(cells);
			}
			// Other arrays do the merge themselves. This run is passed as its value repeated end -
			// start times, and thisFirst is flipped because other becomes the receiver.
			return other.ConcatWithValue(from, to, value, end - start, !thisFirst);
		}
		// No element differs, so one run covers both slices: 4 plus 3 elements gives a run of 7.
		return new RepeatedValueRun(value, end - start + to - from);
	}

	public IValueArray ConcatWithValue(int start, int end, Cell2 other, int repeat, bool thisFirst)
	{
		// Equal values only lengthen the run: a slice of 4 plus a repeat of 2 gives a run of 6.
		if (value.IsSameAs(other))
		{
			return new RepeatedValueRun(value, end - start + repeat);
		}
		end -= start;
		// Int storage needs both values to be integer numbers. Otherwise two numbers fall to
		// doubles below.
		if (value.IsNumber() && other.IsNumber() && ((NumberValue)value).IsInteger() && ((NumberValue)other).IsInteger())
		{
			int[] ints = new int[end + repeat];
			if (thisFirst)
			{
				ArrayHelper.Fill(ints, 0, end, ((NumberValue)value).GetIntValue());
				// A repeat of 1 sets a single slot instead of filling; the contents come out the
				// same either way.
				if (repeat > 1)
				{
					ArrayHelper.Fill(ints, end, ints.Length, ((NumberValue)other).GetIntValue());
				}
				else
				{
					ints[end] = ((NumberValue)other).GetIntValue();
				}
			}
			else
			{
				if (repeat > 1)
				{
					ArrayHelper.Fill(ints, 0, repeat, ((NumberValue)other).GetIntValue());
				}
				else
				{
					ints[0] = ((NumberValue)other).GetIntValue();
				}
				ArrayHelper.Fill(ints, repeat, ints.Length, ((NumberValue)value).GetIntValue());
			}
			return new IntColumn(ints);
		}
		if (value.IsNumber() && other.IsNumber())
		{
			double[] doubles = new double[end + repeat];
			if (thisFirst)
			{
				ArrayHelper.Fill(doubles, 0, end, ((NumberValue)value).GetDoubleValue());
				if (repeat > 1)
				{
					ArrayHelper.Fill(doubles, end, doubles.Length, ((NumberValue)other).GetDoubleValue());
				}
				else
				{
					doubles[end] = ((NumberValue)other).GetDoubleValue();
				}
			}
			else
			{
				if (repeat > 1)
				{
					ArrayHelper.Fill(doubles, 0, repeat, ((NumberValue)other).GetDoubleValue());
				}
				else
				{
					doubles[0] = ((NumberValue)other).GetDoubleValue();
				}
				ArrayHelper.Fill(doubles, repeat, doubles.Length, ((NumberValue)value).GetDoubleValue());
			}
			return new DoubleArray(doubles);
		}
		// Bits are used only when both values are booleans. Any other pairing goes to the plain
		// cell array.
		if (value.IsBoolean() && other.IsBoolean())
		{
			BitArrayBase bits = BitArrayBase.Create(end + repeat);
			if (thisFirst)
			{
				bits.SetRange(0, end, ((BoolValue)value).GetValue());
				if (repeat > 1)
				{
					bits.SetRange(end, bits.GetLength(), ((BoolValue)other).GetValue());
				}
				else
				{
					bits[end] = ((BoolValue)other).GetValue();
				}
			}
			else
			{
				if (repeat > 1)
				{
					bits.SetRange(0, repeat, ((BoolValue)other).GetValue());
				}
				else
				{
					bits[0] = ((BoolValue)other).GetValue();
				}
				bits.SetRange(repeat, bits.GetLength(), ((BoolValue)value).GetValue());
			}
			return new BufferValue(bits);
		}
		Cell2[] cells = new Cell2[end + repeat];
		if (thisFirst)
		{
			ArrayHelper.Fill(cells, 0, end, value);
			if (repeat > 1)
			{
				ArrayHelper.Fill(cells, end, cells.Length, other);
			}
			else
			{
				cells[end] = other;
			}
		}
		else
		{
			if (repeat > 1)
			{
				ArrayHelper.Fill(cells, 0, repeat, other);
			}
			else
			{
				cells[0] = other;
			}
			ArrayHelper.Fill(cells, repeat, cells.Length, value);
		}
		return new ArrayValue(cells);
	}

	public IValueArray Resize(int start, int length)
	{
		// This instance is kept only when the full original range is asked for. Any other slice
		// becomes a new run of length elements; start does not matter since all elements match.
		if (start == 0 && length == count)
		{
			return this;
		}
		return new RepeatedValueRun(value, length);
	}

	public int IndexOf(int start, Cell2 item)
	{
		// Returns -1 when every element equals item; otherwise it returns start, the first
		// position with a different value. ConcatWithRun relies on this.
		if (item.IsSameAs(value))
		{
			return -1;
		}
		return start;
	}

	public int LastIndexOf(int start, Cell2 item)
	{
		// Same rule as IndexOf, since all positions hold the same value.
		if (item.IsSameAs(value))
		{
			return -1;
		}
		return start;
	}

	public Cell2 GetValue(int index)
	{
		// The index is unused because each position holds the same value.
		return value;
	}

	public Expression2 ResolveWith(int index, EvalContext2 context)
	{
		return value.ConvertTo(context);
	}

	public object ResolveObject(int index, EvalContext context)
	{
		return value.ToDisplay(context);
	}

	public void AppendFormatted(int index, StringBuilder builder, FormatOptions2 options)
	{
		value.AppendTo(builder, options);
	}

	public void FillArray(int index, Cell2[] target, int offset, int length)
	{
		// Fills target from offset through offset + length - 1.
		ArrayHelper.Fill(target, offset, offset + length, value);
	}

	/// <summary>
	/// The fill covers length slots from offset. When the value cannot be
	/// resolved, a set error or zero takes precedence over the length result.
	/// </summary>
	public Cell2 FillDoubles(int index, double[] target, int offset, int length, EvalContext context, CopyOptions options)
	{
		// The value is resolved once, with the mode from options. If resolution fails and both an
		// error and the zero flag are set, the error is returned because it is checked first.
		NumberValue number = value.Resolve(context, options.GetResolveMode());
		if (number != null)
		{
			ArrayHelper.Fill(target, offset, offset + length, number.GetDoubleValue());
		}
		else
		{
			ErrorValue error = options.GetError();
			if (error != null)
			{
				return error;
			}
			if (options.ReturnsZeroOnError())
			{
				return NumberValue.Zero;
			}
		}
		// Reached after a fill, or when resolution fails with neither option set. In that second
		// case target is left as it was, yet length is still returned.
		return new NumberValue(length);
	}
}
