/*
 * Holds up to two integers parsed from a text token and writes them back as the name string, the
 * values joined by commas, and a semicolon. Accept does nothing, so the values only move through
 * IndexOf, the getter and setter, and ToString.
 */
using System.Text;

internal sealed class IntArrayValue : NumericFormatBase
{
    internal int[] values;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => ResourceStrings2.GetString(-922800402);

    public int[] GetValues() => values;

    public void SetValues(int[] value) => values = value;

    public override int IndexOf(string val)
    {
        if (val.Length > 2)
        {
            StringTokenizer charArrayTokenizer = new StringTokenizer(val.Substring(2), ResourceStrings2.GetString(-922801540));
            // The array is capped at two: with three tokens after the prefix, length is 2 and the
            // loop breaks once index reaches 2, so the third token is never parsed.
            int length = charArrayTokenizer.CountRemainingTokens() > 2 ? 2 : charArrayTokenizer.CountRemainingTokens();
            values = new int[length];
            int index = 0;
            while (charArrayTokenizer.HasMoreTokens())
            {
                values[index++] = int.Parse(charArrayTokenizer.NextToken(), NumericFormatBase.DefaultFormat);
                if (index > 1)
                    break;
            }
        }
        // Returns 0 in every case; a token of two characters or fewer leaves values unchanged,
        // possibly null.
        return 0;
    }

    public override void Accept(IDocumentState o)
    {
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-922800402));
        if (values != null)
        {
            foreach (int num in GetValues())
            {
                stringBuilder.Append(FormatSingle(num, null));
                stringBuilder.Append(',');
            }
            // Drops the comma appended after the last value; an empty or null array yields just
            // the name string and the semicolon.
            if (values.Length > 0)
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
