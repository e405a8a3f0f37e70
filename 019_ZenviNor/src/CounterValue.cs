/*
 * Stores an integer parsed from text and, when applied, adds it to the body's current quality
 * level.
 */
using System.Runtime.CompilerServices;

internal sealed class CounterValue : NumericFormatBase
{
    internal int Number;

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800676);
    }

    public override int IndexOf(string value)
    {
        if (value.Length > 2)
        {
            // Skips the first two characters, e.g. "ab12" gives 12; int.Parse throws on anything
            // that is not an integer.
            Number = int.Parse(value.Substring(2));
            IsEnabled = true;
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        state.GetBody().SetQualityLevel(Number + state.GetBody().GetQualityLevel());
    }

    public override string ToString()
    {
        // When no value has been parsed, a fixed string replaces the number.
        return IsEnabled ? ResourceStrings2.GetString(-922800676) + Number + ResourceStrings2.GetString(-923309886) : ResourceStrings2.GetString(-922800733);
    }

    public int GetNumber()
    {
        return Number;
    }

    public void SetNumber(int value)
    {
        Number = value;
    }
}
