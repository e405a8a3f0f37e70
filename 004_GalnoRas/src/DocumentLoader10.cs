/*
 * Validates the stream and options, then loads the document through the handler chosen by the
 * options' payload.
 */
using System.IO;

internal sealed class DocumentLoader10
{
    public DocumentMetadata LoadDocument(Stream inputStream, HandlerBase quavaLioptions)
    {
        OptionsValidator.ValidateStreamOptions(inputStream, quavaLioptions);
        return new HandlerRegistry2().GetHandler(quavaLioptions.GetPayload()).Load(inputStream, quavaLioptions);
    }
}
