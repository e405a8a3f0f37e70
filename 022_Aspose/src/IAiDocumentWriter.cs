/*
 * Writer contract that emits a whole document, given its context, name, format version and value
 * converter, and also emits individual styles and layers.
 */
using System;
using Aspose.PSD.FileFormats.Ai;

internal interface IAiDocumentWriter {
    void WriteDocument(AiDocument document, AiDocumentContext context, String name, AiFormatVersion version, ValueConverter converter);
    void WriteStyle(IAttributeSetter style);
    void WriteLayer(CanvasContext canvas, IGraphicsState state);
}
