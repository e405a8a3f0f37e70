/// <summary>
/// RegisterAll creates one instance each of twenty format handlers and passes them to
/// ImageHandlerRegistry3.RegisterHandler in the listed order.
/// </summary>
[MetadataAttribute(ConfigKey.Registration)]
internal sealed class ModuleRegistrar
{
    #region Methods
    /// <summary>
    /// Each call builds fresh instances, so calling RegisterAll again hands the registry a second
    /// set of new handler objects.
    /// </summary>
    internal static void RegisterAll()
    {
        ImageHandlerRegistry3.RegisterHandler(new CadFormatProvider());
        ImageHandlerRegistry3.RegisterHandler(new StlFormatHandler());
        ImageHandlerRegistry3.RegisterHandler(new DwfImageFormatHandler());
        ImageHandlerRegistry3.RegisterHandler(new DgnFormatHandler());
        ImageHandlerRegistry3.RegisterHandler(new Cf2FormatHandler2());
        ImageHandlerRegistry3.RegisterHandler(new CgmFormatHandler());
        ImageHandlerRegistry3.RegisterHandler(new ColladaImageHandler());
        ImageHandlerRegistry3.RegisterHandler(new FbxImageFactory());
        ImageHandlerRegistry3.RegisterHandler(new GlbFormatHandler());
        ImageHandlerRegistry3.RegisterHandler(new IfcImageHandler());
        ImageHandlerRegistry3.RegisterHandler(new IgesFormatHandler());
        ImageHandlerRegistry3.RegisterHandler(new ObjImageHandler());
        ImageHandlerRegistry3.RegisterHandler(new PltFormatHandler2());
        ImageHandlerRegistry3.RegisterHandler(new StpFormatHandler2());
        ImageHandlerRegistry3.RegisterHandler(new SvgImageHandler());
        ImageHandlerRegistry3.RegisterHandler(new ThreeDSImageHandler());
        ImageHandlerRegistry3.RegisterHandler(new U3dFormatProvider());
        ImageHandlerRegistry3.RegisterHandler(new DracoFormatHandler());
        ImageHandlerRegistry3.RegisterHandler(new PostScriptFormatHandler2());
        ImageHandlerRegistry3.RegisterHandler(new SatFormatHandler());
    }
    #endregion
}
