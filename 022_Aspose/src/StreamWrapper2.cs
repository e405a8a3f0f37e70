/*
 * Wraps a Stream for later reading. The constructor throws ArgumentNullException on a null stream
 * and starts the StreamDecoder marker as null, so no decoder exists until one is assigned.
 */
using System;
using System.IO;

internal class StreamWrapper2
{
    private readonly Stream stream;
    private StreamDecoder marker;

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamWrapper2"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <exception cref="System.ArgumentNullException">stream</exception>
    public StreamWrapper2(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.szd(1625693359));
        }

        this.stream = stream;
        this.marker = null;
    }
}
