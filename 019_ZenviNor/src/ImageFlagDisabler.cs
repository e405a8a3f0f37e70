/// <summary>
/// When accepted, pushes a false boolean onto the reader; a null reader is ignored.
/// </summary>
internal sealed class ImageFlagDisabler : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        reader.PushItem(new BooleanValue(false));
    }
}
