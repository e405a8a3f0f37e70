/// <summary>
/// Pairs an image descriptor with a file index, and both start as null.
/// </summary>
internal sealed class ProcessingContext
{
    private ImageDescriptor descriptor;
    private FileIndex fileIndex;

    public ProcessingContext()
    {
    }
}
