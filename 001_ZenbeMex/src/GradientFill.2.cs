/// <summary>
/// A gradient fill style made of a gradient shape (a PatternFill or a GradientFill3), an ordered
/// list of color stops, a transform and a shading style. The constructor picks the shape and stops
/// from a gradient style and variant. ResolveFormat turns this into brush options for one render.
/// It uses its own shape or one inherited from the shape's fill provider and fixes zero-size
/// bounds. It then builds render stops by sorting, padding with stops at 0 and 1, optionally
/// flipping, and expanding a two-stop result. The stop list, shape and transform are created lazily
/// by their getters, and sortedStops caches the sorted copy.
/// </summary>
internal sealed class GradientFill : FillStyle3 {
    /// <summary>
    /// Set only by SetGradientShape; while false, a shape inherited from the render context wins
    /// over this fill's own shape.
    /// </summary>
    private bool hasExplicitShape;
    [ZenbeMex.XAttr.SerializedField]
    private IGradientFill gradientShape;
    [ZenbeMex.XAttr.SerializedField]
    private System.Collections.Generic.IList<GradientStop> stops;
    private bool rotateWithShape;
    private ShadingStyle shadingStyle;
    [ZenbeMex.XAttr.SerializedField]
    private GradientTransform transform;
    /// <summary>
    /// Sorted copy of the stops, cleared by SetStopList and at the start of each ResolveFormat.
    /// </summary>
    private System.Collections.Generic.List<GradientStop> sortedStops;
    private ZenbeMex.Drawing.GradientStopCollection stopCollection;

    internal GradientFill() {
    }

