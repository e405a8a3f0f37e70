/*
 * Base class for CSS numeric tokens that keep the parsed number next to the source text it came
 * from. ToLength turns a token into a Length by testing its concrete type in order: a labeled node
 * supplies a unit name, a percentage gives a percent length and a number literal gives a unitless
 * length.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal abstract class NumericToken : ITokenProvider, IContentProvider3
{
    private readonly NumericValue numericValue;
    private readonly SubString source;

    protected NumericToken(NumericValue numericValue, SubString source)
    {
        this.numericValue = numericValue;
        this.source = source;
    }

    public NumericValue GetNumericValue() => numericValue;

    [global::System.Runtime.CompilerServices.SpecialName]
    public SubString Source() => source;

    [global::System.Runtime.CompilerServices.SpecialName]
    public abstract CssTokenKind ValueKind();

    public abstract override string ToString();

    internal static Length? ToLength(NumericToken value, ErrorReporter3 errorReport)
    {
        // A null reporter falls back to ErrorReporter3.Default.
        if (errorReport == null) errorReport = ErrorReporter3.Default;

        LabeledNode numberTokenBase = value as LabeledNode;
        LabeledNode dimension = value as LabeledNode;
        if (numberTokenBase != null)
        {
            // Check for unknown dimensions
            string unitName = numberTokenBase.GetLabel().ToLowerInvariant().Trim();
            Length.Unit unit = Length.GetUnitFromName(unitName);
            // An unknown name comes back as default(Length.Unit). In that case the error is
            // reported with the token's source span, and null is returned instead of throwing.
            if (unit == default(Length.Unit))
            {
                errorReport.Report(new ErrorDetails(numberTokenBase.Source(),
                   string.Format("Dimension-token has invalid unit name '{0}' for the number '{1}'", unitName, numberTokenBase.GetNumericValue().ToString())));
                return null;
            }

            return Length.FromCssNumber(dimension.GetNumericValue(), unit);

        }

        PercentageValue percentageToken = value as PercentageValue;
        if (percentageToken != null)
        {
            return Length.FromCssNumber(percentageToken.GetNumericValue(), Length.Unit.Percent);
        }

        NumberLiteral integerToken = value as NumberLiteral;
        if (integerToken != null)
        {
            return Length.FromCssNumber(integerToken.GetNumericValue(), Length.Unit.Unitless);
        }

        // A null token passes every cast and then throws NullReferenceException at GetType; a
        // token of any other subclass type ends up here.
        throw new InvalidOperationException(
           string.Format("Internal error - Unknown inheritor '{0}' of NumericTokenBase with number '{1}' and value '{2}'",
           value.GetType().FullName, value.GetNumericValue().ToString(), value.ToString()));
    }
}
