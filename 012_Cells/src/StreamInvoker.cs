/*
 * Forwards the stream and this instance to the embedded handler's bjlw call and returns its result
 * as an int.
 */
using System.IO;
internal sealed class StreamInvoker : izv
{
    public int InvokeWithStream(Stream stream)
    {
        return (int)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "845s;5sRd@", this, stream);
    }
}
