/*
 * Header source that creates an image data writer from a container, an offset, a header and a
 * palette.
 */
using System;
using Aspose.PSD;

internal interface IPsdWriterSource : IHeaderSource {
    ImageDataReader CreateWriter(StreamContainer container, Int64 offset, PsdHeader2 header, IColorPalette palette);
}
