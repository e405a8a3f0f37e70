/*
 * Yields one stream holding the template bytes followed by whatever remains of the results stream.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class PrefixedStreamSource : StreamSourceBase
{
    public PrefixedStreamSource(byte[] template, Stream resultsStream) : base(template, resultsStream)
    {

    }
    internal override IEnumerable<MemoryStream> EnumeratePageStreams()
    {
        MemoryStream ms = new MemoryStream();
        ms.Write(byteTemplate, 0, byteTemplate.Length);
        omrResultsStream.CopyTo(ms);
        // The position is left at the end of the data, so readers must seek to zero first.
        yield return ms;
    }
}
