/// <summary>
/// Holds three settings fixed at construction (strict, allow-empty, number style) plus one mutable
/// enabled flag, and leaves text validation, normalization, entry resolution and index formatting
/// to subclasses. Callers read the settings through the accessors; only the enabled flag can change
/// after construction.
/// </summary>
internal abstract class NumberParserBase
{
    private readonly bool isStrict;

    private readonly bool allowsEmpty;

    private readonly ZenbeMex.NumberStyle numberStyle;

    /// <summary>
    /// Starts true for every instance, and SetEnabled is the only way to change it.
    /// </summary>
    private bool isEnabled = true;

    protected NumberParserBase(bool strict, bool allowEmpty, ZenbeMex.NumberStyle style)
    {
        isStrict = strict;
        allowsEmpty = allowEmpty;
        numberStyle = style;
    }

    internal abstract bool IsValidText(string p0);

    internal abstract string NormalizeText(string p0);

    internal abstract StringList ResolveEntry(string p0);

    internal abstract string FormatIndex(int p0);

    internal bool IsStrict()
    {
        return isStrict;
    }

    /// <summary>
    /// Always the negation of IsStrict, and IsStrict cannot be overridden, so the two never
    /// disagree.
    /// </summary>
    internal bool IsLenient()
    {
        return !IsStrict();
    }

    internal bool AllowsEmpty()
    {
        return allowsEmpty;
    }

    internal ZenbeMex.NumberStyle GetNumberStyle()
    {
        return numberStyle;
    }

    internal bool IsEnabled()
    {
        return isEnabled;
    }

    internal void SetEnabled(bool enabled)
    {
        isEnabled = enabled;
    }
}
