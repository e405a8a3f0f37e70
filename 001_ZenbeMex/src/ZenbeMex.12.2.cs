/// <summary>
/// Gathers internal helpers for document writing, layout and rendering: owning a pinned address,
/// per-section output during a writer visit, encoding a bounded pair of big numbers, laying out
/// radicals, matching operands for a six-operand rule, converting colors, choosing a culture,
/// parsing a step specification, collecting fields and walking node trees. Several of them depend
/// on call order. RadicalLayout measures its degree and argument before it chooses a sign.
/// ColorTransform runs its matrix, input curves, table and output curves in that sequence.
/// ElementRenderer.Create replaces the Layer of the layout set it receives.
/// </summary>
internal struct PinnedBuffer : global::System.IDisposable
{
    /// <summary>
    /// Raw address returned by GetPointer; Dispose sets it to null on this instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private unsafe void* pointer;
    /// <summary>
    /// The default value is not allocated, so Dispose frees nothing for it.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::System.Runtime.InteropServices.GCHandle pinHandle;
    /// <summary>
    /// Optional; when present, Dispose calls ClearBorders on it once and then drops it.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private ICellBorderSource borderSource;

    /// <summary>
    /// Only the address is required; callers that pin nothing can leave the handle and source at
    /// their defaults.
    /// </summary>
    [global::System.CLSCompliant(false)]
    public unsafe PinnedBuffer(
      void* address,
      global::System.Runtime.InteropServices.GCHandle handle = default(global::System.Runtime.InteropServices.GCHandle),
      ICellBorderSource source = null)
    {
        pointer = address;
        pinHandle = handle;
        borderSource = source;
    }

    public unsafe void* GetPointer() => pointer;

    /// <summary>
    /// Releases the pin, then the border source, then the address; each step clears its own state,
    /// so a second Dispose on the same variable does nothing more.
    /// </summary>
    public unsafe void Dispose()
    {
        if (pinHandle.IsAllocated)
            pinHandle.Free();
        if (borderSource != null)
        {
            borderSource.ClearBorders();
            borderSource = null;
        }
        pointer = null;
    }
}

/// <summary>
/// Immutable holder for three longs, set once in the constructor.
/// </summary>
internal sealed class TripleLong
{
    private readonly long first;
    private readonly long second;
    private readonly long third;

    internal TripleLong(long firstValue, long secondValue, long thirdValue)
    {
        first = firstValue;
        second = secondValue;
        third = thirdValue;
    }

    internal long GetFirstValue() => first;

    internal long GetSecondValue() => second;

    internal long GetThirdValue() => third;
}

