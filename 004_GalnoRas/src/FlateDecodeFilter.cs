/*
 * Supplies the /FlateDecode stream filter, whose Encode wraps the input in a FlateDecodeStream and
 * which gives no decode parameters.
 */
using System.IO;

internal sealed class FlateDecodeFilter : StreamFilter
{
    internal override Stream Encode(Stream inputStream)
    {
        return new FlateDecodeStream(inputStream);
    }

    internal override string GetDecodeParameters()
    {
        return null;
    }

    internal override string GetFilterName()
    {
        return "/FlateDecode";
    }
}
