internal sealed class NameGenerator : FontSourceReader
{
    public override string GetNameForCode(int value)
    {
        // Zero and negative codes go to the fallback reader.
        if (value > 0)
        {
            var stringBuilder = new System.Text.StringBuilder();
            // Bijective base-N over the symbol list. With 26 symbols, 1 gives symbol 0, 26 gives
            // symbol 25, and 27 gives symbol 0 twice. An empty list divides by zero.
            int symbolCount = GetSource().GetSymbols().Count;
            while (value != 0)
            {
                value--;
                int index = value % symbolCount;
                stringBuilder.Insert(0, GetSource().GetSymbols()[index]);
                value /= symbolCount;
            }

            return stringBuilder.ToString();
        }

        return GetSource().GetFallback().GetNameForCode(value);
    }
}
