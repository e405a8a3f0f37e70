/// <summary>
/// Holds the metrics of a font face built from an image chunk. Plain metrics are stored through
/// setters. The bounds quad, the transform and the sample count are derived lazily from the chunk's
/// raw value, each created once under a lock. A TypeDescriptor source gets fixed defaults instead.
/// ScaleX and ScaleY cache two of the quad's values. MeasureText resolves each character to a glyph
/// advance and scales the sum by font size per 1000 units.
/// </summary>
internal sealed class FontFace : ImageProcessingBase {
    private ImageChunk source;
    private uint sampleCount;
    private Quad codec;
    private AffineTransform palette;
    private string familyName;
    private string styleName;
    private string postScriptName;
    private double ascender;
    private double descender;
    private double lineGap;
    private double capHeight;
    private double italicAngle;
    private double underlinePosition;
    private double underlineThickness;

    private object codecLock = new object();
    private object paletteLock = new object();

    /// <summary>
    /// double.MinValue means "not read yet". These caches are not locked and are not cleared when
    /// CurrentCodec replaces the quad, so they keep whatever the quad held at the first read.
    /// </summary>
    internal double CachedBoundsMaxX = double.MinValue;
    internal double CachedBoundsMinY = double.MinValue;

    internal FontFace(ImageChunk chunk)
    {
        source = chunk;
    }

    internal string GetFamilyName()
    {
        return familyName;
    }

    internal void SetFamilyName(string value)
    {
        familyName = value;
    }

    internal string GetStyleName()
    {
        return styleName;
    }

    internal void SetStyleName(string value)
    {
        styleName = value;
    }

    public string GetPostScriptName()
    {
        return postScriptName;
    }

    internal void SetPostScriptName(string value)
    {
        postScriptName = value;
    }

    public double GetAscender()
    {
        return ascender;
    }

    internal void SetAscender(double value)
    {
        ascender = value;
    }

    public double GetDescender()
    {
        return descender;
    }

    internal void SetDescender(double value)
    {
        descender = value;
    }

    public double GetLineGap()
    {
        return lineGap;
    }

    internal void SetLineGap(double value)
    {
        lineGap = value;
    }

    public double GetCapHeight()
    {
        return capHeight;
    }

    internal void SetCapHeight(double value)
    {
        capHeight = value;
    }

    public double GetItalicAngle()
    {
        return italicAngle;
    }

    internal void SetItalicAngle(double value)
    {
        italicAngle = value;
    }

    public override double ScaleX()
    {
        if (CachedBoundsMaxX == double.MinValue)
        {
            CachedBoundsMaxX = GetCurrentCodec().GetFourthValue();
        }

        return CachedBoundsMaxX;
    }

    public override double ScaleY()
    {
        if (CachedBoundsMinY == double.MinValue)
        {
            CachedBoundsMinY = GetCurrentCodec().GetSecondValue();
        }

        return CachedBoundsMinY;
    }

    public double GetUnderlinePosition()
    {
        return underlinePosition;
    }

    internal void SetUnderlinePosition(double value)
    {
        underlinePosition = value;
    }

    public double GetUnderlineThickness()
    {
        return underlineThickness;
    }

    internal void SetUnderlineThickness(double value)
    {
        underlineThickness = value;
    }

    public override Quad GetCurrentCodec()
    {
        if (codec == null)
        {
            // The outer null check avoids taking the lock once the quad exists. The inner check
            // stops a second thread that was waiting on the lock from building it again.
            lock (codecLock)
            {
                if (codec == null)
                {
                    if (source is TypeDescriptor)
                    {
                        codec = new Quad();
                    }
                    else
                    {
                        // Takes the first four bounds values, in order, as the quad's components.
                        codec = new Quad(source.GetRawValue().GetBounds().GetValues()[0],
                            source.GetRawValue().GetBounds().GetValues()[1],
                            source.GetRawValue().GetBounds().GetValues()[2],
                            source.GetRawValue().GetBounds().GetValues()[3]);
                    }
                }
            }
        }

        return codec;
    }

    internal override void CurrentCodec(Quad value)
    {
        codec = value;
    }

