/// <summary>
/// Converts one drawing shape into a DocumentModel geometry, either by replaying the shape's own
/// stored path or by taking a preset geometry for its shape type and rewriting that geometry's
/// guides. CreateGeometry makes a fresh builder per shape. Build then chooses a route. On the path
/// route, every command handler pulls vertices through one shared cursor (points, pointIndex,
/// currentPoint), so the number of points each command consumes decides what the next command
/// reads. On the preset route, ApplyTemplate copies a guide list from a static table that the
/// static constructor fills once, and AdjustGuides rescales those guides from adjust properties
/// 327–336. Separate static helpers add text margins to the shape's properties 4143–4146.
/// </summary>
internal sealed class PresetShapeBuilder
{
    /// <summary>
    /// The shape being converted. It is read for its type, its path data, its text boxes, its
    /// formulas and its image state.
    /// </summary>
    private readonly ZenbeMex.Drawing.ShapeBase shape;

    /// <summary>
    /// The path command being processed. Build assigns it before each handler runs, and the
    /// handlers read its repeat count through dzcn().
    /// </summary>
    private PathSegment3 segment;

    /// <summary>
    /// Scaled vertices of the custom path, consumed in order by NextPoint. Build checks this array
    /// for null before any handler runs.
    /// </summary>
    private System.Drawing.PointF[] points;

    /// <summary>
    /// The last point consumed. AddQuadrant uses it as the quadrant's start corner. AddArc and
    /// AddAngleEllipse use it as the point that a connecting line starts from.
    /// </summary>
    private System.Drawing.PointF currentPoint;

    /// <summary>
    /// Read cursor into points. It starts at 0 for each builder, and GetClampedIndex pulls it back
    /// inside the array bounds before every read.
    /// </summary>
    private int pointIndex;

    /// <summary>
    /// Template guide lists keyed by the integer value of ShapeType. Many types are registered with
    /// the same GuideList instance, so that instance is shared. ApplyTemplate only copies entries
    /// out of it and never changes the template itself.
    /// </summary>
    private static readonly IndexedList<GuideList> templateGuides;

    /// <summary>
    /// Private so that builders are made only through CreateGeometry. Each conversion therefore
    /// starts with pointIndex at 0 and no leftover segment.
    /// </summary>
    private PresetShapeBuilder(ZenbeMex.Drawing.ShapeBase shape)
    {
        this.shape = shape;
    }

