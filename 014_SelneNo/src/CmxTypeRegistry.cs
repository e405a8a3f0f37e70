/*
 * Registers converters for the document-model types with ConverterRegistry, at most once per
 * process. One shared converter instance serves the object, group, layer and procedure types, and
 * another serves the spec types and the raster image. Each remaining type gets its own instance.
 */
using System.Threading;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal static class CmxTypeRegistry
{
    private static int registered;

    public static void RegisterTypes()
    {
        // Exchange stores 1 and returns the previous value, so only the first caller registers.
        // Repeat or concurrent callers return at once and do not wait for the first caller to
        // finish.
        if (1 == Interlocked.Exchange(ref registered, 1))
            return;

        ConverterRegistry.Register<CmxDocument>(new CmxDocumentSerializer());
        ConverterRegistry.Register<CmxPage>(new CmxPageSerializer());

        CmxDocumentSerializer2 group = new CmxDocumentSerializer2();
        ConverterRegistry.Register<CmxObject>(group);
        ConverterRegistry.Register<CmxGroup>(group);
        ConverterRegistry.Register<CmxLayer>(group);
        ConverterRegistry.Register<CmxProcedure>(group);

        CmxObjectSerializer spec = new CmxObjectSerializer();
        ConverterRegistry.Register<CmxArrowSpec>(spec);
        ConverterRegistry.Register<CmxEllipseSpec>(spec);
        ConverterRegistry.Register<CmxPathSpec>(spec);
        ConverterRegistry.Register<CmxRectangleSpec>(spec);
        ConverterRegistry.Register<CmxTextBlockSpec>(spec);
        ConverterRegistry.Register<CmxImageSpec>(spec);
        ConverterRegistry.Register<CmxRasterImage>(spec);

        ConverterRegistry.Register<CmxColor>(new CmxColorSerializer2());
        ConverterRegistry.Register<CmxFillStyle>(new CmxFillStyleSerializer());
        ConverterRegistry.Register<CmxGradient>(new CmxGradientSerializer());
        ConverterRegistry.Register<CmxImageFill>(new CmxImageFillSerializer());
        ConverterRegistry.Register<CmxOutline>(new CmxOutlineSerializer());
        ConverterRegistry.Register<CmxParagraphStyle>(new StyleSerializer());
    }
}
