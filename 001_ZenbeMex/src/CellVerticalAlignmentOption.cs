/// <summary>
/// Vertical-alignment option that accepts the eight listed keywords, Inherit or Initial, defaults
/// to Baseline, and turns a keyword result into a table cell format alignment.
/// </summary>
internal sealed class CellVerticalAlignmentOption : FilteredSelector
{
  internal CellVerticalAlignmentOption()
    : base(StringTable2.Lookup(-2076432183), false, ValueKind3.Baseline, ArrayHelper3.AnyOf(new IFlagChecker[3]
    {
      ArrayHelper3.AnyOf(new ValueKind3[8]{ ValueKind3.Baseline, ValueKind3.Sub, ValueKind3.Super, ValueKind3.Top, ValueKind3.TextTop, ValueKind3.Middle, ValueKind3.Bottom, ValueKind3.TextBottom }),
      ArrayHelper3.Inherit,
      ArrayHelper3.Initial
    }))
  {
  }

  internal override void ApplyVerticalAlignment(EvalResult result, ZenbeMex.Tables.CellFormat format)
  {
    ValueKind3 value = result.GetValue();
    // Only keyword values change the format; anything else returns and leaves VerticalAlignment as
    // it was.
    if (value.GetKind() != ElementKind.Keyword)
      return;
    // Baseline and Bottom both become Bottom, and a keyword that matches none of the four checks
    // ends as Center.
    if (value.Matches(ValueKind3.Baseline))
      format.VerticalAlignment = ZenbeMex.Tables.CellVerticalAlignment.Bottom;
    else if (value.Matches(ValueKind3.Top))
      format.VerticalAlignment = ZenbeMex.Tables.CellVerticalAlignment.Top;
    else if (value.Matches(ValueKind3.Center))
      format.VerticalAlignment = ZenbeMex.Tables.CellVerticalAlignment.Center;
    else if (value.Matches(ValueKind3.Bottom))
      format.VerticalAlignment = ZenbeMex.Tables.CellVerticalAlignment.Bottom;
    else
      format.VerticalAlignment = ZenbeMex.Tables.CellVerticalAlignment.Center;
  }
}
