#nullable disable
/// <summary>
/// These match EMF record type numbers. Each record starts with this uint type followed by its
/// size.
/// </summary>
internal enum EmfRecordType : uint
{
  /// <summary>
  /// The header must be the first record and EmfEof the last.
  /// </summary>
  EmfHeader = 1,
  EmfPolyBezier = 2,
  EmfPolygon = 3,
  EmfPolyLine = 4,
  EmfPolyBezierTo = 5,
  EmfPolyLineTo = 6,
  EmfPolyPolyLine = 7,
  EmfPolyPolygon = 8,
  EmfSetWindowExtEx = 9,
  EmfSetWindowOrgEx = 10, // 0x0000000A
  EmfSetViewportExtEx = 11, // 0x0000000B
  EmfSetViewportOrgEx = 12, // 0x0000000C
  EmfSetBrushOrgEx = 13, // 0x0000000D
  /// <summary>
  /// Marks the end of the record stream.
  /// </summary>
  EmfEof = 14, // 0x0000000E
  EmfSetPixelV = 15, // 0x0000000F
  EmfSetMapperFlags = 16, // 0x00000010
  EmfMapMode = 17, // 0x00000011
  EmfSetBkMode = 18, // 0x00000012
  EmfSetPolyFillMode = 19, // 0x00000013
  EmfSetRop2 = 20, // 0x00000014
  EmfSetStrechBltMode = 21, // 0x00000015
  EmfSetTextAlign = 22, // 0x00000016
  EmfSetColorAdjustment = 23, // 0x00000017
  EmfSetTextColor = 24, // 0x00000018
  EmfSetBkColor = 25, // 0x00000019
  EmfOffsetClipRgn = 26, // 0x0000001A
  EmfMoveToEx = 27, // 0x0000001B
  EmfSetMetaRgn = 28, // 0x0000001C
  EmfExcludeClipRect = 29, // 0x0000001D
  EmfIntersectClipRect = 30, // 0x0000001E
  EmfScaleViewportExtEx = 31, // 0x0000001F
  EmfScaleWindowExtEx = 32, // 0x00000020
  EmfSaveDc = 33, // 0x00000021
  EmfRestoreDc = 34, // 0x00000022
  EmfSetWorldTransform = 35, // 0x00000023
  EmfModifyWorldTransform = 36, // 0x00000024
  EmfSelectObject = 37, // 0x00000025
  EmfCreatePen = 38, // 0x00000026
  EmfCreateBrushInDirect = 39, // 0x00000027
  EmfDeleteObject = 40, // 0x00000028
  EmfAngleArc = 41, // 0x00000029
  EmfEllipse = 42, // 0x0000002A
  EmfRectangle = 43, // 0x0000002B
  EmfRoundRect = 44, // 0x0000002C
  EmfArc = 45, // 0x0000002D
  EmfChord = 46, // 0x0000002E
  EmfPie = 47, // 0x0000002F
  EmfSelectPalette = 48, // 0x00000030
  EmfCreatePalette = 49, // 0x00000031
  EmfSetPaletteEntries = 50, // 0x00000032
  EmfResizePalette = 51, // 0x00000033
  EmfRealizePalette = 52, // 0x00000034
  EmfExtFloodFill = 53, // 0x00000035
  EmfLineTo = 54, // 0x00000036
  EmfArcTo = 55, // 0x00000037
  EmfPolyDraw = 56, // 0x00000038
  EmfSetArcDirection = 57, // 0x00000039
  EmfSetMiterLimit = 58, // 0x0000003A
  EmfBeginPath = 59, // 0x0000003B
  EmfEndPath = 60, // 0x0000003C
  EmfCloseFigure = 61, // 0x0000003D
  EmfFillPath = 62, // 0x0000003E
  EmfStrokeAndFillPath = 63, // 0x0000003F
  EmfStrokePath = 64, // 0x00000040
  EmfFlattenPath = 65, // 0x00000041
  EmfWidenPath = 66, // 0x00000042
  EmfSelectClipPath = 67, // 0x00000043
  EmfAbortPath = 68, // 0x00000044
  /// <summary>
  /// 69 is skipped, so there is no member for that value.
  /// </summary>
  EmfComment = 70, // 0x00000046
  EmfFillRgn = 71, // 0x00000047
  EmfFrameRgn = 72, // 0x00000048
  EmfInvertRgn = 73, // 0x00000049
  EmfPaintRgn = 74, // 0x0000004A
  EmfExtSelectClipRgn = 75, // 0x0000004B
  EmfBitBlt = 76, // 0x0000004C
  EmfStretchBlt = 77, // 0x0000004D
  EmfMaskBlt = 78, // 0x0000004E
  EmfPlgBlt = 79, // 0x0000004F
  EmfSetDiBitsToDevice = 80, // 0x00000050
  EmfStretchDiBits = 81, // 0x00000051
  EmfExtCreateFontInDirectW = 82, // 0x00000052
  EmfExtTextOutA = 83, // 0x00000053
  EmfExtTextOutW = 84, // 0x00000054
  /// <summary>
  /// The 16 suffix marks variants that store 16-bit point coordinates instead of 32-bit.
  /// </summary>
  EmfPolyBezier16 = 85, // 0x00000055
  EmfPolygon16 = 86, // 0x00000056
  EmfPolyLine16 = 87, // 0x00000057
  EmfPolyBezierTo16 = 88, // 0x00000058
  EmfPolyLineTo16 = 89, // 0x00000059
  EmfPolyPolyLine16 = 90, // 0x0000005A
  EmfPolyPolygon16 = 91, // 0x0000005B
  EmfPolyDraw16 = 92, // 0x0000005C
  EmfCreateMonoBrush = 93, // 0x0000005D
  EmfCreateDibPatternBrushPt = 94, // 0x0000005E
  EmfExtCreatePen = 95, // 0x0000005F
  EmfPolyTextOutA = 96, // 0x00000060
  EmfPolyTextOutW = 97, // 0x00000061
  EmfSetIcmMode = 98, // 0x00000062
  EmfCreateColorSpace = 99, // 0x00000063
  EmfSetColorSpace = 100, // 0x00000064
  EmfDeleteColorSpace = 101, // 0x00000065
  EmfGlsRecord = 102, // 0x00000066
  EmfGlsBoundedRecord = 103, // 0x00000067
  EmfPixelFormat = 104, // 0x00000068
  EmfDrawEscape = 105, // 0x00000069
  EmfExtEscape = 106, // 0x0000006A
  /// <summary>
  /// 107 and 117 are skipped and have no member.
  /// </summary>
  EmfSmallTextOut = 108, // 0x0000006C
  EmfForceUfiMapping = 109, // 0x0000006D
  EmfNamedEscape = 110, // 0x0000006E
  EmfColorCorrectPalette = 111, // 0x0000006F
  EmfSetIcmProfileA = 112, // 0x00000070
  EmfSetIcmProfileW = 113, // 0x00000071
  EmfAlphaBlend = 114, // 0x00000072
  EmfSetLayout = 115, // 0x00000073
  EmfTransparentBlt = 116, // 0x00000074
  EmfGradientFill = 118, // 0x00000076
  EmfSetLinkedUfis = 119, // 0x00000077
  EmfSetTextJustification = 120, // 0x00000078
  EmfColorMatchToTargetW = 121, // 0x00000079
  EmfCreateColorSpaceW = 122, // 0x0000007A
}
