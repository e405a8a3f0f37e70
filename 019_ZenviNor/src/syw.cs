/*
 * ScopedItem pairs a RoundedPoint2D value with a render context that is fixed at construction.
 * NumericArrayValue parses a list of floats from text, sends them as a polygon to a document's
 * graphics body, and writes them back as text.
 */
using System.Text;

internal sealed class ScopedItem : RoundedPoint2D
{
    private RenderState12 context;

    /// <summary>
    /// The context can only be set here, because SetContext is private.
    /// </summary>
    internal ScopedItem(RenderState12 context, int value)
        : base(value)
    {
        SetContext(context);
    }

    internal RenderState12 GetContext()
    {
        return context;
    }

    private void SetContext(RenderState12 context)
    {
        this.context = context;
    }
}

internal sealed class NumericArrayValue : NumericFormatBase
{
    internal float[] values;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923455177);
    }

    public float[] GetValues()
    {
        return values;
    }

    public void SetValues(float[] values)
    {
        this.values = values;
    }

    public override int IndexOf(string text)
    {
        // Text of length 2 or less leaves values unchanged; longer text drops its first character
        // and is split by a resource separator.
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(1), ResourceStrings2.GetString(-922801540));
            // Counting the tokens first sizes the array exactly before parsing.
            values = new float[tokenizer.CountRemainingTokens()];
            int num = 0;
            while (tokenizer.HasMoreTokens())
            {
                values[num++] = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
        }
        // Returns 0 whether or not parsing took place.
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        IGraphicsContext body = state.GetBody();
        body.AddPolygon(true, values);
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-923455177));
        if (values != null)
        {
            float[] array = GetValues();
            for (int i = 0; i < array.Length; i++)
            {
                float value = array[i];
                stringBuilder.Append(FormatSingle(value, null));
                stringBuilder.Append(',');
            }
            if (array.Length > 0)
            {
                // Drops the trailing comma; an empty or null array produces just the name and ';'.
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
            }
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
