/*
 * Maps CDR object classes to the handler classes that process them, and creates a fresh handler
 * for each object. The table is filled once in the static constructor. CreateHandler looks up the
 * object's exact runtime type and instantiates the mapped type by reflection, falling back to
 * EmptyCdrVisitor.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Objects;

internal static class CdrObjectFactory3
{
    static private readonly System.Collections.Generic.Dictionary<System.Type, System.Type> handlerTypes = new System.Collections.Generic.Dictionary<System.Type, System.Type>();

    static CdrObjectFactory3()
    {
        // Dictionary.Add throws on a repeated key, so listing one object type twice would make
        // type initialization fail.
        handlerTypes.Add(typeof(CdrMcfg), typeof(McfgObjectHandler));
        handlerTypes.Add(typeof(CdrBbox), typeof(CdrBboxHandler));
        handlerTypes.Add(typeof(CdrEllipse), typeof(CdrEllipsePathBuilder));
        handlerTypes.Add(typeof(CdrRectangle), typeof(CdrShapeConverter));
        handlerTypes.Add(typeof(CdrPage), typeof(CdrPageFilter));
        handlerTypes.Add(typeof(CdrCurve), typeof(CdrCurveConverter));
        handlerTypes.Add(typeof(CdrPathObject), typeof(CdrPathConverter));
        handlerTypes.Add(typeof(CdrPolygon), typeof(CdrPolygonPathBuilder));
        handlerTypes.Add(typeof(CdrPathObject2), typeof(CdrBitmapHandler));
        handlerTypes.Add(typeof(CdrArtisticText), typeof(CdrObjectBuilder));
        handlerTypes.Add(typeof(CdrPpdt), typeof(CdrPpdtHandler));
        handlerTypes.Add(typeof(CdrListObjects), typeof(CdrListFillHandler));
        handlerTypes.Add(typeof(CdrParagraph), typeof(CdrParagraphHandler));
        handlerTypes.Add(typeof(CdrGenericGraphicObject), typeof(CdrEmptyRenderer));
        handlerTypes.Add(typeof(LayerIndexedObject), typeof(CdrImageSynchronizer));
    }
    internal static CdrTreeRenderer CreateHandler(CdrObject obj)
    {
        // The lookup uses the exact runtime type, so a subclass of a listed type gets
        // EmptyCdrVisitor; a null obj throws here.
        if (!handlerTypes.ContainsKey(obj.GetType()))
        {
            return new EmptyCdrVisitor();
        }
        // Each mapped handler needs a public parameterless constructor and must derive from
        // CdrTreeRenderer, or the reflection call or the cast throws.
        return (CdrTreeRenderer)Activator.CreateInstance(handlerTypes[obj.GetType()]);
    }
}
