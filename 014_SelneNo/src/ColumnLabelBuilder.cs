/// <summary>
/// Names positive codes by repeating one symbol from the source's digit list, and sends zero or
/// negative codes to the fallback source.
/// </summary>
internal sealed class ColumnLabelBuilder : FontSourceReader
{
    public override string GetNameForCode(int i)
    {
        if (i <= 0)
        {
            return this.GetSource().GetFallback().GetNameForCode(i);
        }

        var r = new System.Text.StringBuilder();
        int digits = this.GetSource().GetDigits().Count;
        // With 26 digits, code 28 repeats digits[1] twice.
        int div = (i - 1) % digits;
        int n = (i - 1) / digits;
        do
        {
            r.Append(this.GetSource().GetDigits()[div]);
            n--;
        }
        while (n >= 0);

        return r.ToString();
    }
}
