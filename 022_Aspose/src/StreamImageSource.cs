/*
 * Passes a stream, load options, rectangle and flag unchanged to ImageSourceBase2 and adds nothing
 * else.
 */
using Aspose.PSD;
using System.IO;

// ReSharper disable once CheckNamespace
internal sealed class StreamImageSource : ImageSourceBase2
{
    public StreamImageSource(Stream a, LoadOptions b, Rectangle g, bool k)
        : base(a, b, g, k)
    {
    }
}
