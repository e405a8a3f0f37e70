/*
 * Maps each OpenDocument graphic object type to the handler type that processes it, and creates a
 * new handler instance on request. The table is filled once in the static constructor and only
 * read afterwards. Lookup uses the object's exact runtime type, so a subclass of a listed type has
 * no handler.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdObjectMapper
{
    private static readonly Dictionary<Type, Type> handlerTypes;

    static OdObjectMapper()
    {
        // Add throws on a repeated key, so listing a type twice would make this type initializer
        // fail and every later use of the class throw. Several types share one handler type, such
        // as OdAngleEllipse and OdCircle.
        handlerTypes = new Dictionary<Type, Type>();
        handlerTypes.Add(typeof(OdPage), typeof(OdPageProcessor));
        handlerTypes.Add(typeof(OdCustomShape), typeof(OdCustomShapeHandler));
        handlerTypes.Add(typeof(OdPath), typeof(PathRenderer2));
        handlerTypes.Add(typeof(OdLineTo), typeof(OdLineToHandler));
        handlerTypes.Add(typeof(OdMoveTo), typeof(MoveToCommandHandler));
        handlerTypes.Add(typeof(OdCurveTo), typeof(CurveToHandler));
        handlerTypes.Add(typeof(OdShortCurveTo), typeof(OdCurveToHandler));
        handlerTypes.Add(typeof(OdAngleEllipse), typeof(AngleEllipseApplier));
        handlerTypes.Add(typeof(OdEllipticalQundrant), typeof(OdEllipseQuadrantHandler));
        handlerTypes.Add(typeof(OdCircle), typeof(AngleEllipseApplier));
        handlerTypes.Add(typeof(OdNoStrokePath), typeof(DisabledStateHandler));
        handlerTypes.Add(typeof(OdArc), typeof(OdArcHandler));
        handlerTypes.Add(typeof(OdClosePath), typeof(OpenDocumentPostProcessor));
        handlerTypes.Add(typeof(OdEndPath), typeof(EndPathRecord));
        handlerTypes.Add(typeof(OdEnhancedGeometry), typeof(EnhancedGeometryRenderer));
        handlerTypes.Add(typeof(OdNoFillPath), typeof(OpenDocumentProcessorBase));
        handlerTypes.Add(typeof(OdLine), typeof(OdLineHandler));
        handlerTypes.Add(typeof(OdFrame), typeof(OdStyledObjectHandler));
        handlerTypes.Add(typeof(OdImageObject), typeof(OdImageObjectHandler));
        handlerTypes.Add(typeof(OdTextBox), typeof(TextBoxRecord));
        handlerTypes.Add(typeof(OdTextParagraph), typeof(ParagraphRenderer));
        handlerTypes.Add(typeof(OdTextSpan), typeof(TextSpanRenderer));
        handlerTypes.Add(typeof(OdConnector), typeof(ConnectorRenderer));
        handlerTypes.Add(typeof(OdMarker), typeof(OdMarkerRenderer));
        handlerTypes.Add(typeof(OdRectangle), typeof(RoundedRectangleRenderer));
        handlerTypes.Add(typeof(OdContainer), typeof(OdObjectProcessor));
        handlerTypes.Add(typeof(OdList), typeof(EmptyOdObjectHandler));
        handlerTypes.Add(typeof(OdListItem), typeof(ListItemRecord));
        handlerTypes.Add(typeof(OdMeasure), typeof(OdMeasureRenderer));
        handlerTypes.Add(typeof(OdTextMeasure), typeof(OdTextMeasureRenderer));
        handlerTypes.Add(typeof(OdPolygon), typeof(PolygonRenderer));
        handlerTypes.Add(typeof(OdPolyLine), typeof(PolyLineObjectWriter));
        handlerTypes.Add(typeof(OdText), typeof(OdTextRenderer2));
    }

    internal static OdObjectVisitor CreateHandler(OdObject odObject)
    {
        // Unknown types yield null rather than an exception, so callers must check the result. A
        // null odObject throws here.
        if (!handlerTypes.ContainsKey(odObject.GetType()))
        {
            return null;
        }

        // Each call builds a fresh handler with its parameterless constructor, so handlers are
        // never shared between objects. A mapped type that is not an OdObjectVisitor fails this
        // cast.
        return (OdObjectVisitor)Activator.CreateInstance(handlerTypes[odObject.GetType()]);
    }
}