    internal GradientFill(ColorConverter4 foreColor, ColorConverter4 backColor, ZenbeMex.Drawing.GradientStyle style, ZenbeMex.Drawing.GradientVariant variant, IThemeResolver resolver) {
        switch (style) {
            case ZenbeMex.Drawing.GradientStyle.Horizontal:
            case ZenbeMex.Drawing.GradientStyle.Vertical:
            case ZenbeMex.Drawing.GradientStyle.DiagonalUp:
            case ZenbeMex.Drawing.GradientStyle.DiagonalDown:
                // The four directional styles use a PatternFill. FromCorner uses a GradientFill3
                // with two stops and a variant-dependent transform; FromCenter uses
                // variant-dependent stops. Any other style throws.
                SetGradientShape(new PatternFill(style, variant, resolver));
                SetStopList(PatternFill.BuildStops(foreColor, backColor, variant));
                break;
            case ZenbeMex.Drawing.GradientStyle.FromCorner:
                SetGradientShape(new GradientFill3(style, variant, resolver));
                SetStopList(GradientFill3.BuildTwoStops(foreColor, backColor));
                SetGradientColors(GradientFill3.GetVariantTransform(variant));
                break;
            case ZenbeMex.Drawing.GradientStyle.FromCenter:
                SetGradientShape(new GradientFill3(style, variant, resolver));
                SetStopList(GradientFill3.BuildVariantStops(foreColor, backColor, variant));
                break;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076792542), (object) style, StringTable2.Lookup(-2076792555));
        }
    }

    public override void WriteEntry(ColorConverter4 converter)
    {
        foreach (GradientStop stop in this.GetStopList())
        {
            stop.GetColor().Apply(converter);
        }
    }

    internal override ZenbeMex.Shading ResolveShading(RenderContext6 context)
    {
        return ShadingFactory.CreateSolid(ColorValue2.Default);
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        GradientFill other = (GradientFill)obj;
        // Stops are compared in list order, along with the tiled flag, shading style, transform
        // and shape.
        return other.IsTiled() == this.IsTiled() && other.GetGradientData() == this.GetGradientData() && object.Equals(other.GetGradientColors(), this.GetGradientColors()) && object.Equals(other.GetGradientShape(), this.GetGradientShape()) && CollectionHelper.ListsEqual<GradientStop>(other.GetStopList(), this.GetStopList());
    }

    public override int GetHashCode()
    {
        int num = base.GetHashCode();
        // XOR makes the stop order irrelevant to the hash; the getters create defaults, so none of
        // these calls meets null.
        num ^= this.GetGradientColors().GetHashCode();
        num ^= this.GetGradientData().GetHashCode();
        num ^= this.IsTiled().GetHashCode();
        num ^= this.GetGradientShape().GetHashCode();
        foreach (GradientStop stop in this.GetStopList())
        {
            num ^= stop.GetHashCode();
        }
        return num;
    }

    internal override FillStyle3 Copy()
    {
        GradientFill copy = new GradientFill();
        // Stops and transform are cloned and the shape is copied through Configure. Setting the
        // shape also marks the copy as having an explicit shape.
        copy.RotateWithShape(this.IsTiled());
        copy.SetGradientData(this.GetGradientData());
        foreach (GradientStop stop in this.GetStopList())
        {
            copy.GetStopList().Add(stop.Clone());
        }
        copy.SetGradientShape(this.GetGradientShape().Configure());
        copy.SetGradientColors(this.GetGradientColors().Clone());
        return copy;
    }

    internal override FillSource2 ResolveFormat(RenderContext6 context)
    {
        // The cache is cleared so that stops edited in place since the last render are sorted
        // again.
        this.sortedStops = null;
        bool tiled = this.IsTiled();
        IGradientFill inherited = GradientFill.GetInheritedShape(context);
        IGradientFill shape = this.hasExplicitShape || inherited == null ? this.GetGradientShape() : inherited;
        if (shape == null)
        {
            return FillSource2.CreateEmpty();
        }
        shape.Configure(context);
        System.Drawing.RectangleF rectangle = this.GetFillBounds(context);
        // Bounds that are zero in both directions give an empty fill; a single zero side is
        // replaced by 1, for example 0 x 50 becomes 1 x 50.
        if (MathUtil.IsZero(rectangle.Width) && MathUtil.IsZero(rectangle.Height))
        {
            return FillSource2.CreateEmpty();
        }
        rectangle = new System.Drawing.RectangleF(rectangle.X, rectangle.Y, MathUtil.IsZero(rectangle.Width) ? 1f : rectangle.Width, MathUtil.IsZero(rectangle.Height) ? 1f : rectangle.Height);
        BrushOptions options = shape.Configure(rectangle, context, tiled);
        options.SetStops(this.BuildStops(context));
        options.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
        return options;
    }

    internal override ColorValue2 ResolveColor(RenderContext6 context)
    {
        // The color comes from the first stop in list order, not sorted order.
        if (this.GetStopList().Count <= 0)
        {
            return ColorValue2.Empty;
        }
        return this.GetStopList()[0].GetColor().ToColor(context.GetOpacity(), context.GetColorMode());
    }

    internal override void ApplyContext(IThemeResolver resolver)
    {
        if (this.stops != null)
        {
            foreach (GradientStop stop in this.stops)
            {
                if (stop.GetColor().GetKind() == ColorKind.Theme)
                {
                    // Theme-based stop colors are replaced by their resolved form; other colors
                    // stay as they are.
                    stop.SetColor((ColorConverter4)((TextSpan2)(object)stop.GetColor()).Resolve(resolver));
                }
            }
        }
    }

    private System.Drawing.RectangleF GetFillBounds(RenderContext6 context)
    {
        System.Drawing.RectangleF result;
        // The field is read directly so a missing transform is not created here; the bounds are
        // then used untransformed.
        if (this.transform != null)
        {
            result = this.GetGradientColors().TransformBounds(context.GetBounds());
        }
        else
        {
            result = context.GetBounds();
        }
        return result;
    }

    private GradientStop3[] BuildStops(RenderContext6 context)
    {
        if (this.GetStopList().Count == 0)
        {
            return null;
        }
        // Order matters: the array is sized, padding stops go at both ends, the sorted stops fill
        // the middle, and only then is the array flipped and expanded. For example, stops at 0.2
        // and 0.7 give four render stops: the first color at 0, 0.2, 0.7, and the last color at 1.
        GradientStop3[] result = this.CreateStopArray();
        this.AddEdgeStops(result, context);
        this.FillStops(result, context);
        result = this.FlipIfRotated(result);
        return GradientFill.ExpandTwoStops(result);
    }

    private static IGradientFill GetInheritedShape(RenderContext6 context)
    {
        GradientFill inherited = context.GetShape().GetFillProvider().ResolveFill(context) as GradientFill;
        if (inherited == null)
        {
            return null;
        }
        return inherited.GetGradientShape();
    }

    private GradientStop3[] FlipIfRotated(GradientStop3[] stops)
    {
        if (!this.GetGradientShape().IsRotateWithShape())
        {
            return stops;
        }
        return ShapeTransformHelper.FlipPoints(stops);
    }

    private static GradientStop3[] ExpandTwoStops(GradientStop3[] stops)
    {
        // Only a result of exactly two stops is rebuilt by ColorGradientBuilder from its two
        // colors; for example, stops at 0 and 1 are rebuilt, while a single stop at 0.3 yields
        // three entries and is kept.
        if (stops.Length != 2)
        {
            return stops;
        }
        ColorValue2 startColor = stops[0].GetColor(), endColor = stops[1].GetColor();
        return ColorGradientBuilder.BuildGradientStops(startColor, endColor);
    }

    private GradientStop3[] CreateStopArray()
    {
        int num = this.GetStopList().Count;
        if (this.NeedsStartStop())
        {
            num++;
        }
        if (this.NeedsEndStop())
        {
            num++;
        }
        return new GradientStop3[num];
    }

    private void FillStops(GradientStop3[] stops, RenderContext6 context)
    {
        // When a start padding stop was added, the sorted stops shift one place right.
        int offset = (this.NeedsStartStop() ? 1 : 0);
        for (int i = 0; i < this.GetSortedStops().Count; i++)
        {
            GradientStop stop = this.GetSortedStops()[i];
            stops[offset + i] = stop.ToRenderStop(context.GetOpacity(), context.GetColorMode());
        }
    }

    private void AddEdgeStops(GradientStop3[] stops, RenderContext6 context)
    {
        if (this.NeedsStartStop())
        {
            // The padding stops reuse the first and last sorted colors, placed at positions 0 and
            // 1.
            stops[0] = this.GetFirstSortedStop().ToRenderStop(0f, context.GetOpacity(), context.GetColorMode());
        }
        if (this.NeedsEndStop())
        {
            stops[stops.Length - 1] = this.GetLastSortedStop().ToRenderStop(1f, context.GetOpacity(), context.GetColorMode());
        }
    }

    public override GradientStopInfo[] ColorStops()
    {
        return DrawingConverters.ConvertWrapPoints(this.GetSortedStops(), this.GetContext());
    }

    public override double ForeOpacity()
    {
        return base.ForeOpacity();
    }

    public override void ForeOpacity(double value)
    {
        foreach (GradientStop stop in this.GetStopList())
        {
            if (stop.GetColor() != null)
            {
                stop.GetColor().SetOpacity(value);
            }
        }
    }

    public override bool IsTiled()
    {
        // The name reads "tiled", but it returns the same flag that RotateWithShape sets.
        return this.rotateWithShape;
    }

    public override void RotateWithShape(bool value)
    {
        this.rotateWithShape = value;
    }

    public override ChoiceSetFourteen GetForeground()
    {
        // A GradientFill3 reports its own shape type; a PatternFill gives Bounds when not scaled
        // and FillRect when scaled; any other shape gives Clip.
        GradientFill3 radial = this.GetGradientShape() as GradientFill3;
        if (radial != null)
        {
            return radial.GetShapeType();
        }
        PatternFill linear = this.GetGradientShape() as PatternFill;
        if (linear != null)
        {
            if (!linear.IsScaled())
            {
                return ChoiceSetFourteen.Bounds;
            }
            return ChoiceSetFourteen.FillRect;
        }
        else
        {
            return ChoiceSetFourteen.Clip;
        }
    }

    public override double GetScale()
    {
        PatternFill linear = this.GetGradientShape() as PatternFill;
        if (linear == null)
        {
            return 0d;
        }
        // Returns the PatternFill's angle in degrees, or 0 for other shapes; Rotation sets the
        // same angle and ignores other shapes.
        return linear.GetAngle().ToDegrees();
    }

    public override void Rotation(double value)
    {
        PatternFill linear = this.GetGradientShape() as PatternFill;
        if (linear != null)
        {
            linear.SetAngle(Angle.FromDegrees(value));
        }
    }

    public override ZenbeMex.Drawing.GradientStyle GetStyle()
    {
        // The field is read directly, so an unset shape gives None instead of a default.
        if (this.gradientShape == null)
        {
            return ZenbeMex.Drawing.GradientStyle.None;
        }
        return this.gradientShape.Style();
    }

    public override ZenbeMex.Drawing.GradientVariant GetVariant()
    {
        if (this.gradientShape == null || this.stops == null)
        {
            return ZenbeMex.Drawing.GradientVariant.None;
        }
        // The shape infers the variant from the current stops.
        return this.gradientShape.Configure(this.stops);
    }

    internal override ColorConverter4 GetPrimarySource()
    {
        // Primary and secondary map to the first and last stops in list order; the setters do
        // nothing on an empty list.
        if (this.GetFirstStop() != null)
        {
            return this.GetFirstStop().GetColor();
        }
        return null;
    }

    internal override void SetPrimary(ColorConverter4 value)
    {
        if (this.GetFirstStop() != null)
        {
            this.GetFirstStop().SetColor(value);
        }
    }

    internal override ColorConverter4 GetSecondarySource()
    {
        if (this.GetLastStop() != null)
        {
            return this.GetLastStop().GetColor();
        }
        return null;
    }

    internal override void SetSecondary(ColorConverter4 value)
    {
        if (this.GetLastStop() != null)
        {
            this.GetLastStop().SetColor(value);
        }
    }

    internal override FillKind GetFillType()
    {
        return FillKind.Gradient;
    }

    internal ShadingStyle GetGradientData()
    {
        return this.shadingStyle;
    }

    internal void SetGradientData(ShadingStyle value)
    {
        this.shadingStyle = value;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal System.Collections.Generic.IList<GradientStop> GetStopList()
    {
        if (this.stops == null)
        {
            this.stops = new System.Collections.Generic.List<GradientStop>();
        }
        return this.stops;
    }

    internal void SetStopList(System.Collections.Generic.IList<GradientStop> value)
    {
        this.stops = value;
        // Replacing the list clears the cache, but edits made through GetStopList do not.
        this.sortedStops = null;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal IGradientFill GetGradientShape()
    {
        if (this.gradientShape == null)
        {
            // The lazily created default does not set hasExplicitShape, so an inherited shape
            // still takes precedence.
            this.gradientShape = new PatternFill();
        }
        return this.gradientShape;
    }

    internal void SetGradientShape(IGradientFill value)
    {
        this.gradientShape = value;
        this.hasExplicitShape = true;
    }

    [ZenbeMex.XAttr.DisplayName]
    internal GradientTransform GetGradientColors()
    {
        if (this.transform == null)
        {
            this.transform = new GradientTransform();
        }
        return this.transform;
    }

    internal void SetGradientColors(GradientTransform value)
    {
        this.transform = value;
    }

    internal ZenbeMex.Drawing.GradientStopCollection GetStopCollection()
    {
        if (this.stopCollection == null)
        {
            this.stopCollection = new ZenbeMex.Drawing.GradientStopCollection(this, this.GetContext());
        }
        return this.stopCollection;
    }

    private GradientStop GetFirstStop()
    {
        if (this.GetStopList().Count == 0)
        {
            return null;
        }
        return this.GetStopList()[0];
    }

    private GradientStop GetLastStop()
    {
        if (this.GetStopList().Count == 0)
        {
            return null;
        }
        return this.GetStopList()[this.GetStopList().Count - 1];
    }

    private System.Collections.Generic.List<GradientStop> GetSortedStops()
    {
        if (this.sortedStops == null)
        {
            this.sortedStops = new System.Collections.Generic.List<GradientStop>(this.GetStopList());
            // The copy is sorted with GradientStop's default ordering, and the stop list itself
            // stays in its original order.
            this.sortedStops.Sort();
        }
        return this.sortedStops;
    }

    private GradientStop GetFirstSortedStop()
    {
        if (this.GetSortedStops().Count == 0)
        {
            return null;
        }
        return this.GetSortedStops()[0];
    }

    private GradientStop GetLastSortedStop()
    {
        if (this.GetSortedStops().Count == 0)
        {
            return null;
        }
        return this.GetSortedStops()[this.GetSortedStops().Count - 1];
    }

    private bool NeedsStartStop()
    {
        // Padding is needed when the first sorted stop is not at 0 or the last is not close to 1.
        return this.GetFirstSortedStop() != null && !MathUtil.IsZeroValue(this.GetFirstSortedStop().GetPosition());
    }

    private bool NeedsEndStop()
    {
        return this.GetLastSortedStop() != null && !MathUtil.AreClose(this.GetLastSortedStop().GetPosition(), 1d);
    }
}
