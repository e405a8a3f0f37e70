/*
 * One ReadLayer overload reports a CompressionMethod; the other reads LayerData from a container
 * offset, using two stream sources and load options.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.Sources;

internal interface ILayerLoader
{
    CompressionMethod ReadLayer();

    LayerData ReadLayer(StreamContainer container, long offset, PsdImage2 image, ContextBase context, StreamSource source, StreamSource secondarySource, LoadOptions options);
}
