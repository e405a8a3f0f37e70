internal static class MathLayoutHelper
{
    /// <summary>
    /// The two part types that sit inside a script object; unlike the other arrays here this one is
    /// internal, so code outside this helper can share it.
    /// </summary>
    internal static readonly ZenbeMex.Math.MathObjectType[] ScriptPartTypes = new[]
    {
        ZenbeMex.Math.MathObjectType.SuperscriptPart,
        ZenbeMex.Math.MathObjectType.SubscriptPart
    };

    /// <summary>
    /// Boundary types for tree walks: GetEnclosingBox stops climbing when it reaches one of these,
    /// and GetFirstOperand descends through them.
    /// </summary>
    private static readonly ZenbeMex.Math.MathObjectType[] MathContainerTypes = new[] { ZenbeMex.Math.MathObjectType.OMath, ZenbeMex.Math.MathObjectType.OMathPara };

    /// <summary>
    /// Checked by IsScripted against box.bcrt(). It holds the four script kinds that
    /// IsScriptedSubtype checks, plus Delimiter, NAry, Fraction and Function.
    /// </summary>
    private static readonly ZenbeMex.Math.MathObjectType[] ScriptedTypes = 
    {
        ZenbeMex.Math.MathObjectType.Delimiter,
        ZenbeMex.Math.MathObjectType.NAry,
        ZenbeMex.Math.MathObjectType.Fraction,
        ZenbeMex.Math.MathObjectType.Function,
        ZenbeMex.Math.MathObjectType.Superscript,
        ZenbeMex.Math.MathObjectType.PreSubSuperscript,
        ZenbeMex.Math.MathObjectType.SubSuperscript,
        ZenbeMex.Math.MathObjectType.Subscript
    };

    /// <summary>
    /// Evaluates a quadratic in size, rounds it to the nearest 0.5 and divides by size, so size
    /// times the result gives the rounded target. For size 10: 0.19 + 6.375 + 0.7627 = 7.3277,
    /// which rounds to 7.5, giving 0.75. A size of 0 gives positive infinity, because the constant
    /// term survives the rounding.
    /// </summary>
    internal static float ScaleForSize(float size)
    {
        return RoundedRatio((0.0019 * size * size) + (0.6375 * size) + 0.7627, size);
    }

    internal static float ScaleForBox(FormFieldBase box)
    {
        // The linear rule applies when bcrx() is true or bcrn() is false. For bcrb() = 12: 9.7896
        // - 0.3459 = 9.4437, which rounds to 9.5, and 9.5 / 12 ≈ 0.7917. Any other box falls
        // through to ScaleForFraction.
        if (box.bcrx() || !box.bcrn())
        {
            return RoundedRatio((0.8158 * box.bcrb()) - 0.3459, box.bcrb());
        }
        return ScaleForFraction(box);
    }

    /// <summary>
    /// For bcrb() = 12, baseSize is 8.525, which rounds to 8.5; an unscripted box gets 8.5 / 12 ≈
    /// 0.708. A scripted box gets 7.0529 rounded to 7.0, divided by baseSize (not by bcrb()),
    /// giving ≈ 0.824. That ratio is relative to the already scaled size.
    /// </summary>
    internal static float ScaleForFraction(FormFieldBase box)
    {
        // Script parts always count as scripted; a fraction part counts only when IsSkewedFraction
        // holds and bcrd() is true.
        var isScripted = IsScriptPart(box) || (IsSkewedFraction(box) && box.bcrd());
        var baseSize = (0.7322f * box.bcrb()) - 0.2614f;
        baseSize = RoundToHalf(baseSize);
        if (!isScripted)
        {
            return baseSize / box.bcrb();
        }
        return RoundToHalf((0.599f * box.bcrb()) - 0.1351f) / baseSize;
    }

    /// <summary>
    /// The spacing is applied twice: ShiftUp moves the content and grows the bounds, and fjwz grows
    /// by the same amount. For bcsh() = 20 the spacing is 3.
    /// </summary>
    internal static void AddSpacingBelow(FormFieldBase box)
    {
        var spacing = SpacingUnit(box);
        ShiftUp(box, spacing);
        box.fjwz += spacing;
    }

    internal static float SpacingUnit(FormFieldBase box)
    {
        return box.bcsh() * 0.15f;
    }

    /// <summary>
    /// ShiftUp and ShiftLeft go through TranslateBox, which moves the content as well as resizing
    /// the bounds. ShiftDown and ShiftRight go through ShiftBy, which only grows the size.
    /// </summary>
    internal static void ShiftUp(FormFieldBase box, float offset)
    {
        TranslateBox(box, 0f, offset);
    }

    internal static void ShiftDown(FormFieldBase box, float offset)
    {
        ShiftBy(box, 0f, offset);
    }

    internal static void ShiftLeft(FormFieldBase box, float offset)
    {
        TranslateBox(box, offset, 0f);
    }

    internal static void ShiftRight(FormFieldBase box, float offset)
    {
        ShiftBy(box, offset, 0f);
    }

    /// <summary>
    /// Keeps X and Y and adds dx to the width and dy to the height; the box's transform is left
    /// untouched.
    /// </summary>
    internal static void ShiftBy(FormFieldBase box, float dx, float dy)
    {
        SetBounds(box, 0f, 0f, dx, dy);
    }

    /// <summary>
    /// Moves the content by (dx, dy) and pulls the bounds' origin back by the same amount while
    /// growing the size. For bounds (10, 20, 30, 40) and dx = 5, the new bounds are (5, 20, 35,
    /// 40), so the right edge stays at 40.
    /// </summary>
    internal static void TranslateBox(FormFieldBase box, float dx, float dy)
    {
        // Creates a matrix on first use, so the GetFirst() call below has something to translate.
        if (box.bcqs().GetFirst() == null)
        {
            box.bcqs().Transform(new AffineMatrix());
        }

        // Append order applies the offset after any transform already held in the matrix.
        box.bcqs().GetFirst().Translate(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Append);
        SetBounds(box, -dx, -dy, dx, dy);
    }

    /// <summary>
    /// Uses the same translation as TranslateBox, but here the bounds move with the content and
    /// keep their size. Bounds (10, 20, 30, 40) with dx = 5 become (15, 20, 30, 40).
    /// </summary>
    internal static void ExpandBox(FormFieldBase box, float dx, float dy)
    {
        if (box.bcqs().GetFirst() == null)
        {
            box.bcqs().Transform(new AffineMatrix());
        }

        box.bcqs().GetFirst().Translate(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Append);
        SetBounds(box, dx, dy, 0f, 0f);
    }

    internal static void IndentLeading(FormFieldBase box)
    {
        // No indent is applied when bcrq() is 0 or less.
        if (box.bcrq() <= 0)
        {
            return;
        }
        // For bcqv().dhda() = 20, the indent is 2 when bcrs() is true and 1 otherwise.
        float indent = (box.bcrs() ? 0.1f : 0.05f) * box.bcqv().dhda();
        ShiftLeft(box, indent);
    }

    internal static void AddTrailingSpace(FormFieldBase box)
    {
        // No space is added when bcrq() is negative or equals the last index of the parent's
        // bcqt() list. With three siblings, that means bcrq() = 2 is skipped.
        if (box.bcrq() == box.bcqn().bcqt().Count - 1 || box.bcrq() < 0)
        {
            return;
        }
        // For dhda() = 20, the space is 1.9 when bcrr() is true and 1.1 otherwise; it is added
        // through ShiftBy.
        float space = (box.bcrr() ? 0.095f : 0.055f) * box.bcqv().dhda();
        ShiftRight(box, space);
    }

    internal static bool IsFractionOrScriptPart(FormFieldBase box)
    {
        return IsFractionPart(box) || IsScriptPart(box);
    }

    internal static bool IsFractionPart(FormFieldBase box)
    {
        return box.bcqe(new[] { ZenbeMex.Math.MathObjectType.Numerator, ZenbeMex.Math.MathObjectType.Denominator });
    }

    internal static bool IsSkewedFraction(FormFieldBase box)
    {
        // A box with no Fraction found through bcqf yields false, and so does one whose math
        // object is not a FractionNode.
        ZenbeMex.Math.OfficeMath fractionMath = box.bcqf(new[] { ZenbeMex.Math.MathObjectType.Fraction });
        if (fractionMath == null)
        {
            return false;
        }
        FractionNode fraction = fractionMath.fhfc() as FractionNode;
        return fraction != null && fraction.dfmd() != BarType.Skewed && fraction.dfmd() != BarType.Linear;
    }

    internal static bool IsScriptPart(FormFieldBase box)
    {
        return box.bcqe(new[] { ZenbeMex.Math.MathObjectType.SuperscriptPart, ZenbeMex.Math.MathObjectType.SubscriptPart });
    }

    internal static bool IsSuperscriptPart(FormFieldBase box)
    {
        return box.bcqe(new[] { ZenbeMex.Math.MathObjectType.SuperscriptPart });
    }

    internal static bool IsSubscriptPart(FormFieldBase box)
    {
        return box.bcqe(new[] { ZenbeMex.Math.MathObjectType.SubscriptPart });
    }

    internal static bool IsDelimiter(FormFieldBase box)
    {
        return box.bcqe(new[] { ZenbeMex.Math.MathObjectType.Delimiter });
    }

    internal static bool IsSlashText(FormFieldBase box)
    {
        // Only MathTextLayout boxes are considered; the result depends on the first character of
        // their text.
        MathTextLayout text = box as MathTextLayout;
        return text != null && text.GetText()[0] == '/';
    }

    /// <summary>
    /// All of the shift and expand helpers funnel here. Each delta is added to the matching
    /// component of the current bcsb() rectangle, and the result is stored through bcpx.
    /// </summary>
    internal static void SetBounds(FormFieldBase box, float dx, float dy, float dWidth, float dHeight)
    {
        box.bcpx(new System.Drawing.RectangleF(box.bcsb().X + dx, box.bcsb().Y + dy, box.bcsb().Width + dWidth, box.bcsb().Height + dHeight));
    }

    /// <summary>
    /// Returns null when the mapper yields no glyph for the index, so callers must check before
    /// using the shape.
    /// </summary>
    internal static DrawingShape CreateGlyphBox(int glyphIndex, TextRunProperties font, float size, ColorValue color)
    {
        GlyphMapper mapper = new GlyphMapper(font, size, glyphIndex);
        Brush4 glyph = mapper.aklz(glyphIndex);
        if (glyph == null)
        {
            return null;
        }
        DrawingShape shape = new DrawingShape(glyph);
        shape.SetStroke(new ShadingEffect(color));
        return shape;
    }

    /// <summary>
    /// A box without a parent returns itself; any other box returns the first child of its
    /// enclosing container.
    /// </summary>
    internal static FormFieldBase GetFirstChildOrSelf(FormFieldBase box)
    {
        if (box.bcqn() == null)
        {
            return box;
        }
        return GetEnclosingBox(box).bcqt()[0];
    }

    /// <summary>
    /// Climbs from the parent until it reaches an OMath or OMathPara box or a box with no parent.
    /// The for header does all of the work, which is why the loop body is empty. The box itself is
    /// returned only when it has no parent.
    /// </summary>
    internal static FormFieldBase GetEnclosingBox(FormFieldBase box)
    {
        if (box.bcqn() == null)
        {
            return box;
        }
        FormFieldBase parent = box.bcqn();
        for (; parent.bcqn() != null && !IsTypeIn(parent.bcqy().MathObjectType, MathContainerTypes); parent = parent.bcqn())
        {
        }
        return parent;
    }

    internal static bool IsTypeIn(ZenbeMex.Math.MathObjectType type, ZenbeMex.Math.MathObjectType[] types)
    {
        foreach (ZenbeMex.Math.MathObjectType candidate in types)
        {
            if (type == candidate)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Recurses through nested OMath and OMathPara containers until it reaches a non-container
    /// first child. A box with no bcqu() child is returned as is.
    /// </summary>
    internal static FormFieldBase GetFirstOperand(FormFieldBase box)
    {
        FormFieldBase first = box.bcqu();
        if (first == null)
        {
            return box;
        }
        if (first.bcqy() != null && IsTypeIn(first.bcqy().MathObjectType, MathContainerTypes))
        {
            return GetFirstOperand(first);
        }
        return first;
    }

    internal static float MeasureLineHeight(FontRun run)
    {
        TextRunProperties font = run.GetFont();
        // A frozen font reads its secondary metrics and any other font its primary ones.
        // MeasureAscent and MeasureDescent use the same choice, reading akrp and akro instead of
        // akrq.
        BorderStyle metrics = font.GetFrozen() ? font.GetSecondaryBorder() : font.GetPrimaryBorder();
        return font.ConvertUnits((float)metrics.akrq(), run.GetSize());
    }

    /// <summary>
    /// Builds a zero-width spacer at the origin with the given height and an fjwz of advance,
    /// sharing the host's bcrc() and bcqy().
    /// </summary>
    internal static void InsertSpacerBox(FormFieldBase box, float height, float advance)
    {
        FormFieldBase spacer = new FormFieldBase(box.bcrc(), box.bcqy());
        spacer.bcpx(new System.Drawing.RectangleF(0f, 0f, 0f, height));
        spacer.fjwz = advance;
        box.aclu(spacer);
        // bcpe is cleared only after the spacer has been attached through aclu.
        spacer.bcpe = false;
    }

    internal static bool IsScripted(FormFieldBase box)
    {
        // Unlike IsScriptedSubtype, this check accepts null and reports false for it.
        if (box == null)
        {
            return false;
        }
        return IsTypeIn(box.bcrt(), ScriptedTypes);
    }

    internal static float MeasureAscent(MathContext context, string fontName, System.Drawing.FontStyle style, float size)
    {
        TextRunProperties font = context.dksq().aksl(fontName, size, style).GetFont();
        BorderStyle metrics = font.GetFrozen() ? font.GetSecondaryBorder() : font.GetPrimaryBorder();
        return font.ConvertUnits((float)metrics.akrp(), size);
    }

    internal static float MeasureDescent(MathContext context, string fontName, System.Drawing.FontStyle style, float size)
    {
        TextRunProperties font = context.dksq().aksl(fontName, size, style).GetFont();
        BorderStyle metrics = font.GetFrozen() ? font.GetSecondaryBorder() : font.GetPrimaryBorder();
        return font.ConvertUnits((float)metrics.akro(), size);
    }

    internal static float ComputeOffset(FormFieldBase box, int offset)
    {
        // A box counts as the root when it is its own bcsd().
        bool isRoot = box == box.bcsd();
        // The base offset comes from bcsd().bcqv().dhbv() only for a non-root box whose bcsd()
        // parent reports bcsa() and whose dhbv() is nonzero; otherwise it is 0.
        float baseOffset = !isRoot && box.bcsd().bcqn().bcsa() && box.bcsd().bcqv().dhbv() != 0 ? box.bcsd().bcqv().dhbv() : 0;
        // Worked examples: a root box with bcrd() false and offset 6 yields 6. A non-root box with
        // dhbv() = 4 and offset 6 yields (4 + 6) × 0.5 = 5.
        float factor = isRoot && !box.bcrd() ? 1f : 0.5f;
        return (float)(baseOffset + offset) * factor;
    }

    internal static bool IsScriptedSubtype(FormFieldBase box)
    {
        // This array is allocated anew on every call; it matches the last four entries of
        // ScriptedTypes.
        ZenbeMex.Math.MathObjectType[] scriptTypes = new[]
        {
            ZenbeMex.Math.MathObjectType.Superscript,
            ZenbeMex.Math.MathObjectType.PreSubSuperscript,
            ZenbeMex.Math.MathObjectType.SubSuperscript,
            ZenbeMex.Math.MathObjectType.Subscript
        };
        return IsTypeIn(box.bcrt(), scriptTypes);
    }

    private static float RoundToHalf(float value)
    {
        // Math.Round uses banker's rounding, so exact halves go to the even neighbour. For
        // example, 8.25 becomes 16.5, then 16, then 8.0, while 8.75 becomes 17.5, then 18, then
        // 9.0.
        return (float)System.Math.Round((double)(value * 2.0f), 0) / 2.0f;
    }

    private static float RoundedRatio(double value, float divisor)
    {
        // Rounds to the nearest 0.5 in double precision before dividing by divisor, with the same
        // round-half-to-even rule as RoundToHalf.
        return (float)(System.Math.Round(value / 0.5) * 0.5 / divisor);
    }
}

internal sealed class MathDefaultStyle : NamedFormat
{
    /// <summary>
    /// The base constructor receives the name from StringTable, the flag true, a preset colour and
    /// three flags combined by ArrayBuilder.alaj.
    /// </summary>
    internal MathDefaultStyle()
        : base(StringTable.cgza(1247210091), true, Value2.PresetColorOne, ArrayBuilder.alaj(new IFlagChecker[] { ArrayBuilder.alaf, ArrayBuilder.alac, ArrayBuilder.alag }))
    {
    }
}

/// <summary>
/// Each instance holds exactly one of formula or profile, whichever constructor set it; every
/// accessor checks profile first.
/// </summary>
internal sealed class DocumentObjectWrapper : DocumentHandleBase, IEncodableValue
{
    public DocumentObjectWrapper(CompositeFormula formula)
    {
        this.formula = formula;
    }

    public DocumentObjectWrapper(ProfileRecord profile)
    {
        this.profile = profile;
    }

    public static DocumentObjectWrapper TryWrap(DocumentHandleBase handle)
    {
        // A null handle is rejected with an exception rather than producing a null result.
        if (handle == null)
        {
            throw new System.ArgumentNullException(StringTable.cgza(1245998704));
        }

        // The candidates are tried in order: an existing wrapper is returned unchanged, then a
        // ProfileRecord is tried, then a ValueSource2 whose bqro(0) holds. A handle that matches
        // none of them yields null.
        DocumentObjectWrapper wrapper = handle as DocumentObjectWrapper;
        if (wrapper != null)
        {
            return wrapper;
        }
        ProfileRecord record = ProfileRecord.FromWrapper(handle);
        if (record != null)
        {
            return new DocumentObjectWrapper(record);
        }
        ValueSource2 source = ValueSource2.bqrl(handle);
        if (source != null && source.bqro(0))
        {
            return new DocumentObjectWrapper(CompositeFormula.FromNodeStrict(source, false));
        }
        return null;
    }

    public bool HasFractionTarget()
    {
        // True only for instances built from a ProfileRecord.
        return profile != null;
    }

    public DocumentHandleBase GetTarget()
    {
        if (profile != null)
        {
            return profile;
        }
        return formula;
    }

    public override Asn1Object GetDataHandle()
    {
        if (profile != null)
        {
            return profile.GetDataHandle();
        }
        // A formula-backed wrapper is encoded as an ExplicitTag built with false, 0 and the
        // formula; a profile supplies its own data handle.
        return new ExplicitTag(false, 0, formula);
    }

    private readonly CompositeFormula formula;

    private readonly ProfileRecord profile;
}

internal sealed class RenderFilter : MathImageRenderer
{
    public RenderFilter(PageImageInfo info, System.Drawing.Size size, ILayoutContext context)
        : base(info, size, context)
    {
    }

    /// <summary>
    /// The enabled argument is ignored. The result is true for exactly the six listed modes and
    /// false for every other mode.
    /// </summary>
    public override bool Toggle(BlendMode mode, bool enabled)
    {
        switch (mode)
        {
            case (BlendMode)4457256:
            case (BlendMode)5570569:
            case (BlendMode)6684742:
            case (BlendMode)8913094:
            case (BlendMode)12255782:
            case (BlendMode)15597702:
                return true;

            default:
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Reports false for every kind.
    /// </summary>
    public override bool Contains(ItemKind3 kind)
    {
        return false;
    }
}

internal sealed class NoProofingApplier : IPainter
{
    /// <summary>
    /// With the private constructor, Instance is the only object of this type.
    /// </summary>
    private NoProofingApplier()
    {
    }

    internal static readonly NoProofingApplier Instance = new NoProofingApplier();

    public void Paint(NodeRange range)
    {
        // Every Inline in the range gets NoProofing set, and nodes of any other type are skipped.
        foreach (ZenbeMex.Node node in range)
        {
            ZenbeMex.Inline inline = node as ZenbeMex.Inline;
            if (inline != null)
            {
                inline.Font.NoProofing = true;
            }
        }
    }
}

internal static class MinMaxHelper
{
    public static double Maximum(double first, double second, double third)
    {
        // Nested Math.Max calls compare all three values; for doubles, a NaN in any argument makes
        // the result NaN.
        return System.Math.Max(first, System.Math.Max(second, third));
    }

    public static int Maximum(int first, int second, int third)
    {
        return System.Math.Max(first, System.Math.Max(second, third));
    }

    public static double Maximum(double first, double second, double third, double fourth)
    {
        return System.Math.Max(System.Math.Max(first, second), System.Math.Max(third, fourth));
    }

    public static double Minimum(double first, double second, double third)
    {
        return System.Math.Min(first, System.Math.Min(second, third));
    }

    public static int Minimum(int first, int second, int third)
    {
        return System.Math.Min(first, System.Math.Min(second, third));
    }
}

internal sealed partial class DashedStrokeOperator : OperationBase2
{
    /// <summary>
    /// The base constructor receives LayoutType 2, the context and 2.
    /// </summary>
    public DashedStrokeOperator(OperationContext context)
        : base((LayoutType)2, context, 2)
    {
    }

    internal override void ApplyToRenderer()
    {
        // evpw() runs before either operand is read.
        evpw();
        float[] pattern = GetDashPattern();
        // The phase comes from operand 1 and is read even when the pattern is later discarded.
        float phase = OperationBase2.evps(this.evpt()[1]);
        // The dash is cleared (a null pattern and phase 0) when the pattern is empty, all zero, or
        // has any element that cszk flags. The delegate is created on first use and cached in a
        // static field.
        if (IsEmptyOrZeroPattern(pattern) || System.Linq.Enumerable.Any(pattern, PredicateCache.IsNegligibleCache ?? (PredicateCache.IsNegligibleCache = PredicateCache.Instance.cszk)))
        {
            evpu().cfgh().dptw(null);
            evpu().cfgh().dpuj(0f);
            return;
        }
        // Otherwise the pattern and phase from the operands are passed on together.
        evpu().cfgh().dptw(pattern);
        evpu().cfgh().dpuj(phase);
    }

    private float[] GetDashPattern()
    {
        // Operand 0 must be a NodeGroup. Anything else raises a LayoutException whose message
        // names the operand's type, with a fixed fallback string when the operand is null.
        NodeGroup group = this.evpt()[0] as NodeGroup;
        if (group == null)
        {
            throw new LayoutException(StringTable.cgza(1246909692) + (this.evpt()[0]?.GetType().Name ?? StringTable.cgza(1247030482)) + StringTable.cgza(1247084107));
        }
        try
        {
            // An ArgumentNullException from bbpd is turned into a LayoutException, so callers see
            // only layout errors.
            return group.bbpd(null);
        }
        catch (System.ArgumentNullException)
        {
            throw new LayoutException(StringTable.cgza(1246909649));
        }
    }

    private bool IsEmptyOrZeroPattern(float[] pattern)
    {
        // An empty pattern counts as all zero; a non-empty one qualifies only if every element
        // passes cszl.
        if (pattern.Length != 0)
        {
            return System.Linq.Enumerable.All(pattern, PredicateCache.IsZeroCache ?? (PredicateCache.IsZeroCache = PredicateCache.Instance.cszl));
        }
        return true;
    }

    [System.Serializable]
    private sealed partial class PredicateCache
    {
        /// <summary>
        /// Filled from Instance.cszk on first use in ApplyToRenderer.
        /// </summary>
        public static System.Func<float, bool> IsNegligibleCache;

        /// <summary>
        /// Filled from Instance.cszl on first use in IsEmptyOrZeroPattern.
        /// </summary>
        public static System.Func<float, bool> IsZeroCache;

        /// <summary>
        /// The single object whose methods back both cached delegates.
        /// </summary>
        public static readonly PredicateCache Instance = new PredicateCache();
    }
}

internal sealed class MathStyleSet
{
    public MathStyleSet(int first, int second, ITabCollection tabs, ConfigSource config)
    {
        FirstValue = first;
        SecondValue = second;
        Metrics = new iif(first, second, 2);
        // The 'Q' entry is registered on config before any builder receives config.
        config.bein('Q', ConfigSource.beir(DocumentProxyBase.GetLookupTable()));
        FractionBuilder = new ubu(first, second, 2, config);
        RadicalBuilder = new fvq(first, second, 2, config);
        NaryBuilder = new msu(first, second, 2, config);
        // DelimiterBuilder takes FractionBuilder, FunctionBuilder takes DelimiterBuilder, and
        // RangeBuilder takes AccentBuilder. Each dependency must therefore be created before the
        // builder that uses it.
        DelimiterBuilder = new vqn(first, second, 2, FractionBuilder, config);
        AccentBuilder = new ValueGrid(first, second, 2, config, StringTable.cgza(1247542759));
        FunctionBuilder = new SelectionSpecParser(first, second, 1, DelimiterBuilder, config);
        string[] scriptNames = new[]
        {
            StringTable.cgza(1247542748),
            StringTable.cgza(1247542733),
            StringTable.cgza(1247542717)
        };
        SubscriptFormat = new mtf(first, second, 2, StringTable.cgza(1247542698), scriptNames, config);
        string[] limitNames = new[]
        {
            StringTable.cgza(1247542748),
            StringTable.cgza(1247542682),
            StringTable.cgza(1247541743),
            StringTable.cgza(1247761438)
        };
        UpperLimitFormat = new mtf(first, second, 2, StringTable.cgza(1247542679), limitNames, config);
        // The same array is passed to the five mtf formats that follow and to OuterFormat and
        // InnerFormat.
        string[] styleNames = new[] { StringTable.cgza(1246911145), StringTable.cgza(1247160370) };
        OperatorFormat = new mtf(first, second, 2, StringTable.cgza(1247542662), styleNames, config);
        TextFormat = new mtf(first, second, 2, StringTable.cgza(1247542644), styleNames, config);
        ItalicFormat = new mtf(first, second, 2, StringTable.cgza(1247542630), styleNames, config);
        BoldFormat = new mtf(first, second, 2, StringTable.cgza(1247542613), styleNames, config);
        PlainFormat = new mtf(first, second, 2, StringTable.cgza(1247542598), styleNames, config);
        TileSpec = new TileSpecification(first, second, 2, config);
        RangeBuilder = new PageRangeParser(first, second, 2, tabs, AccentBuilder, config);
        // OuterFormat and InnerFormat, like FunctionBuilder, pass 1 where the other builders pass
        // 2.
        OuterFormat = new mtf(first, second, 1, StringTable.cgza(1247422856), styleNames, config);
        InnerFormat = new mtf(first, second, 1, StringTable.cgza(1247422853), styleNames, config);
    }

    public iif Metrics;

    public ubu FractionBuilder;

    public fvq RadicalBuilder;

    public msu NaryBuilder;

    public vqn DelimiterBuilder;

    public sry FunctionBuilder;

    public ValueGrid AccentBuilder;

    public mtf SubscriptFormat;

    public mtf UpperLimitFormat;

    public mtf OperatorFormat;

    public mtf TextFormat;

    public mtf ItalicFormat;

    public mtf BoldFormat;

    public mtf PlainFormat;

    public PageRangeParser RangeBuilder;

    public mtf OuterFormat;

    public mtf InnerFormat;

    public TileSpecification TileSpec;

    public SpanTableBuilder SpanTable;

    public int FirstValue;

    public int SecondValue;
}

internal sealed class ContextHolder2
{
    internal ContextHolder2()
    {
        // Each holder creates one tjy, and GetTracker returns that same instance on every call.
        tracker = new tjy();
    }

    internal tjy GetTracker()
    {
        return tracker;
    }

    private readonly tjy tracker;
}

internal sealed class HexColorBrush : ColorSource
{
    internal HexColorBrush()
    {
    }

    internal HexColorBrush(string hex)
    {
        this.SetHexString(hex);
    }

    /// <summary>
    /// base.Equals must succeed before the cast; the hex strings are then compared with
    /// Object.Equals, which also accepts nulls.
    /// </summary>
    public override bool Equals(object other)
    {
        if (!base.Equals(other))
        {
            return false;
        }
        return System.Object.Equals(((HexColorBrush)other).GetHexString(), this.GetHexString());
    }

    public override int GetHashCode()
    {
        // XORs the base hash with the hash of the hex string.
        return base.GetHashCode() ^ this.GetHexString().GetHashCode();
    }

    protected override ColorValue ComputeColor(ColorContext context)
    {
        // An empty brush returns ColorValue.azgt instead of parsing its string.
        if (IsEmpty())
        {
            return ColorValue.azgt;
        }
        return ParseColor(this.GetHexString());
    }

    public override ColorSource Clone()
    {
        // Copies both the hex string and the alternate text, then hands the copy to cajm.
        HexColorBrush copy = new HexColorBrush();
        copy.SetHexString(this.GetHexString());
        copy.alternateText = alternateText;
        cajm(copy);
        return copy;
    }

    public override ColorKind GetKind()
    {
        // Returns the default ColorKind value.
        return default(ColorKind);
    }

    internal static ColorValue ParseColor(string hex)
    {
        // ORs 0xff000000 into the value returned by FormatHelper.ParseHexInt, which sets its top
        // eight bits. For "FF0000" that gives 0xFFFF0000.
        return new ColorValue(FormatHelper.ParseHexInt(hex) | unchecked((int)0xff000000));
    }

    internal static HexColorBrush FromColor(ColorValue color)
    {
        HexColorBrush brush = new HexColorBrush();
        // Formats azhd() and drops the first two characters of the result before storing the rest.
        brush.SetHexString(FormatHelper.FormatIntWidthF(color.azhd()).Substring(2));
        return brush;
    }

    internal string GetHexString()
    {
        return hexString;
    }

    internal void SetHexString(string hex)
    {
        hexString = hex;
    }

    internal string GetAlternateText()
    {
        return alternateText;
    }

    internal void SetAlternateText(string text)
    {
        alternateText = text;
    }

    internal override bool IsEmpty()
    {
        // Emptiness is decided by StringHelper.dwlf on the stored string, which starts out as the
        // empty string.
        return !StringHelper.dwlf(hexString);
    }

    private string alternateText;

    private string hexString = string.Empty;
}
