/*
 * Maps each WMF record object type to a handler type and makes a new handler for every record
 * through reflection. The static constructor fills the table once, before the class is first used.
 * CreateRecord looks up the record's exact runtime type and creates the paired handler with its
 * parameterless constructor. Types with no entry get a no-op handler.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;
using System.Collections.Generic;

internal static class WmfRecordFactory2
{
	/// <summary>
	/// The key is the exact record class. Lookup uses GetType, so a subclass of a registered record
	/// type does not match its parent's entry.
	/// </summary>
	private static readonly Dictionary<Type, Type> handlerTypes = new Dictionary<Type, Type>();
	static WmfRecordFactory2()
	{
		// Each line pairs a record type with its handler type. Dictionary.Add throws on a repeated
		// key, so registering a type twice makes the static constructor fail, and every later use
		// of this class throws TypeInitializationException.
		handlerTypes.Add(typeof(WmfExtTextOut), typeof(WmfExtTextOutHandler2));
		handlerTypes.Add(typeof(WmfSetWindowExt), typeof(SetWindowExtHandler));
		handlerTypes.Add(typeof(WmfSetWindowOrg), typeof(WmfSetWindowOrgHandler2));
		handlerTypes.Add(typeof(WmfSetMapMode), typeof(WmfSetMapModeHandler));
		handlerTypes.Add(typeof(WmfSetBkMode), typeof(WmfSetBkModeHandler));
		handlerTypes.Add(typeof(WmfSetPolyFillMode), typeof(WmfSetPolyFillModeHandler2));
		handlerTypes.Add(typeof(WmfSetTextAlign), typeof(WmfTextAlignHandler));
		handlerTypes.Add(typeof(WmfSetTextColor), typeof(SetTextColorRecord));
		handlerTypes.Add(typeof(WmfSetRop2), typeof(SetRop2Handler));
		handlerTypes.Add(typeof(WmfEscape), typeof(EscapeRecordValidator));
		handlerTypes.Add(typeof(WmfCreatePenInDirect), typeof(PenCreateRecordHandler));
		handlerTypes.Add(typeof(WmfCreateBrushInDirect), typeof(CreateBrushRecordHandler));
		handlerTypes.Add(typeof(WmfCreateFontInDirect), typeof(WmfCreateFontIndirectHandler));
		handlerTypes.Add(typeof(WmfPolygon), typeof(WmfPolygonRecordHandler));
		handlerTypes.Add(typeof(WmfPolyPolygon), typeof(PolyPolygonHandler));
		handlerTypes.Add(typeof(WmfPolyLine), typeof(WmfPolyLineHandler));
		handlerTypes.Add(typeof(WmfMoveTo), typeof(WmfMoveToRecordHandler));
		handlerTypes.Add(typeof(WmfLineTo), typeof(LineToRenderer));
		handlerTypes.Add(typeof(WmfSaveDc), typeof(WmfRecordProcessor));
		handlerTypes.Add(typeof(WmfRestoreDc), typeof(WmfRestoreDcHandler));
		handlerTypes.Add(typeof(WmfIntersectClipRect), typeof(WmfIntersectClipRectHandler));
		handlerTypes.Add(typeof(WmfSelectObject), typeof(WmfSelectObjectHandler));
		handlerTypes.Add(typeof(WmfDeleteObject), typeof(WmfDeleteObjectHandler));
		handlerTypes.Add(typeof(WmfCreatePalette), typeof(WmfCreatePaletteRecordHandler));
		handlerTypes.Add(typeof(WmfSelectPalette), typeof(SelectPaletteHandler));
		handlerTypes.Add(typeof(WmfRealizePalette), typeof(RecordProcessor));
		handlerTypes.Add(typeof(WmfSetPalentries), typeof(PaletteRecordHandler));
		handlerTypes.Add(typeof(WmfSetTextJustification), typeof(WmfSetTextJustificationHandler));
		handlerTypes.Add(typeof(WmfSetBkColor), typeof(SetBkColorHandler));
		handlerTypes.Add(typeof(WmfSetStretchbltMode), typeof(WmfSetStretchBltModeHandler));
		handlerTypes.Add(typeof(WmfRectangle), typeof(WmfRectangleHandler));
		handlerTypes.Add(typeof(WmfEllipse), typeof(WmfEllipseRenderer));
		handlerTypes.Add(typeof(WmfDibStrechBlt), typeof(DibStretchBltRecord));
		handlerTypes.Add(typeof(WmfSelectClipRegion), typeof(WmfSelectClipRegionHandler));
		handlerTypes.Add(typeof(WmfSetTextCharExtra), typeof(SetTextCharExtraHandler));
		handlerTypes.Add(typeof(WmfResizePalette), typeof(ResizePaletteHandler));
		handlerTypes.Add(typeof(WmfDibCreatePatternBrush), typeof(WmfPatternBrushHandler));
		handlerTypes.Add(typeof(WmfSetLayout), typeof(SetLayoutRecord));
		handlerTypes.Add(typeof(WmfOffsetViewPortOrg), typeof(WmfViewPortOrgHandler));
		handlerTypes.Add(typeof(WmfOffsetClipRgn), typeof(WmfOffsetClipRgnHandler));
		handlerTypes.Add(typeof(WmfFillRegion), typeof(FillRegionHandler));
		handlerTypes.Add(typeof(WmfSetMapperFlags), typeof(WmfSetMapperFlagsHandler));
		handlerTypes.Add(typeof(WmfSetViewportOrg), typeof(WmfViewportOrgHandler));
		handlerTypes.Add(typeof(WmfSetViewportExt), typeof(ViewportExtHandler));
		handlerTypes.Add(typeof(WmfOffsetWindowOrg), typeof(OffsetWindowOrgRecord));
		handlerTypes.Add(typeof(WmfScaleWindowExt), typeof(WmfScaleWindowExtHandler));
		handlerTypes.Add(typeof(WmfScaleViewportExt), typeof(ViewportExtScaler));
		handlerTypes.Add(typeof(WmfExcludeClipRect), typeof(ExcludeClipRectHandler));
		handlerTypes.Add(typeof(WmfFloodFill), typeof(WmfFloodFillHandler));
		handlerTypes.Add(typeof(WmfFrameRegion), typeof(WmfFrameRegionHandler2));
		handlerTypes.Add(typeof(WmfAnimatePalette), typeof(AnimatePaletteRecord));
		handlerTypes.Add(typeof(WmfTextOut), typeof(TextOutRecord));
		handlerTypes.Add(typeof(WmfExtFloodFill), typeof(FloodFillHandler));
		handlerTypes.Add(typeof(WmfSetPixel), typeof(SetPixelRecordHandler2));
		handlerTypes.Add(typeof(WmfRoundRect), typeof(WmfRoundRectRenderer));
		handlerTypes.Add(typeof(WmfPatBlt), typeof(PatBltRecordHandler));
		handlerTypes.Add(typeof(WmfPie), typeof(WmfPieRecordHandler));
		handlerTypes.Add(typeof(WmfStretchBlt), typeof(WmfStretchBltRenderer));
		handlerTypes.Add(typeof(WmfInvertRegion), typeof(WmfInvertRegionValidator));
		handlerTypes.Add(typeof(WmfPaintRegion), typeof(WmfPaintRegionHandler));
		handlerTypes.Add(typeof(WmfArc), typeof(ArcRenderer));
		handlerTypes.Add(typeof(WmfChord), typeof(ChordRecordHandler));
		handlerTypes.Add(typeof(WmfBitBlt), typeof(BitBltHandler));
		handlerTypes.Add(typeof(WmfSetDibToDev), typeof(WmfSetDibToDevHandler));
		handlerTypes.Add(typeof(WmfDibBitBlt), typeof(DibBitBltPlayer));
		handlerTypes.Add(typeof(WmfStretchDib), typeof(StretchDibHandler));
		handlerTypes.Add(typeof(WmfCreatePatternBrush), typeof(CreatePatternBrushRecord));
		handlerTypes.Add(typeof(WmfCreateRegion), typeof(CreateRegionRecord));
		handlerTypes.Add(typeof(WmfSetRelabs), typeof(NullWmfRecordHandler));
		// The end-of-file record has its own entry, so it gets this handler rather than the
		// fallback used for unlisted types.
		handlerTypes.Add(typeof(global::SelneNo.FileFormats.Wmf.Objects.WmfEof), typeof(NoOpWmfObjectHandler));
	}
	/// <summary>
	/// Does two dictionary lookups on the runtime type: one to test whether the type is present and
	/// one to fetch its handler type.
	/// </summary>
	internal static WmfRecordHandler CreateRecord(WmfObject recordObject)
	{
		// An unlisted record type gets a new WmfNoOpRecordHandler instead of an exception, so
		// callers get a handler for any non-null record. A null record throws
		// NullReferenceException at GetType.
		if (!handlerTypes.ContainsKey(recordObject.GetType()))
			return new WmfNoOpRecordHandler();
		// Activator.CreateInstance needs a public parameterless constructor on the handler type.
		// The cast needs every mapped type to derive from WmfRecordHandler, or it throws
		// InvalidCastException. Each call makes a new instance, so no handler object is reused
		// between records.
		return (WmfRecordHandler)(global::System.Activator.CreateInstance(handlerTypes[recordObject.GetType()]));
	}
}
