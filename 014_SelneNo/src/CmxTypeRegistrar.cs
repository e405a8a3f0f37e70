/*
 * Registers with SerializerRegistry2 the serializers for CMX documents, pages, composite objects,
 * object specs and styles, doing the work only on the first call. One CmxCompositeObjectSerializer
 * instance serves four object types and one CmxSpecSerializer instance serves seven spec types,
 * while each style type gets its own serializer. Repeated calls are harmless because a lock and a
 * static flag turn every call after the first into a no-op.
 */
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal static class CmxTypeRegistrar
{
    private static int _regiatred = 0;
    private static readonly object _registerLock = new object();

    public static void RegisterAll()
    {
        // The lock lets only the first caller see 0, so no serializer is registered twice. Later
        // callers wait until the first caller has finished registering.
        lock (_registerLock)
        if (_regiatred == 0)
        {
            // The flag is set before any serializer is registered, so if a registration throws it
            // stays 1 and later calls do not attempt the remaining registrations.
            _regiatred = 1;
            // documents
            SerializerRegistry2.RegisterSerializer<CmxDocument>(new CmxDocumentSerializer());
            SerializerRegistry2.RegisterSerializer<CmxPage>(new CmxPageSerializer());
            // All four composite types below share this single instance.
            var cmxCompositeObjectSerializer = new CmxCompositeObjectSerializer();
            SerializerRegistry2.RegisterSerializer<CmxObject>(cmxCompositeObjectSerializer);
            SerializerRegistry2.RegisterSerializer<CmxGroup>(cmxCompositeObjectSerializer);
            SerializerRegistry2.RegisterSerializer<CmxLayer>(cmxCompositeObjectSerializer);
            SerializerRegistry2.RegisterSerializer<CmxProcedure>(cmxCompositeObjectSerializer);

            // object specs
            var cmxSpecSerializer = new CmxSpecSerializer();
            SerializerRegistry2.RegisterSerializer<CmxArrowSpec>(cmxSpecSerializer);
            SerializerRegistry2.RegisterSerializer<CmxEllipseSpec>(cmxSpecSerializer);
            SerializerRegistry2.RegisterSerializer<CmxPathSpec>(cmxSpecSerializer);
            SerializerRegistry2.RegisterSerializer<CmxRectangleSpec>(cmxSpecSerializer);
            SerializerRegistry2.RegisterSerializer<CmxTextBlockSpec>(cmxSpecSerializer);
            SerializerRegistry2.RegisterSerializer<CmxImageSpec>(cmxSpecSerializer);
            SerializerRegistry2.RegisterSerializer<CmxRasterImage>(cmxSpecSerializer);

            // object styles
            SerializerRegistry2.RegisterSerializer<CmxColor>(new CmxColorSerializer());
            SerializerRegistry2.RegisterSerializer<CmxFillStyle>(new CmxFillStyleSerializer());
            SerializerRegistry2.RegisterSerializer<CmxGradient>(new CmxGradientSerializer());
            SerializerRegistry2.RegisterSerializer<CmxImageFill>(new CmxImageFillSerializer());
            SerializerRegistry2.RegisterSerializer<CmxOutline>(new CmxOutlineSerializer());
            SerializerRegistry2.RegisterSerializer<CmxParagraphStyle>(new CmxParagraphStyleSerializer());
        }
    }
}
