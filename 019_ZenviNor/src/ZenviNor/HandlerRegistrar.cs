/*
 * Registers one new instance of each of twenty-one exporter and saver types with FormatRegistry
 * through a single static call.
 */
namespace ZenviNor
{
    [Metadata(ConfigKey.Exporters)]
    internal sealed class HandlerRegistrar
    {
        /// <summary>
        /// Every call creates new handler objects, so calling it again passes a second set of
        /// instances to RegisterHandler.
        /// </summary>
        internal static void Register()
        {
            // Handlers reach RegisterHandler in the order listed here, from DgnExporter first to
            // SatExporter last.
            FormatRegistry.RegisterHandler(new DgnExporter());
            FormatRegistry.RegisterHandler(new StlImageExporter());
            FormatRegistry.RegisterHandler(new BitmapImageExporter());
            FormatRegistry.RegisterHandler(new CadExporter());
            FormatRegistry.RegisterHandler(new CF2ImageExporter());
            FormatRegistry.RegisterHandler(new CgmImageSaver());
            FormatRegistry.RegisterHandler(new ColladaImageCodec());
            FormatRegistry.RegisterHandler(new DwfExporter2());
            FormatRegistry.RegisterHandler(new FbxImageExporter());
            FormatRegistry.RegisterHandler(new GltfImageExporter());
            FormatRegistry.RegisterHandler(new IfcImageSaver());
            FormatRegistry.RegisterHandler(new ModelExporter());
            FormatRegistry.RegisterHandler(new ObjImageExporter());
            FormatRegistry.RegisterHandler(new PltImageExporter());
            FormatRegistry.RegisterHandler(new StpImageSaver());
            FormatRegistry.RegisterHandler(new DrawingExporter());
            FormatRegistry.RegisterHandler(new ThreeDSImageSaver());
            FormatRegistry.RegisterHandler(new U3dImageExporter());
            FormatRegistry.RegisterHandler(new DracoExporter());
            FormatRegistry.RegisterHandler(new PostScriptExporter());
            FormatRegistry.RegisterHandler(new SatExporter());
        }
    }
}
