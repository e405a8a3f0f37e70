/// <summary>
/// Pushes the current context's dash pattern onto the reader. First comes an array of doubles built
/// from the dash array, or an empty array when it is null or empty, and then the dash phase.
/// Without a reader or a current context, nothing is pushed.
/// </summary>
internal sealed class ValueArrayWriter : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader != null && reader.GetCurrentContext() != null)
        {
            float[] array = reader.GetCurrentContext().GetDashArray();
            TypedValue[] values;
            if (array != null && array.Length != 0)
            {
                values = new TypedValue[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    values[i] = new DoubleValue(array[i]);
                }
            }
            else
            {
                values = System.Array.Empty<TypedValue>();
            }

            reader.PushItem(new ArrayValue(values));
            reader.PushItem(new DoubleValue(reader.GetCurrentContext().GetDashPhase()));
        }
    }
}
