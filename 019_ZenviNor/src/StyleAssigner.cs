/// <summary>
/// Pushes the first gray value converted from the reader's current colour, or zero when conversion
/// gives nothing; with no reader, context or colour it pushes nothing.
/// </summary>
internal sealed class StyleAssigner : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        bool flag = reader == null || reader.GetCurrentContext() == null || reader.GetCurrentContext().GetColor() == null;
        if (!flag)
        {
            TypedValue[] values = ColorConversion.ToGray(reader.GetCurrentContext().GetColor());
            bool flag2 = values == null || values.Length == 0;
            if (flag2)
            {
                reader.PushItem(new NumericValue2(0));
            }
            else
            {
                reader.PushItem(values[0]);
            }
        }
    }
}
