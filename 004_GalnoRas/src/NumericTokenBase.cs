using System;

/// <summary>
/// Base for numeric CSS tokens. It keeps the parsed number and the source range that error reports
/// point to.
/// </summary>
internal abstract class NumericTokenBase : IShapeProvider, ComponentValueBase
{
    private readonly NumericValue2 value;
    private readonly SubstringView range;

    [global::System.Runtime.CompilerServices.SpecialName]
    public abstract CssTokenType Shape();

    public abstract override string ToString();

    protected NumericTokenBase(NumericValue2 text, SubstringView position)
    {
        this.value = text;
        this.range = position;
    }

    public NumericValue2 Value() { return this.value; }

    /// <summary>
    /// Позиция в исходном тексте, где был разобран этот токен
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public SubstringView Range() { return this.range; }

    /// <summary>
    /// Получает размер из указанного токена, используя указанный объект.
    /// </summary>
    /// <param name="token"> Токен - числовой токен или токен размера.</param>
    /// <param name="test"> Объект для выполнения действия или null для использования по умолчанию.</param>
    /// <returns> Размер или '<b>null</b>', если единица измерения неверна.</returns>
    internal static CssLength2? ToMeasurement(NumericTokenBase token, ItemCollection3 test)
    {
        // A null collection falls back to the shared ItemCollection3.bbmo, so the error branch
        // below always has a target.
        if (test == null)
            test = ItemCollection3.bbmo;

        var numTokenWithUnit = token as NamedToken;
        var numberTokenBase = token as NamedToken;
        if (numberTokenBase != null)
        {
            var unitName = numTokenWithUnit.GetLabel().ToLowerInvariant().Trim();
            CssLength2.Unit unit = CssLength2.aasg(unitName);
            // The unit name is lowercased and trimmed before lookup. A name that aasg maps to the
            // default unit is recorded as a ParseError, and the method returns null instead of a
            // length.
            if (unit == default(CssLength2.Unit))
            {
                test.Add(new ParseError(numTokenWithUnit.Range(),
                    string.Format("Dimension-token has invalid unit name '{0}' for the number '{1}'",
                    unitName, numTokenWithUnit.Value().ToString())));
                return null;
            }

            return CssLength2.aasg(numTokenWithUnit.Value(), unit);
        }

        // Tokens of these kinds are given a fixed unit, so no unit lookup or parse error applies
        // to them.
        var pxToken = token as PercentageTokenKind;
        if (pxToken != null)
            return CssLength2.aasg(pxToken.Value(), CssLength2.Unit.Percent);

        var ptToken = token as NumericTokenNode;
        if (ptToken != null)
            return CssLength2.aasg(ptToken.Value(), CssLength2.Unit.Point);

        // Any other subclass has no mapping, so it is an internal error rather than a parse error.
        throw new InvalidOperationException(
            $"Internal error - Unknown inheritor '{token.GetType().FullName}' of NumericTokenBase " +
            $"with number '{token.Value().ToString()}' and value '{token.ToString()}'");
    }
}
