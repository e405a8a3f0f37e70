/*
 * Stores a grid in which each cell's state byte picks where its value comes from. State 0 is the
 * grid default, 1 a per-column value, 2 a per-row formula, and 3 a value stored per cell under a
 * key built from its row and column. The mode set at construction limits which setters may be
 * used, and ResolveValue reads the state to dispatch to the matching getter. SetValue and
 * SetFormula only raise states, so a per-row or per-cell setting outranks a per-column one
 * regardless of order. CloneAsObject copies the containers, Rotate remaps positions, and
 * ParseSelection turns a list of numbers and ranges into flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class CellGrid2
{
  /// <summary>
  /// Mode 0 allows column values only, 1 row formulas only, and 2 column values, row formulas and
  /// per-cell values. A kind other than 0, 1 or 2 leaves it at 0.
  /// </summary>
  protected internal int mode;
  protected internal int rows;
  protected internal int columns;
  /// <summary>
  /// One state byte per cell, indexed as cells[row][column], holding 0 to 3.
  /// </summary>
  protected internal byte[][] cells;
  protected internal object defaultValue;
  /// <summary>
  /// Per-column values, created on the first SetValue with one slot per column.
  /// </summary>
  protected internal object[] values;
  /// <summary>
  /// Per-row formulas, created on the first SetFormula with one slot per row.
  /// </summary>
  protected internal object[] extras;
  /// <summary>
  /// Per-cell values keyed by a StringTable prefix, the row, a StringTable separator and the
  /// column.
  /// </summary>
  protected internal Dictionary<string, object> namedValues;

  public CellGrid2(int rowCount, int columnCount, byte kind)
  {
    this.rows = rowCount;
    this.columns = columnCount;
    this.cells = new byte[rowCount][];
    for (int index = 0; index < rowCount; ++index)
      this.cells[index] = new byte[columnCount];
    switch (kind)
    {
      case 0:
        this.mode = 0;
        break;
      case 1:
        this.mode = 1;
        break;
      case 2:
        this.mode = 2;
        break;
    }
  }

  public virtual CellGrid2 CloneGrid()
  {
    return (CellGrid2) this.CloneAsObject();
  }

  /// <summary>
  /// cells, values, extras and namedValues are copied into new containers. The objects they hold are shared
  /// with this grid.
  /// </summary>
  public virtual object CloneAsObject()
  {
    CellGrid2 instance;
    try
    {
      instance = (CellGrid2) this.MemberwiseClone();
    }
    catch (Exception ex)
    {
      throw new InvalidOperationException(StringTable.GetString(1247420924), ex);
    }
    // The memberwise copy shares the jagged array, so each row is rebuilt and copied element by
    // element to keep the clone's states independent.
    instance.cells = new byte[this.rows][];
    for (int index = 0; index < this.rows; ++index)
      instance.cells[index] = new byte[this.columns];
    for (int index1 = 0; index1 < this.rows; ++index1)
    {
      for (int index2 = 0; index2 < this.columns; ++index2)
        instance.cells[index1][index2] = this.cells[index1][index2];
    }
    if (this.values != null)
      instance.values = (object[]) this.values.Clone();
    if (this.extras != null)
    {
      // Extras go into a fresh array of rows entries, while the objects they hold stay shared.
      instance.extras = new object[this.rows];
      for (int index = 0; index < this.rows; ++index)
        instance.extras[index] = this.extras[index];
    }
    if (this.namedValues != null)
    {
      instance.namedValues = new Dictionary<string, object>();
      IEnumerator<string> enumerator = this.namedValues.Keys.GetEnumerator();
      while (enumerator.MoveNext())
        instance.namedValues[enumerator.Current] = this.namedValues[enumerator.Current];
    }
    return (object) instance;
  }

  /// <summary>
  /// Remaps each position with the same formula. A flat index p splits into column p %
  /// rotated.Width and row p / rotated.Width, and moves to column * layout.Width + (rotated.Height
  /// - row - 1). With rotated.Width 2, rotated.Height 3 and layout.Width 3, index 1 (row 0, column
  /// 1) becomes 2 + 3 = 5.
  /// </summary>
  public virtual void Rotate(Layout2 layout)
  {
    Layout2 rotated = new Layout2(layout.Height, layout.Width);
    byte[][] rotatedCells = new byte[this.rows][];
    for (int index2 = 0; index2 < rotated.Height; ++index2)
    {
      for (int index3 = 0; index3 < rotated.Width; ++index3)
      {
        int column = index3;
        int row = rotated.Height - index2 - 1;
        int index4 = column * layout.Width + row;
        rotatedCells[index4] = this.cells[index2 * rotated.Width + index3];
      }
    }
    this.cells = rotatedCells;
    if (this.extras != null)
    {
      object[] rotatedExtras = new object[this.rows];
      for (int index5 = 0; index5 < rotated.Height; ++index5)
      {
        for (int index6 = 0; index6 < rotated.Width; ++index6)
        {
          int column = index6;
          int row = rotated.Height - index5 - 1;
          int index8 = column * layout.Width + row;
          rotatedExtras[index8] = this.extras[index5 * rotated.Width + index6];
        }
      }
      this.extras = rotatedExtras;
    }
    // With no per-cell values there is nothing to rekey, so the method ends after remapping states
    // and formulas.
    if (this.namedValues == null || this.namedValues.Count <= 0)
      return;
    Dictionary<string, object> dictionary = new Dictionary<string, object>();
    IEnumerator enumerator = (IEnumerator) this.namedValues.Keys.GetEnumerator();
    while (enumerator.MoveNext())
    {
      string str = (string) enumerator.Current;
      object obj = this.namedValues[str];
      // The position is parsed from the text between the first 't' and the first 'c' in the key;
      // everything from that 'c' on is carried over unchanged after the new prefix and position.
      int rowMarker = str.IndexOf('t');
      int columnMarker = str.IndexOf('c');
      int position = int.Parse(str.Substring(rowMarker + 1, columnMarker - (rowMarker + 1)));
      int oldColumn = position % rotated.Width;
      int oldRow = position / rotated.Width;
      int column = oldColumn;
      int row = rotated.Height - oldRow - 1;
      int newPosition = row + column * layout.Width;
      dictionary[StringTable.GetString(1247024145) + newPosition.ToString() + str.Substring(columnMarker)] = obj;
    }
    this.namedValues = dictionary;
  }

  public virtual void SetDefault(object value)
  {
    this.defaultValue = value;
  }

  public virtual object GetDefault()
  {
    return this.defaultValue;
  }

  public virtual void SetValue(int column, object value)
  {
    if (this.mode == 1)
      throw new InvalidOperationException(StringTable.GetString(1247420879) + (value != null ? value.ToString() : (string) null) + StringTable.GetString(1247420841));
    if (this.values == null)
      this.values = new object[this.columns];
    // Raises every cell in the column to at least state 1 but leaves cells at 2 or 3 alone, so row
    // formulas and per-cell values keep precedence.
    for (int index = 0; index < this.rows; ++index)
    {
      if (this.cells[index][column] < (byte) 1)
        this.cells[index][column] = (byte) 1;
    }
    this.values[column] = value;
  }

  public virtual object GetValue(int column)
  {
    if (this.mode == 1)
      throw new InvalidOperationException(StringTable.GetString(1247420767));
    // A missing array or a null slot falls back to the grid default.
    return this.values == null || this.values[column] == null ? this.GetDefault() : this.values[column];
  }

  public virtual void SetFormula(int row, object value)
  {
    if (this.mode == 0)
      throw new InvalidOperationException(StringTable.GetString(1247420879) + (value != null ? value.ToString() : (string) null) + StringTable.GetString(1247420721));
    if (this.extras == null)
      this.extras = new object[this.rows];
    for (int index = 0; index < this.columns; ++index)
    {
      // Raises the whole row to at least 2, overriding column values but not per-cell values at 3.
      if (this.cells[row][index] < (byte) 2)
        this.cells[row][index] = (byte) 2;
    }
    this.extras[row] = value;
  }

  public virtual object GetFormula(int row)
  {
    if (this.mode == 0)
      throw new InvalidOperationException(StringTable.GetString(1247420767));
    return this.extras == null || this.extras[row] == null ? this.GetDefault() : this.extras[row];
  }

  public virtual void SetNamedValue(int row, int column, object value)
  {
    // The exception text gets an extra suffix for mode 0 or 1; any other mode gets no suffix.
    if (this.mode != 2)
    {
      string str = StringTable.GetString(1247420879) + (value != null ? value.ToString() : (string) null) + StringTable.GetString(1247420647);
      switch (this.mode)
      {
        case 0:
          str += StringTable.GetString(1247420558);
          break;
        case 1:
          str += StringTable.GetString(1247420614);
          break;
      }
      throw new InvalidOperationException(str);
    }
    if (this.namedValues == null)
      this.namedValues = new Dictionary<string, object>();
    // Setting state 3 directly makes this value win over any column value or row formula for the
    // cell.
    this.cells[row][column] = (byte) 3;
    this.namedValues[StringTable.GetString(1247024145) + row.ToString() + StringTable.GetString(1247031683) + column.ToString()] = value;
  }

  public virtual object GetNamedValue(int row, int column)
  {
    if (this.mode != 2)
      throw new InvalidOperationException(StringTable.GetString(1247420767));
    return this.ResolveValue(row, column);
  }

  /// <summary>
  /// States 1 and 2 read through GetValue and GetFormula, which fall back to the default on an
  /// empty slot. State 3 reads the dictionary directly, so an absent key throws
  /// KeyNotFoundException, and any state above 3 raises ArgumentException.
  /// </summary>
  protected internal virtual object ResolveValue(int row, int column)
  {
    switch (this.cells[row][column])
    {
      case 0:
        return this.GetDefault();
      case 1:
        return this.GetValue(column);
      case 2:
        return this.GetFormula(row);
      case 3:
        return this.namedValues[StringTable.GetString(1247024145) + row.ToString() + StringTable.GetString(1247031683) + column.ToString()];
      default:
        throw new ArgumentException(StringTable.GetString(1247420502));
    }
  }

  public virtual byte GetCellState(int row, int column)
  {
    return this.cells[row][column];
  }

  public virtual bool HasValue(int column)
  {
    return this.values != null && this.values[column] != null;
  }

  public virtual bool HasFormula(int row)
  {
    return this.extras != null && this.extras[row] != null;
  }

  /// <summary>
  /// True only when the key exists and its stored value is not null, so a null stored by
  /// SetNamedValue counts as absent.
  /// </summary>
  public virtual bool HasNamedValue(int row, int column)
  {
    object value;
    return this.namedValues != null && this.namedValues.TryGetValue(StringTable.GetString(1247024145) + row.ToString() + StringTable.GetString(1247031683) + column.ToString(), out value) && value != null;
  }

  /// <summary>
  /// Builds number values from digits, treating ',' (44) as ending an item and '-' (45) as opening
  /// a range. It marks each number and, when a range closes, every index between its ends. Digit
  /// and separator parsing starts at text[1]. For "x1,3-5" with count 6, flags 1, 3, 4 and 5 are
  /// set. A separator with no number before it, any other character, or a number outside 0..count-1
  /// throws ArgumentException.
  /// </summary>
  public static bool[] ParseSelection(string text, int count)
  {
    int length = text.Length;
    char first = text[0];
    int number = -1;
    int startIndex = -1;
    bool inRange = false;
    bool[] flagArray = new bool[count];
    for (int index = 1; index < length; ++index)
    {
      char ch = text[index];
      if (char.IsDigit(ch))
      {
        if (number == -1)
          number = 0;
        number = number * 10 + ((int) ch - 48);
      }
      else
      {
        if (number == -1 || ch != 44 && ch != 45)
          throw new ArgumentException(StringTable.GetString(1247420471) + text);
        if (number < 0 || number >= count)
          throw new ArgumentException(StringTable.GetString(1247420424) + text + StringTable.GetString(1247422432) + number.ToString());
        if (ch == 44)
        {
          if (inRange)
          {
            // Closing a range fills the indexes strictly between its start and this number; both
            // ends are set individually.
            for (int index1 = startIndex + 1; index1 < number; ++index1)
              flagArray[index1] = true;
          }
          inRange = false;
        }
        else
          inRange = true;
        flagArray[number] = true;
        startIndex = number;
        number = -1;
      }
    }
    // The last item has no trailing separator, so it is checked and marked here; text ending in a
    // separator leaves number at -1 and fails this check.
    if (number < 0 || number >= count)
      throw new ArgumentException(StringTable.GetString(1247420424) + text + StringTable.GetString(1247422432) + number.ToString());
    if (inRange)
    {
      for (int index = startIndex + 1; index < number; ++index)
        flagArray[index] = true;
    }
    flagArray[number] = true;
    return flagArray;
  }
}
