/// <summary>
/// Pushes the current context color onto the reader as CMYK. It returns without pushing when the
/// reader, context or color is missing, and pushes four StringValue2(0) items when conversion
/// yields null or fewer than four values. Otherwise it pushes every converted value in order.
/// </summary>
internal sealed class CoordinateFiller : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null || reader.GetCurrentContext().GetColor() == null)
        {
            return;
        }

        TypedValue[] array = ColorConversion.ToCmyk(reader.GetCurrentContext().GetColor());
        if (array == null || array.Length < 4)
        {
            reader.PushItem(new StringValue2(0));
            reader.PushItem(new StringValue2(0));
            reader.PushItem(new StringValue2(0));
            reader.PushItem(new StringValue2(0));
            return;
        }

        TypedValue[] array2 = array;
        foreach (TypedValue value in array2)
        {
            reader.PushItem(value);
        }
    }
}
