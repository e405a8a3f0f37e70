/// <summary>
/// Writes nothing to the stream and reports success for every record.
/// </summary>
internal sealed class NoOpWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 a, System.IO.Stream b)
    {
        return true;
    }
}
