internal abstract class TransportHandlerBase : GraphicsWrapper
{
    protected ImageSource Transport;

    /// <summary>
    /// Initializes a new instance of the <see cref="TransportHandlerBase"/> class.
    /// </summary>
    /// <param name="source">The image source.</param>
    protected TransportHandlerBase(ImageSource source)
    {
        this.Transport = source;
    }
}
