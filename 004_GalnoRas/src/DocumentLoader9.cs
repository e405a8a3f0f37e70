/*
 * Validates the stream and options, then picks a format handler from the options' payload and lets
 * it load the stream as images.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class DocumentLoader9
{
    public List<ImageResult> LoadDocuments(Stream stream, RenderOptions3 options)
    {
        OptionsValidator.ValidateStreamOptions(stream, options);
        return new DocumentFormatFactory().aihg(options.GetPayload()).__n74782199776b8f457a563235(stream, options);
    }
}
