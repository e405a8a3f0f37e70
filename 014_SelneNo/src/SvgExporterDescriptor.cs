/// <summary>
/// Registers the svg and compressed svgz extensions with their options when constructed. It accepts
/// any export whose options are SvgOptions, whatever the image, and logs each time it creates an
/// exporter.
/// </summary>
internal sealed class SvgExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor
    {
        internal SvgExporterDescriptor()
        {
            ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522868230), new SelneNo.ImageOptions.SvgOptions(), SelneNo.FileFormat.Svg);
            // The second extension gets options with Compress set, so it maps to the Svgz format.
            ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522905929), new SelneNo.ImageOptions.SvgOptions { Compress = true }, SelneNo.FileFormat.Svgz);
        }

        public SelneNo.FileFormat SupportedFormat => SelneNo.FileFormat.Svg;
        public bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options) => options is SelneNo.ImageOptions.SvgOptions;

        public SelneNo.IImageExporter CreateInstance()
        {
            Log2.Write(StringTable.GetString(1522905906), LogLevel.Info);
            return new SvgExporter();
        }
    }
