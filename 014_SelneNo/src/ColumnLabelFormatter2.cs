using System.Text;

internal sealed class ColumnLabelFormatter2 : CounterFormatter
{
    public ColumnLabelFormatter2(CounterStyleDefinition definition) : base(definition)
    {
    }

    /// <summary>
    /// Gets the text for the specified number according to the current numbering scheme.
    /// </summary>
    /// <param name="number">the number to format</param>
    /// <returns>text</returns>
    public override string Format(int number)
    {
        // Zero and negative numbers have no letter form here, so they are formatted by the
        // resolved style instead.
        if (number <= 0)
        {
            return GetStyle().ResolveStyle().Format(number);
        }

        var text = new StringBuilder();
        var numberLetterCount = GetStyle().GetSymbols().Count;
        // Decrementing before each digit gives bijective numbering: with symbols A..Z, 1→A, 26→Z,
        // 27→AA, 28→AB.
        while (number != 0)
        {
            number--;
            var index = number % numberLetterCount;
            text.Insert(0, GetStyle().GetSymbols()[index]);
            number = number / numberLetterCount;
        }

        return text.ToString();
    }
}
