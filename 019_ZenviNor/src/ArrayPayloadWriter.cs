/// <summary>
/// Pushes the current context's colour onto the reader's stack as RGB components. If the conversion
/// yields null or fewer than three values, it pushes three zero values so callers still get three
/// items. A null reader, context or colour pushes nothing.
/// </summary>
internal sealed class ArrayPayloadWriter : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null || reader.GetCurrentContext().GetColor() == null)
        {
            return;
        }

        TypedValue[] components = ColorConversion.ToRgb(reader.GetCurrentContext().GetColor());
        if (components == null || components.Length < 3)
        {
            reader.PushItem(new StringValue2(0));
            reader.PushItem(new StringValue2(0));
            reader.PushItem(new StringValue2(0));
            return;
        }

        foreach (var i in components)
        {
            reader.PushItem(i);
        }
    }
}
