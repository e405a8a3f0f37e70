/*
 * Validates the stream options, converts the source with the handler for the payload type, rewinds
 * the converted stream to its start, and wraps it with that payload type.
 */
using System.IO;

sealed class StreamLoader3
{
    public StreamContext Load(Stream source, ConversionOptions2 options)
    {
        OptionsValidator.ValidateStreamOptions(source, (HandlerBase)options);

        Stream converted = new FileTypeHandlerRegistry().GetHandler(options.GetPayload()).__n552a908e8f663a6b8a89edac(source, options);
        StreamUtilities2.ResetPosition(converted);
        return new StreamContext(converted, options.GetPayload());
    }
}
