/// <summary>
/// Registers twenty handler objects with ImageHandlerRegistry in one static call, each newly
/// constructed, in the order listed.
/// </summary>
[MetadataAttribute((ConfigKey)1)]
internal sealed class PluginRegistry2
{
    /// <summary>
    /// Takes no arguments and keeps no state of its own. Each invocation constructs and registers
    /// another instance of every one of the twenty types, so calling it twice hands the registry
    /// two of each.
    /// </summary>
    internal static void RegisterHandlers()
    {
        ImageHandlerRegistry.RegisterHandler(new FormatRegistry());
        ImageHandlerRegistry.RegisterHandler(new CadExporterProvider());
        ImageHandlerRegistry.RegisterHandler(new VectorRasterizationPolicy());
        ImageHandlerRegistry.RegisterHandler(new CadBitmapRasterizationPolicy());
        ImageHandlerRegistry.RegisterHandler(new RasterImageHandler());
        ImageHandlerRegistry.RegisterHandler(new DxfFormatHandler2());
        ImageHandlerRegistry.RegisterHandler(new CadExportHandler());
        ImageHandlerRegistry.RegisterHandler(new ObjFormatHandler2());
        ImageHandlerRegistry.RegisterHandler(new StpFormatHandler());
        ImageHandlerRegistry.RegisterHandler(new GltfFormatHandler());
        ImageHandlerRegistry.RegisterHandler(new CgmImageFormatHandler());
        ImageHandlerRegistry.RegisterHandler(new FbxFormatHandler());
        ImageHandlerRegistry.RegisterHandler(new U3dSaveHandler());
        ImageHandlerRegistry.RegisterHandler(new ThreeDSFormatHandler());
        ImageHandlerRegistry.RegisterHandler(new DracoFormatHandler2());
        ImageHandlerRegistry.RegisterHandler(new ExporterBase());
        ImageHandlerRegistry.RegisterHandler(new WmfFormatProvider());
        ImageHandlerRegistry.RegisterHandler(new SvgSaveHandler());
        ImageHandlerRegistry.RegisterHandler(new Html5ExportHandler());
        ImageHandlerRegistry.RegisterHandler(new IfcExporter2());
    }
}
