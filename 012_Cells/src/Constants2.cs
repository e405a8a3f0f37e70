/// <summary>
/// Declares abstract accessors for the display strings that subclasses must supply. DefaultFormula
/// holds a fixed SparklineColumns formula. GetTemplate returns the same formula with {0} and {1}
/// placeholders for the Range and LocationRange arguments.
/// </summary>
internal abstract class Constants2
{
    internal static string DefaultFormula = @"SparklineColumns(Range(""$A$1:$A$2""), LocationRange(""$A$3""))";

    internal abstract string GetDisplayName();

    internal abstract string GetShortName();

    internal abstract string GetLongName();

    internal abstract string GetHeaderText();

    internal abstract string GetFooterText();

    internal abstract string GetPrefix();

    internal abstract string GetSuffix();

    internal string GetTemplate()
    {
        return "SparklineColumns(Range(\"{0}\"), LocationRange(\"{1}\"))";
    }

    internal abstract string GetSeparator();

    internal abstract string GetEmptyText();
    internal abstract string GetDefaultText();
}
