/// <summary>
/// Pushes the current context's bounds onto the reader's stack as four DoubleValue items, in the
/// order left, top, right, bottom. The bounds are fetched again before each push. A null reader
/// pushes nothing.
/// </summary>
internal sealed class ColorComponentWriter : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        FloatRect bounds = reader.GetCurrentContext().GetBounds();
        reader.PushItem(new DoubleValue(bounds.GetLeft()));
        bounds = reader.GetCurrentContext().GetBounds();
        reader.PushItem(new DoubleValue(bounds.GetTop()));
        bounds = reader.GetCurrentContext().GetBounds();
        reader.PushItem(new DoubleValue(bounds.GetRight()));
        bounds = reader.GetCurrentContext().GetBounds();
        reader.PushItem(new DoubleValue(bounds.GetBottom()));
    }
}
