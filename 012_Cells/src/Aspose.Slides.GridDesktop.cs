/// <summary>
/// Holds two unrelated building blocks. IndexExpression is an immutable triple of a prefix, a body
/// and a DerBitString suffix, parsed from an ElementSet and written back as a DerSequence in the
/// same order. DoubleArray is an IValueArray over a double[] that answers element queries and
/// builds spliced arrays. Splicing picks the narrowest result it can: an IntColumn when every kept
/// value is whole, a DoubleArray when all are numbers, and a Cell2 array (ArrayValue or a typed
/// array) when any non-number takes part. No method writes to the stored array, and Slice can
/// return the same instance.
/// </summary>
internal sealed class IndexExpression : SerializableBase
{
  private readonly IndexHead prefix;

  private readonly Algorithm body;

  private readonly DerBitString suffix;

  /// <summary>
  /// Reads the elements in order. The prefix is optional and is present only when element 0 is a
  /// Source; the body and suffix follow at the next positions, so the set needs two elements
  /// without a prefix and three with one.
  /// </summary>
  private IndexExpression(ElementSet elements)
  {
    int index = 0;
    if (elements[index] is Source)
    {
      Source source = (Source) elements[index++];
      // A Source whose GetCount() is not zero is rejected with an ArgumentException whose message
      // includes that count; only a zero count yields a prefix.
      if (source.GetCount() != 0)
        throw new System.ArgumentException(StringPool.Lookup(-188235618) + source.GetCount().ToString(), StringPool.Lookup(-188234938));
      this.prefix = IndexHead.bfbk(source.GetInner());
    }
    // index is 0 or 1 here depending on whether the prefix was consumed, so the body and suffix
    // always sit right after it.
    this.body = Algorithm.cbac((object) elements[index++]);
    this.suffix = DerBitString.FromObject((object) elements[index]);
  }

  public IndexExpression(IndexHead prefix, Algorithm body, DerBitString suffix)
  {
    this.prefix = prefix;
    this.body = body;
    this.suffix = suffix;
  }

  /// <summary>
  /// Returns an existing instance as is and parses an ElementSet. Any other value, null included
  /// since it fails both type tests, throws an ArgumentException naming the value's type.
  /// </summary>
  public static IndexExpression FromObject(object value)
  {
    if (value is IndexExpression)
      return (IndexExpression) value;
    if (value is ElementSet)
      return new IndexExpression((ElementSet) value);
    throw new System.ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188234933));
  }

  /// <summary>
  /// Converts the Source to an ElementSet, passing explicitTagging through unchanged, and then
  /// parses it with FromObject.
  /// </summary>
  public static IndexExpression FromElement(Source source, bool explicitTagging)
  {
    return IndexExpression.FromObject((object) ElementSet.FromAsn1Object(source, explicitTagging));
  }

  public IndexHead GetPrefix()
  {
    return this.prefix;
  }

  public Algorithm GetBody()
  {
    return this.body;
  }

  public DerBitString GetSuffix()
  {
    return this.suffix;
  }

  /// <summary>
  /// Writes the parts in the same order the private constructor reads them. Only the prefix is
  /// added with the extra arguments false and 0, which matches its role as the optional leading
  /// element.
  /// </summary>
  public override Asn1Object GetIdentity()
  {
    ElementCollection items = new ElementCollection();
    items.xgz(false, 0, (SerializableBase) this.prefix);
    items.xgz((SerializableBase) this.body);
    items.xgz((SerializableBase) this.suffix);
    return new DerSequence(items);
  }
}

internal sealed class DoubleArray : IValueArray
{
  /// <summary>
  /// The caller's array is stored by reference, not copied. GetValues returns that same array, and
  /// Slice can hand this instance back, so writing to the array from outside changes every holder.
  /// </summary>
  private readonly double[] values;

  public DoubleArray(double[] values)
  {
    this.values = values;
  }

