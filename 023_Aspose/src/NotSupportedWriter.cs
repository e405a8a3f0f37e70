/// <summary>
/// A WriterBase subclass that adds only an empty public constructor.
/// </summary>
internal sealed class NotSupportedWriter : WriterBase
{
    public NotSupportedWriter()
    {
    }
}
