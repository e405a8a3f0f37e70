/// <summary>
/// Pushes one ArrayValue of six DoubleValue items built from a new Transform2's ayny() values; does
/// nothing when the reader or its current context is null.
/// </summary>
internal sealed class MatrixOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null)
        {
            return;
        }

        TypedValue[] items = new TypedValue[6];
        double[] values = new Transform2().ayny();
        for (int i = 0; i < values.Length; i++)
        {
            items[i] = new DoubleValue(values[i]);
        }

        reader.PushItem(new ArrayValue(items));
    }
}