  internal double[] GetValues()
  {
    return this.values;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public ArrayLayout Kind()
  {
    return ArrayLayout.Double;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public int Length()
  {
    return this.values.Length;
  }

  /// <summary>
  /// A single value prints as [v]. Otherwise the output is the length, a pooled separator, then
  /// either all values joined by commas when there are fewer than 5, or the first value, another
  /// pooled string and the last value, and finally a closing bracket. An empty array would fail on
  /// values[0].
  /// </summary>
  public void AppendTo(System.Text.StringBuilder builder)
  {
    if (this.values.Length == 1)
    {
      builder.Append('[');
      builder.Append(this.values[0]);
      builder.Append(']');
      return;
    }
    builder.Append(this.values.Length);
    builder.Append(StringPool.Lookup(-187800088));
    if (this.values.Length < 5)
    {
      builder.Append(this.values[0]);
      for (int i = 1; i < this.values.Length; i++)
      {
        builder.Append(',');
        builder.Append(this.values[i]);
      }
    }
    else
    {
      builder.Append(this.values[0]);
      builder.Append(StringPool.Lookup(-187800077));
      builder.Append(this.values[this.values.Length - 1]);
    }
    builder.Append(']');
  }

  public bool MatchesAt(int index, Cell2 value)
  {
    // Only values that pass shd() are cast to NumberValue; anything else never matches. The
    // comparison is exact double equality.
    if (!value.shd())
      return false;
    return ((NumberValue) value).axdv() == this.values[index];
  }

  /// <summary>
  /// Joins values[start..end) with items[from..to). append puts this array's range first; otherwise
  /// the items come first. Any item failing shd() forces a Cell2 result right away. Otherwise the
  /// narrowing flag starts true only for a partial range of this array, and it survives only if
  /// every item passes axdz() and every kept double is whole.
  /// </summary>
  public IValueArray SpliceValues(int start, int end, Cell2[] items, int from, int to, bool append)
  {
    bool allIntegers = start > 0 || end < this.values.Length;
    for (int i = from; i < to; i++)
    {
      if (items[i].shd())
      {
        if (allIntegers && !((NumberValue) items[i]).axdz())
          allIntegers = false;
      }
      else
      {
        // to becomes the item count. In the prepend branch it then drops by start, so values[j]
        // lands at index count + (j - start), just after the copied items.
        to -= from;
        Cell2[] cells = new Cell2[end - start + to];
        if (append)
        {
          for (int j = start; j < end; j++)
            cells[j - start] = new NumberValue(this.values[j]);
          System.Array.Copy(items, from, cells, end - start, to);
        }
        else
        {
          System.Array.Copy(items, from, cells, 0, to);
          to -= start;
          for (int j = start; j < end; j++)
            cells[to + j] = new NumberValue(this.values[j]);
        }
        return new ArrayValue(cells);
      }
    }
    if (allIntegers)
    {
      for (int i = start; i < end; i++)
      {
        if ((int) this.values[i] != this.values[i])
        {
          allIntegers = false;
          break;
        }
      }
      if (allIntegers)
      {
        int[] ints = new int[end - start + to - from];
        if (append)
        {
          for (int i = start; i < end; i++)
            ints[i - start] = (int) this.values[i];
          // The shifts turn two loops into contiguous output. With start=1, end=4, from=2, to=4,
          // end becomes 1, so items 2 and 3 land at indices 3 and 4, right after the three kept
          // values.
          end -= start + from;
          for (int i = from; i < to; i++)
            ints[end + i] = ((NumberValue) items[i]).axdw();
        }
        else
        {
          for (int i = from; i < to; i++)
            ints[i - from] = ((NumberValue) items[i]).axdw();
          // to becomes the item count minus start, so values[start] lands at index count, directly
          // after the prepended items.
          to -= from + start;
          for (int i = start; i < end; i++)
            ints[to + i] = (int) this.values[i];
        }
        return new IntColumn(ints);
      }
    }
    // Double fallback. end becomes the kept length, and in the append branch it is shifted by
    // -from so that item i lands at (end - start) + (i - from).
    end -= start;
    double[] result = new double[end + to - from];
    if (append)
    {
      System.Array.Copy(this.values, start, result, 0, end);
      end -= from;
      for (int i = from; i < to; i++)
        result[end + i] = ((NumberValue) items[i]).axdv();
    }
    else
    {
      for (int i = from; i < to; i++)
        result[i - from] = ((NumberValue) items[i]).axdv();
      System.Array.Copy(this.values, start, result, to - from, end);
    }
    return new DoubleArray(result);
  }

  /// <summary>
  /// Dispatches on the other array's layout. For Double and Integer layouts it casts other to
  /// DoubleArray or IntColumn and copies its backing array directly; for other layouts it goes
  /// through FillValues.
  /// </summary>
  public IValueArray SpliceArray(int start, int end, IValueArray other, int from, int to, bool append)
  {
    switch (other.Kind())
    {
      case ArrayLayout.Double:
      {
        // For two double arrays, narrowing to ints is tried only when both ranges are partial and
        // every kept value on both sides is whole. Otherwise the two ranges are copied into a new
        // DoubleArray.
        if (start != 0 || end != this.values.Length)
        {
          if (from != 0 || to != other.Length())
          {
            bool allIntegers = true;
            for (int i = start; i < end; i++)
            {
              if ((int) this.values[i] != this.values[i])
              {
                allIntegers = false;
                break;
              }
            }
            if (allIntegers)
            {
              double[] otherValues = ((DoubleArray) other).values;
              for (int i = from; i < to; i++)
              {
                if ((int) otherValues[i] != otherValues[i])
                {
                  allIntegers = false;
                  break;
                }
              }
              if (allIntegers)
              {
                int[] ints = new int[end - start + to - from];
                if (append)
                {
                  for (int i = start; i < end; i++)
                    ints[i - start] = (int) this.values[i];
                  end -= start + from;
                  for (int i = from; i < to; i++)
                    ints[end + i] = (int) otherValues[i];
                }
                else
                {
                  for (int i = from; i < to; i++)
                    ints[i - from] = (int) otherValues[i];
                  to -= from + start;
                  for (int i = start; i < end; i++)
                    ints[to + i] = (int) this.values[i];
                }
                return new IntColumn(ints);
              }
            }
          }
        }
        end -= start;
        to -= from;
        double[] result = new double[end + to];
        if (append)
        {
          System.Array.Copy(this.values, start, result, 0, end);
          System.Array.Copy(((DoubleArray) other).values, from, result, end, to);
        }
        else
        {
          System.Array.Copy(((DoubleArray) other).values, from, result, 0, to);
          System.Array.Copy(this.values, start, result, to, end);
        }
        return new DoubleArray(result);
      }
      case ArrayLayout.Integer:
      {
        // When this range is partial and all its kept values are whole, the result is an
        // IntColumn; otherwise the other column's ints are widened into doubles.
        if (start != 0 || end != this.values.Length)
        {
          bool allIntegers = true;
          for (int i = start; i < end; i++)
          {
            if ((int) this.values[i] != this.values[i])
            {
              allIntegers = false;
              break;
            }
          }
          if (allIntegers)
          {
            // With to reduced to the count, prepending then subtracts start so that values[i]
            // lands at count + (i - start).
            to -= from;
            int[] ints = new int[end - start + to];
            if (append)
            {
              for (int i = start; i < end; i++)
                ints[i - start] = (int) this.values[i];
              System.Array.Copy(((IntColumn) other).Items(), from, ints, end - start, to);
            }
            else
            {
              System.Array.Copy(((IntColumn) other).Items(), from, ints, 0, to);
              to -= start;
              for (int i = start; i < end; i++)
                ints[to + i] = (int) this.values[i];
            }
            return new IntColumn(ints);
          }
        }
        end -= start;
        double[] result = new double[end + to - from];
        int[] otherItems = ((IntColumn) other).Items();
        if (append)
        {
          System.Array.Copy(this.values, start, result, 0, end);
          end -= from;
          for (int i = from; i < to; i++)
            result[end + i] = otherItems[i];
        }
        else
        {
          for (int i = from; i < to; i++)
            result[i - from] = otherItems[i];
          System.Array.Copy(this.values, start, result, to - from, end);
        }
        return new DoubleArray(result);
      }
      case ArrayLayout.Numeric:
      {
        // Only element 0 of the other array is read, and that single number fills the whole
        // spliced portion of length to - from. If it fails shd(), the default path is used
        // instead.
        if (other.GetElement(0).shd())
        {
          double number = ((NumberValue) other.GetElement(0)).axdv();
          if (start != 0 || end != this.values.Length)
          {
            // A whole number is detected by round-tripping it through int. With number 3.0 and
            // whole kept values, the result is an IntColumn filled with 3.
            if (number == (double) (int) number)
            {
              bool allIntegers = true;
              for (int i = start; i < end; i++)
              {
                if ((int) this.values[i] != this.values[i])
                {
                  allIntegers = false;
                  break;
                }
              }
              if (allIntegers)
              {
                to -= from;
                int[] ints = new int[end - start + to];
                if (append)
                {
                  for (int i = start; i < end; i++)
                    ints[i - start] = (int) this.values[i];
                  // ArrayHelper.Fill takes a start position and an exclusive end position here, so
                  // appending fills from the end of the kept values to ints.Length.
                  ArrayHelper.Fill(ints, end - start, ints.Length, (int) number);
                }
                else
                {
                  ArrayHelper.Fill(ints, 0, to, (int) number);
                  to -= start;
                  for (int i = start; i < end; i++)
                    ints[to + i] = (int) this.values[i];
                }
                return new IntColumn(ints);
              }
            }
          }
          end -= start;
          to -= from;
          double[] result = new double[end + to];
          if (append)
          {
            System.Array.Copy(this.values, start, result, 0, end);
            ArrayHelper.Fill(result, end, result.Length, number);
          }
          else
          {
            ArrayHelper.Fill(result, 0, to, number);
            System.Array.Copy(this.values, start, result, to, end);
          }
          return new DoubleArray(result);
        }
        goto default;
      }
      // Mixed case. Both ranges are expanded into Cell2 values in the chosen order.
      default:
      {
        end -= start;
        to -= from;
        Cell2[] cells = new Cell2[end + to];
        if (append)
        {
          this.FillValues(start, cells, 0, end);
          other.FillValues(from, cells, end, to);
        }
        else
        {
          other.FillValues(from, cells, 0, to);
          this.FillValues(start, cells, to, end);
        }
        // from is still the original start here and to is now a count, so this test means the
        // whole other array was used. In that case the cells become an ArrayValue; a partial range
        // goes through ValueFactory2.BuildTypedArray.
        if (from == 0 && to == other.Length())
          return new ArrayValue(cells);
        return ValueFactory2.BuildTypedArray(cells, 0, cells.Length, (Cell2) null);
      }
    }
  }

  /// <summary>
  /// Joins values[start..end) with count copies of value, placed after the kept values when append
  /// is true and before them otherwise.
  /// </summary>
  public IValueArray SpliceScalar(int start, int end, Cell2 value, int count, bool append)
  {
    // A value failing shd() yields an ArrayValue of cells. In this path count ≤ 1 writes the one
    // slot directly, and otherwise ArrayHelper.Fill fills count slots.
    if (!value.shd())
    {
      Cell2[] cells = new Cell2[end - start + count];
      object[] slots;
      if (append)
      {
        for (int i = start; i < end; i++)
          cells[i - start] = new NumberValue(this.values[i]);
        if (count > 1)
        {
          slots = cells;
          ArrayHelper.Fill(slots, cells.Length - count, cells.Length, (object) value);
        }
        else
          cells[cells.Length - 1] = value;
      }
      else
      {
        if (count > 1)
        {
          slots = cells;
          ArrayHelper.Fill(slots, 0, count, (object) value);
        }
        else
          cells[0] = value;
        // After this shift, values[i] lands at count + (i - start), directly after the prepended
        // copies.
        count -= start;
        for (int i = start; i < end; i++)
          cells[count + i] = new NumberValue(this.values[i]);
      }
      return new ArrayValue(cells);
    }
    // Narrowing to IntColumn requires a partial range, a value for which axdz() holds, and whole
    // kept doubles. A full-range splice always stays double.
    if (start > 0 || end < this.values.Length)
    {
      if (((NumberValue) value).axdz())
      {
        bool allIntegers = true;
        for (int i = start; i < end; i++)
        {
          if ((int) this.values[i] != this.values[i])
          {
            allIntegers = false;
            break;
          }
        }
        if (allIntegers)
        {
          int[] ints = new int[end - start + count];
          if (append)
          {
            for (int i = start; i < end; i++)
              ints[i - start] = (int) this.values[i];
            if (count > 1)
              ArrayHelper.Fill(ints, end - start, ints.Length, ((NumberValue) value).axdw());
            else
              ints[end - start] = ((NumberValue) value).axdw();
          }
          else
          {
            if (count > 1)
              ArrayHelper.Fill(ints, 0, count, ((NumberValue) value).axdw());
            else
              ints[0] = ((NumberValue) value).axdw();
            count -= start;
            for (int i = start; i < end; i++)
              ints[count + i] = (int) this.values[i];
          }
          return new IntColumn(ints);
        }
      }
    }
    end -= start;
    double[] result = new double[end + count];
    if (append)
    {
      System.Array.Copy(this.values, start, result, 0, end);
      if (count > 1)
        ArrayHelper.Fill(result, end, result.Length, ((NumberValue) value).axdv());
      else
        result[end] = ((NumberValue) value).axdv();
    }
    else
    {
      if (count > 1)
        ArrayHelper.Fill(result, 0, count, ((NumberValue) value).axdv());
      else
        result[0] = ((NumberValue) value).axdv();
      System.Array.Copy(this.values, start, result, count, end);
    }
    return new DoubleArray(result);
  }

  public IValueArray Slice(int start, int length)
  {
    // A full-range slice returns this instance without copying. Any other range copies length
    // values into a new array.
    if (start == 0 && length == this.values.Length)
      return this;
    double[] result = new double[length];
    System.Array.Copy(this.values, start, result, 0, length);
    return new DoubleArray(result);
  }

  /// <summary>
  /// If value fails shd() or differs from values[index], index is returned unchanged. Otherwise the
  /// result is the first later index holding a different value, or -1 when the run reaches the end.
  /// For example, [2,2,3] with index 0 and value 2 gives 2.
  /// </summary>
  public int SkipForward(int index, Cell2 value)
  {
    if (!value.shd())
      return index;
    double number = ((NumberValue) value).axdv();
    if (this.values[index] != number)
      return index;
    ++index;
    while (index < this.values.Length)
    {
      if (this.values[index] != number)
        return index;
      ++index;
    }
    return -1;
  }

  /// <summary>
  /// Mirror of SkipForward moving toward index 0. For example, [3,2,2] with index 2 and value 2
  /// gives 0, and -1 is returned when the run reaches the start.
  /// </summary>
  public int SkipBackward(int index, Cell2 value)
  {
    if (!value.shd())
      return index;
    double number = ((NumberValue) value).axdv();
    if (this.values[index] != number)
      return index;
    --index;
    while (index > -1)
    {
      if (this.values[index] != number)
        return index;
      --index;
    }
    return -1;
  }

  public Cell2 GetElement(int index)
  {
    return new NumberValue(this.values[index]);
  }

  public Expression2 GetItem(int index, EvalContext2 context)
  {
    return NumericValue.FromDouble(this.values[index]);
  }

  public object GetBoxed(int index, EvalContext context)
  {
    return (object) this.values[index];
  }

  public void AppendElement(int index, System.Text.StringBuilder builder, FormatOptions2 options)
  {
    builder.Append(this.values[index]);
  }

  /// <summary>
  /// Writes count new NumberValue cells, taken from values[start...], into target from offset
  /// onward. No bounds check is made beyond the array accesses themselves.
  /// </summary>
  public void FillValues(int start, Cell2[] target, int offset, int count)
  {
    for (int i = 0; i < count; i++)
      target[offset + i] = new NumberValue(this.values[start + i]);
  }

  /// <summary>
  /// Copies count doubles directly into target at offset and returns that count wrapped in a
  /// NumberValue.
  /// </summary>
  public Cell2 CopyInto(int start, double[] target, int offset, int count, EvalContext context, CopyOptions options)
  {
    System.Array.Copy(this.values, start, target, offset, count);
    return new NumberValue(count);
  }
}