internal sealed class ColumnBalancer
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly OdtWriterVisitor visitor;
    private readonly DocumentWriter2 documentWriter;
    private readonly AttributeSource attributeSource;

    internal ColumnBalancer(OdtWriterVisitor odtVisitor, DocumentWriter2 writer, AttributeSource source)
    {
        visitor = odtVisitor;
        documentWriter = writer;
        attributeSource = source;
    }

    /// <summary>
    /// SetCurrentSection runs before the early return, so the visitor always tracks the section
    /// even when nothing is written.
    /// </summary>
    internal ZenbeMex.VisitorAction VisitSection(ZenbeMex.Section section)
    {
        ZenbeMex.Document document = visitor.GetDocument();
        visitor.SetCurrentSection(section);
        // Work is done only when there is more than one section or NoColumnBalance is set; a
        // single section with balancing on returns here.
        if (document.Sections.Count <= 1 && !document.fcyf().bydq.NoColumnBalance)
            return ZenbeMex.VisitorAction.Continue;
        // Paginated output gets the section written whether or not text layout mode is also on.
        if (visitor.IsPaginated())
            documentWriter.WriteSection(section);
        if (visitor.IsTextLayoutMode())
        {
            AttributeWriter2 contentBuffer = visitor.GetContentWriter();
            // With a heading open, only efsk is written and no element is opened, so
            // FinishSections has nothing to close.
            if (visitor.IsHeadingOpen())
            {
                contentBuffer.efsk(StringTable2.Lookup(-2076600626));
                return ZenbeMex.VisitorAction.Continue;
            }
            // Opens the element that FinishSections closes under the same lookup key; the two
            // attributes that follow both take the value from efej().
            contentBuffer.efsg(StringTable2.Lookup(-2076586682));
            contentBuffer.cmvb(StringTable2.Lookup(-2076599540), attributeSource.efej());
            contentBuffer.cmvb(StringTable2.Lookup(-2076579244), attributeSource.efej());
            // Only documents protected as AllowOnlyFormFields get the third attribute; ehok()
            // returning true writes the lookup BooleanLiteral.ToString uses for false, and false
            // writes the one it uses for true.
            if (document.fcyf().bybq.csfn() == ZenbeMex.ProtectionType.AllowOnlyFormFields)
                contentBuffer.cmvb(StringTable2.Lookup(-2076600597), section.fifw().ehok() ? StringTable2.Lookup(-2076897058) : StringTable2.Lookup(-2076897078));
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    internal ZenbeMex.VisitorAction FinishSections()
    {
        // This closes the element opened in VisitSection, under the same conditions: text layout,
        // more than one section or NoColumnBalance, and no open heading. The two methods must stay in step.
        if (visitor.IsTextLayoutMode() && (visitor.GetDocument().Sections.Count > 1 || visitor.GetDocument().fcyf().bydq.NoColumnBalance) && !visitor.IsHeadingOpen())
            visitor.GetContentWriter().efsh(StringTable2.Lookup(-2076586682));
        return ZenbeMex.VisitorAction.Continue;
    }
}

/// <summary>
/// Stateless visitor whose Accept only calls bacu() on the stack, so the single Instance can be
/// shared.
/// </summary>
internal sealed class NoOpVisitor : NodeVisitorBase
{
    public static readonly NoOpVisitor Instance = new NoOpVisitor();

    public override void Accept(EvalStack stack) => stack.bacu();
}

internal sealed class PointCodec : IByteEncoder
{
    public static readonly PointCodec Instance = new PointCodec();

    /// <summary>
    /// Decodes bytes into two values, each checked to lie in [0, limit), and accepts the input only
    /// when re-encoding the pair with Join passes the achx comparison against it.
    /// </summary>
    public BigNumber[] SplitFrom(BigNumber limit, byte[] encoded)
    {
        ArgumentList sequence = ArgumentList.amml((object) encoded);
        // Anything other than exactly two HeaderBlock elements skips straight to the
        // ArgumentException below.
        if (sequence.Count == 2 && sequence[0] is HeaderBlock && sequence[1] is HeaderBlock)
        {
            BigNumber first = GetCheckedPoint(limit, sequence, 0);
            BigNumber second = GetCheckedPoint(limit, sequence, 1);
            // Input that decodes correctly but fails the comparison with its own re-encoding is
            // still rejected.
            if (ByteArrayHelper.achx(Join(limit, first, second), encoded))
                return new BigNumber[2]{ first, second };
        }
        throw new global::System.ArgumentException(StringTable2.Lookup(-2077784291), StringTable2.Lookup(-2077784261));
    }

    /// <summary>
    /// Both values pass through WrapPoint, so encoding enforces the same range check as decoding.
    /// </summary>
    public byte[] Join(BigNumber limit, BigNumber first, BigNumber second) => new ValueCollection2((NodeBase2) WrapPoint(limit, first), (NodeBase2) WrapPoint(limit, second)).bjqy(StringTable2.Lookup(-2077904491));

    /// <summary>
    /// Room for two elements of the width HeaderBlock.ewhk reports for limit.
    /// </summary>
    public int ByteCount(BigNumber limit) => ValueCollection2.ComputeCapacity(HeaderBlock.ewhk(limit) * 2);

    /// <summary>
    /// The lower bound rejects an axjm() result below zero; the upper bound is exclusive and is
    /// skipped when limit is null. With limit 7, value 6 passes and 7 throws.
    /// </summary>
    protected BigNumber CheckPoint(BigNumber limit, BigNumber value)
    {
        if (value.axjm() < 0 || limit != null && value.CompareTo(limit) >= 0)
            throw new global::System.ArgumentException(StringTable2.Lookup(-2077784796), StringTable2.Lookup(-2077784272));
        return value;
    }

    /// <summary>
    /// The cast relies on SplitFrom having checked that the element is a HeaderBlock.
    /// </summary>
    protected BigNumber GetCheckedPoint(BigNumber limit, ArgumentList sequence, int index) => CheckPoint(limit, ((HeaderBlock) sequence[index]).ewhl());

    protected HeaderBlock WrapPoint(BigNumber limit, BigNumber value) => new HeaderBlock(CheckPoint(limit, value));
}

/// <summary>
/// Lays out a radical from three internal containers: degree, sign and argument. The sign is picked
/// only after the argument has been measured, either as a catalog glyph extended with a bar or as a
/// sign drawn from line segments.
/// </summary>
internal sealed class RadicalLayout : LayoutItem2
{
    private readonly LayoutItem2 degree;
    private readonly LayoutItem2 argument;
    private readonly LayoutItem2 sign;
    private int glyphIndex;

    internal RadicalLayout(MathContext context, ZenbeMex.Math.OfficeMath math)
        : base(context, math)
    {
        // The containers are attached with base.AddChild, bypassing the routing override below;
        // only the argument container is built with the false flag.
        degree = new LayoutItem2(context, math);
        argument = new LayoutItem2(context, math, false);
        sign = new LayoutItem2(context, math);
        base.AddChild(degree);
        base.AddChild(sign);
        base.AddChild(argument);
    }

    /// <summary>
    /// Routes incoming children by math object type into the degree or argument container; any
    /// other type throws, so the sign can only be filled internally.
    /// </summary>
    internal override void AddChild(LayoutItem2 child)
    {
        switch (child.dgyo().fgyi().agdw())
        {
            case ZenbeMex.Math.MathObjectType.Degree:
                degree.AddChild(child);
                break;
            case ZenbeMex.Math.MathObjectType.Argument:
                argument.AddChild(child);
                break;
            default:
                throw new global::System.ArgumentException(StringTable2.Lookup(-2076761328));
        }
    }

    protected override void AdjustLayout()
    {
        base.AdjustLayout();
        // Runs only when dgzp() is true and dgzn() is false; abjm gets a tenth of dgzx(), for
        // example 1.2 when dgzx() is 12.
        if (!dgzp() || dgzn())
            return;
        LayoutAdjuster.abjn(this);
        LayoutAdjuster.abjm(this, dgzx() * 0.1f);
    }

    /// <summary>
    /// Degree and argument are measured first because SelectSign reads the argument's height and
    /// width. The degree is placed only if it has positive width, and base.Arrange runs last on the
    /// finished children.
    /// </summary>
    internal override void Arrange()
    {
        degree.dgxs();
        argument.dgxs();
        SelectSign();
        sign.dgxs();
        if ((double) degree.dgzr().Width > 0.0)
            PlaceDegree();
        base.Arrange();
    }

    /// <summary>
    /// Builds the sign from strokes: top bar, right stem and hook at rule thickness, plus the
    /// diagonal at 1.5 times that width.
    /// </summary>
    private void BuildDrawnSign()
    {
        FontBase font = dgyu().ahau(dgyx(), dgyp().cfvw(), global::System.Drawing.FontStyle.Regular);
        char radicalChar = '√';
        string lexeme = radicalChar.ToString();
        global::System.Drawing.SizeF sizeF = font.cfvr(lexeme);
        // The sign is 0.15 of afhn() taller than the argument; the bar sits 0.05 of afhn() down
        // and runs past the argument width plus the glyph width.
        float hmax = argument.dgze() + 0.15f * dgyl().afhn();
        global::System.Drawing.PointF barEnd = new global::System.Drawing.PointF(argument.dgzf() + sizeF.Width + 0.01f * dgyl().afhn(), 0.05f * dgyl().afhn());
        global::System.Drawing.PointF barStart = new global::System.Drawing.PointF(sizeF.Width - 0.085f * dgyl().afhn(), 0.05f * dgyl().afhn());
        global::System.Drawing.PointF stemBottom = new global::System.Drawing.PointF(sizeF.Width - 0.085f * dgyl().afhn(), hmax);
        // The diagonal's upper end is at a fifth of the glyph width; the hook ends at x = 0 and y
        // = hmax - 0.86 * cfwb().
        global::System.Drawing.PointF tickTop = new global::System.Drawing.PointF(sizeF.Width * 0.2f, hmax - font.cfwb() + 0.025f * dgyl().afhn());
        global::System.Drawing.PointF tickStart = new global::System.Drawing.PointF(0.0f, hmax - font.cfwb() * 0.86f);
        DrawingShape thinStrokes = new DrawingShape();
        thinStrokes.dbyc(new NodeWriter2((FillSource2) new SolidFill(dgyw()), GetRuleThickness()));
        // The bar is extended half a stroke beyond the stem so the corner is covered.
        PathFigure topBar = PathFigure.copg(barEnd, new global::System.Drawing.PointF(barStart.X - GetRuleThickness() / 2f, barStart.Y));
        PathFigure rightStem = PathFigure.copg(barStart, stemBottom);
        PathFigure diagonal = PathFigure.copg(stemBottom, new global::System.Drawing.PointF(tickTop.X, tickTop.Y));
        // Starting half a stroke lower joins the hook to the thick diagonal's end.
        PathFigure hook = PathFigure.copg(new global::System.Drawing.PointF(tickTop.X, tickTop.Y + GetRuleThickness() / 2f), tickStart);
        thinStrokes.dbye().aeha().Add(topBar);
        thinStrokes.dbye().aeha().Add(rightStem);
        thinStrokes.dbye().aeha().Add(hook);
        // With dgzx() of 31, the thin strokes are 2 wide and the diagonal 3.
        DrawingShape thickStroke = new DrawingShape();
        thickStroke.dbyc(new NodeWriter2((FillSource2) new SolidFill(dgyw()), GetRuleThickness() * 1.5f));
        thickStroke.dbye().aeha().Add(diagonal);
        sign.dgyi().ahsr((Drawable) thinStrokes);
        sign.dgyi().ahsr((Drawable) thickStroke);
        // The sign box keeps its X and Y and takes the glyph width by hmax; fkey is then the sign
        // height minus dgzs().
        sign.dgxs(new global::System.Drawing.RectangleF(sign.dgzr().X, sign.dgzr().Y, sizeF.Width, hmax));
        sign.fkey = sign.dgze() - dgzs();
        sign.dgwz = false;
    }

    /// <summary>
    /// Adds a bar over the argument to a catalog glyph, then shifts glyph and bar together so the
    /// glyph's top-left lands at (horizontalGap, verticalGap). With fontSize 10: gaps 0.6 and 0.14,
    /// overlap -0.6 for the first glyph or -0.2 otherwise, thickness about 0.645.
    /// </summary>
    private void PlaceGlyphSign(DrawingShape glyph, float fontSize)
    {
        float verticalGap = 0.06f * fontSize;
        float horizontalGap = 0.014f * fontSize;
        float overlap = fontSize * (glyphIndex == 0 ? -0.06f : -0.02f);
        float thickness = fontSize / 15.5f;
        global::System.Drawing.RectangleF bounds = dgzb().dtwu((Drawable) glyph);
        // Centring the stroke half a thickness below the top keeps its upper edge on the glyph
        // bounds.
        float barY = bounds.Top + thickness / 2f;
        // The bar spans the argument width, shortened by the negative overlap.
        float barEndX = bounds.Right + argument.dgzf() + overlap;
        global::System.Drawing.PointF barStart = new global::System.Drawing.PointF(bounds.Right, barY);
        global::System.Drawing.PointF barEnd = new global::System.Drawing.PointF(barEndX, barY);
        PathFigure bar = PathFigure.copg(barStart, barEnd);
        DrawingShape barShape = new DrawingShape();
        barShape.dbyc(new NodeWriter2((FillSource2) new SolidFill(dgyw()), thickness));
        barShape.dbye().aeha().Add(bar);
        // A single translation for both shapes keeps the placement computed in the glyph's own
        // coordinates.
        TransformMatrix shift = new TransformMatrix();
        shift.elfp(-bounds.X + horizontalGap, -bounds.Y + verticalGap, global::System.Drawing.Drawing2D.MatrixOrder.Append);
        glyph.dbyc(shift);
        barShape.dbyc(shift);
        sign.fkey = ComputeSignBaseline(bounds.Height, verticalGap);
        // The width includes the negative overlap and the horizontal gap; the height adds the
        // vertical gap.
        sign.dgxs(new global::System.Drawing.RectangleF(0.0f, 0.0f, bounds.Width + overlap + horizontalGap, bounds.Height + verticalGap));
        sign.dgyi().ahsr((Drawable) glyph);
        sign.dgyi().ahsr((Drawable) barShape);
        sign.dgwz = false;
    }

    /// <summary>
    /// Example: dgzx() 10, dgzv() 2, argument fkey 7 and height 9, glyph 0, no dgzm or dgzk, height
    /// 12, gap 0.6. Then threshold is 6, limit 4, above 3, below 0, factor 0.5 (9 is not under 6),
    /// and the result is 6 + 0.6 + 1.5 = 8.1.
    /// </summary>
    private float ComputeSignBaseline(float height, float gap)
    {
        float threshold = 0.6f * dgzx();
        float limit = threshold - dgzv();
        float above = global::System.Math.Max(argument.fkey - limit, 0.0f);
        float below = global::System.Math.Max(argument.dgze() - argument.fkey - dgzv(), 0.0f);
        // The full factor applies only to the first glyph when the argument is shorter than the
        // threshold; otherwise the shift is halved.
        float factor = glyphIndex == 0 && argument.dgze() < threshold ? 1f : 0.5f;
        // Subtracts 0.15 of dgzx() when dgzm() or dgzk() holds.
        float correction = dgzx() * (dgzm() || dgzk() ? 0.15f : 0.0f);
        return height / 2f + gap + factor * above - factor * below - correction;
    }

    /// <summary>
    /// Chooses between catalog glyphs and the drawn sign and records the choice in glyphIndex,
    /// which PlaceGlyphSign uses for its overlap.
    /// </summary>
    private void SelectSign()
    {
        if (!dgzd())
        {
            // Index 6, one past the six catalog entries, marks the drawn sign.
            glyphIndex = 6;
            BuildDrawnSign();
        }
        else
        {
            ChangeList glyphs = SymbolCatalog.ctvz();
            // Glyphs are tried in catalog order, and the first whose usable height exceeds the
            // argument height is used.
            for (int index = 0; index < 6; ++index)
            {
                DrawingShape glyph = LayoutAdjuster.abjl(glyphs[index], dgzc(), dgzx(), dgyw());
                double glyphHeight = global::System.Math.Ceiling((double) dgzb().dtwu((Drawable) glyph).Height * 20.0);
                double scale = dgyt() || LayoutAdjuster.abjr(this) ? 2.9 : 4.65;
                // Worked in twentieths: a glyph 30 high with dgzx() 10 and scale 4.65 gives (600 -
                // 47) / 20 = 27.65, so an argument 27 high takes this glyph.
                float available = (float) ((glyphHeight - global::System.Math.Ceiling((double) dgzx() * scale)) / 20.0);
                if ((double) argument.dgze() < (double) available)
                {
                    glyphIndex = index;
                    PlaceGlyphSign(glyph, dgzx());
                    break;
                }
                // The drawn sign is used only after the sixth glyph is also too short.
                if (index == 5 && (double) argument.dgze() > (double) available)
                {
                    glyphIndex = 6;
                    BuildDrawnSign();
                }
            }
        }
    }

    private void PlaceDegree()
    {
        global::System.Drawing.RectangleF rectangleF = degree.dgzr();
        // The degree loses half of dgyp().cfvw() in width, and its fkey becomes its full height
        // before dgxx places it with this.dgxs(0.5f).
        degree.dgxs(new global::System.Drawing.RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width - dgyp().cfvw() / 2f, rectangleF.Height));
        degree.fkey = degree.dgzr().Height;
        degree.dgxx(this.dgxs(0.5f));
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override bool IsStacked() => false;

    /// <summary>
    /// Matches the thickness PlaceGlyphSign derives from the fontSize it is given, which is dgzx().
    /// </summary>
    private float GetRuleThickness() => dgzx() / 15.5f;
}

/// <summary>
/// Matches up to six named operands from an argument list: a main operand, an optional separator
/// and a last operand found together, then three optional operands taken from what is left.
/// </summary>
internal sealed class PatternRule : MatcherBase
{
    private ColumnSpec[] definitions;

    internal PatternRule()
        : base(StringTable2.Lookup(-2076873786), true)
    {
    }

    /// <summary>
    /// Absent optional entries become null; the main and last entries are dereferenced without a
    /// check, relying on their presence in operands.
    /// </summary>
    protected override EvalResult BuildFromOperands(PropertyBag5 operands)
    {
        PropertyItem2 firstOptional = operands[StringTable2.Lookup(-2076939897)];
        PropertyItem2 secondOptional = operands[StringTable2.Lookup(-2076426632)];
        PropertyItem2 thirdOptional = operands[StringTable2.Lookup(-2076939850)];
        PropertyItem2 mainOperand = operands[StringTable2.Lookup(-2076936242)];
        PropertyItem2 separator = operands[StringTable2.Lookup(-2076940181)];
        PropertyItem2 lastOperand = operands[StringTable2.Lookup(-2076939887)];
        return new FunctionResult(firstOptional != null ? firstOptional.dosx().abbo() : null, secondOptional != null ? secondOptional.dosx().abbo() : null, thirdOptional != null ? thirdOptional.dosx().abbo() : null, mainOperand.dosx().abbo(), separator != null ? separator.dosx().abbo() : null, lastOperand.dosx().abbo());
    }

    protected override ColumnSpec[] GetDefinitions()
    {
        if (definitions != null)
            return definitions;
        // Built once and cached; the fourth and sixth entries carry true, the same two that
        // BuildFromOperands reads without null checks.
        definitions = new ColumnSpec[6]{ new ColumnSpec(StringTable2.Lookup(-2076939897), false), new ColumnSpec(StringTable2.Lookup(-2076426632), false), new ColumnSpec(StringTable2.Lookup(-2076939850), false), new ColumnSpec(StringTable2.Lookup(-2076936242), true), new ColumnSpec(StringTable2.Lookup(-2076940181), false), new ColumnSpec(StringTable2.Lookup(-2076939887), true) };
        return definitions;
    }

    protected override PropertyBag5 MatchOperands(ArgumentList3 arguments, bool strict, bool allowPartial)
    {
        // An empty list never matches; a single argument of one of the six kinds in GetShortcut
        // returns PropertyBag5.Default2 before any parser runs.
        if (arguments.fbjo() == 0)
            return null;
        if (arguments.fbjo() == 1)
        {
            PropertyBag5 shortcut = GetShortcut(arguments[0]);
            if (shortcut != null)
                return shortcut;
        }
        // Every removal below acts on remaining.
        ArgumentList3 remaining = new ArgumentList3(arguments);
        RuleSink sink = new RuleSink();
        PropertyItem2 mainItem = null;
        int position = -1;
        int index;
        // The main operand is searched from the last argument backwards, so the rightmost position
        // that parses wins.
        for (index = remaining.fbjo() - 1; index >= 0; --index)
        {
            // A position is skipped when the argument before it is of kind cjcs or when its own
            // element kind is 3.
            if (index > 0 && remaining[index - 1].cjki(ValueKind3.cjcs) || remaining[index].cjkm() == (ElementKind) 3)
                continue;
            int consumed;
            mainItem = ParserRegistry.epyc(StringTable2.Lookup(-2076936242)).TrySelectWithIndex(remaining, index, strict, allowPartial, out consumed);
            if (mainItem != null)
            {
                sink.afsj(mainItem);
                position = index;
                // Removing the consumed arguments at position moves whatever followed the main
                // operand into position.
                for (int removed = 0; removed < consumed; ++removed)
                    remaining.fbjn(position);
                break;
            }
        }
        // Something must follow the main operand, since the last operand is still required.
        if (mainItem == null || position > remaining.fbjo() - 1)
            return null;
        OperandParser separatorParser = ParserRegistry.epyc(StringTable2.Lookup(-2076940181));
        // A cjcs argument right after the main operand is dropped and the separator is parsed from
        // the next one; otherwise the separator gets epna(strict).
        if (remaining[position].cjki(ValueKind3.cjcs))
        {
            remaining.fbjn(position);
            if (position > remaining.fbjo() - 1)
                return null;
            int consumed;
            PropertyItem2 separatorItem = separatorParser.TrySelectWithIndex(remaining, position, strict, allowPartial, out consumed);
            if (separatorItem == null)
                return null;
            sink.afsj(separatorItem);
            for (int removed = 0; removed < consumed; ++removed)
                remaining.fbjn(position);
        }
        else
            sink.afsm(separatorParser.epna(strict));
        // The last operand must begin at position, right after the main operand or the separator.
        if (position > remaining.fbjo() - 1)
            return null;
        int valueConsumed;
        PropertyItem2 valueItem = ParserRegistry.epyc(StringTable2.Lookup(-2076939887)).TrySelectWithIndex(remaining, position, strict, allowPartial, out valueConsumed);
        if (valueItem == null)
            return null;
        sink.afsj(valueItem);
        for (int removed = 0; removed < valueConsumed; ++removed)
            remaining.fbjn(position);
        // Remaining arguments go from the front to the three optional parsers in any order: a
        // parser that matches is removed and the search restarts at the first parser left. If the
        // front argument fits only the third, it is taken there and the first two are retried on
        // the next.
        System.Collections.Generic.List<OperandParser> parsers = new System.Collections.Generic.List<OperandParser>();
        parsers.Add(ParserRegistry.epyc(StringTable2.Lookup(-2076939897)));
        parsers.Add(ParserRegistry.epyc(StringTable2.Lookup(-2076426632)));
        parsers.Add(ParserRegistry.epyc(StringTable2.Lookup(-2076939850)));
        int parserIndex = 0;
        while (parserIndex < parsers.Count && remaining.fbjo() != 0)
        {
            int consumed;
            PropertyItem2 optionalItem = parsers[parserIndex].TrySelectWithIndex(remaining, 0, strict, allowPartial, out consumed);
            if (optionalItem != null)
            {
                sink.afsm(optionalItem);
                parsers.RemoveAt(parserIndex);
                for (int removed = 0; removed < consumed; ++removed)
                    remaining.fbjn(0);
                parserIndex = 0;
            }
            else
                ++parserIndex;
        }
        // An argument that no parser took makes the whole match fail.
        if (remaining.fbjo() != 0)
            return null;
        // Unmatched optional operands still get an entry from epna(strict).
        foreach (OperandParser parser in parsers)
            sink.afsm(parser.epna(strict));
        return sink.afsl();
    }

    private static PropertyBag5 GetShortcut(ValueKind3 kind)
    {
        return kind.cjki(ValueKind3.cjir) || kind.cjki(ValueKind3.cjis) || kind.cjki(ValueKind3.cjit) || kind.cjki(ValueKind3.cjiu) || kind.cjki(ValueKind3.cjiv) || kind.cjki(ValueKind3.cjiw) ? PropertyBag5.Default2 : (PropertyBag5) null;
    }
}

internal sealed partial class ElementPair : NodeBase2
{
    /// <summary>
    /// The third key is optional and decides the length of the encoded sequence.
    /// </summary>
    private readonly ResourceKey2 first;
    private readonly ResourceKey2 second;
    private readonly ResourceKey2 third;

    public ElementPair(ResourceKey2 firstKey, ResourceKey2 secondKey)
      : this(firstKey, secondKey, (ResourceKey2) null)
    {
    }

    public ElementPair(ResourceKey2 firstKey, ResourceKey2 secondKey, ResourceKey2 thirdKey)
    {
        // The first two keys are required and throw ArgumentNullException when null; the third may
        // be null.
        first = firstKey ?? throw new global::System.ArgumentNullException(StringTable2.Lookup(-2077917408));
        second = secondKey ?? throw new global::System.ArgumentNullException(StringTable2.Lookup(-2077917347));
        third = thirdKey;
    }

    /// <summary>
    /// Null gives null and an existing ElementPair is returned as it is; anything else is parsed
    /// with ArgumentList.amml and passed to the constructor that takes that list.
    /// </summary>
    public static ElementPair FromObject(object value)
    {
        if (value == null)
            return (ElementPair) null;
        return value is ElementPair ? (ElementPair) value : new ElementPair(ArgumentList.amml(value));
    }

    /// <summary>
    /// The two stream factories differ only in reading with amml or with ammm.
    /// </summary>
    public static ElementPair FromEncodable(SourceStream stream, bool explicitTagging) => new ElementPair(ArgumentList.amml(stream, explicitTagging));

    public static ElementPair FromEncodableRaw(SourceStream stream, bool explicitTagging) => new ElementPair(ArgumentList.ammm(stream, explicitTagging));

    public ResourceKey2 GetFirst() => first;

    public ResourceKey2 GetSecond() => second;

    public ResourceKey2 GetThird() => third;

    /// <summary>
    /// Three elements when a third key exists, two otherwise, so a null third key leaves no
    /// placeholder.
    /// </summary>
    public override AsnObject ToSequence() => third != null ? new ValueCollection2(new NodeBase2[3]{ first, second, third }) : new ValueCollection2((NodeBase2) first, (NodeBase2) second);
}

internal sealed class ChunkedImageSource : ImageSourceBase
{
    public ChunkedImageSource(GeometryBounds bounds, global::System.Drawing.Size size)
      : base(bounds, size)
    {
    }

    /// <summary>
    /// Each chunk is produced on request by rewriting the inherited emyk data for that index;
    /// nothing is kept here.
    /// </summary>
    protected override byte[] ReadChunk(int index) => HeaderRewriter.Rewrite(emyk, index);
}

internal sealed class NodeRange3
{
    private readonly int depth;
    private readonly ZenbeMex.Node startNode;
    private readonly ZenbeMex.Node endNode;
    private readonly bool isDefault;
    private readonly bool includesBoundary;
    /// <summary>
    /// The private constructor, used only here, is the one that sets isDefault, so Empty has depth
    /// 1, no nodes and IsDefault true.
    /// </summary>
    internal static readonly NodeRange3 Empty = new NodeRange3();

    private NodeRange3()
      : this(1)
    {
        isDefault = true;
    }

    internal NodeRange3(int level)
      : this(level, (ZenbeMex.Node) null, (ZenbeMex.Node) null)
    {
    }

    internal NodeRange3(int level, ZenbeMex.Node start, ZenbeMex.Node end)
      : this(level, start, end, false)
    {
    }

    /// <summary>
    /// The public constructors all end here with isDefault false; the shorter ones pass null nodes
    /// and a false boundary.
    /// </summary>
    internal NodeRange3(int level, ZenbeMex.Node start, ZenbeMex.Node end, bool boundary)
    {
        depth = level;
        startNode = start;
        endNode = end;
        includesBoundary = boundary;
    }

    internal int GetDepth() => depth;

    internal ZenbeMex.Node GetStartNode() => startNode;

    internal ZenbeMex.Node GetEndNode() => endNode;

    internal bool IsDefault() => isDefault;

    internal bool IncludesBoundary() => includesBoundary;
}

/// <summary>
/// Converts four-component colors, built from either a geometry transform or a source profile
/// through the same Initialize.
/// </summary>
internal sealed class ColorTransform : IVectorTransform2
{
    private LookupCurve[] inputCurves;
    private LookupCurve[] outputCurves;
    private QuantizationTable table;
    private global::System.Numerics.Matrix4x4 matrix;
    private bool useMatrix;

    public ColorTransform(GeometryTransform geometry) => Initialize(geometry.GetOuterPoints(), geometry.GetInnerPoints(), geometry.GetFillMode(), geometry.GetTransformMatrix());

    public ColorTransform(ColorSourceProfile profile) => Initialize(profile.djhz(), profile.djib(), profile.djia(), profile.djhy());

    /// <summary>
    /// Order is matrix, input curves, table, output curves; the table sees only values that the
    /// input curves produced from clamped input.
    /// </summary>
    public global::System.Numerics.Vector4 Transform(global::System.Numerics.Vector4 value)
    {
        // The matrix runs before any clamping, so out-of-range results are clipped by the first
        // ApplyCurves.
        if (useMatrix)
            value = global::System.Numerics.Vector4.Transform(value, matrix);
        value = ApplyCurves(inputCurves, value);
        value = table.Transform(value);
        return ApplyCurves(outputCurves, value);
    }

    private global::System.Numerics.Vector4 ApplyCurves(LookupCurve[] curves, global::System.Numerics.Vector4 value)
    {
        // Every component is clamped to [0, 1] first, so a channel without a curve still comes out
        // clamped; with two curves, Z and W are only clamped.
        value = global::System.Numerics.Vector4.Clamp(value, global::System.Numerics.Vector4.Zero, global::System.Numerics.Vector4.One);
        value.X = curves.Length >= 1 ? curves[0].Evaluate(value.X) : value.X;
        value.Y = curves.Length >= 2 ? curves[1].Evaluate(value.Y) : value.Y;
        value.Z = curves.Length >= 3 ? curves[2].Evaluate(value.Z) : value.Z;
        value.W = curves.Length >= 4 ? curves[3].Evaluate(value.W) : value.W;
        return value;
    }

    private void Initialize(
      NormalizedSamples[] inputSamples,
      NormalizedSamples[] outputSamples,
      SampleTable2 samples,
      global::System.Numerics.Matrix4x4 transformMatrix)
    {
        inputCurves = CreateCurves(inputSamples);
        outputCurves = CreateCurves(outputSamples);
        table = new QuantizationTable(samples);
        matrix = transformMatrix;
        // The matrix is used only for exactly three input channels and only when it is not the
        // identity.
        useMatrix = !transformMatrix.IsIdentity && inputSamples.Length == 3;
    }

    /// <summary>
    /// One curve per sample set, in the same order; an empty array leaves every channel to pass
    /// through clamped.
    /// </summary>
    private LookupCurve[] CreateCurves(NormalizedSamples[] samples)
    {
        LookupCurve[] curves = new LookupCurve[samples.Length];
        for (int index = 0; index < samples.Length; ++index)
            curves[index] = new LookupCurve(samples[index].GetValues(), false);
        return curves;
    }
}

/// <summary>
/// Reads a descriptor and an option collection from its operands and applies the right-to-left
/// flag, culture and language code through the elme and elmf calls on cqft().
/// </summary>
internal sealed class LanguageSetter : BlockBase
{
    public LanguageSetter(BlockSource source)
      : base((LayoutKind) 15, source, 2)
    {
    }

    internal override void ApplyProperties()
    {
        // No operand list, or an empty one, leaves everything unchanged.
        if (this.cqfs() == null || this.cqfs().Count == 0)
            return;
        // An operand of the wrong type becomes null through as rather than throwing; the second
        // operand is read only when it exists.
        Descriptor descriptor = this.cqfs()[0] as Descriptor;
        NamedItemCollection options = this.cqfs().Count >= 2 ? this.cqfs()[1] as NamedItemCollection : (NamedItemCollection) null;
        // Matching descriptor text calls elme with true.
        if (descriptor?.GetText() == StringTable2.Lookup(-2077001851))
            cqft().elme(true);
        BomString language;
        // The culture from options is applied before the language code, so a code that resolves
        // later overwrites the elme value set from the culture.
        if (options != null && options.TryGetItem<BomString>(StringTable2.Lookup(-2077001802), out language) && language.GetText() != null)
            ApplyCulture(language.GetText());
        ApplyLanguageCode(descriptor?.GetText(), options);
    }

    /// <summary>
    /// Sets the right-to-left flag and LCID from the named culture; an unknown name resets them to
    /// false and no value instead of throwing.
    /// </summary>
    private void ApplyCulture(string cultureName)
    {
        try
        {
            global::System.Globalization.CultureInfo cultureInfo = global::System.Globalization.CultureInfo.GetCultureInfo(cultureName);
            cqft().elmf(cultureInfo.TextInfo.IsRightToLeft);
            cqft().elme(new int?(cultureInfo.LCID));
        }
        catch (global::System.Globalization.CultureNotFoundException)
        {
            cqft().elmf(false);
            cqft().elme(new int?());
        }
    }

    private void ApplyLanguageCode(string code, NamedItemCollection options)
    {
        // Needs non-blank code, options, and a non-negative bcix result for its key, with -1 as
        // the fallback.
        if (string.IsNullOrWhiteSpace(code) || options == null || options.bcix(StringTable2.Lookup(-2077001821), -1) < 0)
            return;
        CultureCode result;
        // The elmm() table is checked first and the case-sensitive Enum.TryParse only on a miss;
        // if neither resolves the code, nothing changes.
        if ((cqft().elmm() == null || !cqft().elmm().TryGetValue(code, out result)) && !global::System.Enum.TryParse<CultureCode>(code, out result))
            return;
        cqft().elme(new CultureCode?(result));
    }
}

internal abstract class ElementRenderer : ForwardingWrapper
{
    /// <summary>
    /// Two rows of four preset strings, the last entry of the first row null; the first entry of
    /// the second row is also the key Create reads the step spec from.
    /// </summary>
    private static readonly string[][] presets = new string[2][]
    {
        new string[4]
        {
            StringTable2.Lookup(-2076517407),
            StringTable2.Lookup(-2076524071),
            StringTable2.Lookup(-2076524426),
            null
        },
        new string[4]
        {
            StringTable2.Lookup(-2076523228),
            StringTable2.Lookup(-2076523178),
            StringTable2.Lookup(-2076523108),
            StringTable2.Lookup(-2076522833)
        }
    };
    protected internal IRangeEditor editor;
    protected internal DocumentLayoutSet layoutSet;
    protected internal int index;
    internal RenderOptions options;
    internal FormatSettings2 format;

    public abstract void Draw();

    public abstract void Measure2();

    public ElementRenderer(IRangeEditor rangeEditor, int elementIndex, RenderOptions renderOptions, DocumentLayoutSet layouts)
      : base(rangeEditor)
    {
        editor = rangeEditor;
        layoutSet = layouts;
        index = elementIndex;
        options = renderOptions;
    }

    public virtual void SetFormat(FormatSettings2 settings) => format = settings;

    public virtual int GetIndex() => index;

    public static string[][] GetPresets() => presets;

    /// <summary>
    /// Builds the step table from configuration, sizes a GridTemplateParser from the layout width,
    /// height and the table's total length, stores it in layouts.Layer, and returns a RenderResult.
    /// </summary>
    public static ElementRenderer Create(IRangeEditor rangeEditor, ConfigStore config, float scale, RenderOptions renderOptions, DocumentLayoutSet layouts)
    {
        // The preset table goes into config under 'A' before the step spec is read.
        config.bsam('A', ConfigStore.bsaq(presets));
        StepTable steps = ParseSteps(config.bsam(StringTable2.Lookup(-2076523228)), scale);
        int width = layouts.Width;
        int height = layouts.Height;
        int length = steps.GetTotalLength();
        layouts.Layer = new GridTemplateParser(width, height, length, layouts.ImageEncoder, (byte) 2, config);
        return new RenderResult(rangeEditor, steps, renderOptions, layouts, config);
    }

    /// <summary>
    /// Parses numbers, each optionally followed by a 43 token and a count; tokens 1.5, 43, 3, 2
    /// give AddSegment(1.5, 3) then AddSegment(2, 0). I/O failures become
    /// InvalidOperationException, and AddSegment's ArgumentException is rethrown with a prefixed
    /// message.
    /// </summary>
    private static StepTable ParseSteps(string spec, float scale)
    {
        StepTable steps = new StepTable(scale);
        ErrorReporter2.ValueParser parser = new ErrorReporter2.ValueParser((global::System.IO.TextReader) new global::System.IO.StringReader(spec));
        parser.yhm(false);
        try
        {
            parser.yhn();
        }
        catch (global::System.IO.IOException ex)
        {
            throw new global::System.InvalidOperationException(StringTable2.Lookup(-2076522793), (global::System.Exception) ex);
        }
        bool hasValue = false;
        bool hasCount = false;
        float pendingValue = 0.0f;
        // edqf holds the current token type; -1 ends the loop.
        while (parser.edqf != -1)
        {
            int tokenType = parser.edqf;
            switch (tokenType)
            {
                // A -3 token is allowed only as the last token; anything after it throws.
                case -3:
                    try
                    {
                        parser.yhn();
                    }
                    catch (global::System.IO.IOException ex)
                    {
                        throw new global::System.InvalidOperationException(StringTable2.Lookup(-2076522793), (global::System.Exception) ex);
                    }
                    if (parser.edqf != -1)
                        throw new global::System.ArgumentException(StringTable2.Lookup(-2076509842));
                    break;
                case -2:
                    // A number after 43 is the count for the pending value; the int cast truncates
                    // it, so 3.7 gives 3.
                    if (hasCount)
                    {
                        try
                        {
                            steps.AddSegment(pendingValue, (int) parser.edqd);
                        }
                        catch (global::System.ArgumentException ex)
                        {
                            throw new global::System.ArgumentException(StringTable2.Lookup(-2076509934) + ex.Message);
                        }
                        hasValue = false;
                        hasCount = false;
                        break;
                    }
                    // A number with no count pending first flushes the previous value with count
                    // 0.
                    if (hasValue)
                    {
                        try
                        {
                            steps.AddSegment(pendingValue, 0);
                        }
                        catch (global::System.ArgumentException ex)
                        {
                            throw new global::System.ArgumentException(StringTable2.Lookup(-2076509934) + ex.Message);
                        }
                    }
                    pendingValue = (float) parser.edqd;
                    hasValue = true;
                    break;
                case 43:
                    // 43 needs a pending value and no pending count, so 43 at the start or two 43
                    // tokens in a row throw.
                    if (!hasValue || hasCount)
                        throw new global::System.ArgumentException(StringTable2.Lookup(-2076509904));
                    hasCount = true;
                    break;
                default:
                    throw new global::System.ArgumentException(StringTable2.Lookup(-2076509783));
            }
            try
            {
                parser.yhn();
            }
            catch (global::System.IO.IOException ex)
            {
                throw new global::System.InvalidOperationException(StringTable2.Lookup(-2076522793), (global::System.Exception) ex);
            }
        }
        // A trailing 43 with no count is rejected; a trailing value is flushed with count 0.
        if (hasCount)
            throw new global::System.ArgumentException(StringTable2.Lookup(-2076509783));
        if (hasValue)
        {
            try
            {
                steps.AddSegment(pendingValue, 0);
            }
            catch (global::System.ArgumentException ex)
            {
                throw new global::System.ArgumentException(StringTable2.Lookup(-2076509934) + ex.Message);
            }
        }
        return steps;
    }
}

/// <summary>
/// Reads field headers from one named source into the context's header list.
/// </summary>
internal static class FieldProcessor
{
    internal static void ProcessFields(DocumentContext9 context)
    {
        DocumentSource source = context.eoez().eqce(new string[1]
        {
      StringTable2.Lookup(-2076301317)
        });
        // Without the source, the context's list and stream are left as they were.
        if (source == null)
            return;
        PathDataStream stream = new PathDataStream(source.GetBuffer());
        // A fresh list and the new stream are set on the context before any header is read, so
        // ReadFields receives a context that holds them.
        context.eoes((global::System.Collections.Generic.IList<NodeHeader>) new global::System.Collections.Generic.List<NodeHeader>());
        context.eoeu(stream);
        // Entries matching the field lookup are read; all others are passed to bcuc().
        while (stream.bcub(StringTable2.Lookup(-2076435249)))
        {
            if (stream.bcun() == StringTable2.Lookup(-2076294038))
                ReadField(context);
            else
                stream.bcuc();
        }
    }

    private static void ReadField(DocumentContext9 context)
    {
        NodeHeader header = new NodeHeader();
        header.ReadFields(context);
        // Headers whose value is null are dropped.
        if (header.GetValue() == null)
            return;
        context.eoga().Add(header);
    }
}

/// <summary>
/// Pairs a buffer with a count, stored as given.
/// </summary>
internal sealed class ByteSegment2
{
    internal byte[] buffer;
    internal int length;

    internal ByteSegment2(byte[] data, int count)
    {
        buffer = data;
        length = count;
    }
}

/// <summary>
/// Equality checks reference identity, then ArgumentGuard.AreEquivalent, then GetLayout; the hash
/// uses only GetLayout, so equal instances hash alike.
/// </summary>
internal abstract class KeyedOperand : IParagraphLayout
{
    public abstract IParagraphLayout Clone();

    public abstract void ApplyStyle(string name, IDocumentContext2 context);

    [global::System.Runtime.CompilerServices.SpecialName]
    public abstract BlendMode GetLayout();

    /// <summary>
    /// By default colors pass through unchanged.
    /// </summary>
    public virtual ColorValue2 Transform(ColorValue2 color) => color;

    public override bool Equals(object other)
    {
        if (other == this)
            return true;
        return ArgumentGuard.AreEquivalent(this, other) && ((KeyedOperand) other).GetLayout() == GetLayout();
    }

    public override int GetHashCode() => GetLayout().GetHashCode();
}

/// <summary>
/// A query whose result is fixed at construction; Matches ignores the context.
/// </summary>
internal sealed class BooleanLiteral : Query2
{
    private readonly bool value;

    internal BooleanLiteral(bool literal) => value = literal;

    internal override bool Matches(EvalContext context) => value;

    public override string ToString() => value ? StringTable2.Lookup(-2076897078) : StringTable2.Lookup(-2076897058);

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override bool ShouldWrap() => false;
}

/// <summary>
/// Each getter goes through GetPrimary() again, so nothing is cached.
/// </summary>
internal struct RangeView
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly EncodableHolder source;

    public RangeView(EncodableHolder holder) => source = holder;

    public CertificateChain2 GetMinimum() => source.GetPrimary().czth();

    public CertificateChain2 GetMaximum() => source.GetPrimary().cztf();

    public BigNumber GetStep() => source.GetPrimary().cztd().ewhl();

    public EncodableHolder GetSource() => source;
}

