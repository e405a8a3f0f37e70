/*
 * Lays out a glyph run from attributed text and keeps its glyph positions in step with spacing,
 * scaling and origin changes. The constructor reads orientation and an optional path from the
 * iterator. ApplySpacing adds letter, word and after-character spacing through ComputeLayout, then
 * scales positions along the flow axis through ApplyScale. The flags layoutApplied, spacingApplied
 * and pathApplied, together with the cached GlyphLevel array, record which steps are current.
 * AddSegment and SetCurrentPoint clear these flags so the next query recomputes. CharacterTable
 * maps code points to glyphs: each glyph in turn uses ReadBits(i, i) consecutive entries, and the
 * lookup methods walk the table that way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class GlyphLayout : IPathGeometry
{

    /// <summary>
    /// Cached offsets along the flow axis, built by GetDashPattern and cleared by AddSegment; null
    /// means stale.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    internal float[] GlyphLevel;

    [Newtonsoft.Json.JsonProperty]
    internal PathMeasure Path;

    [Newtonsoft.Json.JsonProperty]
    internal static Dictionary<int, AttributedTextIterator> PrimaryAttributes = new Dictionary<int, AttributedTextIterator> ();

    [Newtonsoft.Json.JsonProperty]
    internal static Dictionary<int, AttributedTextIterator> SecondaryAttributes = new Dictionary<int, AttributedTextIterator> ();

    /// <summary>
    /// Code points in glyph order; glyph i uses the next ReadBits(i, i) entries.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    internal int[] CharacterTable;

    /// <summary>
    /// Result of the last ComputeLayout, scaled by ApplyScale and returned by GetTopOffset.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private PointF top;

    /// <summary>
    /// Current origin of the run; SetCurrentPoint shifts every glyph position by the change in this
    /// value.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    internal PointF SpaceSize;

    [Newtonsoft.Json.JsonProperty]
    internal PointF PathLevel;

    /// <summary>
    /// Set state flags: layoutApplied and spacingApplied tell SetCurrentPoint that positions
    /// already exist and must move with the origin.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private bool layoutApplied;

    [Newtonsoft.Json.JsonProperty]
    private bool spacingApplied;

    [Newtonsoft.Json.JsonProperty]
    private bool pathApplied;

    [Newtonsoft.Json.JsonProperty]
    internal AttributedTextIterator Iterator;


    /// <summary>
    /// Shared attribute instances built once per type from StringDecoder ids; the static
    /// constructor registers some of them in the two lookup tables.
    /// </summary>
    private static readonly AttributedTextIterator CommonAttribute = new AttributedTextIterator (StringDecoder.DecodeString (312641457));

    private static readonly AttributedTextIterator ExtendedAttribute = new AttributedTextIterator (StringDecoder.DecodeString (312715048));

    private static readonly AttributedTextIterator SupplementAttribute = new AttributedTextIterator (StringDecoder.DecodeString (313133223));

    private static readonly AttributedTextIterator BasicAttribute = new AttributedTextIterator (StringDecoder.DecodeString (313133244));

    public static readonly AttributedTextIterator CombiningGlyph = new AttributedTextIterator (StringDecoder.DecodeString (313133237));

    public static readonly AttributedTextIterator KanaGlyph = new AttributedTextIterator (StringDecoder.DecodeString (313133151));

    public static readonly AttributedTextIterator HangulGlyph = new AttributedTextIterator (StringDecoder.DecodeString (313133183));

    public static readonly AttributedTextIterator SymbolGlyph = new AttributedTextIterator (StringDecoder.DecodeString (313133081));

    private static readonly AttributedTextIterator FormatAttribute = new AttributedTextIterator (StringDecoder.DecodeString (313133108));

    private static readonly AttributedTextIterator ControlAttribute = new AttributedTextIterator (StringDecoder.DecodeString (313134023));

    private static readonly AttributedTextIterator ReservedAttribute = new AttributedTextIterator (StringDecoder.DecodeString (313134032));

    public static readonly AttributedTextIterator VerticalGlyph = new AttributedTextIterator (StringDecoder.DecodeString (313134075));

    public static readonly AttributedTextIterator ArabicGlyph = new AttributedTextIterator (StringDecoder.DecodeString (313133962));

    public static readonly AttributedTextIterator ThaiGlyph = new AttributedTextIterator (StringDecoder.DecodeString (313133975));

    public static readonly AttributedTextIterator RotatedGlyph = new AttributedTextIterator (StringDecoder.DecodeString (313134010));

    private static readonly AttributedTextIterator OrientationKey = new AttributedTextIterator (StringDecoder.DecodeString (313133896));

    private static readonly AttributedTextIterator VerticalOrientation = new AttributedTextIterator (StringDecoder.DecodeString (313133911));

    static GlyphLayout ()
    {
        // Keys are the table's Count at insertion, so PrimaryAttributes ends up as Basic 0, Format
        // 1, Control 2, Common 3, Extended 4, Supplement 5, and SecondaryAttributes as Vertical 0,
        // Rotated 1.
        PrimaryAttributes.Add (PrimaryAttributes.Count, BasicAttribute);
        PrimaryAttributes.Add (PrimaryAttributes.Count, FormatAttribute);
        PrimaryAttributes.Add (PrimaryAttributes.Count, ControlAttribute);
        SecondaryAttributes.Add (SecondaryAttributes.Count, VerticalGlyph);
        SecondaryAttributes.Add (SecondaryAttributes.Count, RotatedGlyph);
        PrimaryAttributes.Add (PrimaryAttributes.Count, CommonAttribute);
        PrimaryAttributes.Add (PrimaryAttributes.Count, ExtendedAttribute);
        PrimaryAttributes.Add (PrimaryAttributes.Count, SupplementAttribute);
    }
    /// <summary>
    /// Scale factors along the flow axis; AddSegment keeps the cross-axis factor at 1.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    internal float ScaleX = 1;
    [Newtonsoft.Json.JsonProperty]
    internal float ScaleY = 1;
    [Newtonsoft.Json.JsonProperty]
    internal GlyphRun GlyphVector = new GlyphRun ((IFontFace2)null, new GlyphData[0], new CultureSettings ());
    /// <summary>
    /// True for top-to-bottom flow; selects the Y coordinate instead of X in spacing and offset
    /// math.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    internal bool Vertical = true;
    /// <summary>
    /// When false, ApplySpacing also scales each glyph's own transform, not just its position.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    internal bool Spacing = true;

    /// <summary>
    /// Used by Json.NET to rebuild an instance from its opted-in members.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    private GlyphLayout ()
    {
    }

    /// <summary>
    /// When attr is null, Vertical keeps its default of true and Path stays null, so GetEndPoint
    /// then falls back to GetTopOffset.
    /// </summary>
    public GlyphLayout (AttributedTextIterator attr, int[] characterTabl, PointF size, CultureSettings culture)
    {
        Iterator = attr;
        SpaceSize = size;
        CharacterTable = characterTabl;
        // The run starts out null here, so every accessor below checks for null before using it.
        GlyphVector = null;
        if (Iterator != null) {
            Iterator.MoveFirst ();
        }
        if (attr != null) {
            Vertical = attr.GetAttributeValue (StringDecoder.DecodeString (313133896)) == VerticalOrientation;

            // Uses the path attribute when present and otherwise an empty GraphicsPath, so Path is
            // non-null whenever attr is.
            if (attr.GetAttributeValue (StringDecoder.DecodeString (313133950)) != null) {
                Path = (PathMeasure)attr.GetAttributeValue (StringDecoder.DecodeString (313133950));
            }
            else {
                Path = new PathMeasure (new GraphicsPath ());
            }
        }
    }

    public GlyphRun GetMatrix ()
    {
        return GlyphVector;
    }

    public PointF GetCurrentPoint ()
    {
        return SpaceSize;
    }

    /// <summary>
    /// Moves the whole run. Positions are only shifted once a layout or spacing pass has placed
    /// them; otherwise only the stored origin changes.
    /// </summary>
    public void SetCurrentPoint (PointF value)
    {
        if (value.X != SpaceSize.X || value.Y != SpaceSize.Y) {
            if (layoutApplied || spacingApplied) {
                int i, count;
                float[] points;
                float xDelta = value.X - SpaceSize.X;
                float yDelta = value.Y - SpaceSize.Y;
                count = GlyphVector.GlyphsLength;
                // Gets count + 1 positions as flat x, y pairs; the extra pair is the end position
                // after the last glyph, so the loop runs to i == count.
                points = GlyphVector.GetGlyphPositions (0, count + 1, null);
                PointF p = default (PointF);
                for (i = 0; i <= count; i++) {
                    p.X = points[2 * i] + xDelta;
                    p.Y = points[2 * i + 1] + yDelta;
                    GlyphVector.SetGlyphPosition (i, p);
                }
            }

            SpaceSize = value;
            // The origin changed, so any path placement must be redone.
            pathApplied = false;
        }
    }

    public EffectParameters CreateLayoutState ()
    {
        return new EffectParameters ();
    }

    public int GetCount ()
    {
        if (GlyphVector == null) {
            return 0;
        }

        return GlyphVector.GlyphsLength;
    }

    /// <summary>
    /// Reads an integer attribute from the first run and returns true when its lowest bit is clear;
    /// a missing attribute counts as 0, which gives true.
    /// </summary>
    internal bool IsUpright ()
    {
        Iterator.MoveFirst ();

        int num = 0;

        if (Iterator.GetAttributeValue (StringDecoder.DecodeString (313133937)) != null) {
            num = (int)Iterator.GetAttributeValue (StringDecoder.DecodeString (313133937));
        }

        return (num & 1) == 0;
    }

    /// <summary>
    /// Triggers the spacing pass on first use, so Iterator must be set.
    /// </summary>
    public PointF GetTopOffset ()
    {
        ApplySpacing ();
        return top;
    }

    public GraphicsPath GetOutline ()
    {
        if (GlyphVector == null) {
            return new GraphicsPath ();
        }

        return GlyphVector.Outline;
    }

    /// <summary>
    /// Returns each glyph's offset along the flow axis from the first glyph, including the end
    /// position. For example, X positions 10, 15 and 22 for two glyphs give [0, 5, 12]. The result
    /// is cached until AddSegment clears it.
    /// </summary>
    public float[] GetDashPattern ()
    {
        if (GlyphLevel != null) {
            return GlyphLevel;
        }
        if (!spacingApplied) {
            ApplySpacing ();
        }
        int i;
        int num0 = 0;

        // An empty array is cached when there is no run, so later calls return it without
        // recomputing.
        GlyphLevel = new float[0];

        if (GlyphVector != null) {
            num0 = GlyphVector.GlyphsLength;
            float[] array;
            array = GlyphVector.GetGlyphPositions (0, num0 + 1, null);
            GlyphLevel = new float[num0 + 1];

            int num = 0;
            // Index 1 selects Y values in the interleaved x, y array, index 0 selects X.
            if (Vertical) {
                num = 1;
            }

            float num1 = array[num];

            for (i = 0; i < num0 + 1; i++) {
                GlyphLevel[i] = array[2 * i + num] - num1;
            }
        }

        return GlyphLevel;
    }

    public RectangleF GetBounds2 ()
    {
        if (GlyphVector == null) {
            return default (RectangleF);
        }

        return GlyphVector.GetVisualBounds (Iterator);
    }

    /// <summary>
    /// Picks an angle from the iterator's first run and snaps it to a quarter turn. In vertical
    /// mode the first attribute wins; otherwise the second one is used. Both are unboxed as int.
    /// </summary>
    internal int GetRotation ()
    {
        int num = 0;

        Iterator.MoveFirst ();

        float num0 = 0;
        if (Iterator.GetAttributeValue (StringDecoder.DecodeString (313133854)) != null) {
            if (Vertical) {
                num0 = (int)Iterator.GetAttributeValue (StringDecoder.DecodeString (313133854));
            }
            else if (Iterator.GetAttributeValue (StringDecoder.DecodeString (313133081)) != null) {
                num0 = (int)Iterator.GetAttributeValue (StringDecoder.DecodeString (313133081));
            }
        }
        else if (Iterator.GetAttributeValue (StringDecoder.DecodeString (313133081)) != null) {
            num0 = (int)Iterator.GetAttributeValue (StringDecoder.DecodeString (313133081));
        }

        if (num0 != 0) {
            num = (int)num0;
        }

        if (num != 0 || num != 90 || num != 180 || num == 270) {
            // The angle is folded into 0 to 359 and then snapped: (45, 135] gives 90, (135, 225]
            // gives 180, (225, 315] gives 270, anything else gives 0. For example, -100 becomes
            // 260 and then 270.
            while (num < 0) {
                num += 360;
            }
            while (num >= 360) {
                num -= 360;
            }
            if (num > 45 && num <= 315) {
                if (num > 45 && num <= 135) {
                    num = 90;
                }
                else if (num > 135 && num <= 225) {
                    num = 180;
                }
                else {
                    num = 270;
                }
            }
            else {
                num = 0;
            }
        }

        return num;
    }

    /// <summary>
    /// With a path, returns PathLevel; without one, returns the spacing result, running the spacing
    /// pass if needed.
    /// </summary>
    public PointF GetEndPoint ()
    {
        if (Path != null) {
            return PathLevel;
        }
        return GetTopOffset ();
    }

    public RectangleF GetClipBounds ()
    {
        if (GlyphVector != null) {
            RectangleF result = GlyphVector.GeometricBounds;

            // Grows the geometric bounds on each side by the width and height of GetSubPath(1)'s
            // bounds.
            RectangleF pathBounds = GetSubPath (1).GetBounds ();
            result.Inflate (pathBounds.Width, pathBounds.Height);

            return result;
        }

        return default (RectangleF);
    }

    /// <summary>
    /// Only the factor along the flow axis is kept. Any change to scale or spacing mode clears the
    /// spacing, dash cache and path flags, so the next query lays the run out again.
    /// </summary>
    public void AddSegment (float scaleX, float scaleY, bool applySpace)
    {
        if (Vertical) {
            scaleX = 1;
        }
        else {
            scaleY = 1;
        }

        if (scaleX != ScaleX || scaleY != ScaleY || applySpace != Spacing) {
            spacingApplied = false;
            GlyphLevel = null;
            pathApplied = false;

            ScaleX = scaleX;
            ScaleY = scaleY;
            Spacing = applySpace;
        }
    }

    public GlyphMetricsInfo GetGlyphMetrics (int glyph)
    {
        if (GlyphVector == null) {
            return new GlyphMetricsInfo ();
        }

        return GlyphVector.GetGlyphMetrics (glyph);
    }

    /// <summary>
    /// Number of characters covered by the given glyph range; the lookups below use ReadBits(i, i)
    /// as the count of CharacterTable entries for glyph i.
    /// </summary>
    public int ReadBits (int codePoint, int nextCode)
    {
        if (GlyphVector == null) {
            return 0;
        }

        return GlyphVector.GetCharacterCount (codePoint, nextCode);
    }

    public GraphicsPath GetSubPath (int glyph)
    {
        return new GraphicsPath ();
    }

    /// <summary>
    /// Returns the run's snapped rotation as a float for any glyph index.
    /// </summary>
    public float GetSegmentWidth (int glyph)
    {
        return GetRotation ();
    }

    /// <summary>
    /// Joins the outlines of visible glyphs whose first mapped code point lies in [minCode,
    /// maxCode]. Reversed bounds are swapped. The result is null when no glyph matches.
    /// </summary>
    public GraphicsPath GetRange (int minCode, int maxCode)
    {
        int count;

        if (minCode > maxCode) {
            int t = minCode;
            minCode = maxCode;
            maxCode = t;
        }

        GraphicsPath glyph = null;
        int num1;

        int num = GetCount ();
        count = 0;

        for (int i = 0; i < num; i++) {
            num1 = CharacterTable[count];
            if (num1 >= minCode && num1 <= maxCode && GlyphVector.IsGlyphVisible (i) && GlyphVector.GetGlyphOutline (i) != null) {
                if (glyph == null) {
                    glyph = new GraphicsPath ();
                }
                glyph.AddPath (GlyphVector.GetGlyphOutline (i), false);
            }

            // Advances past this glyph's characters and clamps at the last entry, so later glyphs
            // reuse the final code point instead of reading past the end.
            count += ReadBits (i, i);

            if (count >= CharacterTable.Length) {
                count = CharacterTable.Length - 1;
            }
        }

        return glyph;
    }

    /// <summary>
    /// True when a and b differ by less than 0.00001 in either direction.
    /// </summary>
    public static bool IsLessWithTolerance (float a, float b)
    {
        return (a + 0.00001f) > b && (a - 0.00001f) < b;
    }

    /// <summary>
    /// Linear search; true on the first entry equal to codePoint.
    /// </summary>
    public bool IsSegmentClosed (int codePoint)
    {
        for (int i = 0; i < CharacterTable.Length; i++) {
            if (codePoint == CharacterTable[i]) {
                return true;
            }
            continue;
        }
        return false;
    }

    /// <summary>
    /// Merges the first count paths pairwise in rounds and adds the result to p. The array is
    /// modified in place. For count 5: [1] into [0], [3] into [2], then the odd [4] into the new
    /// [1], leaving 2; then [1] into [0], leaving 1, which goes to p. A count of 0 adds nothing.
    /// </summary>
    public static void MergePaths (GraphicsPath p, GraphicsPath[] paths, int count)
    {
        for (; count > 1; count /= 2) {
            int j = 0;
            int s = 1;
            while (s < count) {
                paths[s - 1].AddPath (paths[s], false);
                paths[j++] = paths[s - 1];
                paths[s] = null;
                s += 2;
            }

            // With an odd count the last, unpaired path joins the most recently merged one.
            if ((count & 1) == 1)
                paths[j - 1].AddPath (paths[count - 1], false);
        }

        if (count == 1)
            p.AddPath (paths[0], false);
    }

    /// <summary>
    /// Runs at most once until a flag is cleared. When the first boolean attribute is true, the
    /// three spacing values must be present as boxed floats, or the unboxing casts throw.
    /// </summary>
    internal void ApplySpacing ()
    {
        if (spacingApplied) {
            return;
        }

        Iterator.MoveFirst ();

        bool multipleMaster = false;
        if (Iterator.GetAttributeValue (StringDecoder.DecodeString (313133887)) != null) {
            multipleMaster = (bool)Iterator.GetAttributeValue (StringDecoder.DecodeString (313133887));
        }
        if (multipleMaster) {
            top = ComputeLayout ((float)Iterator.GetAttributeValue (StringDecoder.DecodeString (313133768)), (float)Iterator.GetAttributeValue (StringDecoder.DecodeString (313133786)), (float)Iterator.GetAttributeValue (StringDecoder.DecodeString (313133799)));

            layoutApplied = false;
        }

        // Glyph transforms are scaled only when Spacing is false.
        ApplyScale (!Spacing);

        spacingApplied = true;
        pathApplied = false;
    }

    /// <summary>
    /// Rewrites glyph positions in two passes and returns the adjusted offset. Pass one adds lSpace
    /// + wSpace to every advance along the flow axis. Pass two adds spaceAfterChar per advance,
    /// spreading it over runs of zero-width or flagged glyphs. Glyph 0 never moves.
    /// </summary>
    internal PointF ComputeLayout (float lSpace, float wSpace, float spaceAfterChar)
    {
        int i, count;
        float x, y;
        float xDelta = 0;
        int l;
        int k;
        float xChange, yChange;
        PointF[] pointArray;
        float sp;
        PointF oldP;
        PointF cbox;
        bool noLetterSpace = true;
        bool space2MaxX = false;
        bool spaceBetweenChars = false;
        xDelta = 0;
        sp = 0;
        if (lSpace != 0) {
            xDelta = (float)lSpace;
            noLetterSpace = false;
        }
        if (wSpace != 0) {
            sp = (float)wSpace;
            space2MaxX = true;
        }
        if (spaceAfterChar != 0) {
            spaceBetweenChars = true;
        }
        count = 0;
        if (GlyphVector == null) {
            return new PointF ();
        }

        count = GlyphVector.GlyphsLength;

        xChange = 0;
        yChange = 0;

        pointArray = new PointF[count + 1];

        oldP = GlyphVector.GetGlyphPosition (0);

        x = (float)oldP.X;
        y = (float)oldP.Y;

        // Offset from top minus the original span from first to last glyph; adding back the new
        // span at the end gives top plus the growth in span.
        float num0 = top.X - (GlyphVector.GetGlyphPosition (count - 1).X - x);

        float num3 = top.Y - (GlyphVector.GetGlyphPosition (count - 1).Y - y);

        PointF num1 = new PointF (num0, num3);

        try {
            if (count > 1) {
                // Pass one. When lSpace is 0, xDelta stays 0, so both branches add the same
                // amount. For example, X positions 0, 10, 20, 30 (end) with lSpace 2 become 0, 12,
                // 24, 36.
                if (space2MaxX || !noLetterSpace) {
                    for (i = 1; i <= count; i++) {
                        cbox = GlyphVector.GetGlyphPosition (i);

                        if (i != count) {
                            // Called only for real glyphs; index count is the end position.
                            GlyphVector.PrepareGlyph (i);
                        }

                        xChange = (float)cbox.X - (float)oldP.X;
                        yChange = (float)cbox.Y - (float)oldP.Y;

                        if (noLetterSpace) {
                            if (Vertical) {
                                yChange += sp;
                            }
                            else {
                                xChange += sp;
                            }
                        }
                        else if (Vertical) {
                            yChange += xDelta + sp;
                        }
                        else {
                            xChange += xDelta + sp;
                        }

                        x += xChange;
                        y += yChange;

                        pointArray[i] = new PointF (x, y);

                        oldP = cbox;
                    }

                    // New positions are written only after all advances are read, so each advance
                    // uses the original spacing.
                    for (l = 1; l <= count; l++) {
                        GlyphVector.SetGlyphPosition (l, pointArray[l]);
                    }
                }
            }


            if (Vertical) {
                num1.Y = num1.Y + xDelta + sp;
            }
            else {
                num1.X = num1.X + xDelta + sp;
            }
            // Pass two restarts from glyph 0 and reads the positions pass one wrote.
            oldP = GlyphVector.GetGlyphPosition (0);

            x = (float)oldP.X;
            y = (float)oldP.Y;

            if (count > 1 && spaceBetweenChars) {
                for (k = 1; k < count; k++) {
                    PointF p = GlyphVector.GetGlyphPosition (k);

                    bool vertexMark = false;
                    int start = k;
                    int end = k;

                    GlyphMetricsInfo gmi = GlyphVector.GetGlyphMetrics (k);

                    // Extends the run over zero-width or flagged glyphs; the run ends at the first
                    // ordinary glyph or at the last glyph.
                    while (gmi.GetBoundsRect ().Width < 0.01 || gmi.HasFlagC ()) {
                        vertexMark = true;

                        if (k == count - 1) {
                            break;
                        }

                        k++;
                        end++;
                        p = GlyphVector.GetGlyphPosition (k);
                        gmi = GlyphVector.GetGlyphMetrics (k);
                    }

                    if (vertexMark) {
                        int t = end - start;

                        float oldX = (float)oldP.X;
                        float oldY = (float)oldP.Y;

                        // Splits the gap to the run's last glyph, plus spaceAfterChar, evenly over
                        // the run. For example, from X 0 with glyph 1 zero-width and glyph 2 at 10
                        // and spaceAfterChar 4: t is 1, each step is 10/2 + 4/2 = 7, so the glyphs
                        // land at 7 and 14.
                        xChange = (float)(p.X - oldX) / (t + 1);
                        yChange = (float)(p.Y - oldY) / (t + 1);

                        if (Vertical) {
                            yChange += (float)spaceAfterChar / (t + 1);
                        }
                        else {
                            xChange += (float)spaceAfterChar / (t + 1);
                        }

                        for (int j = start; j <= end; j++) {
                            x += xChange;
                            y += yChange;

                            pointArray[j] = new PointF (x, y);
                        }
                    }
                    else {
                        xChange = (float)(p.X - oldP.X);
                        yChange = (float)(p.Y - oldP.Y);

                        if (Vertical) {
                            yChange += (float)spaceAfterChar;
                        }
                        else {
                            xChange += (float)spaceAfterChar;
                        }

                        x += xChange;
                        y += yChange;

                        pointArray[k] = new PointF (x, y);
                    }

                    oldP = p;
                }

                // The end position keeps its original advance after the last glyph.
                PointF pm = GlyphVector.GetGlyphPosition (count);
                x += (float)(pm.X - oldP.X);
                y += (float)(pm.Y - oldP.Y);
                pointArray[count] = new PointF (x, y);

                for (int m = 1; m <= count; m++) {
                    GlyphVector.SetGlyphPosition (m, pointArray[m]);
                }
            }
        }
        catch (Exception e) {
            ExceptionReporter.ReportFailure (e);
        }

        return new PointF (GlyphVector.GetGlyphPosition (count - 1).X - GlyphVector.GetGlyphPosition (0).X + num1.X, GlyphVector.GetGlyphPosition (count - 1).Y - GlyphVector.GetGlyphPosition (0).Y + num1.Y);
    }

    /// <summary>
    /// Scales each position's distance from the first glyph, so the first glyph stays put. For
    /// example, origin (10, 0), a glyph at (20, 0) and ScaleX 2 give (30, 0). The top offset is
    /// scaled too.
    /// </summary>
    internal void ApplyScale (bool inverting)
    {
        if (ScaleX == 1 && ScaleY == 1) {
            return;
        }

        Matrix m = new Matrix ();
        m.Scale (ScaleX, ScaleY);

        if (GlyphVector != null) {
            int c = GlyphVector.GlyphsLength;

            float[] inPoints = GlyphVector.GetGlyphPositions (0, c + 1, null);
            float px = inPoints[0];
            float py = inPoints[1];
            PointF p = default (PointF);

            for (int i = 0; i <= c; i++) {
                float tx = inPoints[2 * i] - px;
                float ty = inPoints[2 * i + 1] - py;

                p.X = px + tx * ScaleX;
                p.Y = py + ty * ScaleY;
                GlyphVector.SetGlyphPosition (i, p);

                // The end position has no glyph, so it gets no transform. A glyph without a
                // transform receives the plain scale matrix.
                if (inverting && i != c) {
                    Matrix psm = GlyphVector.GetGlyphTransform (i);

                    if (psm != null) {
                        psm.Scale (ScaleX, ScaleY);
                        GlyphVector.SetGlyphTransform (i, psm);
                    }
                    else {
                        GlyphVector.SetGlyphTransform (i, m);
                    }
                }
            }

            layoutApplied = false;
            top = new PointF ((float)(top.X * ScaleX), (float)(top.Y * ScaleY));
        }
    }

    /// <summary>
    /// Returns the index of the first glyph whose characters include codePoint, or -1. The
    /// end-of-table check comes after the comparison, so the last entry is still tested.
    /// </summary>
    public int GetSegmentKind (int codePoint)
    {
        int glyphs = GetCount ();

        int count = 0;
        for (int j = 0; j < glyphs; j++) {
            int csCount = ReadBits (j, j);

            for (int i = 0; i < csCount; i++) {
                int cp = CharacterTable[count++];

                if (codePoint == cp) {
                    return j;
                }

                if (count >= CharacterTable.Length) {
                    return -1;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Walks glyphs and CharacterTable from the end backwards and returns the highest glyph index
    /// whose characters include the given code point, or -1 when none does.
    /// </summary>
    public int FindLastGlyphIndex (int glyphIndex)
    {
        int idx;
        int glyphs = GetCount ();

        idx = CharacterTable.Length - 1;

        for (int i = glyphs - 1; i >= 0; i--) {
            int len = ReadBits (i, i);

            for (int j = 0; j < len; j++) {
                int cp = CharacterTable[idx--];

                if (glyphIndex == cp) {
                    return i;
                }

                if (idx < 0) {
                    return -1;
                }
            }
        }

        return -1;
    }

}
