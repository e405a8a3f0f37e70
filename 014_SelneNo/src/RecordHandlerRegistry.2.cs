/*
 * Maps each EMF record type to one handler object, built once in the static constructor and looked
 * up through GetRecordHandler. Types without an entry resolve to one shared UnknownRecordHandler,
 * so a lookup never returns null. The table is filled before first use and only read afterwards.
 * Every lookup for a given type returns the same handler instance, so any state a handler keeps is
 * shared by all records of that type and all callers.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Emf.Emf.Consts;

internal static class RecordHandlerRegistry
{
	/// <summary>
	/// Keyed by record type, and each type may appear only once. Dictionary.Add throws on a
	/// duplicate key, which would fail the static constructor and make every later access to this
	/// class throw TypeInitializationException.
	/// </summary>
	private static Dictionary<EmfRecordType, EmfRecordHandler2> handlers;
	/// <summary>
	/// Returned for every record type missing from handlers; one instance serves all of them.
	/// </summary>
	private static UnknownRecordHandler defaultHandler;

	/// <summary>
	/// Runs once, before the first GetRecordHandler call. Supporting a new record type means adding
	/// one Add line here; the order of the Add calls does not affect lookups.
	/// </summary>
	static RecordHandlerRegistry()
	{
		handlers = new Dictionary<EmfRecordType, EmfRecordHandler2>();
		defaultHandler = new UnknownRecordHandler();
		// Bitmap transfer records: alpha blend, bit-block, masked, parallelogram, DIB-to-device,
		// stretched and transparent copies. Each has its own handler type.
		handlers.Add(EmfRecordType.EMR_ALPHABLEND, new AlphaBlendRecordHandler());
		handlers.Add(EmfRecordType.EMR_BITBLT, new BitBltRecordHandler());
		handlers.Add(EmfRecordType.EMR_MASKBLT, new EmfMaskBltReader());
		handlers.Add(EmfRecordType.EMR_PLGBLT, new PlgBltRecordReader());
		handlers.Add(EmfRecordType.EMR_SETDIBITSTODEVICE, new EmfSetDiBitsToDeviceSerializer());
		handlers.Add(EmfRecordType.EMR_STRETCHBLT, new EmfStretchBltCodec());
		handlers.Add(EmfRecordType.EMR_STRETCHDIBITS, new EmfStretchDiBitsHandler());
		handlers.Add(EmfRecordType.EMR_TRANSPARENTBLT, new EmfTransparentBltHandler());
		// Clipping records, including EMR_SETMETARGN.
		handlers.Add(EmfRecordType.EMR_EXCLUDECLIPRECT, new ExcludeClipRectRecordHandler());
		handlers.Add(EmfRecordType.EMR_EXTSELECTCLIPRGN, new EmfExtSelectClipRgnHandler());
		handlers.Add(EmfRecordType.EMR_INTERSECTCLIPRECT, new IntersectClipRectRecord());
		handlers.Add(EmfRecordType.EMR_OFFSETCLIPRGN, new EmfOffsetClipRgnHandler());
		handlers.Add(EmfRecordType.EMR_SELECTCLIPPATH, new EmfSelectClipPathHandler());
		handlers.Add(EmfRecordType.EMR_SETMETARGN, new MetaRgnRecordHandler());
		// Comment, end-of-file and header records. Each has a dedicated handler, so none of them
		// reaches defaultHandler.
		handlers.Add(EmfRecordType.EMR_COMMENT, new EmfRecordHandler());
		handlers.Add(EmfRecordType.EMR_EOF, new EmfRecordWriterHelper());
		handlers.Add(EmfRecordType.EMR_HEADER, new EmfHeaderCodec());
		// Drawing records. The 16-bit point forms (the ...16 types) are registered separately from
		// their 32-bit forms, each with its own handler. Registering one width therefore does not
		// cover the other, and an unregistered width falls through to defaultHandler.
		handlers.Add(EmfRecordType.EMR_ANGLEARC, new EmfAngleArcCodec());
		handlers.Add(EmfRecordType.EMR_ARC, new EmfArcHandler());
		handlers.Add(EmfRecordType.EMR_ARCTO, new EmfArcToHandler());
		handlers.Add(EmfRecordType.EMR_CHORD, new EmfChordHandler());
		handlers.Add(EmfRecordType.EMR_ELLIPSE, new EmfEllipseHandler());
		handlers.Add(EmfRecordType.EMR_EXTFLOODFILL, new EmfExtFloodFillHandler());
		handlers.Add(EmfRecordType.EMR_EXTTEXTOUTA, new EmfExtTextOutAHandler());
		handlers.Add(EmfRecordType.EMR_EXTTEXTOUTW, new EmfExtTextOutHandler());
		handlers.Add(EmfRecordType.EMR_FILLPATH, new EmfFillPathHandler());
		handlers.Add(EmfRecordType.EMR_FILLRGN, new EmfFillRgnHandler());
		handlers.Add(EmfRecordType.EMR_FRAMERGN, new EmfFrameRgnRecordHandler());
		handlers.Add(EmfRecordType.EMR_GRADIENTFILL, new EmfGradientFillCodec());
		handlers.Add(EmfRecordType.EMR_LINETO, new EmfLineToHandler());
		handlers.Add(EmfRecordType.EMR_PAINTRGN, new EmfPaintRgnHandler());
		handlers.Add(EmfRecordType.EMR_PIE, new EmfPieRecordHandler());
		handlers.Add(EmfRecordType.EMR_POLYBEZIER, new PolyBezierRecordHandler());
		handlers.Add(EmfRecordType.EMR_POLYBEZIER16, new EmfPolyBezier16Handler());
		handlers.Add(EmfRecordType.EMR_POLYBEZIERTO, new EmfPolyBezierToHandler());
		handlers.Add(EmfRecordType.EMR_POLYBEZIERTO16, new EmfPolyBezierTo16Handler());
		handlers.Add(EmfRecordType.EMR_POLYDRAW, new EmfPolyDrawReader());
		handlers.Add(EmfRecordType.EMR_POLYDRAW16, new EmfPolyDraw16Handler());
		handlers.Add(EmfRecordType.EMR_POLYGON, new EmfPolygonRecordHandler());
		handlers.Add(EmfRecordType.EMR_POLYGON16, new EmfPolygon16RecordHandler());
		handlers.Add(EmfRecordType.EMR_POLYLINE, new EmfPolylineHandler());
		handlers.Add(EmfRecordType.EMR_POLYLINE16, new Polyline16Handler());
		handlers.Add(EmfRecordType.EMR_POLYLINETO, new EmfPolylineToCodec());
		handlers.Add(EmfRecordType.EMR_POLYLINETO16, new EmfPolylineTo16Handler());
		handlers.Add(EmfRecordType.EMR_POLYPOLYGON, new EmfPolyPolygonHandler());
		handlers.Add(EmfRecordType.EMR_POLYPOLYGON16, new EmfPolyPolygon16Handler());
		handlers.Add(EmfRecordType.EMR_POLYPOLYLINE, new PolyPolylineRecordHandler());
		handlers.Add(EmfRecordType.EMR_POLYPOLYLINE16, new PolyPolyline16Handler());
		handlers.Add(EmfRecordType.EMR_POLYTEXTOUTA, new PolyTextOutARecordHandler());
		handlers.Add(EmfRecordType.EMR_POLYTEXTOUTW, new EmfPolyTextOutWHandler());
		handlers.Add(EmfRecordType.EMR_RECTANGLE, new RectangleRecordHandler());
		handlers.Add(EmfRecordType.EMR_ROUNDRECT, new EmfRoundRectHandler());
		handlers.Add(EmfRecordType.EMR_SETPIXELV, new EmfSetPixelVHandler());
		handlers.Add(EmfRecordType.EMR_SMALLTEXTOUT, new EmfSmallTextOutHandler());
		handlers.Add(EmfRecordType.EMR_STROKEANDFILLPATH, new StrokeAndFillPathRecord());
		handlers.Add(EmfRecordType.EMR_STROKEPATH, new EmfStrokePathHandler());
		// Escape records, each routed to its own handler rather than the default.
		handlers.Add(EmfRecordType.EMR_DRAWESCAPE, new DrawEscapeRecord());
		handlers.Add(EmfRecordType.EMR_EXTESCAPE, new EmfExtEscapeHandler());
		handlers.Add(EmfRecordType.EMR_NAMEDESCAPE, new NamedEscapeHandler());
		// Object-creation records for brushes, color spaces, palettes, pens and fonts.
		handlers.Add(EmfRecordType.EMR_CREATEBRUSHINDIRECT, new EmfCreateBrushIndirectHandler());
		handlers.Add(EmfRecordType.EMR_CREATECOLORSPACE, new EmfCreateColorSpaceHandler());
		handlers.Add(EmfRecordType.EMR_CREATECOLORSPACEW, new EmfColorSpaceHandler());
		handlers.Add(EmfRecordType.EMR_CREATEDIBPATTERNBRUSHPT, new EmfDibPatternBrushPtHandler());
		handlers.Add(EmfRecordType.EMR_CREATEMONOBRUSH, new MonoBrushRecordHandler());
		handlers.Add(EmfRecordType.EMR_CREATEPALETTE, new EmfCreatePaletteHandler());
		handlers.Add(EmfRecordType.EMR_CREATEPEN, new EmfCreatePenHandler());
		handlers.Add(EmfRecordType.EMR_EXTCREATEFONTINDIRECTW, new EmfExtCreateFontIndirectWHandler());
		handlers.Add(EmfRecordType.EMR_EXTCREATEPEN, new ExtCreatePenHandler());
		// Records that delete, select or change previously created objects, color spaces and
		// palettes.
		handlers.Add(EmfRecordType.EMR_COLORCORRECTPALETTE, new EmfColorCorrectPaletteHandler());
		handlers.Add(EmfRecordType.EMR_DELETECOLORSPACE, new EmfDeleteColorSpaceHandler());
		handlers.Add(EmfRecordType.EMR_DELETEOBJECT, new EmfDeleteObjectHandler());
		handlers.Add(EmfRecordType.EMR_RESIZEPALETTE, new ResizePaletteHandler());
		handlers.Add(EmfRecordType.EMR_SELECTOBJECT, new EmfSelectObjectHandler());
		handlers.Add(EmfRecordType.EMR_SELECTPALETTE, new EmfSelectPaletteSerializer());
		handlers.Add(EmfRecordType.EMR_SETCOLORSPACE, new SetColorSpaceRecordHandler());
		handlers.Add(EmfRecordType.EMR_SETPALETTEENTRIES, new EmfSetPaletteEntriesHandler());
		// OpenGL records, bounded and plain.
		handlers.Add(EmfRecordType.EMR_GLSBOUNDEDRECORD, new GlsBoundedRecordReader());
		handlers.Add(EmfRecordType.EMR_GLSRECORD, new EmfGlsRecordHandler());
		// All six path records share the type EmfPathRecordHandler, but each gets a separate
		// instance. Any difference in how they are treated cannot come from which instance was
		// looked up, only from the record itself.
		handlers.Add(EmfRecordType.EMR_ABORTPATH, new EmfPathRecordHandler());
		handlers.Add(EmfRecordType.EMR_BEGINPATH, new EmfPathRecordHandler());
		handlers.Add(EmfRecordType.EMR_CLOSEFIGURE, new EmfPathRecordHandler());
		handlers.Add(EmfRecordType.EMR_ENDPATH, new EmfPathRecordHandler());
		handlers.Add(EmfRecordType.EMR_FLATTENPATH, new EmfPathRecordHandler());
		handlers.Add(EmfRecordType.EMR_WIDENPATH, new EmfPathRecordHandler());
		// State records: context save and restore, mapping mode, viewport and window origins and
		// extents, colors, fill, text and stretch modes, and the world transform.
		handlers.Add(EmfRecordType.EMR_COLORMATCHTOTARGETW, new ColorMatchToTargetWRecord());
		handlers.Add(EmfRecordType.EMR_FORCEUFIMAPPING, new EmfForceUfiMappingHandler());
		handlers.Add(EmfRecordType.EMR_INVERTRGN, new InvertRgnHandler());
		handlers.Add(EmfRecordType.EMR_MOVETOEX, new MoveToExRecordHandler());
		handlers.Add(EmfRecordType.EMR_PIXELFORMAT, new EmfPixelFormatHandler());
		handlers.Add(EmfRecordType.EMR_REALIZEPALETTE, new EmfRealizePaletteHandler());
		handlers.Add(EmfRecordType.EMR_RESTOREDC, new EmfRestoreDcHandler());
		handlers.Add(EmfRecordType.EMR_SAVEDC, new EmfSaveDcHandler());
		handlers.Add(EmfRecordType.EMR_SCALEVIEWPORTEXTEX, new EmfScaleViewportExtExSerializer());
		handlers.Add(EmfRecordType.EMR_SCALEWINDOWEXTEX, new EmfScaleWindowExtExHandler());
		handlers.Add(EmfRecordType.EMR_SETARCDIRECTION, new EmfArcDirectionHandler());
		handlers.Add(EmfRecordType.EMR_SETBKCOLOR, new SetBkColorRecordHandler());
		handlers.Add(EmfRecordType.EMR_SETBKMODE, new EmfSetBkModeHandler());
		handlers.Add(EmfRecordType.EMR_SETBRUSHORGEX, new EmfSetBrushOrgExHandler());
		handlers.Add(EmfRecordType.EMR_SETCOLORADJUSTMENT, new EmfSetColorAdjustmentHandler());
		handlers.Add(EmfRecordType.EMR_SETICMMODE, new EmfSetIcmModeHandler());
		handlers.Add(EmfRecordType.EMR_SETICMPROFILEA, new EmfSetIcmProfileAHandler());
		handlers.Add(EmfRecordType.EMR_SETICMPROFILEW, new IcmProfileRecordHandler());
		handlers.Add(EmfRecordType.EMR_SETLAYOUT, new EmfSetLayoutHandler());
		handlers.Add(EmfRecordType.EMR_SETLINKEDUFIS, new SetLinkedUfisHandler());
		handlers.Add(EmfRecordType.EMR_SETMAPMODE, new EmfSetMapModeHandler());
		handlers.Add(EmfRecordType.EMR_SETMAPPERFLAGS, new EmfSetMapperFlagsCodec());
		handlers.Add(EmfRecordType.EMR_SETMITERLIMIT, new MiterLimitHandler());
		handlers.Add(EmfRecordType.EMR_SETPOLYFILLMODE, new SetPolyFillModeHandler2());
		handlers.Add(EmfRecordType.EMR_SETROP2, new EmfSetRop2Handler());
		handlers.Add(EmfRecordType.EMR_SETSTRETCHBLTMODE, new EmfStretchBltModeHandler());
		handlers.Add(EmfRecordType.EMR_SETTEXTALIGN, new SetTextAlignRecordHandler());
		handlers.Add(EmfRecordType.EMR_SETTEXTCOLOR, new SetTextColorRecordHandler());
		handlers.Add(EmfRecordType.EMR_SETTEXTJUSTIFICATION, new EmfSetTextJustificationHandler());
		handlers.Add(EmfRecordType.EMR_SETVIEWPORTEXTEX, new EmfSetViewportExtExHandler());
		handlers.Add(EmfRecordType.EMR_SETVIEWPORTORGEX, new EmfViewportOrgHandler());
		handlers.Add(EmfRecordType.EMR_SETWINDOWEXTEX, new EmfSetWindowExtExHandler());
		handlers.Add(EmfRecordType.EMR_SETWINDOWORGEX, new EmfSetWindowOrgExHandler());
		handlers.Add(EmfRecordType.EMR_MODIFYWORLDTRANSFORM, new ModifyWorldTransformHandler());
		handlers.Add(EmfRecordType.EMR_SETWORLDTRANSFORM, new EmfSetWorldTransformHandler());
	}

	/// <summary>
	/// For any type not registered above, returns defaultHandler: the same UnknownRecordHandler
	/// object for every such type. Callers therefore always receive a handler and need no null
	/// check.
	/// </summary>
	public static EmfRecordHandler2 GetRecordHandler(EmfRecordType recordType)
	{
		EmfRecordHandler2 result;
		if (handlers.ContainsKey(recordType))
		{
			result = handlers[recordType];
		}
		else
		{
			result = defaultHandler;
		}
		return result;
	}
}
