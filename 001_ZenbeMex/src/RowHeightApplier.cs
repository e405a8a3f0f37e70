/// <summary>
/// Row handler that takes a value from FontSizeCalculator.bkhp. Unless MathUtil.efpg matches that
/// value against double.MinValue, it sets the value as the row height with the AtLeast height rule.
/// </summary>
internal class RowHeightApplier : FilteredSelector
{
    internal RowHeightApplier()
        : base(StringTable2.Lookup(-2076904322), false, ValueKind3.cjdf, ArrayHelper3.ejlc(new IFlagChecker[] { ArrayHelper3.ejku, ArrayHelper3.ejkv, ArrayHelper3.ejlc(ValueKind3.cjdf) }))
    {
    }

    #region Overrides

    internal override void ApplyRowHeight(EvalResult computerContext, ZenbeMex.Tables.Row remainder)
    {
        double tax = FontSizeCalculator.bkhp(computerContext);

        if (!MathUtil.efpg(tax, double.MinValue))
        {
            remainder.RowFormat.Height = tax;
            remainder.RowFormat.HeightRule = ZenbeMex.HeightRule.AtLeast;
        }
    }

    #endregion
}
