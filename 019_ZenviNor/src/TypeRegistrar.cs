/*
 * Registers file format loaders with the CAD format registry and then image codecs with the codec
 * registry, all in one static call. The Ascii/Binary CAD handler and the FBX handler are each
 * registered twice, once per variant, giving 26 loader registrations. Between the two groups it
 * calls HashHelper5.GetTypeHash.
 */
using ZenviNor.FileFormats.Cad.CadConsts;

[Metadata(ConfigKey.Default)]
internal sealed class TypeRegistrar
{
    /// <summary>
    /// Each call creates fresh instances, so calling this method again passes every loader and
    /// codec to the registries a second time.
    /// </summary>
    internal static void RegisterTypes()
    {
        CadFormatRegistry.RegisterLoader(new FormatHandler5(CadFileFormat.Ascii));
        CadFormatRegistry.RegisterLoader(new FormatHandler5(CadFileFormat.Binary));
        CadFormatRegistry.RegisterLoader(new IfcFormatHandler());
        CadFormatRegistry.RegisterLoader(new ExtraFormatHandler1());
        CadFormatRegistry.RegisterLoader(new StlFormatInfo());
        CadFormatRegistry.RegisterLoader(new StpFormatHandler3());
        CadFormatRegistry.RegisterLoader(new CgmFormat());
        CadFormatRegistry.RegisterLoader(new GlbFormatDescriptor());
        CadFormatRegistry.RegisterLoader(new GltfFormatInfo());
        CadFormatRegistry.RegisterLoader(new FormatProvider());
        CadFormatRegistry.RegisterLoader(new Cf2FormatHandler());
        CadFormatRegistry.RegisterLoader(new PltFormatHandler());
        CadFormatRegistry.RegisterLoader(new ObjFormatHandler());
        CadFormatRegistry.RegisterLoader(new SvgConverterInfo());
        CadFormatRegistry.RegisterLoader(new DxbImageHandler());
        CadFormatRegistry.RegisterLoader(new DgnFormatProvider());
        CadFormatRegistry.RegisterLoader(new CadFormatProvider2());
        CadFormatRegistry.RegisterLoader(new SupportedFormatsProvider());
        CadFormatRegistry.RegisterLoader(new ThreeDsFormatInfo());
        CadFormatRegistry.RegisterLoader(new ExtraFormatHandler2());
        CadFormatRegistry.RegisterLoader(new SatFormatDescriptor());
        CadFormatRegistry.RegisterLoader(new FbxFormatHandler(FbxFormat.Ascii));
        CadFormatRegistry.RegisterLoader(new FbxFormatHandler(FbxFormat.Binary));
        CadFormatRegistry.RegisterLoader(new ColladaLoader2());
        CadFormatRegistry.RegisterLoader(new PostScriptFormat());
        CadFormatRegistry.RegisterLoader(new ExtraFormatHandler3());
        // Runs after all loaders are registered and before any codec is.
        HashHelper5.GetTypeHash();
        // Seven codecs follow, among them JPEG, GIF, PNG, TIFF and BMP handlers.
        CodecRegistry3.RegisterCodec(new ImageLoader2());
        CodecRegistry3.RegisterCodec(new JpegFormatHandler());
        CodecRegistry3.RegisterCodec(new CadTypeHandler());
        CodecRegistry3.RegisterCodec(new GifFormatHandler());
        CodecRegistry3.RegisterCodec(new PngFormatHandler());
        CodecRegistry3.RegisterCodec(new TiffFormatDetector2());
        CodecRegistry3.RegisterCodec(new BmpImageLoader());
    }
}
