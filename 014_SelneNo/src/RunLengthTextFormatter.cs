using System.Collections.Generic;

/// <summary>
/// Provides additive formatting for numbers.
/// </summary>
internal sealed class RunLengthTextFormatter : CounterFormatter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RunLengthTextFormatter"/> class.
    /// </summary>
    public RunLengthTextFormatter(CounterStyleDefinition style) : base(style)
    {
    }

    /// <summary>
    /// Formats the specified number.
    /// </summary>
    /// <param name="number">The number.</param>
    /// <returns>The formatted number.</returns>
    public override string Format(int number)
    {
        if (number < 0)
        {
            return GetStyle().ResolveStyle().Format(number); // Native formatting
        }

        // The list is sorted in place in the shared style, so a zero-weight symbol ends up last.
        GetStyle().GetAdditiveSymbols().Sort(CompareByWeightDescending);

        if (number == 0)
        {
            // Zero uses a zero-weight symbol when the style has one.
            if (GetStyle().GetAdditiveSymbols()[GetStyle().GetAdditiveSymbols().Count - 1].GetWeight() == 0)
                return GetStyle().GetAdditiveSymbols()[GetStyle().GetAdditiveSymbols().Count - 1].GetSymbol();

            return GetStyle().ResolveStyle().Format(number);
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        IEnumerator<CounterStyleDefinition.WeightedSymbol> en = GetStyle().GetAdditiveSymbols().GetEnumerator();

        int tmp = number;
        while (tmp > 0)
        {
            // When the symbols with a nonzero weight run out with a remainder left over, native
            // formatting is used instead.
            if (!en.MoveNext() || en.Current.GetWeight() == 0)
                return GetStyle().ResolveStyle().Format(number);

            // With weights 10, 5 and 1, the number 17 gives one of 10, one of 5 and two of 1,
            // written as the symbols for 10, 5, 1 and 1.
            int count = tmp / en.Current.GetWeight();
            if (count > 3)
                return GetStyle().ResolveStyle().Format(number);

            while (count > 0)
            {
                sb.Append(en.Current.GetSymbol());
                tmp -= en.Current.GetWeight();
                count--;
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Compares two symbols by weight in descending order.
    /// </summary>
    /// <param name="a">Comparer a.</param>
    /// <param name="b">Comparer b.</param>
    /// <returns>System.Int32.</returns>
    private static int CompareByWeightDescending(CounterStyleDefinition.WeightedSymbol a, CounterStyleDefinition.WeightedSymbol b)
    {
        return a.GetWeight().CompareTo(b.GetWeight()) * -1;
    }
}
