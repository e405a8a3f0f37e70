/// <summary>
/// Pushes the current context's width as a DoubleValue onto the reader; a null reader or context
/// does nothing.
/// </summary>
internal sealed class WidthApplier : NamedReference
{
    internal override void Accept(DocumentReader3 a)
    {
        if (a == null)
        {
            return;
        }
        
        if (a.GetCurrentContext() == null)
        {
            return;
        }
        
        a.PushItem(new DoubleValue((double)a.GetCurrentContext().GetWidth()));
    }
}
