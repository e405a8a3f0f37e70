/// <summary>
/// Holds a float array that IndexOf fills by parsing text, that Accept draws as a closed curve on
/// the document body, and that ToString writes back as the name followed by comma-separated values
/// and a semicolon.
/// </summary>
internal sealed class FloatArrayValue2 : NumericFormatBase
{
    private float[] values;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801369);
    }

    public float[] Values()
    {
        return values;
    }

    public void SetValues(float[] value)
    {
        values = value;
    }

    public override int IndexOf(string text)
    {
        // The first two characters are skipped, so text of length two or less leaves values
        // unchanged; the method returns 0 in every case.
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            // The array is sized from the token count before any token is consumed, so each token
            // gets one slot.
            values = new float[tokenizer.CountRemainingTokens()];
            int index = 0;
            while (tokenizer.HasMoreTokens())
            {
                // A token that float.Parse rejects throws, and values is then left holding a
                // partly filled array.
                values[index++] = float.Parse(tokenizer.NextToken(), (System.IFormatProvider)NumericFormatBase.DefaultFormat);
            }
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        IGraphicsContext context = state.GetBody();
        context.AddClosedCurve(values, true);
    }

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(ResourceStrings2.GetString(-922801369));
        if (Values() != null)
        {
            float[] array = Values();
            for (int i = 0; i < array.Length; i++)
            {
                float value = array[i];
                stringBuilder.Append(FormatSingle(value, null));
                stringBuilder.Append(',');
            }
            // Removes the trailing comma; with no values, only the name and the semicolon remain.
            if (array.Length > 0)
            {
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
            }
        }
        // The semicolon is written even when values is null.
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
