/*
 * Maps each EMF record type to the one BinaryRecord handler object that processes it, filled once
 * by the static constructor and then only read. Callers ask GetHandler for a record type and get
 * either the registered object or a shared PaddedRecordWriter fallback when the type has no entry.
 * Each lookup for the same type returns the same instance, so any state a handler keeps is shared
 * by every record of that type. A type can be registered only once, because the table is filled
 * with Dictionary.Add.
 */
using System.Collections.Generic;

    internal static class EmfHandlerRegistry
    {
      /// <summary>
      /// Keyed by record type and holding one handler instance per key; after the static
      /// constructor finishes, nothing here writes to it again.
      /// </summary>
      private static System.Collections.Generic.Dictionary<EmfRecordType, BinaryRecord> handlers;
      /// <summary>
      /// Fallback returned by GetHandler for any record type without an entry in the table; a
      /// single instance serves all such types.
      /// </summary>
      private static PaddedRecordWriter defaultHandler;
      /// <summary>
      /// Runs once, before the first use of the class. Dictionary.Add throws ArgumentException on a
      /// repeated key, so registering a type twice would fail type initialization, and every later
      /// call to GetHandler would then throw TypeInitializationException.
      /// </summary>
      static EmfHandlerRegistry()
      {
        handlers = new System.Collections.Generic.Dictionary<EmfRecordType, BinaryRecord>();
        defaultHandler = new PaddedRecordWriter();
        // Bitmap transfer records: alpha blend, the various blits, DIB-to-device and stretch-DIB
        // copies, and transparent blits.
        handlers.Add(EmfRecordType.EmfAlphaBlend, new AlphaBlendHandler());
        handlers.Add(EmfRecordType.EmfBitBlt, new BitBltHandler());
        handlers.Add(EmfRecordType.EmfMaskBlt, new MaskBltHandler());
        handlers.Add(EmfRecordType.EmfPlgBlt, new PlgBltHandler());
        handlers.Add(EmfRecordType.EmfSetDiBitsToDevice, new SetDiBitsToDeviceHandler());
        handlers.Add(EmfRecordType.EmfStretchBlt, new StretchBltHandler());
        handlers.Add(EmfRecordType.EmfStretchDiBits, new LayoutSerializer());
        handlers.Add(EmfRecordType.EmfTransparentBlt, new TransparentBltHandler());
        // Clipping records, from excluding or intersecting a rectangle to selecting a clip path or
        // setting the meta region.
        handlers.Add(EmfRecordType.EmfExcludeClipRect, new ExcludeClipRectHandler());
        handlers.Add(EmfRecordType.EmfExtSelectClipRgn, new ExtSelectClipRgnHandler());
        handlers.Add(EmfRecordType.EmfIntersectClipRect, new IntersectClipRectHandler());
        handlers.Add(EmfRecordType.EmfOffsetClipRgn, new OffsetClipRgnHandler());
        handlers.Add(EmfRecordType.EmfSelectClipPath, new SelectClipPathHandler());
        handlers.Add(EmfRecordType.EmfSetMetaRgn, new SetMetaRgnHandler());
        // Comment, end-of-file and header records, each with its own handler.
        handlers.Add(EmfRecordType.EmfComment, new CommentHandler());
        handlers.Add(EmfRecordType.EmfEof, new EofHandler());
        handlers.Add(EmfRecordType.EmfHeader, new HeaderHandler());
        // Drawing records from here through stroke path: arcs, shapes, flood fill, text output,
        // region fills and frames, gradients, lines, and the 32-bit and 16-bit point variants of
        // each polyline, polygon and Bezier kind, which get separate handlers.
        handlers.Add(EmfRecordType.EmfAngleArc, new AngleArcHandler());
        handlers.Add(EmfRecordType.EmfArc, new ArcHandler());
        handlers.Add(EmfRecordType.EmfArcTo, new ArcToHandler());
        handlers.Add(EmfRecordType.EmfChord, new ChordHandler());
        handlers.Add(EmfRecordType.EmfEllipse, new EllipseHandler());
        handlers.Add(EmfRecordType.EmfExtFloodFill, new ExtFloodFillHandler());
        handlers.Add(EmfRecordType.EmfExtTextOutA, new ExtTextOutAHandler());
        handlers.Add(EmfRecordType.EmfExtTextOutW, new ExtTextOutWHandler());
        handlers.Add(EmfRecordType.EmfFillPath, new FillPathHandler());
        handlers.Add(EmfRecordType.EmfFillRgn, new FillRgnHandler());
        handlers.Add(EmfRecordType.EmfFrameRgn, new FrameRgnHandler());
        handlers.Add(EmfRecordType.EmfGradientFill, new GradientFillHandler());
        handlers.Add(EmfRecordType.EmfLineTo, new LineToHandler());
        handlers.Add(EmfRecordType.EmfPaintRgn, new PaintRgnHandler());
        handlers.Add(EmfRecordType.EmfPie, new PieHandler());
        handlers.Add(EmfRecordType.EmfPolyBezier, new PolyBezierHandler());
        handlers.Add(EmfRecordType.EmfPolyBezier16, new PolyBezier16Handler());
        handlers.Add(EmfRecordType.EmfPolyBezierTo, new PolyBezierToHandler());
        handlers.Add(EmfRecordType.EmfPolyBezierTo16, new PolyBezierTo16Handler());
        handlers.Add(EmfRecordType.EmfPolyDraw, new PolyDrawHandler());
        handlers.Add(EmfRecordType.EmfPolyDraw16, new PolyDraw16Handler());
        handlers.Add(EmfRecordType.EmfPolygon, new PolygonHandler());
        handlers.Add(EmfRecordType.EmfPolygon16, new Polygon16Handler());
        handlers.Add(EmfRecordType.EmfPolyLine, new PolyLineHandler());
        handlers.Add(EmfRecordType.EmfPolyLine16, new PolyLine16Handler());
        handlers.Add(EmfRecordType.EmfPolyLineTo, new PolyLineToHandler());
        handlers.Add(EmfRecordType.EmfPolyLineTo16, new PolyLineTo16Handler());
        handlers.Add(EmfRecordType.EmfPolyPolygon, new PolyPolygonHandler());
        handlers.Add(EmfRecordType.EmfPolyPolygon16, new PolyPolygon16Handler());
        handlers.Add(EmfRecordType.EmfPolyPolyLine, new PolyPolyLineHandler());
        handlers.Add(EmfRecordType.EmfPolyPolyLine16, new PolyPolyLine16Handler());
        handlers.Add(EmfRecordType.EmfPolyTextOutA, new PolyTextOutAHandler());
        handlers.Add(EmfRecordType.EmfPolyTextOutW, new PolyTextOutWHandler());
        handlers.Add(EmfRecordType.EmfRectangle, new RectangleHandler());
        handlers.Add(EmfRecordType.EmfRoundRect, new RoundRectHandler());
        handlers.Add(EmfRecordType.EmfSetPixelV, new RecordWriter());
        handlers.Add(EmfRecordType.EmfSmallTextOut, new ElementBinaryWriter());
        handlers.Add(EmfRecordType.EmfStrokeAndFillPath, new RecordWriter3());
        handlers.Add(EmfRecordType.EmfStrokePath, new ContainerWriter());
        // Escape records in their draw, extended and named forms.
        handlers.Add(EmfRecordType.EmfDrawEscape, new DrawEscapeHandler());
        handlers.Add(EmfRecordType.EmfExtEscape, new ExtEscapeHandler());
        handlers.Add(EmfRecordType.EmfNamedEscape, new NamedEscapeHandler());
        // Records that create graphics objects: brushes, color spaces, pattern and mono brushes,
        // palettes, pens and fonts.
        handlers.Add(EmfRecordType.EmfCreateBrushInDirect, new CreateBrushIndirectHandler());
        handlers.Add(EmfRecordType.EmfCreateColorSpace, new CreateColorSpaceHandler());
        handlers.Add(EmfRecordType.EmfCreateColorSpaceW, new CreateColorSpaceWHandler());
        handlers.Add(EmfRecordType.EmfCreateDibPatternBrushPt, new CreateDibPatternBrushHandler());
        handlers.Add(EmfRecordType.EmfCreateMonoBrush, new CreateMonoBrushHandler());
        handlers.Add(EmfRecordType.EmfCreatePalette, new CreatePaletteHandler());
        handlers.Add(EmfRecordType.EmfCreatePen, new CreatePenHandler());
        handlers.Add(EmfRecordType.EmfExtCreateFontInDirectW, new ExtCreateFontIndirectHandler());
        handlers.Add(EmfRecordType.EmfExtCreatePen, new ExtCreatePenHandler());
        // Records that act on objects already created: palette correction and resizing, deleting
        // and selecting objects, color space changes and palette entry updates.
        handlers.Add(EmfRecordType.EmfColorCorrectPalette, new ColorCorrectPaletteHandler());
        handlers.Add(EmfRecordType.EmfDeleteColorSpace, new DeleteColorSpaceHandler());
        handlers.Add(EmfRecordType.EmfDeleteObject, new DeleteObjectHandler());
        handlers.Add(EmfRecordType.EmfResizePalette, new ResizePaletteHandler());
        handlers.Add(EmfRecordType.EmfSelectObject, new SelectObjectHandler());
        handlers.Add(EmfRecordType.EmfSelectPalette, new SelectPaletteHandler());
        handlers.Add(EmfRecordType.EmfSetColorSpace, new SetColorSpaceHandler());
        handlers.Add(EmfRecordType.EmfSetPaletteEntries, new SetPaletteEntriesHandler());
        // The two Gls record types, bounded and unbounded, have separate handler classes.
        handlers.Add(EmfRecordType.EmfGlsBoundedRecord, new GlsBoundedRecordHandler());
        handlers.Add(EmfRecordType.EmfGlsRecord, new GlsRecordHandler());
        // Each of these six path-bracket types gets its own PathStateHandler instance, so looking
        // up EmfBeginPath and EmfEndPath returns two different objects of the same class.
        handlers.Add(EmfRecordType.EmfAbortPath, new PathStateHandler());
        handlers.Add(EmfRecordType.EmfBeginPath, new PathStateHandler());
        handlers.Add(EmfRecordType.EmfCloseFigure, new PathStateHandler());
        handlers.Add(EmfRecordType.EmfEndPath, new PathStateHandler());
        handlers.Add(EmfRecordType.EmfFlattenPath, new PathStateHandler());
        handlers.Add(EmfRecordType.EmfWidenPath, new PathStateHandler());
        // The remaining entries cover drawing-state records: color matching, position, DC save and
        // restore, viewport and window scaling, origins and extents, modes, text settings, miter
        // limit, and the world-transform pair at the end.
        handlers.Add(EmfRecordType.EmfColorMatchToTargetW, new ColorMatchToTargetHandler());
        handlers.Add(EmfRecordType.EmfForceUfiMapping, new ForceUfiMappingHandler());
        handlers.Add(EmfRecordType.EmfInvertRgn, new InvertRgnHandler());
        handlers.Add(EmfRecordType.EmfMoveToEx, new MoveToExHandler());
        handlers.Add(EmfRecordType.EmfPixelFormat, new PixelFormatHandler());
        handlers.Add(EmfRecordType.EmfRealizePalette, new RealizePaletteHandler());
        handlers.Add(EmfRecordType.EmfRestoreDc, new ChunkWriter());
        handlers.Add(EmfRecordType.EmfSaveDc, new SaveDcHandler());
        handlers.Add(EmfRecordType.EmfScaleViewportExtEx, new ScaleViewportExtExHandler());
        handlers.Add(EmfRecordType.EmfScaleWindowExtEx, new ScaleWindowExtExHandler());
        handlers.Add(EmfRecordType.EmfSetArcDirection, new SetArcDirectionHandler());
        handlers.Add(EmfRecordType.EmfSetBkColor, new SetBkColorHandler());
        handlers.Add(EmfRecordType.EmfSetBkMode, new SetBkModeHandler());
        handlers.Add(EmfRecordType.EmfSetBrushOrgEx, new SetBrushOrgExHandler());
        handlers.Add(EmfRecordType.EmfSetColorAdjustment, new SetColorAdjustmentHandler());
        handlers.Add(EmfRecordType.EmfSetIcmMode, new SetIcmModeHandler());
        handlers.Add(EmfRecordType.EmfSetIcmProfileA, new SetIcmProfileAHandler());
        handlers.Add(EmfRecordType.EmfSetIcmProfileW, new SetIcmProfileWHandler());
        handlers.Add(EmfRecordType.EmfSetLayout, new HeaderRecordWriter());
        handlers.Add(EmfRecordType.EmfSetLinkedUfis, new SetLinkedUfisHandler());
        handlers.Add(EmfRecordType.EmfMapMode, new MapModeHandler());
        handlers.Add(EmfRecordType.EmfSetMapperFlags, new SetMapperFlagsHandler());
        handlers.Add(EmfRecordType.EmfSetMiterLimit, new SetMiterLimitHandler());
        handlers.Add(EmfRecordType.EmfSetPolyFillMode, new SetPolyFillModeHandler());
        handlers.Add(EmfRecordType.EmfSetRop2, new IdRecordWriter());
        handlers.Add(EmfRecordType.EmfSetStrechBltMode, new BinaryRecordWriter());
        handlers.Add(EmfRecordType.EmfSetTextAlign, new SetTextAlignHandler());
        handlers.Add(EmfRecordType.EmfSetTextColor, new SetTextColorHandler());
        handlers.Add(EmfRecordType.EmfSetTextJustification, new BoundsWriter());
        handlers.Add(EmfRecordType.EmfSetViewportExtEx, new ShapeWriter());
        handlers.Add(EmfRecordType.EmfSetViewportOrgEx, new SetViewportOrgExHandler());
        handlers.Add(EmfRecordType.EmfSetWindowExtEx, new SetWindowExtExHandler());
        handlers.Add(EmfRecordType.EmfSetWindowOrgEx, new SetWindowOrgExHandler());
        handlers.Add(EmfRecordType.EmfModifyWorldTransform, new ModifyWorldTransformHandler());
        handlers.Add(EmfRecordType.EmfSetWorldTransform, new RecordWriter9());
      }
      /// <summary>
      /// Looks up the handler for a record type. For example, GetHandler(EmfRecordType.EmfEllipse)
      /// returns the EllipseHandler created in the static constructor, while a type with no entry
      /// returns defaultHandler. It never returns null, because no entry and not the fallback is
      /// ever null.
      /// </summary>
      internal static BinaryRecord GetHandler(EmfRecordType recordType)
      {
        // The fallback is preset so that any type missing from the table is still handled instead
        // of failing.
        BinaryRecord result = defaultHandler;
        if (handlers.ContainsKey(recordType))
        {
          result = handlers[recordType];
        }
        return result;
      }
    }
