using System.Text;

/// <summary>
/// Formats a number with the symbols of a counter style as digits
/// </summary>
internal sealed class RadixNumberFormatter : CounterFormatter
{
    public RadixNumberFormatter(CounterStyleDefinition style) : base(style)
    {
    }

    /// <summary>
    /// Writes the number in base N, where N is the number of symbols, with each symbol used as one
    /// digit.
    /// </summary>
    public override string Format(int number)
    {
        if (number == 0)
            return GetStyle().GetSymbols()[0];

        bool isNegative = false;
        // Widened to long so that negating int.MinValue does not overflow.
        long longNumber = number;
        if (longNumber < 0)
        {
            isNegative = true;
            longNumber *= -1;
        }

        StringBuilder newNumeral = new StringBuilder();

        // A single symbol gives a divisor of 1 and no base to write in, so the fallback style
        // formats the number, as the other counter formatters do with numbers they cannot write.
        int countOfItems =
            this.GetStyle().GetSymbols().Count;
        if (countOfItems == 1)
            return GetStyle().ResolveStyle().Format(number);
        while (longNumber != 0)
        {
            int remainder = (int) (longNumber % countOfItems);
            newNumeral.Insert(0,
                GetStyle().GetSymbols()[remainder]);
            // With three symbols, 5 becomes symbol[1] followed by symbol[2].
            longNumber = (int) (longNumber / countOfItems);
        }

        if (isNegative)
            newNumeral.Insert(0, StringTable.GetString(1522985990));

        return newNumeral.ToString();
    }
}