    public override AffineTransform GetPalette()
    {
        if (palette == null)
        {
            lock (paletteLock)
            {
                if (palette == null)
                {
                    if (source is TypeDescriptor)
                    {
                        palette = new AffineTransform();
                    }
                    else
                    {
                        // Non-descriptor sources take their transform from the raw value's matrix
                        // elements. Descriptor sources get a default-constructed transform.
                        palette = new AffineTransform(source.GetRawValue().GetMatrix().GetElements());
                    }
                }
            }
        }

        return palette;
    }

    internal override void Palette(AffineTransform value)
    {
        palette = value;
    }

    public override uint SampleCount()
    {
        // Zero means "not computed". This check shares codecLock with the quad, so computing the
        // sample count and the quad never overlap.
        if (sampleCount == 0)
        {
            lock (codecLock)
            {
                if (sampleCount == 0u)
                {
                    if (source is TypeDescriptor)
                    {
                        sampleCount = 1000u;
                    }
                    else
                    {
                        // The count is the truncated reciprocal of the first matrix element. For
                        // example, 0.25 gives 4 and 0.3 gives 3.33, which truncates to 3. An
                        // element above 1 truncates to 0, so the check stays true and the value is
                        // recomputed on every call.
                        sampleCount = (uint)(1.0 / source.GetRawValue().GetMatrix().GetElements()[0]);
                    }
                }
            }
        }

        return sampleCount;
    }

    public override void SampleCount(uint value)
    {
        sampleCount = value;
    }

    internal override int ResolveKeyId(GlyphBase key)
    {
        // String keys are hashed by their text, so separate key objects with the same name resolve
        // to the same id. Other keys use their own hash code.
        var stringKey = key as StringKey;
        if (stringKey != null)
        {
            return stringKey.GetValue().GetHashCode();
        }

        return key.GetHashCode();
    }

    public override double GetRegisteredScale(GlyphBase key)
    {
        // A base result of 0 means no registered value. For non-descriptor sources the glyph's
        // advance is then looked up in the chunk. Otherwise the 0 is returned.
        double distance = base.GetRegisteredScale(key);
        if (distance == 0 && !(source is TypeDescriptor))
        {
            CachedPage glyphMetrics = source.FindItem(key);
            if (glyphMetrics is object)
            {
                return glyphMetrics.GetAdvance();
            }
        }
        return distance;
    }

    public override double MeasureText(string text, double fontSize)
    {
        char c;
        int i, j;
        string name;
        double result = 0;

        // The cast runs even for descriptor sources, so the base descriptor must be a
        // CmapGlyphMapper in every case.
        var nameToCodeMap = ((CmapGlyphMapper)source.GetBaseDescriptor()).GetNameToCodeMap();

        bool useDescriptor = source is TypeDescriptor;
        FontFace glyph = useDescriptor
        ? (FontFace)source.GetFace()
        : null;

        for (i = 0; i < text.Length; i++)
        {
            c = text[i];

            double ww;
            CachedPage hwg;
            int count = UnicodeData.GetInstance().GetNameCount(c);
            // Tries each Unicode name of the character in turn and keeps only the first one that
            // resolves to an advance. A character with no resolving name adds nothing to the
            // width.
            for (j = 0; j < count; j++)
            {
                name = UnicodeData.GetInstance().GetName((uint)c, j);

                if (useDescriptor)
                {
                    // On the descriptor path a zero scale means the name is unknown, so the next
                    // name is tried. The name-to-code map is never consulted on this path.
                    ww = glyph.GetRegisteredScale(new StringKey(name));
                    if (ww == 0)
                    {
                        continue;
                    }
                    result += ww;
                    break;
                }

                if (nameToCodeMap.ContainsKey(name))
                {
                    int code = nameToCodeMap[name];
                    hwg = source.FindItem(new PackedColor((uint)code));
                    if (hwg != null)
                    {
                        result += hwg.GetAdvance();
                        break;
                    }
                }
            }
        }

        // Advances are in 1/1000 units. For example, advances summing to 1500 at font size 12 give
        // 1500 * 12 / 1000 = 18.
        return (result * fontSize) / 1000.0;
    }
}
