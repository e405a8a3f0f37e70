/*
 * Serves as the base for colour-mode image sources that pair a header key with a compression
 * writer. The constructor builds the key once from the colour mode, the factory's compression and
 * the channel count. CreateWriter asks that same factory for a reader bound to a colour model that
 * a subclass supplies, and loads the reader before returning it.
 */
using Aspose.PSD.FileFormats.Psd;

internal abstract class PsdColorModeImage : IPsdWriterSource, IHeaderSource {
    private readonly ImageFormatKey formatKey;
    private readonly ICompressionWriter compressionWriter;
    protected abstract IBlockReader CreateColorModel(Aspose.PSD.IColorPalette palette);
    protected PsdColorModeImage(Aspose.PSD.FileFormats.Psd.ColorModes colorMode, int channelCount, ICompressionWriter factory) {
        formatKey = new ImageFormatKey(
            colorMode, factory.GetCompression(), channelCount);
        compressionWriter = factory;
    }
    public ImageFormatKey GetHeader() {
        return formatKey;
    }

    public ImageDataReader CreateWriter(Aspose.PSD.StreamContainer stream, long offset, PsdHeader2 header, Aspose.PSD.IColorPalette palette) {
        ImageDataReader layerRenderer = compressionWriter.CreateWriter(stream, offset, header, CreateColorModel(palette));
        // If loading fails, the reader is disposed and the exception is rethrown. The caller
        // therefore never receives a reader that failed to load.
        try {
            ((ILoadable)layerRenderer).Load();
        } catch {
            System.IDisposable disposable = layerRenderer;
            if (disposable != null) {
                disposable.Dispose();
            }
            throw;
        }
        return layerRenderer;
    }
}
