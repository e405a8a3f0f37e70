/*
 * Wraps an XPS Glyphs record as a drawable element, reading render transform, clip, fill, font
 * size, origin, style, font source and text from it on first use and caching them in fields. Start
 * and end points are computed together on first request, by measuring the text with the resolved
 * font and offsetting from the transformed origin. As an instance factory it serves EntryBundle
 * and CadRecordBase. CanCreate rejects text whose transform-scaled font size is below 0.18, and
 * Create builds either a bundle holding a copied element or a text entity record. Both paths
 * subtract ShiftPoint from the origin and append the caller's matrix to a render transform.
 */
using System;
using System.IO;

internal sealed class GlyphsElement : ElementBase2, IInstanceFactory
{
    private ShapeGroup clip;
    private Brush3 fill;
    /// <summary>
    /// Null means the style has not been derived yet; GetFontStyle fills it once.
    /// </summary>
    private FontStyle3? fontStyle;
    private string fontSource;
    private string unicodeText;
    private Transform2 renderTransform;
    private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Glyphs glyphs;
    private Vector3D2 endPoint;
    private Vector3D2 startPoint;
    private Vector3D2 shiftPoint;
    /// <summary>
    /// NaN marks "not yet read" for these three; a NaN stored in the record itself is therefore
    /// re-read on every call.
    /// </summary>
    private float fontSize = float.NaN;
    private double originX = double.NaN;
    private double originY = double.NaN;
    internal GlyphsElement(ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Glyphs glyphs, TreeNode8 parent)
        : base(parent)
    {
        // The record is required, but parent may be null, as CreateBundle passes.
        if (glyphs == null) { throw new ArgumentNullException(ResourceStrings2.GetString(-923397946)); }

        this.glyphs = glyphs;
    }

    /// <summary>Shift that is subtracted from the first glyph point.</summary>
    public Vector3D2 ShiftPoint
    {
        get
        {
            return this.shiftPoint;
        }
        set
        {
            this.shiftPoint = value;
        }
    }

    /// <summary>Get RenderTransformation.</summary>
    public override Transform2 GetRenderTransform()
    {
        // The string form wins over the GlyphsRenderTransform object. If the string fails to
        // parse, the field stays null, so this returns null and re-parses on the next call. Only
        // when both sources are absent is a default Transform2 cached.
        if (this.renderTransform == null)
        {
            if (!string.IsNullOrEmpty(this.glyphs.RenderTransform))
            {
                TransformStringParser parser = new TransformStringParser();
                if (parser.IsValidName(this.glyphs.RenderTransform))
                {
                    this.renderTransform = parser.GetTransform();
                }
            }
            else if (this.glyphs.GlyphsRenderTransform != null)
            {
                GlyphsTransformConverter codec = new GlyphsTransformConverter(this.glyphs.GlyphsRenderTransform, this);
                this.renderTransform = codec.GetMatrix();
            }
            else
            {
                this.renderTransform = new Transform2();
            }
        }

        return this.renderTransform;
    }

    /// <summary>Gets name.</summary>
    public override string GetName()
    {
        return this.glyphs.Name;
    }

    /// <summary>Gets clip.</summary>
    internal ShapeGroup GetClip()
    {
        if (this.clip == null)
        {
            // Same precedence as the render transform, but with no fallback: with neither source,
            // or an unparsable string, this returns null.
            if (!string.IsNullOrEmpty(this.glyphs.Clip))
            {
                TextSetter parser = new TextSetter();
                if (parser.IsValidName(this.glyphs.Clip))
                {
                    this.clip = parser.BuildHandler();
                }
            }
            else if (this.glyphs.GlyphsClip != null)
            {
                PathGeometryAdapter codec = new PathGeometryAdapter(this.glyphs.GlyphsClip, this);
                this.clip = codec.GetPath();
            }
        }

        return this.clip;
    }

    internal Brush3 GetFill()
    {
        if (this.fill == null)
        {
            // A valid hex colour string becomes a SolidFill; otherwise the brush object is
            // resolved; with neither, the fill stays null.
            if (!string.IsNullOrEmpty(this.glyphs.Fill))
            {
                HexColorValue parser = new HexColorValue();
                if (parser.IsValidName(this.glyphs.Fill))
                {
                    this.fill = new SolidFill(parser.GetTarget());
                }
            }
            else if (this.glyphs.GlyphsFill != null)
            {
                BrushWrapper prewList = new BrushWrapper(this.glyphs.GlyphsFill, this);
                this.fill = prewList.ResolveBrush();
            }
        }

        return this.fill;
    }

