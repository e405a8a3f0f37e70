/*
 * Page that keeps a caller-supplied stream as its source, after checking that the stream is
 * non-null and longer than 8 bytes.
 */
using System;
using System.IO;
using Aspose.Rendering;

internal class StreamPage : GarmenixPage
{
    private readonly Stream source;

    public StreamPage(float width, float height, Stream svgStream)
        : base(width, height)
    {
        // Reading Length requires a stream that supports it. A stream of 8 bytes or fewer is
        // rejected with ArgumentException.
        if (svgStream == null || svgStream.Length <= 8)
            throw new ArgumentException("Invalid SVG stream, should not be null and should be more that 8 bytes.",
                "svgStream");
        source = svgStream;
    }

    public Stream GetSource()
    {
        return source;
    }
}