    /// <summary>
    /// Runs once, before the first use of the class, and fills templateGuides. Each CreateGuides
    /// call pairs names with formulas by position. Where several types are registered with one
    /// local list, those types share the same guide entries.
    /// </summary>
    static PresetShapeBuilder()
    {
        templateGuides = new IndexedList<GuideList>();
        // Single-guide templates: one name paired with one formula, each registered for exactly
        // one shape type.
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695894) }), ZenbeMex.Drawing.ShapeType.Octagon);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695846) }), ZenbeMex.Drawing.ShapeType.Seal8);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695862) }), ZenbeMex.Drawing.ShapeType.Triangle);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083) }, new string[] { StringTable2.Lookup(-2076695862) }), ZenbeMex.Drawing.ShapeType.BentConnector3);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695862) }), ZenbeMex.Drawing.ShapeType.Moon);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083) }, new string[] { StringTable2.Lookup(-2076792137) }), ZenbeMex.Drawing.ShapeType.CurvedConnector3);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695814) }), ZenbeMex.Drawing.ShapeType.Seal24);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695830) }), ZenbeMex.Drawing.ShapeType.SmileyFace);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695269) }), ZenbeMex.Drawing.ShapeType.BracketPair);
        // Two-guide template. The first name pairs with the first formula and the second name with
        // the second.
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782), StringTable2.Lookup(-2076695285) }, new string[] { StringTable2.Lookup(-2076695294), StringTable2.Lookup(-2076695246) }), ZenbeMex.Drawing.ShapeType.Hexagon);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695862), StringTable2.Lookup(-2076695862) }), ZenbeMex.Drawing.ShapeType.BentConnector4);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076792137), StringTable2.Lookup(-2076792137) }), ZenbeMex.Drawing.ShapeType.CurvedConnector4);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695263), StringTable2.Lookup(-2076792137) }), ZenbeMex.Drawing.ShapeType.Wave);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695215), StringTable2.Lookup(-2076792137) }), ZenbeMex.Drawing.ShapeType.DoubleWave);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041) }, new string[] { StringTable2.Lookup(-2076695230), StringTable2.Lookup(-2076695183), StringTable2.Lookup(-2076695269) }), ZenbeMex.Drawing.ShapeType.Balloon);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041) }, new string[] { StringTable2.Lookup(-2076695862), StringTable2.Lookup(-2076695862), StringTable2.Lookup(-2076695862) }), ZenbeMex.Drawing.ShapeType.BentConnector5);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041) }, new string[] { StringTable2.Lookup(-2076792137), StringTable2.Lookup(-2076792137), StringTable2.Lookup(-2076792137) }), ZenbeMex.Drawing.ShapeType.CurvedConnector5);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041) }, new string[] { StringTable2.Lookup(-2076695199), StringTable2.Lookup(-2076695152), StringTable2.Lookup(-2076695269) }), ZenbeMex.Drawing.ShapeType.WedgeRRectCallout);
        // Here one list is built and then registered for several types. Every type that follows
        // shares that instance.
        GuideList bracketGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695168) });
        RegisterGuides(bracketGuides, ZenbeMex.Drawing.ShapeType.LeftBracket);
        RegisterGuides(bracketGuides, ZenbeMex.Drawing.ShapeType.RightBracket);
        RegisterGuides(bracketGuides, ZenbeMex.Drawing.ShapeType.BracePair);
        GuideList noSmokingGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695119) });
        RegisterGuides(noSmokingGuides, ZenbeMex.Drawing.ShapeType.NoSmoking);
        RegisterGuides(noSmokingGuides, ZenbeMex.Drawing.ShapeType.FoldedCorner);
        RegisterGuides(noSmokingGuides, ZenbeMex.Drawing.ShapeType.Bevel);
        RegisterGuides(noSmokingGuides, ZenbeMex.Drawing.ShapeType.VerticalScroll);
        RegisterGuides(noSmokingGuides, ZenbeMex.Drawing.ShapeType.HorizontalScroll);
        RegisterGuides(noSmokingGuides, ZenbeMex.Drawing.ShapeType.Seal4);
        GuideList sealGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695814) });
        RegisterGuides(sealGuides, ZenbeMex.Drawing.ShapeType.Seal32);
        RegisterGuides(sealGuides, ZenbeMex.Drawing.ShapeType.Seal16);
        RegisterGuides(sealGuides, ZenbeMex.Drawing.ShapeType.Seal);
        GuideList roundRectangleGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695269) });
        RegisterGuides(roundRectangleGuides, ZenbeMex.Drawing.ShapeType.RoundRectangle);
        RegisterGuides(roundRectangleGuides, ZenbeMex.Drawing.ShapeType.Plaque);
        GuideList parallelogramGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695294) });
        RegisterGuides(parallelogramGuides, ZenbeMex.Drawing.ShapeType.Parallelogram);
        RegisterGuides(parallelogramGuides, ZenbeMex.Drawing.ShapeType.Plus);
        RegisterGuides(parallelogramGuides, ZenbeMex.Drawing.ShapeType.HomePlate);
        RegisterGuides(parallelogramGuides, ZenbeMex.Drawing.ShapeType.Cube);
        RegisterGuides(parallelogramGuides, ZenbeMex.Drawing.ShapeType.Can);
        RegisterGuides(parallelogramGuides, ZenbeMex.Drawing.ShapeType.Donut);
        RegisterGuides(parallelogramGuides, ZenbeMex.Drawing.ShapeType.Chevron);
        RegisterGuides(parallelogramGuides, ZenbeMex.Drawing.ShapeType.Sun);
        GuideList wedgeCalloutGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695199), StringTable2.Lookup(-2076695152) });
        RegisterGuides(wedgeCalloutGuides, ZenbeMex.Drawing.ShapeType.WedgeRectCallout);
        RegisterGuides(wedgeCalloutGuides, ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout);
        RegisterGuides(wedgeCalloutGuides, ZenbeMex.Drawing.ShapeType.CloudCallout);
        GuideList braceGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695168), StringTable2.Lookup(-2076695862) });
        RegisterGuides(braceGuides, ZenbeMex.Drawing.ShapeType.LeftBrace);
        RegisterGuides(braceGuides, ZenbeMex.Drawing.ShapeType.RightBrace);
        GuideList ribbonGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695119), StringTable2.Lookup(-2076695862) });
        RegisterGuides(ribbonGuides, ZenbeMex.Drawing.ShapeType.Ribbon);
        RegisterGuides(ribbonGuides, ZenbeMex.Drawing.ShapeType.Ribbon2);
        GuideList doubleArrowGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695862), StringTable2.Lookup(-2076695135) });
        RegisterGuides(doubleArrowGuides, ZenbeMex.Drawing.ShapeType.LeftRightArrow);
        RegisterGuides(doubleArrowGuides, ZenbeMex.Drawing.ShapeType.UpDownArrow);
        GuideList arrowGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695862), StringTable2.Lookup(-2076695294) });
        RegisterGuides(arrowGuides, ZenbeMex.Drawing.ShapeType.Arrow);
        RegisterGuides(arrowGuides, ZenbeMex.Drawing.ShapeType.LeftArrow);
        RegisterGuides(arrowGuides, ZenbeMex.Drawing.ShapeType.DownArrow);
        RegisterGuides(arrowGuides, ZenbeMex.Drawing.ShapeType.UpArrow);
        RegisterGuides(arrowGuides, ZenbeMex.Drawing.ShapeType.StripedRightArrow);
        RegisterGuides(arrowGuides, ZenbeMex.Drawing.ShapeType.NotchedRightArrow);
        RegisterGuides(arrowGuides, ZenbeMex.Drawing.ShapeType.ThickArrow);
        GuideList ellipseRibbonGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041) }, new string[] { StringTable2.Lookup(-2076695294), StringTable2.Lookup(-2076695862), StringTable2.Lookup(-2076695119) });
        RegisterGuides(ellipseRibbonGuides, ZenbeMex.Drawing.ShapeType.EllipseRibbon);
        RegisterGuides(ellipseRibbonGuides, ZenbeMex.Drawing.ShapeType.EllipseRibbon2);
        GuideList curvedArrowGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041) }, new string[] { StringTable2.Lookup(-2076695135), StringTable2.Lookup(-2076695087), StringTable2.Lookup(-2076695103) });
        RegisterGuides(curvedArrowGuides, ZenbeMex.Drawing.ShapeType.CurvedRightArrow);
        RegisterGuides(curvedArrowGuides, ZenbeMex.Drawing.ShapeType.CurvedLeftArrow);
        RegisterGuides(curvedArrowGuides, ZenbeMex.Drawing.ShapeType.CurvedUpArrow);
        RegisterGuides(curvedArrowGuides, ZenbeMex.Drawing.ShapeType.CurvedDownArrow);
        // Four names with four formulas. Lists with more guides are keyed the same way, and their
        // guides are later mapped to adjust properties 327, 328 and so on by position.
        GuideList doubleArrowCalloutGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041), StringTable2.Lookup(-2076765052) }, new string[] { StringTable2.Lookup(-2076695294), StringTable2.Lookup(-2076695294), StringTable2.Lookup(-2076695119), StringTable2.Lookup(-2076695862) });
        RegisterGuides(doubleArrowCalloutGuides, ZenbeMex.Drawing.ShapeType.LeftRightArrowCallout);
        RegisterGuides(doubleArrowCalloutGuides, ZenbeMex.Drawing.ShapeType.UpDownArrowCallout);
        GuideList callout1Guides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041), StringTable2.Lookup(-2076765052) }, new string[] { StringTable2.Lookup(-2076695055), StringTable2.Lookup(-2076695071), StringTable2.Lookup(-2076695535), StringTable2.Lookup(-2076695552) });
        RegisterGuides(callout1Guides, ZenbeMex.Drawing.ShapeType.Callout1);
        RegisterGuides(callout1Guides, ZenbeMex.Drawing.ShapeType.AccentCallout1);
        RegisterGuides(callout1Guides, ZenbeMex.Drawing.ShapeType.BorderCallout1);
        RegisterGuides(callout1Guides, ZenbeMex.Drawing.ShapeType.AccentBorderCallout1);
        GuideList callout90Guides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041), StringTable2.Lookup(-2076765052) }, new string[] { StringTable2.Lookup(-2076695055), StringTable2.Lookup(-2076695071), StringTable2.Lookup(-2076695535), StringTable2.Lookup(-2076695071) });
        RegisterGuides(callout90Guides, ZenbeMex.Drawing.ShapeType.Callout90);
        RegisterGuides(callout90Guides, ZenbeMex.Drawing.ShapeType.AccentCallout90);
        RegisterGuides(callout90Guides, ZenbeMex.Drawing.ShapeType.BorderCallout90);
        RegisterGuides(callout90Guides, ZenbeMex.Drawing.ShapeType.AccentBorderCallout90);
        GuideList arrowCalloutGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041), StringTable2.Lookup(-2076765052) }, new string[] { StringTable2.Lookup(-2076695294), StringTable2.Lookup(-2076695294), StringTable2.Lookup(-2076695269), StringTable2.Lookup(-2076695183) });
        RegisterGuides(arrowCalloutGuides, ZenbeMex.Drawing.ShapeType.LeftArrowCallout);
        RegisterGuides(arrowCalloutGuides, ZenbeMex.Drawing.ShapeType.RightArrowCallout);
        RegisterGuides(arrowCalloutGuides, ZenbeMex.Drawing.ShapeType.UpArrowCallout);
        RegisterGuides(arrowCalloutGuides, ZenbeMex.Drawing.ShapeType.DownArrowCallout);
        // Six names with six formulas. If the two arrays ever differed in length, CreateGuides
        // would return an empty list, and ApplyTemplate skips empty templates, so the preset's own
        // guides would stay.
        GuideList callout2Guides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041), StringTable2.Lookup(-2076765052), StringTable2.Lookup(-2076765007), StringTable2.Lookup(-2076695497) }, new string[] { StringTable2.Lookup(-2076695055), StringTable2.Lookup(-2076695071), StringTable2.Lookup(-2076695055), StringTable2.Lookup(-2076695508), StringTable2.Lookup(-2076695535), StringTable2.Lookup(-2076695469) });
        RegisterGuides(callout2Guides, ZenbeMex.Drawing.ShapeType.Callout2);
        RegisterGuides(callout2Guides, ZenbeMex.Drawing.ShapeType.AccentCallout2);
        RegisterGuides(callout2Guides, ZenbeMex.Drawing.ShapeType.BorderCallout2);
        RegisterGuides(callout2Guides, ZenbeMex.Drawing.ShapeType.AccentBorderCallout2);
        // Eight names with eight formulas, the longest template registered. Under the forward
        // mapping in ApplyAdjustValues, its guides would reach adjust properties up to 334.
        GuideList callout3Guides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038), StringTable2.Lookup(-2076765041), StringTable2.Lookup(-2076765052), StringTable2.Lookup(-2076765007), StringTable2.Lookup(-2076695497), StringTable2.Lookup(-2076695486), StringTable2.Lookup(-2076695425) }, new string[] { StringTable2.Lookup(-2076695055), StringTable2.Lookup(-2076695436), StringTable2.Lookup(-2076695055), StringTable2.Lookup(-2076695397), StringTable2.Lookup(-2076695414), StringTable2.Lookup(-2076695397), StringTable2.Lookup(-2076695367), StringTable2.Lookup(-2076695436) });
        RegisterGuides(callout3Guides, ZenbeMex.Drawing.ShapeType.Callout3);
        RegisterGuides(callout3Guides, ZenbeMex.Drawing.ShapeType.AccentCallout3);
        RegisterGuides(callout3Guides, ZenbeMex.Drawing.ShapeType.BorderCallout3);
        RegisterGuides(callout3Guides, ZenbeMex.Drawing.ShapeType.AccentBorderCallout3);
        GuideList textSimpleGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695862) });
        RegisterGuides(textSimpleGuides, ZenbeMex.Drawing.ShapeType.TextSimple);
        RegisterGuides(textSimpleGuides, ZenbeMex.Drawing.ShapeType.TextHexagon);
        RegisterGuides(textSimpleGuides, ZenbeMex.Drawing.ShapeType.TextPlainText);
        RegisterGuides(textSimpleGuides, ZenbeMex.Drawing.ShapeType.TextTriangle);
        RegisterGuides(textSimpleGuides, ZenbeMex.Drawing.ShapeType.TextTriangleInverted);
        GuideList textCurveGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695384) });
        RegisterGuides(textCurveGuides, ZenbeMex.Drawing.ShapeType.TextCurve);
        RegisterGuides(textCurveGuides, ZenbeMex.Drawing.ShapeType.TextOnCurve);
        GuideList textOctagonGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695336) });
        RegisterGuides(textOctagonGuides, ZenbeMex.Drawing.ShapeType.TextOctagon);
        RegisterGuides(textOctagonGuides, ZenbeMex.Drawing.ShapeType.TextStop);
        GuideList textWaveGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695263), StringTable2.Lookup(-2076792137) });
        RegisterGuides(textWaveGuides, ZenbeMex.Drawing.ShapeType.TextWave);
        RegisterGuides(textWaveGuides, ZenbeMex.Drawing.ShapeType.TextWave1);
        RegisterGuides(textWaveGuides, ZenbeMex.Drawing.ShapeType.TextWave2);
        GuideList textRingGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076792240), StringTable2.Lookup(-2076695862) });
        RegisterGuides(textRingGuides, ZenbeMex.Drawing.ShapeType.TextRing);
        RegisterGuides(textRingGuides, ZenbeMex.Drawing.ShapeType.TextArchUpPour);
        RegisterGuides(textRingGuides, ZenbeMex.Drawing.ShapeType.TextButtonPour);
        GuideList textOnRingGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076792240) });
        RegisterGuides(textOnRingGuides, ZenbeMex.Drawing.ShapeType.TextOnRing);
        RegisterGuides(textOnRingGuides, ZenbeMex.Drawing.ShapeType.TextArchUpCurve);
        RegisterGuides(textOnRingGuides, ZenbeMex.Drawing.ShapeType.TextButtonCurve);
        // Single registrations mixed in among shared lists. A type registered here has a list of
        // its own.
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695294) }), ZenbeMex.Drawing.ShapeType.TextChevron);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695352) }), ZenbeMex.Drawing.ShapeType.TextChevronInverted);
        GuideList textRingSideGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695304) });
        RegisterGuides(textRingSideGuides, ZenbeMex.Drawing.ShapeType.TextRingInside);
        RegisterGuides(textRingSideGuides, ZenbeMex.Drawing.ShapeType.TextRingOutside);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076792137) }), ZenbeMex.Drawing.ShapeType.TextArchDownCurve);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695320), StringTable2.Lookup(-2076695862) }), ZenbeMex.Drawing.ShapeType.TextCirclePour);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694755) }), ZenbeMex.Drawing.ShapeType.TextCurveUp);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694771) }), ZenbeMex.Drawing.ShapeType.TextCurveDown);
        GuideList textCascadeGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694723) });
        RegisterGuides(textCascadeGuides, ZenbeMex.Drawing.ShapeType.TextCascadeUp);
        RegisterGuides(textCascadeGuides, ZenbeMex.Drawing.ShapeType.TextCascadeDown);
        RegisterGuides(textCascadeGuides, ZenbeMex.Drawing.ShapeType.TextSlantDown);
        GuideList textWave3Guides = CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076695215), StringTable2.Lookup(-2076792137) });
        RegisterGuides(textWave3Guides, ZenbeMex.Drawing.ShapeType.TextWave3);
        RegisterGuides(textWave3Guides, ZenbeMex.Drawing.ShapeType.TextWave4);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694739) }), ZenbeMex.Drawing.ShapeType.TextInflate);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695055) }), ZenbeMex.Drawing.ShapeType.TextDeflate);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694691) }), ZenbeMex.Drawing.ShapeType.TextInflateBottom);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694707) }), ZenbeMex.Drawing.ShapeType.TextDeflateBottom);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694659) }), ZenbeMex.Drawing.ShapeType.TextInflateTop);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694675) }), ZenbeMex.Drawing.ShapeType.TextDeflateTop);
        GuideList textDeflateInflateGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694627) });
        RegisterGuides(textDeflateInflateGuides, ZenbeMex.Drawing.ShapeType.TextDeflateInflate);
        RegisterGuides(textDeflateInflateGuides, ZenbeMex.Drawing.ShapeType.TextDeflateInflateDeflate);
        GuideList textFadeGuides = CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695103) });
        RegisterGuides(textFadeGuides, ZenbeMex.Drawing.ShapeType.TextFadeRight);
        RegisterGuides(textFadeGuides, ZenbeMex.Drawing.ShapeType.TextFadeLeft);
        RegisterGuides(textFadeGuides, ZenbeMex.Drawing.ShapeType.TextFadeUp);
        RegisterGuides(textFadeGuides, ZenbeMex.Drawing.ShapeType.TextFadeDown);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694643) }), ZenbeMex.Drawing.ShapeType.TextSlantUp);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076694595) }), ZenbeMex.Drawing.ShapeType.TextCanUp);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695384) }), ZenbeMex.Drawing.ShapeType.TextCanDown);
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076311782) }, new string[] { StringTable2.Lookup(-2076695320) }), ZenbeMex.Drawing.ShapeType.TextCircleCurve);
        // Final registration. From this point the table is complete and is only read through
        // templateGuides lookups in ApplyTemplate.
        RegisterGuides(CreateGuides(new string[] { StringTable2.Lookup(-2076765083), StringTable2.Lookup(-2076765038) }, new string[] { StringTable2.Lookup(-2076792137), StringTable2.Lookup(-2076695862) }), ZenbeMex.Drawing.ShapeType.TextArchDownPour);
    }

    /// <summary>
    /// Entry point. It creates a builder bound to the shape and returns whatever Build produces,
    /// which can be null on both the image route and the preset route.
    /// </summary>
    internal static DocumentModel CreateGeometry(ZenbeMex.Drawing.ShapeBase shape)
    {
        PresetShapeBuilder builder = new PresetShapeBuilder(shape);
        return builder.Build();
    }

    /// <summary>
    /// Chooses between the shape's stored path and a preset geometry found by name. On the path
    /// route, commands are handled in order, and each handler advances the shared point cursor by
    /// the number of vertices it consumes.
    /// </summary>
    private DocumentModel Build()
    {
        // UsesCustomPath is true for the listed free-form types, and for other types that carry
        // adjust values a template cannot absorb.
        if (this.UsesCustomPath())
        {
            int i;
            // Segments come from property 326 and vertices from property 325. The vertices are
            // scaled by the coordinates computed for this shape before any command reads them.
            PathSegment3[] segments = (PathSegment3[])shape.fekn(326);
            int[] coordinates = ShapeLayoutCalculator.GetScaledCoordinates((ZenbeMex.Drawing.Shape)(object)shape);
            CoordinatePair[] vertices = (CoordinatePair[])shape.fekn(325);
            points = ShapeLayoutCalculator.ToScaledPoints(vertices, coordinates);
            // If either the commands or the scaled points are missing, the shape is treated as a
            // possible image and BuildImageGeometry decides the result.
            if (segments != null && points != null)
            {
                DocumentModel model = new DocumentModel();
                // The first contour gets the same settings as every contour that command 4 starts
                // later.
                ContourItem contour = this.CreateContour();
                for (i = 0; i < segments.Length; i++)
                {
                    segment = segments[i];
                    switch (segment.dzcm())
                    {
                        // Command values -1, 160, 169 and 172 through 182 are accepted but produce
                        // nothing and consume no points.
                        case (PathCommand)(-1):
                            break;

                        case (PathCommand)160:
                            break;

                        case (PathCommand)169:
                            break;

                        case (PathCommand)172:
                            break;

                        case (PathCommand)173:
                            break;

                        case (PathCommand)174:
                            break;

                        case (PathCommand)175:
                            break;

                        case (PathCommand)176:
                            break;

                        case (PathCommand)177:
                            break;

                        case (PathCommand)178:
                            break;

                        case (PathCommand)179:
                            break;

                        case (PathCommand)180:
                            break;

                        case (PathCommand)181:
                            break;

                        case (PathCommand)182:
                            break;

                        // Command 0 adds straight segments, command 1 adds cubic curves and
                        // command 2 moves the pen. Each reads its vertices through NextPoint.
                        case (PathCommand)0:
                            this.AddLineTo(contour);
                            break;

                        case (PathCommand)1:
                            this.AddCurveTo(contour);
                            break;

                        case (PathCommand)2:
                            this.AddMoveTo(contour);
                            break;

                        // Command 3 appends a new qqg element without consuming any point.
                        case (PathCommand)3:
                            contour.ekdu((IChainable2)new qqg());
                            break;

                        // Command 4 is the only place a contour is added to the model. A fresh
                        // contour then collects the commands that follow.
                        case (PathCommand)4:
                            model.bvsh(contour);
                            contour = this.CreateContour();
                            break;

                        // Commands 161 and 162 both add ellipse arcs from center, radius and angle
                        // triples. Only 161 draws a line from the current point to the first arc's
                        // start.
                        case (PathCommand)161:
                            this.AddAngleEllipse(contour, true);
                            break;

                        case (PathCommand)162:
                            this.AddAngleEllipse(contour, false);
                            break;

                        // Commands 164 and 166 add arcs in the two directions without a leading
                        // line. Commands 163 and 165 are the same but connect from the current
                        // point first.
                        case (PathCommand)164:
                            this.AddArc(contour, (ArcDirection)1, false);
                            break;

                        case (PathCommand)166:
                            this.AddArc(contour, (ArcDirection)0, false);
                            break;

                        case (PathCommand)163:
                            this.AddArc(contour, (ArcDirection)1, true);
                            break;

                        case (PathCommand)165:
                            this.AddArc(contour, (ArcDirection)0, true);
                            break;

                        // Commands 167 and 168 add chains of quarter ellipses. 167 makes the first
                        // quadrant start along X, 168 along Y, and the two alternate after that.
                        case (PathCommand)167:
                            this.AddQuadrants(contour, true);
                            break;

                        case (PathCommand)168:
                            this.AddQuadrants(contour, false);
                            break;

                        // Commands 170 and 171 change a setting on the current contour and consume
                        // no points.
                        case (PathCommand)170:
                            contour.ekdu((FontScheme)4);
                            break;

                        case (PathCommand)171:
                            contour.ekdu(false);
                            break;

                        // Any other command value aborts the whole build with
                        // ArgumentOutOfRangeException.
                        default:
                            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076694611));
                    }
                }
                // The text rectangle is added after all path commands. AddTextRectangle numbers
                // its new guides past the highest id already present in the model.
                ProtectionKey[] textBoxes = (ProtectionKey[])shape.fekn(343);
                this.AddTextRectangle(textBoxes, coordinates, model);
                return model;
            }
            // Reached only when the path route had no usable segments or points.
            return this.BuildImageGeometry();
        }
        // Preset route: the shape type is formatted to a name, and NameConverter.dhtw returns the
        // matching model or null.
        DocumentModel result = NameConverter.dhtw(DrawingEnumMaps.FormatShapeType(shape.ShapeType));
        // WordArt keeps the preset's guides unchanged. Every other preset has its guides replaced
        // and adjusted by ApplyTemplate.
        if (result != null && !shape.IsWordArt)
        {
            ApplyTemplate(shape, result.bvsi());
        }
        return result;
    }

    /// <summary>
    /// Fallback for path-route shapes that have no usable path. It returns null when there is no
    /// image. It also returns null, after a DataLoss warning, when the image carries vertices
    /// (property 337) or formulas (property 342). Otherwise it returns a model holding a single
    /// entry.
    /// </summary>
    private DocumentModel BuildImageGeometry()
    {
        if (!((ZenbeMex.Drawing.Shape)shape).HasImage)
        {
            return null;
        }
        DocumentModel result = null;
        CoordinatePair[] vertices = (CoordinatePair[])shape.fekn(337);
        FlagHolder[] flags = (FlagHolder[])shape.fekn(342);
        if ((vertices != null && vertices.Length != 0) || (flags != null && flags.Length != 0))
        {
            // Geometry carried by those vertices or formulas cannot be represented here, so the
            // caller is warned and gets no geometry.
            WarningReporter2.Warn(shape.Document.WarningCallback, ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Shapes, StringTable2.Lookup(-2076694562));
        }
        else
        {
            result = new DocumentModel();
            result.bvsh(StringTable2.Lookup(-2076717074));
        }
        return result;
    }

    /// <summary>
    /// Adds the text rectangle to the model. Left and right guides are built with the horizontal
    /// flag and top and bottom without it, so each edge refers to the correct axis.
    /// </summary>
    private void AddTextRectangle(ProtectionKey[] textBoxes, int[] coordinates, DocumentModel model)
    {
        ProtectionKey textBox;
        if (textBoxes != null && textBoxes.Length != 0)
        {
            // The box is picked by count and layout flow. Guide ids start after the largest id
            // already in the model, so the new guides do not collide with path guides.
            textBox = this.SelectTextBox(textBoxes, coordinates);
            int maxId = ShapeFieldBuilder.FindMaxShapeId(model.bvsi());
            ShapeFieldBuilder fieldBuilder = new ShapeFieldBuilder((ZenbeMex.Drawing.Shape)this.shape, maxId);
            // Guides are added in the order left, top, right, bottom, and the names returned form
            // the rectangle's edges.
            string left = this.AddTextRectangleGuide(fieldBuilder, model, textBox.akim, true);
            string top = this.AddTextRectangleGuide(fieldBuilder, model, textBox.akin, false);
            string right = this.AddTextRectangleGuide(fieldBuilder, model, textBox.akio, true);
            string bottom = this.AddTextRectangleGuide(fieldBuilder, model, textBox.akip, false);
            model.bvsh(new RectangleSpec(left, top, right, bottom));
            return;
        }
        // Without text boxes, a fixed rectangle built from looked-up strings is used instead.
        model.bvsh(new RectangleSpec(StringTable2.Lookup(-2076847721), StringTable2.Lookup(-2076847721), StringTable2.Lookup(-2076887506), StringTable2.Lookup(-2076873746)));
    }

    /// <summary>
    /// Chooses one text box. With 1 box that box is used. With 2, the second is used unless the
    /// layout flow is Horizontal or HorizontalIdeographic. With 3 or 6, a box is built from the
    /// shape rectangle that ShapeLayoutCalculator computes. Any other count (4, 5, 7 and up) yields
    /// the fixed box 0,0 to 21600,21600. For example, two boxes under a vertical layout flow select
    /// textBoxes[1].
    /// </summary>
    private ProtectionKey SelectTextBox(ProtectionKey[] textBoxes, int[] coordinates)
    {
        ZenbeMex.Drawing.Shape textShape = (ZenbeMex.Drawing.Shape)this.shape;
        ZenbeMex.Drawing.LayoutFlow layoutFlow = textShape.TextBox.LayoutFlow;
        bool isHorizontal = layoutFlow == ZenbeMex.Drawing.LayoutFlow.Horizontal || layoutFlow == ZenbeMex.Drawing.LayoutFlow.HorizontalIdeographic;
        switch (textBoxes.Length)
        {
            case 1:
                return textBoxes[0];

            case 2:
                if (!isHorizontal)
                {
                    return textBoxes[1];
                }
                return textBoxes[0];

            case 3:
            case 6:
                {
                    System.Drawing.RectangleF rectangle = ShapeLayoutCalculator.GetShapeRectangle(textShape, coordinates, (ShapeTransformer)null);
                    return CreateTextBox((double)rectangle.Left, (double)rectangle.Top, (double)rectangle.Right, (double)rectangle.Bottom);
                }

            default:
                return CreateTextBox(0.0, 0.0, 21600.0, 21600.0);
        }
    }

    /// <summary>
    /// Wraps four edge values as BorderLine2 through MathUtil.efpo. The initializer's order has no
    /// effect, because each edge goes to its own field.
    /// </summary>
    private static ProtectionKey CreateTextBox(double left, double top, double right, double bottom)
    {
        return new ProtectionKey
        {
            akin = new BorderLine2(MathUtil.efpo(top)),
            akim = new BorderLine2(MathUtil.efpo(left)),
            akio = new BorderLine2(MathUtil.efpo(right)),
            akip = new BorderLine2(MathUtil.efpo(bottom))
        };
    }

    /// <summary>
    /// Builds one text-rectangle guide and returns its name. When the edge is flagged by dkyk() and
    /// the shape has formulas, dkyl() is used as a formula id. That formula's guides are added to
    /// the model, and its label is referenced if it has a node mark. Otherwise the reference is a
    /// literal number. The new guide's formula combines that reference with the axis string chosen
    /// by isHorizontal.
    /// </summary>
    private string AddTextRectangleGuide(ShapeFieldBuilder fieldBuilder, DocumentModel model, BorderLine2 value, bool isHorizontal)
    {
        FlagHolder[] formulas = ((ZenbeMex.Drawing.Shape)this.shape).fegy();
        // Default reference, kept when a formula edge has no node mark.
        string reference = StringTable2.Lookup(-2076695013);
        if (value.dkyk() && formulas != null)
        {
            AddGuides(fieldBuilder.BuildPaths(value.dkyl()), model);
            if (fieldBuilder.GetNodeMarks().evlx(value.dkyl()))
            {
                reference = ShapeFieldBuilder.FormatIdLabel(fieldBuilder.GetNodeMarks()[value.dkyl()]);
            }
        }
        else
        {
            // A plain edge uses its own value, for example dkyl() = 5400 gives "5400" with 0
            // decimals. A formula edge on a shape without formulas falls back to 21600.
            reference = NumberFormatter3.dxgm((double)((!value.dkyk()) ? value.dkyl() : 21600), 0);
        }
        string text = isHorizontal ? StringTable2.Lookup(-2076887482) : StringTable2.Lookup(-2076887050);
        // NextId continues after the maxId the builder was created with, so each call names a
        // fresh guide.
        string name = ShapeFieldBuilder.FormatIdLabel(fieldBuilder.NextId());
        model.bvsi().cbup(name, string.Format(StringTable2.Lookup(-2076695017), reference, text), false);
        return name;
    }

    /// <summary>
    /// Copies every formula from the list into the model's guides. Position index runs from 0 to
    /// afoc() - 1. afnv maps that position to an id, and the formula is fetched by id, not by
    /// position. Each guide is named by the id label and added with its flag set to false.
    /// </summary>
    private static void AddGuides(IndexedList2<ExpressionBase2> formulas, DocumentModel model)
    {
        int index = 0;
        while (index < formulas.afoc())
        {
            int id = formulas.afnv(index);
            GuideEntry value = new GuideEntry(ShapeFieldBuilder.FormatIdLabel(id), formulas[id], false);
            model.bvsi().cbuu().Add(value);
            index++;
        }
    }

    /// <summary>
    /// Decides whether Build replays the shape's stored path. The listed types always do. Any other
    /// type does so only when it has at least one of adjust properties 327–336 and is not a
    /// callout, an adjustable preset or an action button. For example, a type outside those three
    /// families with property 327 set takes the path route.
    /// </summary>
    private bool UsesCustomPath()
    {
        switch (shape.ShapeType)
        {
            case ZenbeMex.Drawing.ShapeType.NonPrimitive:
            case ZenbeMex.Drawing.ShapeType.Trapezoid:
            case ZenbeMex.Drawing.ShapeType.Arc:
            case ZenbeMex.Drawing.ShapeType.Heart:
            case ZenbeMex.Drawing.ShapeType.QuadArrow:
            case ZenbeMex.Drawing.ShapeType.QuadArrowCallout:
            case ZenbeMex.Drawing.ShapeType.LeftUpArrow:
            case ZenbeMex.Drawing.ShapeType.BentUpArrow:
            case ZenbeMex.Drawing.ShapeType.BentArrow:
            case ZenbeMex.Drawing.ShapeType.BlockArc:
            case ZenbeMex.Drawing.ShapeType.CircularArrow:
            case ZenbeMex.Drawing.ShapeType.CustomShape:
            case ZenbeMex.Drawing.ShapeType.UturnArrow:
            case ZenbeMex.Drawing.ShapeType.LeftRightUpArrow:
                return true;

            default:
                return HasAdjustValues(shape) && !IsKnownAdjustedShape(shape.ShapeType);
        }
    }

    /// <summary>
    /// Every contour starts with FontScheme 5 and two doubles read from properties 4127 and 4128.
    /// Those properties are unboxed as int, so they must hold int values.
    /// </summary>
    private ContourItem CreateContour()
    {
        ContourItem contour = new ContourItem();
        contour.ekdu((FontScheme)5);
        contour.ekdu((double)((int)shape.fekn(4127)));
        contour.ekdv((double)((int)shape.fekn(4128)));
        return contour;
    }

    /// <summary>
    /// Adds dzcn() straight segments, each ending at the next point. A count of 2 consumes 2 points
    /// and leaves currentPoint at the second.
    /// </summary>
    private void AddLineTo(ContourItem contour)
    {
        for (int i = 0; i < segment.dzcn(); i++)
        {
            ShapeEffect lineTo = new ShapeEffect();
            currentPoint = NextPoint();
            lineTo.SetTransform(new Matrix2((double)currentPoint.X, (double)currentPoint.Y));
            contour.ekdu((IChainable2)lineTo);
        }
    }

    /// <summary>
    /// Consumes exactly one point, whatever the repeat count, and moves the pen there.
    /// </summary>
    private void AddMoveTo(ContourItem contour)
    {
        ElementPainter moveTo = new ElementPainter();
        currentPoint = NextPoint();
        moveTo.Paint(new Matrix2((double)currentPoint.X, (double)currentPoint.Y));
        contour.ekdu((IChainable2)moveTo);
    }

    /// <summary>
    /// Each repeat consumes three points, which become the curve's control points in order. A count
    /// of 2 therefore consumes 6 points.
    /// </summary>
    private void AddCurveTo(ContourItem contour)
    {
        for (int i = 0; i < segment.dzcn(); i++)
        {
            Matrix2[] controlPoints = new Matrix2[3];
            currentPoint = NextPoint();
            controlPoints[0] = new Matrix2((double)currentPoint.X, (double)currentPoint.Y);
            currentPoint = NextPoint();
            controlPoints[1] = new Matrix2((double)currentPoint.X, (double)currentPoint.Y);
            currentPoint = NextPoint();
            controlPoints[2] = new Matrix2((double)currentPoint.X, (double)currentPoint.Y);
            contour.ekdu((IChainable2)new CurveSegment(controlPoints));
        }
    }

    /// <summary>
    /// Each arc consumes three points: a center, radii, and a pair of angles, all truncated to
    /// whole numbers. Integer division by 3 drops leftover points, so a count of 7 draws 2 arcs.
    /// Angles are divided by 65536. Angles (0, 5898240) give a start of 360 and a sweep of -90. The
    /// bounding box is the center minus the radii, with size twice the radii.
    /// </summary>
    private void AddAngleEllipse(ContourItem contour, bool connect)
    {
        int count = segment.dzcn() / 3;
        System.Drawing.PointF lastPoint = currentPoint;
        for (int i = 0; i < count; i++)
        {
            currentPoint = NextPoint();
            System.Drawing.PointF center = new System.Drawing.PointF((float)((int)(currentPoint.X)), (float)((int)(currentPoint.Y)));
            currentPoint = NextPoint();
            System.Drawing.PointF radius = new System.Drawing.PointF((float)((int)(currentPoint.X)), (float)((int)(currentPoint.Y)));
            currentPoint = NextPoint();
            System.Drawing.PointF angles = new System.Drawing.PointF((float)((int)(currentPoint.X)), (float)((int)(currentPoint.Y)));
            ArcGeometry arc = new ArcGeometry();
            arc.dubk((double)(360f - angles.X / 65536f));
            arc.dubo((double)(-angles.Y / 65536f));
            arc.dubh(new System.Drawing.SizeF(radius.X * 2f, radius.Y * 2f));
            arc.dubh(new System.Drawing.PointF(center.X - radius.X, center.Y - radius.Y));
            // The first arc connects to the previous point only when connect is set. Later arcs
            // always connect to the end of the arc before them.
            if (connect || i > 0)
            {
                AddLineToArcStart(contour, arc, lastPoint);
                connect = false;
            }
            // The arc's end point from dubi() becomes the point the next arc connects from.
            lastPoint = arc.dubi();
            AppendArc(arc, contour);
        }
    }

    /// <summary>
    /// Adds dzcn() quarter ellipses and flips the starting axis after each one. For example,
    /// startWithX true with a count of 3 gives X, Y, X.
    /// </summary>
    private void AddQuadrants(ContourItem contour, bool startWithX)
    {
        for (int i = 0; i < segment.dzcn(); i++)
        {
            AddQuadrant(contour, startWithX);
            startWithX = !startWithX;
        }
    }

    /// <summary>
    /// Draws a quarter ellipse from currentPoint to the next point, with radii equal to the
    /// absolute X and Y distances. The bounding box is twice those radii. Its origin is placed so
    /// that the ellipse's center sits at the corner named by the starting axis. For example, (0,0)
    /// to (100,50) starting with X gives origin (-100,0), size 200 by 100, a start of 270 and a
    /// sweep of 90.
    /// </summary>
    private void AddQuadrant(ContourItem contour, bool startWithX)
    {
        System.Drawing.PointF left = new System.Drawing.PointF((float)((int)(currentPoint.X)), (float)((int)(currentPoint.Y)));
        currentPoint = NextPoint();
        System.Drawing.PointF right = new System.Drawing.PointF((float)((int)(currentPoint.X)), (float)((int)(currentPoint.Y)));
        float width = System.Math.Abs(right.X - left.X);
        float height = System.Math.Abs(right.Y - left.Y);
        System.Drawing.PointF origin = startWithX ? new System.Drawing.PointF(left.X - width, right.Y - height) : new System.Drawing.PointF(right.X - width, left.Y - height);
        System.Drawing.SizeF size = new System.Drawing.SizeF(width * 2f, height * 2f);
        float startAngle;
        float sweepAngle;
        if (left.X < right.X && left.Y < right.Y)
        {
            if (startWithX)
            {
                startAngle = 270f;
                sweepAngle = 90f;
            }
            else
            {
                startAngle = 180f;
                sweepAngle = -90f;
            }
        }
        else if (left.X < right.X && left.Y > right.Y)
        {
            if (startWithX)
            {
                startAngle = 90f;
                sweepAngle = -90f;
            }
            else
            {
                startAngle = 180f;
                sweepAngle = 90f;
            }
        }
        else if (left.X > right.X && left.Y > right.Y)
        {
            if (startWithX)
            {
                startAngle = 90f;
                sweepAngle = 90f;
            }
            else
            {
                startAngle = 0f;
                sweepAngle = -90f;
            }
        }
        else
        {
            // Reached when the X values or the Y values are equal. A zero-width or zero-height
            // step such as (0,0) to (100,0) becomes a straight line to the end point, and no arc
            // is drawn.
            if (!(left.X > right.X) || !(left.Y < right.Y))
            {
                contour.ekdu((IChainable2)new ShapeEffect(new Matrix2((double)right.X, (double)right.Y)));
                return;
            }
            if (startWithX)
            {
                startAngle = 270f;
                sweepAngle = -90f;
            }
            else
            {
                startAngle = 0f;
                sweepAngle = 90f;
            }
        }
        // Only the four strictly diagonal cases reach this point, each with a start angle and a
        // ±90 sweep.
        ArcGeometry arc = new ArcGeometry();
        arc.dubh(origin);
        arc.dubh(size);
        arc.dubk((double)startAngle);
        arc.dubo((double)sweepAngle);
        AppendArc(arc, contour);
    }

    /// <summary>
    /// Each arc consumes four points: the bounding rectangle's left-top and right-bottom corners,
    /// then the start point and the end point. All are truncated to integers. Integer division by 4
    /// drops leftover points. ArcGeometry2.ComputeArcWithMode builds the arc in the given
    /// direction.
    /// </summary>
    private void AddArc(ContourItem contour, ArcDirection direction, bool connect)
    {
        int count = segment.dzcn() / 4;
        System.Drawing.PointF lastPoint = currentPoint;
        for (int i = 0; i < count; i++)
        {
            currentPoint = NextPoint();
            int left = (int)currentPoint.X;
            int top = (int)currentPoint.Y;
            currentPoint = NextPoint();
            int right = (int)currentPoint.X;
            int bottom = (int)currentPoint.Y;
            currentPoint = NextPoint();
            System.Drawing.PointF startPoint = new System.Drawing.PointF((float)((int)(currentPoint.X)), (float)((int)(currentPoint.Y)));
            currentPoint = NextPoint();
            System.Drawing.PointF endPoint = new System.Drawing.PointF((float)((int)(currentPoint.X)), (float)((int)(currentPoint.Y)));
            ArcGeometry arc = ArcGeometry2.ComputeArcWithMode(System.Drawing.RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom), startPoint, endPoint, direction);
            if (connect || i > 0)
            {
                AddLineToArcStart(contour, arc, lastPoint);
                connect = false;
            }
            lastPoint = arc.dubi();
            AppendArc(arc, contour);
        }
    }

    /// <summary>
    /// Splits the arc into dmbe() cubic pieces and appends each with integer control points. If the
    /// contour is still empty, a move to the first piece's start is added first, so the contour
    /// always begins with a pen position.
    /// </summary>
    private static void AppendArc(ArcGeometry arc, ContourItem contour)
    {
        ArcData arcData = arc.dubj();
        for (int i = 0; i < arcData.dmbe(); i++)
        {
            BezierSegment2 bezier = new BezierSegment2(arcData, i);
            System.Drawing.PointF pointF;
            if (contour.ekdv().Count == 0)
            {
                ElementPainter moveTo = new ElementPainter();
                pointF = bezier.eetv();
                double x = (double)((int)(pointF.X));
                pointF = bezier.eetv();
                moveTo.Paint(new Matrix2(x, (double)((int)(pointF.Y))));
                contour.ekdu((IChainable2)moveTo);
            }
            Matrix2[] controlPoints = new Matrix2[3];
            pointF = bezier.eetx();
            double x2 = (double)((int)(pointF.X));
            pointF = bezier.eetx();
            controlPoints[0] = new Matrix2(x2, (double)((int)(pointF.Y)));
            controlPoints[1] = new Matrix2((double)((int)(bezier.eetz().X)), (double)((int)(bezier.eetz().Y)));
            controlPoints[2] = new Matrix2((double)((int)(bezier.eeua().X)), (double)((int)(bezier.eeua().Y)));
            contour.ekdu((IChainable2)new CurveSegment(controlPoints));
        }
    }

    /// <summary>
    /// Replaces the preset's guides with copies of the registered template, but only when the
    /// template exists and is not empty. AdjustGuides runs either way, so a type without a template
    /// still gets its guides rescaled or cleared.
    /// </summary>
    internal static void ApplyTemplate(ZenbeMex.Drawing.ShapeBase shape, GuideList guides)
    {
        if (templateGuides.abed((int)shape.ShapeType))
        {
            GuideList template = templateGuides[(int)shape.ShapeType];
            if (template.cbut().Count > 0)
            {
                guides.cbut().Clear();
                foreach (GuideEntry current in template.cbut())
                {
                    // Entries are copied by name, formula label and flag, so later edits to guides
                    // never reach the shared template list.
                    guides.cbur(current.eeiq(), current.eeir().GetLabel(), current.eeis());
                }
            }
        }
        AdjustGuides(shape, guides);
    }

    /// <summary>
    /// For a non-group shape whose image has a visible left border, the pen width is truncated,
    /// converted with UnitConverter.dpru and passed to arhl, and the margins are left alone. In
    /// every other case AddTextMargins runs with zeros, which writes all four margin properties
    /// explicitly with their current or default values.
    /// </summary>
    internal static void ResetTextMargins(ZenbeMex.Drawing.ShapeBase shape)
    {
        if (!shape.IsGroup && ((ZenbeMex.Drawing.Shape)shape).HasImage && ((ZenbeMex.Drawing.Shape)shape).ImageData.Borders.Left.IsVisible)
        {
            double width = (double)((int)((EscherShapeBase)(object)shape.feqe()).Pen().arik());
            ((EscherShapeBase)(object)shape.feqe()).Pen().arhl(0.0, UnitConverter.dpru(width));
            return;
        }
        AddTextMargins(shape, 0, 0, 0, 0);
    }

    /// <summary>
    /// Computes how far the transformed shape extends past its own bounds and adds that overhang to
    /// the text margins. The matrix first moves the shifted center to the origin, then applies the
    /// linear part m11–m22, then moves back while adding an offset of distance along the angle's
    /// direction. eten() is passed to Math.Cos and Math.Sin as radians.
    /// </summary>
    internal static void ComputeTextMargins(ZenbeMex.Drawing.Shape shape, ChoiceSetSeven mode, double centerOffsetX, double centerOffsetY, double m11, double m12, double m21, double m22, double distance, Angle angle)
    {
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(0f, 0f, (float)UnitConverter.dprz(shape.Width), (float)UnitConverter.dprz(shape.Height));
        // The center offsets are fractions of the size. Offsets of 0.1 and 0 on a 100 by 50 box
        // put the center at (60, 25).
        float centerX = bounds.Width * (0.5f + (float)centerOffsetX);
        float centerY = bounds.Height * (0.5f + (float)centerOffsetY);
        TransformMatrix matrix = new TransformMatrix();
        matrix.elfp(-centerX - bounds.X, -centerY - bounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        matrix.elfp(new TransformMatrix((float)m11, (float)m12, (float)m21, (float)m22, 0f, 0f), System.Drawing.Drawing2D.MatrixOrder.Append);
        float shiftX = (float)(distance * System.Math.Cos(angle.eten()));
        float shiftY = (float)(distance * System.Math.Sin(angle.eten()));
        matrix.elfp(centerX + bounds.X + shiftX, centerY + bounds.Y + shiftY, System.Drawing.Drawing2D.MatrixOrder.Append);
        System.Drawing.RectangleF transformed = GeometryHelper3.evjb(bounds, matrix);
        // Each margin is the amount by which the transformed rectangle passes the bounds on that
        // side, truncated and never negative. For example, on 100 by 50 bounds, a transformed span
        // of (-10,-5) to (110,55) gives margins of 10, 5, 10 and 5.
        int left = System.Math.Max((int)(bounds.Left - transformed.Left), 0);
        int top = System.Math.Max((int)(bounds.Top - transformed.Top), 0);
        int right = System.Math.Max((int)(transformed.Right - bounds.Right), 0);
        int bottom = System.Math.Max((int)(transformed.Bottom - bounds.Bottom), 0);
        // Modes 1 and 5 make the margins symmetric. Left and right both take the larger horizontal
        // overhang, and top and bottom both take the larger vertical one.
        if (mode == (ChoiceSetSeven)1 || mode == (ChoiceSetSeven)5)
        {
            left = System.Math.Max(left, right);
            right = left;
            top = System.Math.Max(top, bottom);
            bottom = top;
        }
        AddTextMargins(shape, left, right, top, bottom);
    }

    /// <summary>
    /// Adds to the existing margins instead of replacing them, so repeated calls accumulate.
    /// Parameters come in the order left, right, top, bottom and map to properties 4143, 4145, 4144
    /// and 4146. Missing values start from their defaults.
    /// </summary>
    private static void AddTextMargins(ZenbeMex.Drawing.ShapeBase shape, int left, int right, int top, int bottom)
    {
        DrawingDefaults properties = shape.fepd();
        int currentLeft = (int)properties.GetValueOrDefault(4143);
        int currentRight = (int)properties.GetValueOrDefault(4145);
        int currentTop = (int)properties.GetValueOrDefault(4144);
        int currentBottom = (int)properties.GetValueOrDefault(4146);
        properties.SetValue(4143, (object)(currentLeft + left));
        properties.SetValue(4145, (object)(currentRight + right));
        properties.SetValue(4144, (object)(currentTop + top));
        properties.SetValue(4146, (object)(currentBottom + bottom));
    }

    /// <summary>
    /// Acts only when at least one adjust property is present. Callouts map their guides to
    /// properties in reverse order. Adjustable presets and WordArt map them in forward order.
    /// Action buttons lose all their guides. Any other type keeps its guides unchanged.
    /// </summary>
    private static void AdjustGuides(ZenbeMex.Drawing.ShapeBase shape, GuideList guides)
    {
        ZenbeMex.Drawing.ShapeType shapeType = shape.ShapeType;
        if (HasAdjustValues(shape))
        {
            if (IsCalloutShape(shapeType))
            {
                ApplyAdjustValues(shape, guides, true);
                return;
            }
            if (IsAdjustableShape(shapeType) || shape.IsWordArt)
            {
                ApplyAdjustValues(shape, guides, false);
                return;
            }
            if (IsActionButton(shapeType))
            {
                guides.cbut().Clear();
            }
        }
    }

    /// <summary>
    /// Rebuilds the guide list from the shape's adjust values. Entries whose flag eeis() is set are
    /// dropped. Each remaining entry i reads property 327 + i, or 327 + (count - 1 - i) when
    /// reversed, so with 4 entries the first reads 330. The value is scaled by 4.62962963 and
    /// shifted by the offset between the entry's formula value and the template default.
    /// </summary>
    private static void ApplyAdjustValues(ZenbeMex.Drawing.ShapeBase shape, GuideList guides, bool reverse)
    {
        System.Collections.Generic.List<GuideEntry> list = new System.Collections.Generic.List<GuideEntry>();
        foreach (GuideEntry current in guides.cbut())
        {
            if (!current.eeis())
            {
                list.Add(current);
            }
        }
        guides.cbut().Clear();
        for (int i = 0; i < list.Count; i++)
        {
            GuideEntry guide = list[i];
            int index = i;
            if (reverse)
            {
                index = list.Count - (i + 1);
            }
            int propertyId = 327 + index;
            int value = (int)shape.fekn(propertyId);
            // Example: a raw value of 5400 times this factor is 25000.00000002, which rounds to
            // 25000 when the offset is 0.
            double scale = 4.62962963;
            int defaultValue = 0;
            DrawingDefaults template = ShapeNameResolver.GetShapeTemplate(shape.ShapeType);
            if (template != null && template.ContainsKey(propertyId))
            {
                defaultValue = (int)((int)template[propertyId] * scale);
            }
            // The offset is the second space-separated token of the formula label minus the scaled
            // template default. A template default of 10800 scales to 50000, so a label token of
            // 50000 gives an offset of 0.
            int offset = NumberFormatter3.dxhc(guide.eeir().GetLabel().Split(new char[]
            {
                ' '
            })[1]) - defaultValue;
            value = (int)System.Math.Round((double)value * scale + (double)offset);
            // The new formula is formatted from the rounded value, while the guide's name and flag
            // are kept.
            guides.cbur(guide.eeiq(), string.Format(StringTable2.Lookup(-2076768260), value), guide.eeis());
        }
    }

    /// <summary>
    /// Subtracting the first member and comparing as unsigned catches both ends of each range.
    /// Values below the start wrap to large numbers, so this is true only for the 12 values from
    /// Callout1 and the 4 values from Callout90. This relies on those enum members being
    /// consecutive.
    /// </summary>
    private static bool IsCalloutShape(ZenbeMex.Drawing.ShapeType shapeType)
    {
        return (uint)(shapeType - ZenbeMex.Drawing.ShapeType.Callout1) <= 11u || (uint)(shapeType - ZenbeMex.Drawing.ShapeType.Callout90) <= 3u;
    }

    /// <summary>
    /// Preset types whose template guides take adjust values in forward order. IsKnownAdjustedShape
    /// also uses this list to keep these types off the path route.
    /// </summary>
    private static bool IsAdjustableShape(ZenbeMex.Drawing.ShapeType shapeType)
    {
        switch (shapeType)
        {
            case ZenbeMex.Drawing.ShapeType.RoundRectangle:
            case ZenbeMex.Drawing.ShapeType.Triangle:
            case ZenbeMex.Drawing.ShapeType.Parallelogram:
            case ZenbeMex.Drawing.ShapeType.Hexagon:
            case ZenbeMex.Drawing.ShapeType.Octagon:
            case ZenbeMex.Drawing.ShapeType.Plus:
            case ZenbeMex.Drawing.ShapeType.Cube:
            case ZenbeMex.Drawing.ShapeType.Plaque:
            case ZenbeMex.Drawing.ShapeType.Can:
            case ZenbeMex.Drawing.ShapeType.BentConnector2:
            case ZenbeMex.Drawing.ShapeType.BentConnector3:
            case ZenbeMex.Drawing.ShapeType.BentConnector4:
            case ZenbeMex.Drawing.ShapeType.BentConnector5:
            case ZenbeMex.Drawing.ShapeType.CurvedConnector2:
            case ZenbeMex.Drawing.ShapeType.CurvedConnector3:
            case ZenbeMex.Drawing.ShapeType.CurvedConnector4:
            case ZenbeMex.Drawing.ShapeType.CurvedConnector5:
            case ZenbeMex.Drawing.ShapeType.NoSmoking:
            case ZenbeMex.Drawing.ShapeType.WedgeRectCallout:
            case ZenbeMex.Drawing.ShapeType.WedgeRRectCallout:
            case ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout:
            case ZenbeMex.Drawing.ShapeType.Wave:
            case ZenbeMex.Drawing.ShapeType.Bevel:
            case ZenbeMex.Drawing.ShapeType.LeftBracket:
            case ZenbeMex.Drawing.ShapeType.RightBracket:
            case ZenbeMex.Drawing.ShapeType.LeftBrace:
            case ZenbeMex.Drawing.ShapeType.RightBrace:
            case ZenbeMex.Drawing.ShapeType.SmileyFace:
            case ZenbeMex.Drawing.ShapeType.VerticalScroll:
            case ZenbeMex.Drawing.ShapeType.HorizontalScroll:
            case ZenbeMex.Drawing.ShapeType.CloudCallout:
            case ZenbeMex.Drawing.ShapeType.Sun:
            case ZenbeMex.Drawing.ShapeType.Moon:
            case ZenbeMex.Drawing.ShapeType.BracketPair:
            case ZenbeMex.Drawing.ShapeType.BracePair:
            case ZenbeMex.Drawing.ShapeType.DoubleWave:
                return true;
        }
        return false;
    }

    /// <summary>
    /// True for the 12 consecutive enum values starting at ActionButtonBlank, using the same
    /// unsigned range test as IsCalloutShape.
    /// </summary>
    private static bool IsActionButton(ZenbeMex.Drawing.ShapeType shapeType)
    {
        return (uint)(shapeType - ZenbeMex.Drawing.ShapeType.ActionButtonBlank) <= 11u;
    }

    /// <summary>
    /// Shapes in any of these three families keep their preset geometry even when they have adjust
    /// values.
    /// </summary>
    private static bool IsKnownAdjustedShape(ZenbeMex.Drawing.ShapeType shapeType)
    {
        return IsCalloutShape(shapeType) || IsAdjustableShape(shapeType) || IsActionButton(shapeType);
    }

    /// <summary>
    /// Checks the ten adjust properties 327 through 336 in the shape's stored properties. A single
    /// stored value is enough to return true.
    /// </summary>
    private static bool HasAdjustValues(ZenbeMex.Drawing.ShapeBase shape)
    {
        for (int i = 0; i <= 9; i++)
        {
            int propertyId = 327 + i;
            if (shape.fepd().ContainsKey(propertyId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds a straight segment to the arc's start, truncated to integers, only when the start
    /// differs exactly from lastPoint. This avoids a zero-length line between arcs that already
    /// meet.
    /// </summary>
    private static void AddLineToArcStart(ContourItem contour, ArcGeometry arc, System.Drawing.PointF lastPoint)
    {
        System.Drawing.PointF start = arc.dubh();
        if (start.X != lastPoint.X || start.Y != lastPoint.Y)
        {
            ShapeEffect lineTo = new ShapeEffect();
            lineTo.SetTransform(new Matrix2((double)((int)(start.X)), (double)((int)(start.Y))));
            contour.ekdu((IChainable2)lineTo);
        }
    }

    /// <summary>
    /// Stores the list under the integer value of the shape type. Passing the same list for several
    /// types makes them share one instance.
    /// </summary>
    private static void RegisterGuides(GuideList guides, ZenbeMex.Drawing.ShapeType shapeType)
    {
        PresetShapeBuilder.templateGuides.abea((int)shapeType, guides);
    }

    /// <summary>
    /// Pairs names and formulas by position and sets each entry's flag to false, so
    /// ApplyAdjustValues keeps every template entry. Arrays of different lengths produce an empty
    /// list, which ApplyTemplate ignores.
    /// </summary>
    private static GuideList CreateGuides(string[] names, string[] formulas)
    {
        GuideList guides = new GuideList();
        if (names.Length != formulas.Length)
        {
            return guides;
        }
        for (int i = 0; i < names.Length; i++)
        {
            guides.cbur(names[i], formulas[i], false);
        }
        return guides;
    }

    /// <summary>
    /// Returns the point at the clamped cursor and then moves the cursor one step forward. Past the
    /// end, the clamp pulls the cursor back, so further calls keep returning the last point: with 3
    /// points, a fourth call returns points[2]. An empty array clamps the index to 0, and the read
    /// then throws IndexOutOfRangeException.
    /// </summary>
    private System.Drawing.PointF NextPoint()
    {
        System.Drawing.PointF result = points[GetClampedIndex()];
        int index = GetClampedIndex();
        this.SetIndex(index + 1);
        return result;
    }

    /// <summary>
    /// Writes the clamped value back to pointIndex. The upper bound is checked before the lower
    /// one, so an empty array ends at 0.
    /// </summary>
    private int GetClampedIndex()
    {
        if (pointIndex > points.Length - 1)
        {
            pointIndex = points.Length - 1;
        }
        if (pointIndex < 0)
        {
            pointIndex = 0;
        }
        return pointIndex;
    }

    /// <summary>
    /// Stores the cursor without checking it. The next GetClampedIndex call brings it back into
    /// range.
    /// </summary>
    private void SetIndex(int index)
    {
        pointIndex = index;
    }
}
