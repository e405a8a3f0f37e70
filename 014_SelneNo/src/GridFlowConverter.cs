/*
 * Converts GridFlow values to and from text, using the same string-table entries in both
 * directions so that text written by ToString parses back.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class GridFlowConverter : EnumConverterBase<GridFlow>
{
    public GridFlowConverter()
      : base()
    {
    }

    public override string ToString(GridFlow value)
    {
      switch (value)
      {
        case GridFlow.None:
            return StringTable.GetString(1522926715);
        case GridFlow.Rows:
            return StringTable.GetString(1522940241);
        case GridFlow.Columns:
            return StringTable.GetString(1522940250);
        default:
          throw new ArgumentException(StringTable.GetString(1522930929));
      }
    }

    public override bool TryParse(string value, out GridFlow flow)
    {
      // Matching ignores case by lowering the input. An unmatched value throws instead of
      // returning false, and a null value fails at ToLower.
      string lower = value.ToLower();
      if (lower == StringTable.GetString(1522926715))
      {
        flow = GridFlow.None;
        return true;
      }
      if (lower == StringTable.GetString(1522940241))
      {
        flow = GridFlow.Rows;
        return true;
      }
      if (lower == StringTable.GetString(1522940250))
      {
        flow = GridFlow.Columns;
        return true;
      }
      throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
