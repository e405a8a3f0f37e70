/*
 * Turns glyph indices or text into vector paths on a new GarmenixCanvas translated to a start
 * point. Both render methods load the TrueType font named by the text state and build one
 * GarmenixPath per resolvable glyph through the shared ValueObjectBase overload. They add the
 * paths to the canvas in order; RenderText takes its glyphs from a FindAll lookup on the font
 * layout. Each glyph's x offset accumulates pair kerning plus a scaled width term for the previous
 * glyph. Any failure is logged, and the canvas is returned with only the paths added before it.
 */
using System;

internal static class GlyphPathRenderer
{
    public static Aspose.Rendering.GarmenixCanvas RenderGlyphs(int[] glyphIndices, TextFont textState, float size, PenStyle2 pen, BrushBase brush, System.Drawing.PointF startPoint)
    {
        Aspose.Rendering.GarmenixCanvas retVal = new Aspose.Rendering.GarmenixCanvas();
        // The 2x2 part of the transform is the identity, so the canvas only translates its glyph
        // paths to startPoint.
        retVal.akwv(new Transform2D(1f, 0f, 0f, 1f, startPoint.X, startPoint.Y));

        try
        {
            DocumentBase font = DocumentBase.FromHandle(FontDescriptor2.Load(textState.akeb().coof(), FontFormat.TTF));
            Aspose.Rendering.GarmenixPath[] latinGlyphs = createGlyphPaths(glyphIndices, font, size, pen, brush);
            for (int i = 0; i < latinGlyphs.Length; i++)
            {
                retVal.qoz(latinGlyphs[i]);
            }
        }
        catch (Exception e)
        {
            // Exceptions are logged at Error level and swallowed, so callers always get a canvas,
            // possibly empty.
            Log2.btzy(textState.akeh() + StringTable.GetString(1522931367) + e.Message, LogLevel.Error);
        }

        return retVal;
    }

    public static float GetScaleFactor(TextFont textState)
    {
        DocumentBase font = DocumentBase.FromHandle(FontDescriptor2.Load(textState.akeb().coof(), FontFormat.TTF));
        // Multiplies a value from the font's table directory by akei() and divides by the style's
        // ptd() value. The float cast keeps this from being integer division.
        return ((TrueTypeFont)font).GetTableDirectory().cgzu().csrr() * textState.akei() / (float)font.GetStyle().ptd();
    }

    public static Aspose.Rendering.GarmenixCanvas RenderText(string text, TextFont textState, float size, PenStyle2 pen, BrushBase brush, System.Drawing.PointF startPoint)
    {
        Aspose.Rendering.GarmenixCanvas retVal = new Aspose.Rendering.GarmenixCanvas();
        retVal.akwv(new Transform2D(1f, 0f, 0f, 1f, startPoint.X, startPoint.Y));

        try
        {
            DocumentBase font = DocumentBase.FromHandle(FontDescriptor2.Load(textState.akeb().coof(), FontFormat.TTF));
            Aspose.Rendering.GarmenixPath[] latinGlyphs = createGlyphPaths(text, font, size, pen, brush);
            for (int i = 0; i < latinGlyphs.Length; i++)
            {
                retVal.qoz(latinGlyphs[i]);
            }
        }
        catch (Exception e)
        {
            Log2.btzy(textState.akeh() + StringTable.GetString(1522931367) + e.Message, LogLevel.Error);
        }

        return retVal;
    }

    private static Aspose.Rendering.GarmenixPath[] createGlyphPaths(int[] glyphIndices, IReportBuilder font, double size, PenStyle2 pen, BrushBase brush)
    {
        // Indices are wrapped as UIntValue so the index entry point can share the ValueObjectBase
        // overload with the text path.
        ValueObjectBase[] ss = new ValueObjectBase[glyphIndices.Length];
        for (int j = 0; j < ss.Length; j++)
        {
            ss[j] = new UIntValue((uint)glyphIndices[j]);
        }
        return createGlyphPaths(ss, font, size, pen, brush);
    }

    private static Aspose.Rendering.GarmenixPath[] createGlyphPaths(string text, IReportBuilder font, double size, PenStyle2 pen, BrushBase brush)
    {
        return createGlyphPaths(font.GetLayout().FindAll(StringTable.GetString(1522885543)), font, size, pen, brush);
    }

    private static Aspose.Rendering.GarmenixPath[] createGlyphPaths(ValueObjectBase[] glyphs, IReportBuilder font, double size, PenStyle2 pen, BrushBase brush)
    {
        // previous and previousKerning carry state across iterations. previousAdvance is the y
        // offset and stays 0 throughout.
        ValueObjectBase previous = null;
        double previousKerning = 0;
        double previousAdvance = 0;

        Aspose.Rendering.GarmenixPath[] retVal = new Aspose.Rendering.GarmenixPath[glyphs.Length];
        int z = 0;
        foreach (ValueObjectBase glyph in glyphs)
        {
            // Null glyphs and glyphs with no layout definition get no path, which leaves unused
            // trailing slots in retVal.
            if ((object)glyph != null)
            {
                Drawable glyphDef = font.GetLayout().Find(glyph);
                if (glyphDef == null)
                {
                    continue;
                }

                Aspose.Rendering.GarmenixPath gp = new Aspose.Rendering.GarmenixPath();
                gp.ayjh(brush);
                gp.ayjf(pen);

                IDrawingWriter data = new ElementDispatcher(new PathBuilder(gp));
                double kern = 0;
                // The first drawn glyph gets no offset. A later glyph adds the kerning for the
                // (previous, glyph) pair times size, plus translateGlyphWidthTextUnits of the
                // previous glyph's ptg value. For example, size 12, kerning -0.05, ptg 600 and
                // GetRotation 1000 give -0.6 + 7.2 = 6.6.
                if ((object)previous != null)
                {
                    kern = font.GetStyle().axck(previous, glyph) * size;
                    kern += translateGlyphWidthTextUnits(font.GetStyle().ptg(previous), glyphDef.GetRotation(), size);
                }

                previousKerning += kern;

                // Scales by size, negates the y scale, and translates x by the running offset.
                var transform = new AffineMatrix3(new double[] { size, 0d, 0d, -size, previousKerning, previousAdvance });
                data.WriteObjectWithOptions(font, glyph, transform);
                retVal[z++] = gp;
            }
            // Only null and drawn glyphs reach this line, because continue skips it. A glyph
            // without a definition leaves previous unchanged, while a null glyph clears it so the
            // next glyph gets no kerning.
            previous = glyph;
        }
        // The array is shrunk to the z paths actually built; for example, 5 glyphs with one
        // missing give 4 paths.
        if (z < retVal.Length)
        {
            System.Array.Resize(ref retVal, z);
        }
        return retVal;
    }

    private static double translateGlyphWidthTextUnits(double glyphWidth, int metricWidth, double size)
    {
        // Converts a width in font units to output units: 600 / 1000 * 12 = 7.2.
        return glyphWidth / metricWidth * size;
    }
}