/// <summary>
/// Static helpers only; the private constructor blocks instances.
/// </summary>
internal sealed class SortKeyResolver
{
    private SortKeyResolver()
    {
    }

    internal static PackageIndex FindSortable(IDataNode node)
    {
        // Requires FindUnary to succeed and the header's cqgx() to be true.
        PackageIndex index = SortKeyResolver.FindUnary(node);
        if (index == null || !index.GetHeader().cqgx())
            return (PackageIndex) null;
        return index;
    }

    internal static PackageIndex FindComparable(IDataNode node)
    {
        PackageIndex index = SortKeyResolver.FindUnary(node);
        if (index == null)
            return (PackageIndex) null;
        // The header type, mapped through cxnb, must be assignable to IComparable.
        return typeof(global::System.IComparable).IsAssignableFrom(AccessorRules.cxnb(index.GetHeader().bllp())) ? index : (PackageIndex) null;
    }

    internal static PackageIndex FindUnary(IDataNode node)
    {
        PackageIndex index = node.cqgw();
        // Accepts only an index with exactly one entry and a non-void header type; any other case
        // gives null.
        if (index == null || index.GetEntries().Length != 1 || TypeChecks.IsVoidType(index.GetHeader().bllp()))
            return (PackageIndex) null;
        return index;
    }

