/// <summary>
/// Maps each EMF record type to the single handler object that processes it. A lookup returns that
/// object, or a shared skip handler for any type the table lacks. The static constructor fills a
/// private dictionary once, before the first GetRecordHandler call, and nothing in this class adds
/// to or removes from it afterwards. So every lookup for a given type returns the same instance for
/// the life of the process. The handler classes carry mixed suffixes (Handler, Codec, Reader,
/// Serializer), but all are stored and returned as EmfRecordHandlerBase, so callers treat them
/// alike.
/// </summary>
internal static class EmfRecordHandlerRegistry
{
    /// <summary>
    /// One entry per record type. The values are shared instances: the registry hands out the same
    /// object for every record of that type rather than building one per record.
    /// </summary>
    private static System.Collections.Generic.Dictionary<SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType,EmfRecordHandlerBase> handlers;
    /// <summary>
    /// Returned for every record type that has no entry in handlers; this one instance serves all
    /// such types.
    /// </summary>
    private static SkipRecordHandler defaultHandler;
    /// <summary>
    /// Runs once before the class is first used. Dictionary.Add throws on a key that is already
    /// present, so registering a record type twice here would make the type initializer fail, and
    /// every later GetRecordHandler call would then throw TypeInitializationException. The order of
    /// the Add calls has no effect on lookups; it only groups related record types together. A
    /// record type must be added here to reach anything other than the skip handler.
    /// </summary>
    static EmfRecordHandlerRegistry()
    {
        handlers = new System.Collections.Generic.Dictionary<SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType,EmfRecordHandlerBase>();
        defaultHandler = new SkipRecordHandler();
        // Bitmap transfer record types: block transfers, stretches, alpha and transparent blends,
        // and DIB-to-device copies. Each has its own handler class.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ALPHABLEND,new EmfAlphaBlendHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_BITBLT,new EmfBitBltRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_MASKBLT,new MaskBltRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_PLGBLT,new PlgBltRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETDIBITSTODEVICE,new SetDiBitsToDeviceRecordCodec());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_STRETCHBLT,new EmfStretchBltHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_STRETCHDIBITS,new EmfStretchDiBitsRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_TRANSPARENTBLT,new TransparentBltHandler());
        // Clipping record types: excluding and intersecting rectangles, selecting and offsetting
        // regions, selecting the clip path and setting the meta region.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXCLUDECLIPRECT,new EmfExcludeClipRectHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTSELECTCLIPRGN,new ExtSelectClipRgnHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_INTERSECTCLIPRECT,new IntersectClipRectHandler2());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_OFFSETCLIPRGN,new EmfOffsetClipRgnRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SELECTCLIPPATH,new EmfSelectClipPathCodec());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETMETARGN,new EmfSetMetaRgnHandler());
        // The comment record, followed by the header and end-of-file records.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_COMMENT,new EmfCommentRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EOF,new EmfEofRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_HEADER,new EmfHeaderCodec());
        // Drawing record types. Each 16-bit point variant (the names ending in 16) is registered
        // to a handler class distinct from its 32-bit counterpart, so the two forms are dispatched
        // independently.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ANGLEARC,new AngleArcRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ARC,new EmfArcRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ARCTO,new EmfArcToHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CHORD,new EmfChordRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ELLIPSE,new EllipseRecordHandler2());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTFLOODFILL,new EmfExtFloodFillHandler());
        // The ANSI (A) and wide (W) text-out types each map to their own handler class, and
        // EMR_SMALLTEXTOUT further down maps to yet another.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTTEXTOUTA,new EmfExtTextOutAHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTTEXTOUTW,new EmfExtTextOutHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FILLPATH,new EmfFillPathSerializer());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FILLRGN,new EmfFillRgnHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FRAMERGN,new EmfFrameRegionRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_GRADIENTFILL,new GradientFillReader());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_LINETO,new EmfLineToCodec());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_PAINTRGN,new EmfPaintRgnHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_PIE,new EmfPieRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIER,new EmfPolyBezierHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIER16,new EmfPolyBezier16Handler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIERTO,new PolyBezierToHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYBEZIERTO16,new PolyBezierTo16Handler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYDRAW,new EmfPolyDrawReader());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYDRAW16,new EmfPolyDraw16Handler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYGON,new EmfPolygonHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYGON16,new EmfPolygon16Handler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYLINE,new PolylineRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYLINE16,new EmfPolyline16Handler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYLINETO,new PolylineToRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYLINETO16,new PolylineTo16RecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYGON,new EmfPolyPolygonHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYGON16,new EmfPolyPolygon16Handler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYLINE,new PolyPolylineCodec());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYPOLYLINE16,new EmfPolyPolyline16Codec());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYTEXTOUTA,new EmfPolyTextOutAHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_POLYTEXTOUTW,new EmfPolyTextOutWHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_RECTANGLE,new EmfRectangleHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ROUNDRECT,new EmfRoundRectHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETPIXELV,new EmfSetPixelVRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SMALLTEXTOUT,new EmfSmallTextOutHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_STROKEANDFILLPATH,new StrokeAndFillPathCodec());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_STROKEPATH,new EmfStrokePathRecordHandler());
        // The three escape record types, each with its own handler.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_DRAWESCAPE,new EmfDrawEscapeHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTESCAPE,new EmfExtEscapeHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_NAMEDESCAPE,new NamedEscapeHandler());
        // Object creation record types for brushes, color spaces, palettes, pens and fonts.
        // EMR_CREATECOLORSPACE and EMR_CREATECOLORSPACEW are separate keys with separate handler
        // classes.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEBRUSHINDIRECT,new EmfCreateBrushIndirectHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATECOLORSPACE,new EmfCreateColorSpaceSerializer());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATECOLORSPACEW,new CreateColorSpaceWRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEDIBPATTERNBRUSHPT,new EmfDibPatternBrushHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEMONOBRUSH,new EmfCreateMonoBrushHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEPALETTE,new EmfCreatePaletteHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CREATEPEN,new EmfCreatePenHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTCREATEFONTINDIRECTW,new EmfExtCreateFontIndirectHandler());
        // EMR_EXTCREATEPEN is a separate key from EMR_CREATEPEN with a different handler class, so
        // the two pen forms never share a handler.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_EXTCREATEPEN,new EmfExtCreatePenRecord());
        // Object manipulation record types that select, delete or resize existing objects and
        // palettes, or set palette entries.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_COLORCORRECTPALETTE,new ColorCorrectPaletteRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_DELETECOLORSPACE,new EmfDeleteColorSpaceRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_DELETEOBJECT,new EmfDeleteObjectHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_RESIZEPALETTE,new EmfResizePaletteHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SELECTOBJECT,new SelectObjectRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SELECTPALETTE,new SelectPaletteHandler2());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETCOLORSPACE,new EmfSetColorSpaceHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETPALETTEENTRIES,new EmfSetPaletteEntriesHandler());
        // OpenGL record types, bounded and plain, each with its own reader class.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_GLSBOUNDEDRECORD,new EmfGlsBoundedRecordReader());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_GLSRECORD,new EmfGlsRecordReader());
        // Path bracket record types. All six map to the same handler class, but each Add creates
        // its own instance, so the six types do not share one object. The instances are built
        // alike with no arguments, so any difference in treatment between these types has to come
        // from the record passed in.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ABORTPATH,new EmfPathRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_BEGINPATH,new EmfPathRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CLOSEFIGURE,new EmfPathRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ENDPATH,new EmfPathRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FLATTENPATH,new EmfPathRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_WIDENPATH,new EmfPathRecordHandler());
        // From here on the entries are mostly device-context state settings: mapping mode, extents
        // and origins, colors, modes, save and restore, palette realization, layout and text
        // settings. Region inversion and move-to are registered among them.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_COLORMATCHTOTARGETW,new ColorMatchToTargetWCodec());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FORCEUFIMAPPING,new ForceUfiMappingRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_INVERTRGN,new InvertRgnRecordReader());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_MOVETOEX,new EmfMoveToExHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_PIXELFORMAT,new EmfPixelFormatHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_REALIZEPALETTE,new RealizePaletteRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_RESTOREDC,new RestoreDcRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SAVEDC,new EmfSaveDcRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SCALEVIEWPORTEXTEX,new ScaleViewportExtExHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SCALEWINDOWEXTEX,new EmfScaleWindowExtExHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETARCDIRECTION,new ArcDirectionRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETBKCOLOR,new SetBkColorRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETBKMODE,new EmfSetBkModeHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETBRUSHORGEX,new SetBrushOrgExHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETCOLORADJUSTMENT,new ColorAdjustmentRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETICMMODE,new EmfSetIcmModeHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETICMPROFILEA,new EmfSetIcmProfileAHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETICMPROFILEW,new SetIcmProfileHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETLAYOUT,new EmfSetLayoutHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETLINKEDUFIS,new EmfSetLinkedUfisHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETMAPMODE,new EmfSetMapModeHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETMAPPERFLAGS,new SetMapperFlagsHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETMITERLIMIT,new MiterLimitRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETPOLYFILLMODE,new SetPolyFillModeHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETROP2,new Rop2RecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETSTRETCHBLTMODE,new EmfSetStretchBltModeHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETTEXTALIGN,new EmfSetTextAlignHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETTEXTCOLOR,new EmfSetTextColorHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETTEXTJUSTIFICATION,new SetTextJustificationHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETVIEWPORTEXTEX,new EmfSetViewportExtExHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETVIEWPORTORGEX,new ViewportOriginCodec());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETWINDOWEXTEX,new SetWindowExtRecordHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETWINDOWORGEX,new EmfSetWindowOrgExHandler());
        // The two world transform record types, modify and set, end the table with separate
        // handlers.
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_MODIFYWORLDTRANSFORM,new EmfModifyWorldTransformHandler());
        handlers.Add(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_SETWORLDTRANSFORM,new EmfSetWorldTransformHandler());
    }
    /// <summary>
    /// Never returns null. A type with no entry, including any enum value not added in the static
    /// constructor, gets defaultHandler. For example, EMR_BITBLT returns the EmfBitBltRecordHandler
    /// instance registered above, and every call with that type returns that same instance.
    /// </summary>
    public static EmfRecordHandlerBase GetRecordHandler(SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType recordType)
    {
        EmfRecordHandlerBase
        handler;
        // Two lookups: ContainsKey, then the indexer. The indexer cannot throw here because the
        // key was just found and the dictionary is not written after the static constructor.
        if(handlers.ContainsKey(recordType))
        {
            handler=handlers[recordType];
        }
        else
        {
            handler=defaultHandler;
        }
        return
        handler;
    }
}
