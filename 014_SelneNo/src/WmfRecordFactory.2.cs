/*
 * Maps each WMF record class to the class of the handler that processes it, and creates a new
 * handler for a given record. The static constructor fills a dictionary whose keys are record
 * Types and whose values are handler Types. CreateRecordHandler looks up the record's exact
 * runtime type and creates the matching handler through Activator. Any type that is not in the
 * table gets a WmfUntypedHandler. Every call returns a new instance, so this factory never hands
 * the same handler object to two records.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Wmf.Objects;

internal static class WmfRecordFactory
{
	/// <summary>
	/// Keys are matched by the record's exact runtime type. A subclass of a listed record type is
	/// therefore not matched and gets the fallback handler. Each value type needs a public
	/// parameterless constructor and must convert to WmfRecordHandler; otherwise
	/// CreateRecordHandler throws at run time, not at compile time.
	/// </summary>
	private static readonly Dictionary<Type, Type> handlerTypes;

	static WmfRecordFactory()
	{
		// Dictionary.Add throws ArgumentException on a duplicate key. Listing one record type
		// twice would make the static constructor fail, and every later use of the class would
		// then throw TypeInitializationException.
		WmfRecordFactory.handlerTypes = new Dictionary<Type, Type>();
		WmfRecordFactory.handlerTypes.Add(typeof(WmfExtTextOut), typeof(ExtTextOutRecordHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetWindowExt), typeof(WmfSetWindowExtHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetWindowOrg), typeof(WmfSetWindowOrgHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetMapMode), typeof(WmfSetMapModeHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetBkMode), typeof(SetBkModeRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetPolyFillMode), typeof(SetPolyFillModeHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetTextAlign), typeof(SetTextAlignHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetTextColor), typeof(SetTextColorHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetRop2), typeof(SetRop2RecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfEscape), typeof(WmfEscapeHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfCreatePenInDirect), typeof(CreatePenIndirectRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfCreateBrushInDirect), typeof(WmfBrushRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfCreateFontInDirect), typeof(WmfCreateFontHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfPolygon), typeof(PolygonRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfPolyPolygon), typeof(WmfPolyPolygonHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfPolyLine), typeof(PolyLineRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfMoveTo), typeof(WmfMoveToHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfLineTo), typeof(LineToRecordHandler2));
		// Some record types map to handlers named as no-ops: this one, WmfRealizePalette and
		// WmfEof. Each is still its own entry, so deleting one of these lines sends that record to
		// WmfUntypedHandler instead.
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSaveDc), typeof(NoOpWmfHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfRestoreDc), typeof(WmfRestoreDcHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfIntersectClipRect), typeof(WmfIntersectClipRectHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSelectObject), typeof(WmfSelectObjectHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfDeleteObject), typeof(DeleteObjectRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfCreatePalette), typeof(WmfCreatePaletteHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSelectPalette), typeof(WmfSelectPaletteHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfRealizePalette), typeof(NoOpRecordHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetPalentries), typeof(SetPaletteEntriesHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetTextJustification), typeof(WmfSetTextJustificationHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetBkColor), typeof(SetBkColorHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetStretchbltMode), typeof(WmfStretchModeHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfRectangle), typeof(WmfRectangleHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfEllipse), typeof(EllipseRecordHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfDibStrechBlt), typeof(WmfDibStretchBltHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSelectClipRegion), typeof(SelectClipRegionRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetTextCharExtra), typeof(WmfTextCharExtraHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfResizePalette), typeof(WmfResizePaletteHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfDibCreatePatternBrush), typeof(WmfDibPatternBrushHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetLayout), typeof(WmfLayoutRecordHandler));
		// This entry and the WmfChord entry use types named as serializers rather than handlers.
		// The cast in CreateRecordHandler requires that they also be WmfRecordHandler instances.
		WmfRecordFactory.handlerTypes.Add(typeof(WmfOffsetViewPortOrg), typeof(WmfOffsetViewportOrgSerializer));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfOffsetClipRgn), typeof(WmfOffsetClipRgnHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfFillRegion), typeof(WmfFillRegionHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetMapperFlags), typeof(WmfSetMapperFlagsHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetViewportOrg), typeof(WmfSetViewportOrgHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetViewportExt), typeof(SetViewportExtRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfOffsetWindowOrg), typeof(OffsetWindowOrgRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfScaleWindowExt), typeof(ScaleWindowExtRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfScaleViewportExt), typeof(WmfScaleViewportExtHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfExcludeClipRect), typeof(ExcludeClipRectHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfFloodFill), typeof(WmfFloodFillRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfFrameRegion), typeof(WmfFrameRegionHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfAnimatePalette), typeof(WmfAnimatePaletteHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfTextOut), typeof(WmfTextOutHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfExtFloodFill), typeof(FloodFillRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetPixel), typeof(WmfSetPixelHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfRoundRect), typeof(WmfRoundRectHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfPatBlt), typeof(WmfPatBltHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfPie), typeof(WmfPieRecordHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfStretchBlt), typeof(WmfStretchBltHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfInvertRegion), typeof(WmfRegionHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfPaintRegion), typeof(WmfPaintRegionHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfArc), typeof(ArcRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfChord), typeof(WmfChordSerializer));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfBitBlt), typeof(WmfBitBltHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetDibToDev), typeof(WmfSetDibToDevHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfDibBitBlt), typeof(DibBitBltRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfStretchDib), typeof(StretchDibRecordHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfCreatePatternBrush), typeof(PatternBrushRecordHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfCreateRegion), typeof(WmfCreateRegionHandler2));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfSetRelabs), typeof(WmfSetRelabsHandler));
		WmfRecordFactory.handlerTypes.Add(typeof(WmfEof), typeof(NoOpWmfHandler3));
	}

	/// <summary>
	/// The record must not be null, because record.GetType() on null throws NullReferenceException.
	/// Example: a WmfPolygon record yields a new PolygonRecordHandler, and a record type missing
	/// from the table yields a new WmfUntypedHandler.
	/// </summary>
	internal static WmfRecordHandler CreateRecordHandler(WmfObject record)
	{
		if (WmfRecordFactory.handlerTypes.ContainsKey(record.GetType()))
		{
			// Activator.CreateInstance runs the handler's constructor through reflection on every
			// call. An exception thrown inside that constructor reaches the caller wrapped in
			// TargetInvocationException.
			return (WmfRecordHandler)Activator.CreateInstance(WmfRecordFactory.handlerTypes[record.GetType()]);
		}
		// Unknown record types still get a handler, so callers never receive null from this
		// method.
		return new WmfUntypedHandler();
	}
}