    /// <summary>
    /// Binds value to the single entry, evaluates the header, then calls dykz() with no argument
    /// after reading the result.
    /// </summary>
    internal static object Evaluate(PackageIndex index, object value)
    {
        EvaluatorHandle handle = index.GetEntries()[0];
        handle.dykz(value);
        object result = index.GetHeader().aezr();
        handle.dykz();
        return result;
    }
}

/// <summary>
/// Walks nested node ranges with a cursor stack; the bottom cursor holds the root range and is
/// never popped.
/// </summary>
internal sealed class NodeWalker2
{
    private readonly global::System.Collections.Generic.Stack<NodeCursor2> cursors = new global::System.Collections.Generic.Stack<NodeCursor2>();

    internal NodeWalker2(NodeRange range, FieldFormat2.ofm filter = null) => cursors.Push(new NodeCursor2(range, filter));

    /// <summary>
    /// Drops every pushed range and rewinds the root cursor.
    /// </summary>
    internal void Reset()
    {
        while (cursors.Count > 1)
            cursors.Pop();
        Top().ResetCursor();
    }

    /// <summary>
    /// When the top cursor is exhausted it is popped and its parent continues, stopping at the
    /// root, which reports the final result.
    /// </summary>
    internal bool Advance(bool enterChildren)
    {
        bool moved = Top().MoveNext(enterChildren);
        while (!moved && cursors.Count > 1)
        {
            cursors.Pop();
            moved = Top().MoveNext(enterChildren);
        }
        return moved;
    }