    internal float GetFontSize()
    {
        if (float.IsNaN(this.fontSize))
        {
            // The record's double em size is narrowed to float.
            this.fontSize = (float)this.glyphs.FontRenderingEmSize;
        }

        return this.fontSize;
    }

    internal double GetOriginX()
    {
        if (double.IsNaN(this.originX))
        {
            this.originX = this.glyphs.OriginX;
        }

        return this.originX;
    }

    internal double GetOriginY()
    {
        if (double.IsNaN(this.originY))
        {
            this.originY = this.glyphs.OriginY;
        }

        return this.originY;
    }

    internal FontStyle3 GetFontStyle()
    {
        if (!this.fontStyle.HasValue)
        {
            // Regular is the fallback for any StyleSimulations value not listed below.
            this.fontStyle = FontStyle3.Regular;

            switch (this.glyphs.StyleSimulations)
            {
                case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.StyleSimulations.None:
                    this.fontStyle = FontStyle3.Regular;
                    break;

                case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.StyleSimulations.ItalicSimulation:
                    this.fontStyle = FontStyle3.Italic;
                    break;

                case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.StyleSimulations.BoldSimulation:
                    this.fontStyle = FontStyle3.Bold;
                    break;

                case ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.StyleSimulations.BoldItalicSimulation:
                    // Both simulations set combines the two flags.
                    this.fontStyle = FontStyle3.Bold | FontStyle3.Italic;
                    break;
            }
        }

        return this.fontStyle.Value;
    }

    internal string GetFontSource()
    {
        if (this.fontSource == null)
        {
            // The device font name is preferred over FontUri; if both are null, the field stays
            // null and is checked again next time.
            this.fontSource = this.glyphs.DeviceFontName != null ? this.glyphs.DeviceFontName : this.glyphs.FontUri;
        }

        return this.fontSource;
    }

    internal string GetUnicodeText()
    {
        if (this.unicodeText == null)
        {
            this.unicodeText = this.glyphs.UnicodeString;
        }

        return this.unicodeText;
    }

    protected override Vector3D2 GetEndPoint()
    {
        // ComputeBounds sets both points, so a call to either getter fills the other as well.
        if (this.endPoint == null)
        {
            this.ComputeBounds();
        }

        return this.endPoint;
    }

    protected override void SetEndPoint(Vector3D2 value)
    {
        this.endPoint = value;
    }

    protected override Vector3D2 GetStartPoint()
    {
        if (this.startPoint == null)
        {
            this.ComputeBounds();
        }

        return this.startPoint;
    }

    protected override void SetStartPoint(Vector3D2 value)
    {
        this.startPoint = value;
    }

