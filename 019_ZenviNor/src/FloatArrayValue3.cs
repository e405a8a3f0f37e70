/*
 * Holds a float list parsed from text and handed on as an unclosed polygon. IndexOf fills the
 * values, Accept sends them to the state's body via AddPolygon(false, …), and ToString writes the
 * name, the comma-joined values and ';'.
 */
using System.Text;

internal sealed class FloatArrayValue3 : NumericFormatBase
{
    internal float[] values;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800971);
    }

    public float[] GetValues()
    {
        return values;
    }

    public void SetValues(float[] newValues)
    {
        values = newValues;
    }

    public override int IndexOf(string text)
    {
        // The first two characters are skipped, and the rest is split on the separator string;
        // text of two characters or fewer leaves values unchanged.
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            values = new float[tokenizer.CountRemainingTokens()];
            int index = 0;
            while (tokenizer.HasMoreTokens())
            {
                values[index++] = float.Parse(tokenizer.NextToken(), DefaultFormat);
            }
        }

        // Returns 0 whether or not anything was parsed.
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        IGraphicsContext context = state.GetBody();
        context.AddPolygon(false, values);
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-922800971));
        if (values != null)
        {
            float[] array = GetValues();
            foreach (float value in array)
            {
                stringBuilder.Append(FormatSingle(value, null));
                stringBuilder.Append(',');
            }
            if (array.Length > 0)
            {
                // Drops the comma after the last value, so [1, 2] becomes "1,2;" after the name.
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
            }
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