    internal void PushNodes(global::System.Collections.Generic.List<ZenbeMex.Node> nodes)
    {
        // Pushed in reverse so the first node ends up on top and is walked first; each range
        // covers a single node with no filter.
        for (int index = nodes.Count - 1; index >= 0; --index)
            PushRange(nodes[index], nodes[index]);
    }

    internal void PushRange(ZenbeMex.Node start, ZenbeMex.Node end)
    {
        NodeRange range = new NodeRange(start, end);
        cursors.Push(new NodeCursor2(range, (FieldFormat2.ofm) null));
    }

    internal FieldFormat2 GetCurrent() => Top().GetCursor();

    private NodeCursor2 Top() => cursors.Peek();
}

/// <summary>
/// Collector that stores items in a Queue held in state.current.dfgp.
/// </summary>
internal sealed class QueuedCollector<T0, T1> : CollectorBase<T0, T1>
  where T0 : global::System.Collections.Generic.Queue<T1>
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override bool IsQueued() => true;

    /// <summary>
    /// The cast requires InitializeQueue to have created the queue first.
    /// </summary>
    protected override void EnqueueItem(in T1 item, ref CursorState state)
    {
        ((global::System.Collections.Generic.Queue<T1>) state.current.dfgp).Enqueue(item);
    }

    protected override void InitializeQueue(ref Reader2 reader, [ArgumentAttribute] ref CursorState state, SerializationContext context)
    {
        // When the current scope's fbsr returns true, no queue is created; a missing scope falls
        // through.
        if (state.GetCurrentScope()?.fbsr(ref state) ?? false)
            return;
        // A missing factory is reported through Diagnostics2.awnr with fkhm before it would be
        // invoked.
        if (state.current.dfgq.fkhc == null)
            Diagnostics2.awnr(state.current.dfgq.fkhm);
        // The queue comes from the factory, and later EnqueueItem calls add to it.
        state.current.dfgp = state.current.dfgq.fkhc();
    }
}
