/*
 * Maps the runtime type of an OpenDocument object to the handler type that visits it, and creates
 * a fresh handler on request. The static constructor fills the map once, and after that it is only
 * read. CreateHandler looks up the exact type, so a subclass of a registered type gets no handler.
 * Several object types share one handler type, such as OdAngleEllipse and OdCircle with
 * OdAngleEllipseRenderer.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdObjectFactory
{
	/// <summary>
	/// Keys are exact OdObject types. Each value must have a public parameterless constructor and
	/// be assignable to OdObjectVisitor, or CreateHandler fails at run time.
	/// </summary>
	private static readonly Dictionary<Type, Type> handlerTypes;

	static OdObjectFactory()
	{
		// Adding the same key twice throws inside the static constructor, which makes the whole
		// type unusable.
		handlerTypes = new Dictionary<Type, Type>();
		handlerTypes.Add(typeof(OdPage), typeof(OdPageHandler));
		handlerTypes.Add(typeof(OdCustomShape), typeof(CustomShapeHandler));
		handlerTypes.Add(typeof(OdPath), typeof(OdPathRenderer));
		handlerTypes.Add(typeof(OdLineTo), typeof(OdLineToConverter));
		handlerTypes.Add(typeof(OdMoveTo), typeof(OdMoveToHandler));
		handlerTypes.Add(typeof(OdCurveTo), typeof(OdCurveToHandler));
		handlerTypes.Add(typeof(OdShortCurveTo), typeof(OdCurveToHandler2));
		handlerTypes.Add(typeof(OdAngleEllipse), typeof(OdAngleEllipseRenderer));
		handlerTypes.Add(typeof(OdEllipticalQundrant), typeof(EllipticalQuadrantHandler));
		handlerTypes.Add(typeof(OdCircle), typeof(OdAngleEllipseRenderer));
		handlerTypes.Add(typeof(OdNoStrokePath), typeof(OdObjectFinisher));
		handlerTypes.Add(typeof(OdArc), typeof(OdArcRenderer));
		handlerTypes.Add(typeof(OdClosePath), typeof(OdObjectHandler));
		handlerTypes.Add(typeof(OdEndPath), typeof(OdEndPathHandler));
		handlerTypes.Add(typeof(OdEnhancedGeometry), typeof(EnhancedGeometryRenderer));
		handlerTypes.Add(typeof(OdNoFillPath), typeof(PassthroughOdHandler));
		handlerTypes.Add(typeof(OdLine), typeof(OdLineHandler));
		handlerTypes.Add(typeof(OdFrame), typeof(OdFrameHandler));
		handlerTypes.Add(typeof(OdImageObject), typeof(OdImageRenderer));
		handlerTypes.Add(typeof(OdTextBox), typeof(OdLocationWriter));
		handlerTypes.Add(typeof(OdTextParagraph), typeof(ParagraphLayoutHandler));
		handlerTypes.Add(typeof(OdTextSpan), typeof(TextSpanRenderer));
		handlerTypes.Add(typeof(OdConnector), typeof(ConnectorMarkerRenderer));
		handlerTypes.Add(typeof(OdMarker), typeof(OdMarkerHandler));
		handlerTypes.Add(typeof(OdRectangle), typeof(OdRectangleRenderer));
		handlerTypes.Add(typeof(OdContainer), typeof(OdContainerHandler));
		handlerTypes.Add(typeof(OdList), typeof(EmptyOdHandler));
		handlerTypes.Add(typeof(OdListItem), typeof(EmptyOdObjectHandler));
		handlerTypes.Add(typeof(OdMeasure), typeof(DimensionRenderer));
		handlerTypes.Add(typeof(OdTextMeasure), typeof(TextMeasureLoader));
		handlerTypes.Add(typeof(OdPolygon), typeof(OdPolygonHandler));
		handlerTypes.Add(typeof(OdPolyLine), typeof(PolyLineReader));
		handlerTypes.Add(typeof(OdText), typeof(OdTextRenderer));
	}

	public OdObjectFactory()
	{
	}

	/// <summary>
	/// Returns null for an unregistered type, and a null odObject throws on GetType. Each call
	/// builds a new handler through Activator, so no handler instance is reused between calls.
	/// </summary>
	internal static OdObjectVisitor CreateHandler(OdObject odObject)
	{
		if (!handlerTypes.ContainsKey(odObject.GetType()))
		{
			return null;
		}
		return (OdObjectVisitor)Activator.CreateInstance(handlerTypes[odObject.GetType()]);
	}
}
