/// <summary>
/// Builds vector outlines for a run of glyphs from a TrueType font file. Each BuildTextBlock
/// overload opens the font that fontRef names, turns its input into GlyphBase values and hands them
/// to the core BuildGlyphShapes. That method renders each glyph into a CompositeShape placed along
/// a running x offset. The shapes are collected in a ShapeGroup2 translated by worldOffset. Load or
/// render failures are logged and the group is returned anyway, while GetFontScale lets such errors
/// reach its caller.
/// </summary>
internal static class TextLayoutHelper
{
    public static ShapeGroup2 BuildTextBlock(int[] glyphIndexes, FontSpec fontRef, float fontSize, StrokeStyle strokeStyle, BrushDescriptor strokePaint, System.Drawing.PointF worldOffset)
    {
        ShapeGroup2 group = new ShapeGroup2();
        // The transform is an identity scale with a pure translation, so glyph coordinates are
        // only shifted by worldOffset.
        group.SetRenderTransform(new TransformMatrix(1f, 0f, 0f, 1f, worldOffset.X, worldOffset.Y));
        try
        {
            // All shapes are built before any is added, so a failure while building leaves the
            // group empty.
            DocumentBase document = DocumentBase.Open(FontFile.Load(fontRef.TrueTypeFont.FileName, FontFormat.TTF));
            CompositeShape[] shapes = BuildGlyphShapes(glyphIndexes, (DataSource)document, fontSize, strokeStyle, strokePaint);
            for (int i = 0; i < shapes.Length; i++)
            {
                group.AddChild(shapes[i]);
            }
        }
        catch (System.Exception ex)
        {
            TraceHub.TraceInfo(fontRef.FamilyName + StringDecoder.DecodeString(312691327) + ex.Message, LogLevel.Error);
        }

        return group;
    }

    public static float GetFontScale(FontSpec fontRef)
    {
        DocumentBase document = DocumentBase.Open(FontFile.Load(fontRef.TrueTypeFont.FileName, FontFormat.TTF));
        // Multiplies a value read from the font by fontRef.SizePoints and divides by a value from
        // its mode. There is no catch here, unlike in BuildTextBlock, so load errors propagate.
        return ((FontFile5)(object)document).__nbbeb583b77494f4af8a3e378().bpcj().cgow() * fontRef.SizePoints / (float)document.GetMode().__n23c0f4dd0db7beb83ca35d82();
    }

    public static ShapeGroup2 BuildTextBlock(string text, FontSpec fontRef, float fontSize, StrokeStyle strokeStyle, BrushDescriptor strokePaint, System.Drawing.PointF worldOffset)
    {
        ShapeGroup2 group = new ShapeGroup2();
        group.SetRenderTransform(new TransformMatrix(1f, 0f, 0f, 1f, worldOffset.X, worldOffset.Y));
        try
        {
            DocumentBase document = DocumentBase.Open(FontFile.Load(fontRef.TrueTypeFont.FileName, FontFormat.TTF));
            CompositeShape[] shapes = BuildGlyphShapes(text, (DataSource)document, fontSize, strokeStyle, strokePaint);
            for (int i = 0; i < shapes.Length; i++)
            {
                group.AddChild(shapes[i]);
            }
        }
        catch (System.Exception ex)
        {
            TraceHub.TraceInfo(fontRef.FamilyName + StringDecoder.DecodeString(312691327) + ex.Message, LogLevel.Error);
        }

        return group;
    }

    private static CompositeShape[] BuildGlyphShapes(int[] glyphIndexes, DataSource ttfParser, double fontSize, StrokeStyle strokeStyle, BrushDescriptor strokePaint)
    {
        GlyphBase[] glyphs = new GlyphBase[glyphIndexes.Length];
        for (int i = 0; i < glyphs.Length; i++)
        {
            // Each index becomes a PackedColor through a uint cast, which in the default unchecked
            // context turns -1 into 4294967295.
            glyphs[i] = new PackedColor((uint)glyphIndexes[i]);
        }

        return BuildGlyphShapes(glyphs, ttfParser, fontSize, strokeStyle, strokePaint);
    }

    private static CompositeShape[] BuildGlyphShapes(string text, DataSource ttfParser, double fontSize, StrokeStyle strokeStyle, BrushDescriptor strokePaint)
    {
        // The glyph list comes from the parser's entry collection via FindEntries and is then laid
        // out by the shared overload.
        IEntryCollection entries = ttfParser.AsHqv();
        GlyphBase[] characterCodes = entries.FindEntries(StringDecoder.DecodeString(312491848));
        return BuildGlyphShapes(characterCodes, ttfParser, fontSize, strokeStyle, strokePaint);
    }

    private static CompositeShape[] BuildGlyphShapes(GlyphBase[] characterCodes, DataSource ttfParser, double fontSize, StrokeStyle strokeStyle, BrushDescriptor strokePaint)
    {
        // The array is sized for every input entry. count tracks the glyphs actually rendered, and
        // the array is trimmed to that count at the end.
        CompositeShape[] shapes = new CompositeShape[characterCodes.Length];
        GlyphBase previous = null;
        double offsetX = 0.0;
        CachedPage page;
        double offsetY = 0.0;
        int count = 0;
        foreach (GlyphBase current in characterCodes)
        {
            // A null entry breaks the run. The next glyph gets no advance from a predecessor and
            // is drawn at the current offsetX.
            if (current == null)
            {
                previous = null;
                continue;
            }

            page = ttfParser.AsHqv().GetEntryStream(current);
            // An entry without a stream is skipped and previous is left unchanged, so the next
            // glyph's advance is measured from the last rendered glyph.
            if (page == null)
            {
                continue;
            }

            CompositeShape shape = new CompositeShape();
            shape.SetBrush(strokePaint);
            shape.SetPen(strokeStyle);
            RenderableBase renderable = new RegionOperation2(new GraphicsPathBuilder2(shape));
            double advance = 0.0;
            // The first glyph stays at the current offset. Later glyphs add the GetMode pair term
            // times fontSize, plus the previous glyph's value from __nafcf0a7626c1bb172cfd1a03,
            // scaled through ScaleToFontSize with page.cokz() as units per em.
            if (previous != null)
            {
                advance = ttfParser.GetMode().__n4abf02022c8defe592e29a9f(previous, current) * fontSize;
                advance += ScaleToFontSize(ttfParser.GetMode().__nafcf0a7626c1bb172cfd1a03(previous), page.cokz(), fontSize);
            }

            offsetX += advance;
            // Scales by fontSize and negates y to turn the font's upward axis downward for
            // drawing, then translates by offsetX. offsetY stays 0, so every glyph shares one
            // baseline.
            AffineTransform transform = new AffineTransform(new double[] { fontSize, 0.0, 0.0, -fontSize, offsetX, offsetY });
            renderable.Render(ttfParser, current, transform);
            shapes[count++] = shape;
            previous = current;
        }

        if (count < shapes.Length)
        {
            System.Array.Resize(ref shapes, count);
        }

        return shapes;
    }

    private static double ScaleToFontSize(double advanceWidth, int unitsPerEm, double fontSize)
    {
        // The double numerator makes this floating-point division: a value of 1024 over 2048 units
        // at size 12 gives 6.
        return advanceWidth / unitsPerEm * fontSize;
    }
}
