/*
 * A stream filter that wraps its input in a run-length encoder, names itself with the PDF
 * /RunLengthDecode filter and needs no decode parameters.
 */
using System.IO;

internal sealed class RunLengthFilter : StreamFilter
{
    internal override Stream Encode(Stream input)
    {
        return new RunLengthEncoder(input);
    }

    internal override string GetDecodeParameters()
    {
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetFilterName()
    {
        return "/RunLengthDecode";
    }
}
