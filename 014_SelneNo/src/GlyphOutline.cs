using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Opt-in serialization: only members marked JsonProperty are saved. GraphicsPath fields are saved
/// through the private SerializablePathData properties below, which convert each path both ways.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class GlyphOutline : IGlyphRun
{
    /// <summary>
    /// The glyphs collection
    /// </summary>
    [JsonProperty]
    private GlyphRun glyphs;
    /// <summary>
    /// Font data used to generate glyph paths
    /// </summary>
    [JsonProperty]
    private GlyphFontData font;
    /// <summary>
    /// Attributed text the glyphs belong to
    /// </summary>
    [JsonProperty]
    private AttributedTextIterator textIterator;
    /// <summary>
    /// List of relative (to font size) generated glyph paths
    /// </summary>
    private GraphicsPath[] generatedPaths;

    /// <summary>
    /// List of generated glyph fill paths
    /// </summary>
    private GraphicsPath[] generatedTransformedPaths;

    /// <summary>
    /// Glyph paths used for the actual bounds
    /// </summary>
    private GraphicsPath[] generatedTransformedPathsFixed;

    /// <summary>
    /// Getter returns null when the array was never built. The setter expects a non-null array and
    /// builds one GraphicsPath per element.
    /// </summary>
    [JsonProperty]
    private SerializablePathData[] GeneratedPaths
    {
        get
        {
            if (generatedPaths == null)
            {
                return null;
            }

            var result = new SerializablePathData[generatedPaths.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = new SerializablePathData(generatedPaths[i]);
            }

            return result;
        }
        set
        {
            var result = new GraphicsPath[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                result[i] = value[i].ToGdiPath();
            }
            generatedPaths = result;
        }
    }

    [JsonProperty]
    private SerializablePathData[] GeneratedTransformedPaths
    {
        get
        {
            if (generatedTransformedPaths == null)
            {
                return null;
            }

            var result = new SerializablePathData[generatedTransformedPaths.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = new SerializablePathData(generatedTransformedPaths[i]);
            }

            return result;
        }
        set
        {
            var result = new GraphicsPath[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                result[i] = value[i].ToGdiPath();
            }
            generatedTransformedPaths = result;
        }
    }

    [JsonProperty]
    private SerializablePathData[] GeneratedTransformedPathsFixed
    {
        get
        {
            if (generatedTransformedPathsFixed == null)
            {
                return null;
            }

            var result = new SerializablePathData[generatedTransformedPathsFixed.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = new SerializablePathData(generatedTransformedPathsFixed[i]);
            }

            return result;
        }
        set
        {
            var result = new GraphicsPath[value.Length];
            for (var i = 0; i < value.Length; i++)
            {
                result[i] = value[i].ToGdiPath();
            }
            generatedTransformedPathsFixed = result;
        }
    }
    /// <summary>
    /// Summary glyph outline
    /// </summary>
    private GraphicsPath cachedOutline;

    [JsonProperty]
    private SerializablePathData CachedOutline
    {
        get
        {
            return new SerializablePathData(cachedOutline);
        }
        set
        {
            cachedOutline = value.ToGdiPath();
        }
    }
    /// <summary>
    /// Tight bounding box
    /// </summary>
    [JsonProperty]
    private RectangleF geometricBounds;
    /// <summary>
    /// Actual bounding box
    /// </summary>
    [JsonProperty]
    private RectangleF actualBounds;
    /// <summary>
    /// Tight bounding box of the text block on the canvas
    /// </summary>
    [JsonProperty]
    private RectangleF textBlockBounds;
    /// <summary>
    /// Font Size used to generate glyph paths
    /// </summary>
    [JsonProperty]
    private float fontSize;
    /// <summary>
    /// Font ascent
    /// </summary>
    [JsonProperty]
    private float fontAscent;
    /// <summary>
    /// Font leading.
    /// </summary>
    [JsonProperty]
    private float leading;
    /// <summary>
    /// True if this block of text fits into specified box with current Text options
    /// </summary>
    [JsonProperty]
    private bool[] fitsTextInBox;
    /// <summary>
    /// Cached glyph origins
    /// </summary>
    [JsonProperty]
    private PointF[] cachedGlyphsMetrics;
    /// <summary>
    /// Final on-canvas glyph positions
    /// </summary>
    [JsonProperty]
    private PointF[] cachedGlyphPositionsInBounds;
    /// <summary>
    /// Cached scaled glyph metrics
    /// </summary>
    [JsonProperty]
    private GlyphPlacement[] cachedScaledGlyphsMetrics;
    /// <summary>
    /// Transforms of the individual glyphs
    /// </summary>
    [JsonProperty]
    private Matrix[] glyphSpecificMatrices;
    /// <summary>
    /// Style of the last measured text block
    /// </summary>
    [JsonProperty]
    private TextDecorationStyle2 textBlockStyle;
    /// <summary>
    /// Debug flag
    /// </summary>
    private static readonly bool isDebugMode;
    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="font"></param>
    /// <param name="FontSize"></param>
    /// <param name="textIterator"></param>
    public GlyphOutline(GlyphRun shape, GlyphFontData font, float FontSize, AttributedTextIterator textIterator)
    {
        glyphs = shape;
        this.font = font;
        fontSize = FontSize;
        this.textIterator = textIterator;

        var effectParameters = new EffectParameters();
        fontAscent = effectParameters.GetEnd();
        leading = effectParameters.GetStart();

        cachedOutline = null;
        int glyphsLength = shape.GlyphsLength;
        // One slot more than there are glyphs: index GlyphsLength holds the end position after the
        // last glyph, which SetGlyphOrigin and GetGlyphPosition accept.
        cachedGlyphPositionsInBounds = new PointF[glyphsLength + 1];
        glyphSpecificMatrices = new Matrix[glyphsLength];
        generatedPaths = new GraphicsPath[glyphsLength];
        generatedTransformedPaths = new GraphicsPath[glyphsLength];
        generatedTransformedPathsFixed = new GraphicsPath[glyphsLength];
        fitsTextInBox = new bool[glyphsLength];
        cachedScaledGlyphsMetrics = new GlyphPlacement[glyphsLength];
        geometricBounds = new RectangleF();
        actualBounds = new RectangleF();
        textBlockBounds = new RectangleF();

        // Every glyph starts visible, so the first outline and bounds include the whole run.
        for (int i = 0; i < glyphsLength; i++)
        {
            fitsTextInBox[i] = true;
        }

        // An empty metrics array makes every glyph fall back to the origin (0, 0) until metrics
        // are supplied.
        cachedGlyphsMetrics = new PointF[0];
    }

    /// <summary>
    /// Font of the glyphs
    /// </summary>
    public IFontFace2 Font
    {
        get
        {
            return font;
        }
    }

    /// <summary>
    /// Font metrics of the glyph run
    /// </summary>
    /// <returns></returns>
    public CultureSettings GetFontMetrics()
    {
        return glyphs.GetCultureSettings();
    }

    /// <summary>
    /// Amount of glyphs
    /// </summary>
    public int GlyphsLength
    {
        get
        {
            return glyphs.GlyphsLength;
        }
    }

    /// <summary>
    /// Complete list of unscaled outlines
    /// </summary>
    public GraphicsPath Outline
    {
        get
        {
            // Returns whatever non-null path is cached; only glyphs marked visible are added when
            // it is built.
            if (cachedOutline != null)
            {
                return cachedOutline;
            }
            cachedOutline = new GraphicsPath();
            for (int i = 0; i < GlyphsLength; i++)
            {
                if (!fitsTextInBox[i])
                {
                    continue;
                }
                var path = GetGlyphPath(i);
                cachedOutline.AddPath(path, false);
            }
            return cachedOutline;
        }
    }

    /// <summary>
    /// Tight bounding box
    /// </summary>
    public RectangleF GeometricBounds
    {
        get
        {
            if (geometricBounds.IsEmpty)
            {
                var path = Outline;
                geometricBounds = path.GetBounds();
            }
            return geometricBounds;
        }
    }
    /// <summary>
    /// Actual bounding box
    /// </summary>
    public RectangleF ActualBounds
    {
        get
        {
            // An empty rectangle means not yet computed, so a run with no visible glyphs
            // regenerates on every read.
            if (actualBounds.IsEmpty)
            {
                GenerateTransformedPaths();
            }

            return actualBounds;
        }
    }

    /// <summary>
    /// Glyph width in UCS
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <returns></returns>
    public int GetGlyphUcsWidth(int glyphIndex)
    {
        return glyphs.GetGlyphUcsWidth(glyphIndex);
    }

    /// <summary>
    /// Get kerning values in order of increasing index of the glyph it is appied to
    /// </summary>
    /// <param name="firstGlyph"></param>
    /// <param name="amount"></param>
    /// <param name="dest"></param>
    /// <returns></returns>
    public int[] GetInterglyphKerningValues(int firstGlyph, int amount, int[] dest)
    {
        return glyphs.GetInterglyphKerningValues(firstGlyph, amount, dest);
    }

    /// <summary>
    /// Glyph metrics
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <returns></returns>
    public GlyphPlacement GetMetric(int glyphIndex)
    {
        // Scaled metrics are cached per glyph; the setters clear the slot when a glyph changes.
        if (cachedScaledGlyphsMetrics[glyphIndex] != null)
        {
            return cachedScaledGlyphsMetrics[glyphIndex];
        }

        PointF glyphPos = new PointF();
        // Only indices inside the metrics array use a stored origin; others keep (0, 0).
        if (cachedGlyphsMetrics.Length - 1 >= glyphIndex)
        {
            glyphPos = cachedGlyphsMetrics[glyphIndex];
        }

        // Reads the glyph's character and then rewinds the iterator to its begin index, so each
        // lookup starts from the same iterator state.
        char letter = textIterator.SetPositionAndGetChar(textIterator.BeginIndex() + glyphIndex);

        // current char
        textIterator.SetCurrentPosition(textIterator.BeginIndex());

        GlyphFontData.PrepareGlyph(font, letter, glyphs, glyphIndex, glyphPos);

        var boundings = new RectangleF();
        var transformedBoundings = new RectangleF(boundings.X * fontSize, boundings.Y * fontSize,
                                                  boundings.Size.Width * fontSize, boundings.Height * fontSize);

        //Spacing for white space
        float LevelUR = 0;
        // The advance is the x distance between this origin and the next one, in font-size units.
        // With origins at 0.0 and 0.6 and fontSize 20, the scaled advance is 12.
        if (cachedGlyphsMetrics.Length - 1 > glyphIndex)
        {
            LevelUR = (float)(cachedGlyphsMetrics[glyphIndex + 1].X - cachedGlyphsMetrics[glyphIndex].X);
        }

        // Line height is ascent plus leading, the same for every glyph.
        cachedScaledGlyphsMetrics[glyphIndex] = new GlyphPlacement(true, LevelUR * fontSize, fontAscent + leading, transformedBoundings, GlyphPlacement.GetKindA());
        return cachedScaledGlyphsMetrics[glyphIndex];
    }
    /// <summary>
    /// Glyph path...
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <returns></returns>
    public GraphicsPath GetGlyphPath(int glyphIndex)
    {
        // Built once per glyph; SetGlyphOrigin, SetGlyphSpecificMatrix and SetGlyphVisible clear
        // the slot.
        if (generatedPaths[glyphIndex] == null)
        {
            PointF glyphPos = new PointF();
            if (cachedGlyphsMetrics.Length - 1 >= glyphIndex)
            {
                glyphPos = cachedGlyphsMetrics[glyphIndex];
            }

            char letter = textIterator.SetPositionAndGetChar(textIterator.BeginIndex() + glyphIndex);

            textIterator.SetCurrentPosition(textIterator.BeginIndex());

            GlyphFontData.PrepareGlyph(font, letter, glyphs, glyphIndex, glyphPos);

            GraphicsPath result = new GraphicsPath();

            Matrix specificMatrix = new Matrix();
            Matrix matrix = GetGlyphTransform(glyphIndex);
            if (matrix != null)
            {
                specificMatrix = matrix.Clone();
            }
            // Paths are kept relative to the font size, so they are scaled up by fontSize here: a
            // 0.5 unit coordinate becomes 6 at size 12.
            specificMatrix.Scale(fontSize, fontSize);
            result.Transform(specificMatrix);
            generatedPaths[glyphIndex] = result;
        }
        return generatedPaths[glyphIndex];
    }
    /// <summary>
    /// Actual glyph + kerning bbox
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <returns></returns>
    public RectangleF GetGlyphBounds(int glyphIndex)
    {
        // A hidden glyph has no fixed path, so its bounds come from an empty path.
        return GetGlyphTransformedPathFixed(glyphIndex).GetBounds();
    }
    /// <summary>
    /// Final on-canvas glyph position
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <returns></returns>
    public PointF GetGlyphPosition(int glyphIndex)
    {
        return cachedGlyphPositionsInBounds[glyphIndex];
    }
    /// <summary>
    /// Glyph positions as x, y pairs
    /// </summary>
    /// <param name="startingGlyph">First glyph to take points into account</param>
    /// <param name="amount">How many glyphs to take into account</param>
    /// <param name="dest">If not null: output array</param>
    /// <returns></returns>
    public float[] GetAdvances(int startingGlyph, int amount, float[] dest)
    {
        if (dest == null)
        {
            // Output is interleaved x, y pairs; a caller-supplied dest must hold at least amount *
            // 2 floats. With startingGlyph 2 and amount 2, dest[0..1] is glyph 2 and dest[2..3] is
            // glyph 3.
            dest = new float[amount * 2];
        }

        for (int i = startingGlyph; i < startingGlyph + amount; i++)
        {
            PointF glyphPos = GetGlyphPosition(i);
            dest[(i - startingGlyph) * 2] = (float)glyphPos.X;
            dest[((i - startingGlyph) * 2) + 1] = (float)glyphPos.Y;
        }

        return dest;
    }
    /// <summary>
    /// Matrix holds transform of the individual glyph
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <returns></returns>
    public Matrix GetGlyphTransform(int glyphIndex)
    {
        return glyphSpecificMatrices[glyphIndex];
    }
    /// <summary>
    /// Glyph fill path
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <returns></returns>
    public GraphicsPath GetGlyphFillPath(int glyphIndex)
    {
        if (generatedTransformedPaths[glyphIndex] == null)
        {
            PointF glyphPos = new PointF();
            if (cachedGlyphsMetrics.Length - 1 >= glyphIndex)
            {
                glyphPos = cachedGlyphsMetrics[glyphIndex];
            }

            char letter = textIterator.SetPositionAndGetChar(textIterator.BeginIndex() + glyphIndex);

            textIterator.SetCurrentPosition(textIterator.BeginIndex());

            GlyphFontData.PrepareGlyph(font, letter, glyphs, glyphIndex, glyphPos);

            Matrix specificMatrix = new Matrix();
            Matrix matrix = GetGlyphTransform(glyphIndex);
            if (matrix != null)
            {
                specificMatrix = matrix.Clone();
            }

            specificMatrix.Scale(fontSize, fontSize);

            generatedTransformedPaths[glyphIndex] = new GraphicsPath();
            generatedTransformedPaths[glyphIndex].Transform(specificMatrix);
        }
        return generatedTransformedPaths[glyphIndex];
    }
    /// <summary>
    /// Get outline path translated by (offset)
    /// </summary>
    /// <param name="offsetX"></param>
    /// <param name="offsetY"></param>
    public GraphicsPath GetOutlineOffset(float offsetX, float offsetY)
    {
        GraphicsPath result = (GraphicsPath)Outline.Clone();
        Matrix matrix = new Matrix();
        matrix.Translate(offsetX, offsetY);
        result.Transform(matrix);
        return result;
    }
    /// <summary>
    /// Manually set glyph on-canvas position, reset cached paths and bounds.
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <param name="pos"></param>
    public void SetGlyphOrigin(int glyphIndex, PointF pos)
    {
        // glyphIndex may range from 0 to GlyphsLength; GlyphsLength is the end position.
        cachedGlyphPositionsInBounds[glyphIndex].X = (float)pos.X;
        cachedGlyphPositionsInBounds[glyphIndex].Y = (float)pos.Y;

        //when glyph moves, text is deconstructed, and cached paths should be regenerated
        cachedOutline = null;

        geometricBounds = new RectangleF();
        actualBounds = new RectangleF();
        textBlockBounds = new RectangleF();

        //setting end position moves no glyph, so paths do not need to be removed
        if (glyphIndex != GlyphsLength)
        {
            generatedPaths[glyphIndex] = null;
            generatedTransformedPaths[glyphIndex] = null;
            generatedTransformedPathsFixed[glyphIndex] = null;
            cachedScaledGlyphsMetrics[glyphIndex] = null;
        }
    }
    /// <summary>
    /// Apply matrix to individual glyph
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <param name="m"></param>
    public void SetGlyphSpecificMatrix(int glyphIndex, Matrix m)
    {
        // The matrix is stored as given, not copied.
        glyphSpecificMatrices[glyphIndex] = m;

        cachedOutline = null;
        geometricBounds = new RectangleF();

        //matrix does not affect glyphs fit - text is deconstructed, no need to recalc
        generatedPaths[glyphIndex] = null;
        generatedTransformedPaths[glyphIndex] = null;
        generatedTransformedPathsFixed[glyphIndex] = null;
        cachedScaledGlyphsMetrics[glyphIndex] = null;

        textBlockBounds = new RectangleF();
        actualBounds = new RectangleF();
    }
    /// <summary>
    /// Mark when glyph should be displayed and participate in the geometric and outline bbox generation
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <param name="fits"></param>
    public void SetGlyphVisible(int glyphIndex, bool fits)
    {
        // No change in visibility keeps all caches intact.
        if (fits == this.fitsTextInBox[glyphIndex])
        {
            return;
        }
        this.fitsTextInBox[glyphIndex] = fits;

        cachedOutline = null;
        geometricBounds = new RectangleF();

        generatedTransformedPaths[glyphIndex] = null;
        generatedTransformedPathsFixed[glyphIndex] = null;
        generatedPaths[glyphIndex] = null;
        cachedScaledGlyphsMetrics[glyphIndex] = null;

        textBlockBounds = new RectangleF();
        actualBounds = new RectangleF();
    }
    /// <summary>
    /// Check if glyph is displayed and participates in the bbox generation
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <returns></returns>
    public bool IsGlyphVisible(int glyphIndex)
    {
        return this.fitsTextInBox[glyphIndex];
    }
    /// <summary>
    /// Tight text block bounds
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public RectangleF GetSubsetBounds(AttributedTextIterator text)
    {
        // Moves the iterator to the first character so the style attribute is read from the start
        // of the block.
        text.First();
        TextDecorationStyle2 style = (TextDecorationStyle2)text.GetAttributeValue(StringDecoder.DecodeString(313132748));

        //same style as before: cached bounds stay valid
        if (TextDecorationStyle2.AreEquivalent(style, textBlockStyle))
        {
            return textBlockBounds;
        }

        // A missing or invisible style returns an empty box and leaves the cached style and bounds
        // untouched.
        if (style == null)
        {
            return default(RectangleF);
        }

        if (!style.GetVisible())
        {
            return default(RectangleF);
        }

        // A copy is stored so later changes to the caller's style object do not alter the
        // equivalence check above.
        textBlockStyle = new TextDecorationStyle2(style);

        GraphicsPath gp = null;
        // Only a fill paint makes the cached outline count toward the block bounds.
        if (style.GetFillPaint() != null)
        {
            gp = Outline;
            textBlockBounds = gp.GetBounds();
        }

        style.GetStrokeStroke();
        style.GetStrokePaint();

        if (textBlockBounds.IsEmpty)
        {
            return default(RectangleF);
        }

        // A box with zero width or height is reported as empty.
        if (textBlockBounds.Width == 0 || textBlockBounds.Height == 0)
        {
            textBlockBounds = new RectangleF();
        }
        return textBlockBounds;
    }
    /// <summary>
    /// Only valid and present glyphs
    /// </summary>
    /// <param name="glyphIndex"></param>
    /// <returns></returns>
    public GraphicsPath GetGlyphTransformedPathFixed(int glyphIndex)
    {
        // Regenerates the whole run only for a visible glyph whose slot is empty; hidden glyphs
        // never trigger it.
        if (generatedTransformedPathsFixed[glyphIndex] == null && fitsTextInBox[glyphIndex])
        {
            GenerateTransformedPaths();
        }

        // Never returns null: a missing path yields a new empty path.
        return generatedTransformedPathsFixed[glyphIndex] != null ? generatedTransformedPathsFixed[glyphIndex] : new GraphicsPath();
    }
    /// <summary>
    /// Debug flag
    /// </summary>
    internal static bool IsDebugMode()
    {
        return isDebugMode;
    }
    /// <summary>
    /// Generate cached glyph paths, cached actual bounds, actual boundaries (bounding box + kerning) for all glyphs
    /// </summary>
    private void GenerateTransformedPaths()
    {
        GraphicsPath[] tmppath = new GraphicsPath[GlyphsLength];
        bool[] isOverlapped = new bool[GlyphsLength];
        // Starting at -1 lets the first visible glyph set both maxima, even with a zero-sized box.
        float maxWidth = -1f;
        float maxHeight = -1f;

        for (int i = 0; i < GlyphsLength; i++)
        {
            // Hidden glyphs keep a null slot and are skipped both in the union and in the filler
            // pass.
            if (!fitsTextInBox[i])
            {
                tmppath[i] = null;
                continue;
            }

            Matrix matrix = GetGlyphTransform(i);

            var placement = GetMetric(i);
            // Placement values were scaled by fontSize in GetMetric; dividing by fontSize brings
            // them back to font-size units before the glyph's matrix and scale are applied.
            float dx = (-fontAscent) / fontSize;
            float dy = placement.levelX / fontSize;
            float ux = placement.levelY / fontSize;
            RectangleF bounds = new RectangleF(0, dx, dy, ux);

            //empty glyph
            if ((bounds.Width <= 0) && (bounds.Height <= 0))
            {
                if (i > 0)
                {
                    // Overlapped with the previous glyph
                    isOverlapped[i] = isOverlapped[i - 1];
                }
                else
                {
                    isOverlapped[i] = true;
                }
            }
            else
            {
                PointF topLeft = new PointF(bounds.X, bounds.Y);
                PointF bottomRight = new PointF(bounds.Width, bounds.Y);
                PointF topRight = new PointF(bounds.X, bounds.Height);

                var calcPos = GetGlyphPosition(i);

                Matrix matrixToScale = new Matrix();
                if (matrix != null)
                {
                    matrixToScale = matrix.Clone();
                }
                matrixToScale.Scale(fontSize, fontSize);
                tmppath[i] = new GraphicsPath();
                tmppath[i].AddRectangle(bounds);
                tmppath[i].Transform(matrixToScale);

                //transform points
                PointF[] corners = { topLeft, bottomRight, topRight };
                matrixToScale.TransformPoints(corners);
                PointF transformedTopLeft = corners[0], transformedBottomRight = corners[1];
                PointF transformedTopRight = corners[2];

                var dWidth = transformedTopLeft.X - transformedBottomRight.X;
                var x2 = transformedTopLeft.X - transformedTopRight.X;
                var dHeight = transformedTopLeft.Y - transformedBottomRight.Y;
                var y2 = transformedTopLeft.Y - transformedTopRight.Y;

                // The 0.001 tolerance treats the glyph as turned a quarter turn when its scaled
                // corners line up on one axis; such glyphs are kept out of the overlap flag, so
                // only they later get a filler rectangle.
                if ((Math.Abs(dWidth) < 0.001 && Math.Abs(y2)
                             < 0.001) || (Math.Abs(x2) < 0.001 && Math.Abs(dHeight) < 0.001))
                {   // Rotated by 90 deg                        
                    // Skip overlapping detection.
                    isOverlapped[i] = false;
                }
                else
                {
                    isOverlapped[i] = true;
                }

                RectangleF currentBounds = tmppath[i].GetBounds();
                if (currentBounds.Width > maxWidth)
                {
                    maxWidth = currentBounds.Width;
                }

                if (currentBounds.Height > maxHeight)
                {
                    maxHeight = currentBounds.Height;
                }
            }
        }

        var unitedPath = new GraphicsPath();
        for (int i = 0; i < GlyphsLength; i++)
        {
            if (tmppath[i] == null)
            {
                continue;
            }

            unitedPath.AddPath(tmppath[i], false);
        }

        //actual area we need
        actualBounds = unitedPath.GetBounds();

        //bounding box is intersected
        if (actualBounds.Height < maxHeight * 1.5)
        {
            float shift = 0f;
            for (int i = 0; i < GlyphsLength; i++)
            {
                float carried = shift;
                shift = 0f;
                if (!isOverlapped[i] && tmppath[i] != null)
                {
                    RectangleF cur = tmppath[i].GetBounds();

                    var x = cur.X;
                    var w = cur.Width;
                    if (i < GlyphsLength - 1 && tmppath[i + 1] != null)
                    {
                        RectangleF next = tmppath[i + 1].GetBounds();
                        if (next.X > x)
                        {
                            var dNextW = next.X - x;
                            // When the next glyph starts within 15% of this glyph's width, the
                            // width grows by half the gap difference so neighbours meet midway.
                            // With width 10 and the next glyph 11 further on, d is 0.5 and the
                            // width becomes 10.5.
                            if (dNextW < w * 1.15 && dNextW > w * 0.85)
                            {
                                var d = (dNextW - w) * 0.5f;
                                w += d;
                                shift = d;
                            }
                        }
                    }

                    tmppath[i].AddRectangle(new RectangleF((float)(x - carried), (float)actualBounds.Y,
                                        (float)(w + carried), (float)actualBounds.Height));
                }
            }
        }
        else if (actualBounds.Width < maxWidth * 1.5)
        {
            float shift = 0f;
            for (int i = 0; i < GlyphsLength; i++)
            {
                float carried = shift;
                shift = 0f;
                if (!isOverlapped[i] && tmppath[i] != null)
                {
                    RectangleF cur = tmppath[i].GetBounds();

                    var levelY = cur.Y;
                    var dHeight = cur.Height;
                    if (i < GlyphsLength - 1 && tmppath[i + 1] != null)
                    {
                        RectangleF next = tmppath[i + 1].GetBounds();
                        if (next.Y > levelY)
                        {
                            var dNextH = next.Y - levelY;
                            if (dNextH < dHeight * 1.15 && dNextH > dHeight * 0.85)
                            {
                                var d = (dNextH - dHeight) * 0.5f;
                                dHeight += d;
                                shift = d;
                            }
                        }
                    }

                    tmppath[i].AddRectangle(new RectangleF((float)actualBounds.X, (float)(levelY - carried),
                                         (float)actualBounds.Width, (float)(dHeight + carried)));
                }
            }
        }
        //update generated transformed paths
        Array.Copy(tmppath, 0, generatedTransformedPathsFixed, 0, GlyphsLength);
    }
}
