/*
 * Holds a StreamSource through getter and setter overloads; it also accepts a RasterImage or a
 * boolean.
 */
using Aspose.PSD;
using Aspose.PSD.Sources;

internal interface IImageSourceHolder
{
    void SetSource(RasterImage image);

    void SetSource(StreamSource source);

    StreamSource Source();

    void Source(StreamSource source);

    void SetSource(bool value);
}
