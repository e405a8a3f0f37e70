/// <summary>
/// Adds nothing to TimestampedCodec beyond an explicit public parameterless constructor.
/// </summary>
internal sealed class EmptySink : TimestampedCodec
{
    public EmptySink()
    {
    }
}