    public bool CanCreate(Type type, Transform2 matrix)
    {
        if (type == typeof(EntryBundle))
        {
            Transform2 transform = new Transform2();
            if (matrix != null)
            {
                transform = matrix.Clone();
            }

            // A NaN font size fails this comparison, so the element is accepted. For example, size
            // 10 under a uniform 0.01 scale gives 0.1 and is rejected.
            if (this.GetScaledFontSize(transform) < 0.18)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (type == typeof(CadRecordBase))
        {
            Transform2 transform = new Transform2();
            if (matrix != null)
            {
                transform = matrix.Clone();
            }

            if (this.GetScaledFontSize(transform) < 0.18)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        // Any type other than the two supported ones is refused.
        return false;
    }

    public object Create(Type type, Transform2 matrix, params object[] parameters)
    {
        if (type == typeof(EntryBundle))
        {
            return this.CreateBundle(matrix, parameters);
        }
        else if (type == typeof(CadRecordBase))
        {
            return this.CreateRecord(matrix, parameters);
        }

        // Unsupported types yield null.
        return null;
    }

    internal override ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable CreateWhipDrawable()
    {
        return new WhipDrawable(this);
    }

    internal override void SetRenderTransform(Transform2 value)
    {
        // Calling the getter forces the lazy build first. The value is appended when a transform
        // exists, and replaces it only when parsing left it null.
        if (this.GetRenderTransform() != null)
        {
            this.renderTransform.Multiply(value, MatrixOrder.Append);
        }
        else
        {
            this.renderTransform = value;
        }
    }

    private void ComputeBounds()
    {
        // A NaN size falls back to 0, and a NaN origin coordinate falls back to (0,0).
        float realFontSize = 0;
        if (!float.IsNaN(this.GetFontSize()))
        {
            realFontSize = this.GetFontSize();
        }

        Vector3D2 originalFontPoint = new Vector3D2(0d, 0d);
        if (!double.IsNaN(this.GetOriginX()) && !double.IsNaN(this.GetOriginY()))
        {
            originalFontPoint = new Vector3D2(this.GetOriginX(), this.GetOriginY());
        }

        if (this.GetRenderTransform() != null)
        {
            if (!float.IsNaN(this.GetFontSize()))
            {
                // Only the magnitude of the vertical scale M22 scales the size; size 12 with M22 =
                // -2 gives 24.
                realFontSize = (float)(realFontSize * Math.Abs(this.GetRenderTransform().GetM22()));
            }

            if (!double.IsNaN(this.GetOriginX()) && !double.IsNaN(this.GetOriginY()))
            {
                originalFontPoint = this.GetRenderTransform().TransformPoint(originalFontPoint);
            }
        }

        FontStyle3 style = this.GetFontStyle();
        string fontNameAndStyle = string.Empty;
        if (!string.IsNullOrEmpty(this.GetFontSource()))
        {
            fontNameAndStyle = this.GetFontSource();
        }

        // An empty name is passed when the record gives no font source.
        TextLayout5 font = FontRegistry2.GetInstance().GetFont(fontNameAndStyle, style, null);
        TextFont2 textFont = new TextFont2(realFontSize, style, font);
        string text = string.Empty;
        if (!string.IsNullOrEmpty(this.GetUnicodeText()))
        {
            text = this.GetUnicodeText();
        }

        FloatPoint size = textFont.MeasureSize(text);

        this.SetStartPoint(originalFontPoint);
        // The end point is the start point plus the measured size; start (10,20) with size (50,12)
        // gives end (60,32).
        this.SetEndPoint(new Vector3D2(
                                    originalFontPoint.GetX() + size.GetX(),
                                    originalFontPoint.GetY() + size.GetY()));
    }

    private EntryBundle CreateBundle(Transform2 transform, object[] parameters)
    {
        Transform2 fullApplyTransform = new Transform2();
        if (transform != null)
        {
            fullApplyTransform = transform.Clone();
        }

        ReferencePair pair = null;
        if (parameters != null)
        {
            // Only the first ReferencePair among the parameters is used; later ones are ignored.
            foreach (object parameter in parameters)
            {
                pair = parameter as ReferencePair;
                if (pair != null)
                {
                    break;
                }
            }
        }

        float sizeFactor = this.GetSizeFactor(fullApplyTransform);
        // The extrusion thickness is scaled by the transform's size factor; with no pair or no
        // left part, extrusion is null.
        ExtrusionSettings extrusion = pair != null && pair.GetLeft() != null
            ? new ExtrusionSettings(pair.GetLeft().GetThickness() * sizeFactor, pair.GetLeft().GetTransform(), pair.GetLeft().GetValues())
            : null;
        PrilatroWrapper color = pair != null && pair.GetRight() != null ? new PrilatroWrapper(pair.GetRight().GetValue()) : null;
        ReferencePair representation = new ReferencePair(extrusion, color);

        Vector3D2 point = new Vector3D2(this.GetOriginX(), this.GetOriginY());
        if (this.ShiftPoint != null && !this.ShiftPoint.IsZero())
        {
            // Origin (100,50) with shift (10,5) becomes (90,45); a null or zero shift leaves the
            // origin as it is.
            point = point - this.ShiftPoint;
        }

        // Copies every record field into a new record except the origin, which takes the shifted
        // point; the copied members are the same references as the source's.
        var glyph = new ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Glyphs()
        {
            OriginX = point.GetX(),
            OriginY = point.GetY(),
            GlyphsRenderTransform = this.glyphs.GlyphsRenderTransform,
            GlyphsClip = this.glyphs.GlyphsClip,
            GlyphsOpacityMask = this.glyphs.GlyphsOpacityMask,
            GlyphsFill = this.glyphs.GlyphsFill,
            BidiLevel = this.glyphs.BidiLevel,
            CaretStops = this.glyphs.CaretStops,
            DeviceFontName = this.glyphs.DeviceFontName,
            Fill = this.glyphs.Fill,
            FontRenderingEmSize = this.glyphs.FontRenderingEmSize,
            FontUri = this.glyphs.FontUri,
            IsSideways = this.glyphs.IsSideways,
            Indices = this.glyphs.Indices,
            UnicodeString = this.glyphs.UnicodeString,
            StyleSimulations = this.glyphs.StyleSimulations,
            RenderTransform = this.glyphs.RenderTransform,
            Clip = this.glyphs.Clip,
            Opacity = this.glyphs.Opacity,
            OpacityMask = this.glyphs.OpacityMask,
            Name = this.glyphs.Name,
            FixedPageNavigateUri = this.glyphs.FixedPageNavigateUri,
            Language = this.glyphs.Language
        };
        // The copy has no parent, and its render transform is built from the copied record before
        // the caller's matrix is appended to it, leaving this element's transform untouched.
        GlyphsElement drawGlyph = new GlyphsElement(glyph, null);

        drawGlyph.GetRenderTransform().Multiply(fullApplyTransform, MatrixOrder.Append);

        ItemGroup group = new ItemGroup(null, false);
        group.SetHandler(drawGlyph);
        ItemGroup[] groups = new ItemGroup[1] { group };
        return new EntryBundle(groups, representation);
    }

    private CadRecordBase CreateRecord(Transform2 transform, object[] parameters)
    {
        Transform2 fullApplyTransform = new Transform2();
        if (transform != null)
        {
            fullApplyTransform = transform.Clone();
        }

        ReferencePair pair = null;
        if (parameters != null)
        {
            foreach (object parameter in parameters)
            {
                pair = parameter as ReferencePair;
                if (pair != null)
                {
                    break;
                }
            }
        }

        // The font comes from DwfTextRenderer, keyed by text, font source and style, unlike
        // ComputeBounds, which uses FontRegistry2.
        TextLayout5 typeface = DwfTextRenderer.GetOrCreateFont(null, this.GetUnicodeText(), this.GetFontSource(), ResourceStrings2.GetString(-923316577), this.GetFontStyle(), true);

        TextFont2 textPath = new TextFont2(float.IsNaN(this.GetFontSize()) ? 0 : this.GetFontSize(), this.GetFontStyle(), typeface);
        textPath.MeasureSize(this.GetUnicodeText());

        Vector3D2 point = new Vector3D2(this.GetOriginX(), this.GetOriginY());
        if (this.ShiftPoint != null && !this.ShiftPoint.IsZero())
        {
            point = point - this.ShiftPoint;
        }

        // Scale is computed from M11 of the render transform before the caller's matrix is
        // appended on the next line, so it reflects only the element's own transform.
        float scale = (float)(FontScaling.ComputeScale(textPath.GetFont(), textPath.GetSize()) * this.GetRenderTransform().GetM11() * textPath.GetSize());
        // This appends to this element's own cached transform, so the alignment point and the
        // rotation below see the combined matrix.
        this.GetRenderTransform().Multiply(fullApplyTransform, MatrixOrder.Append);

        TextEntityBuilder text = new TextEntityBuilder();
        text.DefaultValue = this.GetUnicodeText();
        text.AlignmentPoint = this.GetRenderTransform().TransformPoint(point);
        text.TextHeight = scale;
        // Only a fill of kind 0, which is cast to SolidFill, gives a colour; any other fill, or
        // none, gives transparent.
        text.TextColor = ZenviNor.Color.FromArgb((this.GetFill() != null && this.GetFill().GetKind() == 0 ? ((SolidFill)this.GetFill()).GetShape() : ArgbColor3.Transparent).ToArgb());
        text.StyleName = textPath.GetFontName();
        // Keeps only the file-name part of the resolved font label.
        text.FontName = Path.GetFileName(textPath.GetFont().ResolveLabel());
        // Rotation in degrees from atan2(M12, M11); for example M11 = 0 and M12 = 1 gives 90.
        text.TextRotation = GeometryMath.RadiansToDegrees(Math.Atan2(this.GetRenderTransform().GetM12(), this.GetRenderTransform().GetM11()));
        // The pair may be null here when no ReferencePair was passed.
        text.SetLayerStyle(pair);

        return text;
    }

    /// <summary>Calculates the font size scaled by the transform.</summary>
    /// <param name="transform">Font Transform.</param>
    /// <returns>Scaled font size.</returns>
    private float GetScaledFontSize(Transform2 transform)
    {
        float sizeFactor = this.GetSizeFactor(transform);
        // Size 12 with factor 0.01 gives 0.12, below the 0.18 cut used in CanCreate.
        return this.GetFontSize() * sizeFactor;
    }

    /// <summary>Calculates size factor to apply it on the font size.</summary>
    /// <param name="transform">Font Transform.</param>
    /// <returns>Font size multiplier factor.</returns>
    private float GetSizeFactor(Transform2 transform)
    {
        double m11 = transform.GetM11();
        double m12 = transform.GetM12();
        double m21 = transform.GetM21();
        double m22 = transform.GetM22();

        // These are the lengths of the two matrix rows, and the smaller is used. A scale of (2,3)
        // gives 2, and a pure 90-degree rotation gives 1.
        double dx1 = Math.Sqrt((m11 * m11) + (m12 * m12));
        double dx2 = Math.Sqrt((m22 * m22) + (m21 * m21));
        return (float)Math.Min(dx1, dx2);
    }
}
