/// <summary>
/// Holds a list of floats parsed from text and writes it back as a comma-separated Vector entry.
/// When visited, it passes the values to the document body's AddPolygon with false as the first
/// argument.
/// </summary>
internal sealed class FloatArrayElement : NumericFormatBase
{
    internal float[] values;

    public override string GetName()
    {
        return "Vector";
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
        if (text.Length > 2)
        {
            // Unlike the pair element, only one leading character is skipped. The array is sized
            // from the token count before any token is parsed. Text of two characters or fewer
            // leaves values as it was.
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(1), " ");
            values = new float[tokenizer.CountRemainingTokens()];

            int i = 0;
            while (tokenizer.HasMoreTokens())
            {
                values[i++] = float.Parse(tokenizer.NextToken(), DefaultFormat);
            }
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        state.GetBody().AddPolygon(false, values);
    }

    public override string ToString()
    {
        System.Text.StringBuilder s = new System.Text.StringBuilder("Vector");

        // A null or empty array writes just "Vector;".
        if (values != null && values.Length > 0)
        {
            foreach (float f in GetValues())
            {
                s.Append(FormatSingle(f, null) + ',');
            }

            // Removes the trailing comma.
            s.Remove(s.Length - 1, 1);
        }

        s.Append(';');

        return s.ToString();
    }
}
