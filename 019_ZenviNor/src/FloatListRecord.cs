/*
 * Holds a list of floats read from comma-separated text. Accept adds them as curve points to the
 * document body, and ToString writes them back after the name "CHERRY" with a closing semicolon.
 */
using System.Text;

internal sealed class FloatListRecord : NumericFormatBase
{
    private float[] values;

    public override string GetName()
    {
        return "CHERRY";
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
        // The first two characters are skipped, and text of two characters or fewer leaves values
        // as they were, possibly null; the return value is always 0.
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ",");
            values = new float[tokenizer.CountRemainingTokens()];
            int index = 0;
            while (tokenizer.HasMoreTokens())
            {
                values[index++] = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        state.GetBody().AddCurvePoints(values, true);
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder("CHERRY");
        if (values != null && values.Length > 0)
        {
            float[] array = values;
            foreach (float value in array)
            {
                stringBuilder.Append(FormatSingle(value, null));
                stringBuilder.Append(',');
            }
            // Drops the comma left after the last value.
            stringBuilder.Remove(stringBuilder.Length - 1, 1);
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
