/// <summary>
/// After a read it consumes one more bit, and loading the header writes a false flag.
/// </summary>
internal class AnnotationWriterBase : ViewportObject
{
    protected override void OnAfterRead()
    {
        ReadBit();
    }

    protected override void OnLoadHeader()
    {
        reader.WriteFlag(false);
    }
}
