/*
 * Validates the stream and options, then loads through the handler chosen by the options' payload.
 */
using System.IO;

internal sealed class DocumentLoader11
{
    public StreamContext LoadDocument(Stream stream, LoadOptions2 lo)
    {
        OptionsValidator.ValidateStreamOptions(stream, lo);
        return new RotateHandlerRegistry().GetHandler(lo.GetPayload()).Load(stream, lo);
    }
}
