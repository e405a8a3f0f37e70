/// <summary>
/// Keeps the StreamContainer passed to its constructor in a private field.
/// </summary>
internal sealed class StreamHolder
{
    private Aspose.PSD.StreamContainer streamContainer;

    public StreamHolder(Aspose.PSD.StreamContainer container)
    {
        streamContainer = container;
    }
}
