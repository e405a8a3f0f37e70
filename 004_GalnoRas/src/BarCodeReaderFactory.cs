/*
 * Builds a barcode reader over a stream for either one decode type or a set of them. Each new
 * reader is passed to Notify on the cached StructInstantiator before the caller gets it.
 */
using System.IO;
using Aspose.BarCode.BarCodeRecognition;

internal static class BarCodeReaderFactory
{
    internal static BarCodeReader CreateReader(Stream stream, BaseDecodeType decodeType)
    {
        BarCodeReader barCodeReader = new BarCodeReader(stream, decodeType);
        TypeCache<StructInstantiator>.GetOrCreate().Notify(barCodeReader);
        return barCodeReader;
    }

    internal static BarCodeReader CreateReader(Stream stream, BaseDecodeType[] decodeTypes)
    {
        BarCodeReader barCodeReader = new BarCodeReader(stream, decodeTypes);
        TypeCache<StructInstantiator>.GetOrCreate().Notify(barCodeReader);
        return barCodeReader;
    }
}
