/// <summary>
/// Writes no body and requests no envelope; only the content type is reported.
/// </summary>
internal sealed class NullSink : PassThroughFilter
{
    internal override bool NeedsEnvelope()
    {
        return false;
    }

    internal override void WriteBody(ElementWriter2 writer)
    {
    }

    internal override string ContentType()
    {
        return "profile";
    }
}
