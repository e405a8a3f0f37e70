/*
 * Interprets a stack-based drawing program: each operator name passed to SetLabel is matched to a
 * method that pops numbers from the stack returned by GetTextures() and either computes new values
 * or turns them into points, curves and glyph pieces on the shared PolylineBuilder3. Drawing
 * operators mostly go through CanvasPathHelper to turn relative offsets into positions before
 * handing them to the builder. Most drawing operators clear the stack when they finish, while
 * arithmetic, logic and stack operators leave their results on it for the next operator. Reset
 * must run before use; the constructor calls it. Nested byte ranges from the resource and font
 * tables are run through SetRoot using one reusable buffer.
 */
using System;

internal sealed class OpcodeInterpreter : SlotForwarder
{
    /// <summary>
    /// Collects every point, curve and composed glyph; Reset replaces it with a new builder bound
    /// to the same model.
    /// </summary>
    private PolylineBuilder3 builder;

    private TextFont3 font;

    private ImageResources resources;

    /// <summary>
    /// Scratch array that LoadOperands fills from the stack; it starts at 48 slots and is replaced
    /// by a larger one when the stack holds more.
    /// </summary>
    private double[] operands;

    /// <summary>
    /// Thirty-two storage slots used by StoreRegister and LoadRegister; indexes outside 0..31 are
    /// ignored on store and read as 0 on load.
    /// </summary>
    private double[] registers;

    /// <summary>
    /// Created on the first PushRandom call and kept for later calls.
    /// </summary>
    private Random random;

    /// <summary>
    /// Running count of value pairs consumed by the pair-skipping operators; it is not cleared
    /// between operators, only by Reset, so PushByteCount sees the total so far.
    /// </summary>
    private int hintCount;

    /// <summary>
    /// Stack-size check consulted before most pops; each operator reports a warning instead of
    /// popping when its check fails.
    /// </summary>
    private CountGate stackGate;

    /// <summary>
    /// Shared by all instances and filled once by the static constructor; DrawInstance maps
    /// character codes to names through it.
    /// </summary>
    private static OctalKeyedTable standardEncoding;

    private DrawingModel model;

    /// <summary>
    /// Reused for every nested byte range; LoadPageItem and LoadFontItem rewind it after each run.
    /// </summary>
    private SegmentedBuffer subroutineBuffer = new SegmentedBuffer();

    /// <summary>
    /// Keeps the font, resources and model for the interpreter's lifetime and then calls Reset so
    /// the cursor, builder and stacks are ready before the first operator.
    /// </summary>
    public OpcodeInterpreter(ISceneContext context, TextFont3 font, ImageResources resources, DrawingModel model)
        : base(context)
    {
        this.font = font;
        this.resources = resources;
        this.model = model;
        Reset();
    }

    static OpcodeInterpreter()
    {
        standardEncoding = new OctalKeyedTable();
        standardEncoding.LoadDefaultEntries();
    }

    /// <summary>
    /// Puts the cursor back at the origin and discards all per-run state: a fresh builder over the
    /// same model, empty operand and register arrays, a zero pair count and a new stack check over
    /// the current stack.
    /// </summary>
    public void Reset()
    {
        GetState().GetCursor().MoveTo(new PointD2(0d, 0d));
        builder = new PolylineBuilder3(model);
        operands = new double[48];
        registers = new double[32];
        hintCount = 0;
        stackGate = new CountGate(GetTextures());
    }

    public DrawingModel GetPage()
    {
        return model;
    }

    /// <summary>
    /// Dispatches an operator name by first switching on its FNV hash and then comparing the full
    /// name with the stored string, so a different name that happens to share a hash does nothing.
    /// Names that match no case are ignored without a warning.
    /// </summary>
    public override void SetLabel(string name)
    {
        switch (FnvHasher4.ComputeHash(name))
        {
            case 85727216u:
                if (name == ResourceStrings2.GetString(-923718100)) DrawCurvePair();
                break;
            case 151693739u:
                if (name == ResourceStrings2.GetString(-923332547)) RollStack();
                break;
            case 254395046u:
                if (name == ResourceStrings2.GetString(-923442029)) LogicalAnd();
                break;
            case 340724834u:
                if (name == ResourceStrings2.GetString(-923718060)) PushRandom();
                break;
            case 385826078u:
                if (name == ResourceStrings2.GetString(-923437511)) RotateStack();
                break;
            case 398293922u:
                if (name == ResourceStrings2.GetString(-923437625)) DrawLines();
                break;
            case 569061369u:
                if (name == ResourceStrings2.GetString(-923718136)) DrawCurveByMax();
                break;
            case 699505802u:
                if (name == ResourceStrings2.GetString(-923438287)) ConditionalPush();
                break;
            case 709362235u:
                if (name == ResourceStrings2.GetString(-923718023)) PushSine();
                break;
            case 881736325u:
                if (name == ResourceStrings2.GetString(-923717975)) DrawReversedCurves();
                break;
            case 902428304u:
                if (name == ResourceStrings2.GetString(-923718379)) PushByteCount();
                break;
            case 949595969u:
                if (name == ResourceStrings2.GetString(-923438219)) PushSqrt();
                break;
            case 993596020u:
                if (name == ResourceStrings2.GetString(-923442417)) PushPower();
                break;
            case 1142581827u:
                if (name == ResourceStrings2.GetString(-923436261)) CompareEqual();
                break;
            case 1148659057u:
                if (name == ResourceStrings2.GetString(-923718307)) LoadPageItem();
                break;
            case 1367769349u:
                if (name == ResourceStrings2.GetString(-923717959)) DrawCurveRun();
                break;
            case 1410115415u:
                if (name == ResourceStrings2.GetString(-923435335)) LoadRegister();
                break;
            case 1563699588u:
                if (name == ResourceStrings2.GetString(-923437913)) LogicalOr();
                break;
            case 1721840310u:
                if (name == ResourceStrings2.GetString(-923717926)) DrawMixedLines();
                break;
            case 1769118190u:
                if (name == ResourceStrings2.GetString(-923437974)) StoreRegister();
                break;
            case 1804313167u:
                if (name == ResourceStrings2.GetString(-923718116)) Flush();
                break;
            case 1890266854u:
                if (name == ResourceStrings2.GetString(-923717914)) PushByteCountAlt();
                break;
            case 1924440900u:
                if (name == ResourceStrings2.GetString(-923718295)) DrawAlternatingX();
                break;
            case 1985583060u:
                if (name == ResourceStrings2.GetString(-923718253)) SkipPairsAlt();
                break;
            case 2112764879u:
                if (name == ResourceStrings2.GetString(-923718105)) PushAbs();
                break;
            case 2150366775u:
                if (name == ResourceStrings2.GetString(-923717991)) DrawAlternatingCurves();
                break;
            case 2246981567u:
                if (name == ResourceStrings2.GetString(-923718354)) DoNothing();
                break;
            case 2636399799u:
                if (name == ResourceStrings2.GetString(-923718039)) DrawCurveSet();
                break;
            case 2846199180u:
                if (name == ResourceStrings2.GetString(-923718065)) ReadOneValue();
                break;
            case 2872262030u:
                if (name == ResourceStrings2.GetString(-923718257)) SkipPairs();
                break;
            case 2910336499u:
                if (name == ResourceStrings2.GetString(-923717897)) MoveHorizontal();
                break;
            case 2945644814u:
                if (name == ResourceStrings2.GetString(-923718351)) Stroke();
                break;
            case 2958076653u:
                if (name == ResourceStrings2.GetString(-923718397)) CountPairs();
                break;
            case 3233314721u:
                if (name == ResourceStrings2.GetString(-923718297)) DrawVertical();
                break;
            case 3400490339u:
                if (name == ResourceStrings2.GetString(-923435224)) SelectValue();
                break;
            case 3403689970u:
                if (name == ResourceStrings2.GetString(-923718096)) DrawTwoCurves();
                break;
            case 3426313427u:
                if (name == ResourceStrings2.GetString(-923718139)) DrawCurvePairB();
                break;
            case 3462804246u:
                if (name == ResourceStrings2.GetString(-923717941)) DrawMixedCurves();
                break;
            case 3503711486u:
                if (name == ResourceStrings2.GetString(-923718277)) DrawAlternatingY();
                break;
            case 3543200294u:
                if (name == ResourceStrings2.GetString(-923436225)) DuplicateTop();
                break;
            case 3696113941u:
                if (name == ResourceStrings2.GetString(-923431702)) PushModulo();
                break;
            case 3724987291u:
                if (name == ResourceStrings2.GetString(-923435865)) SwapTwo();
                break;
            case 3775494718u:
                if (name == ResourceStrings2.GetString(-923718007)) LoadFontItem();
                break;
            case 3848448840u:
                if (name == ResourceStrings2.GetString(-923436219)) PushMinimum();
                break;
            case 3951357313u:
                if (name == ResourceStrings2.GetString(-923438225)) PushMaximum();
                break;
            case 4154594221u:
                if (name == ResourceStrings2.GetString(-923437639)) DrawArc();
                break;
            case 4164809533u:
                if (name == ResourceStrings2.GetString(-923718323)) DrawBeziers();
                break;
            case 4186326235u:
                if (name == ResourceStrings2.GetString(-923717895)) CountPairsAlt();
                break;
        }
    }

    /// <summary>
    /// Ends the current shape: any pending point is flushed, four or more values are read as a
    /// composed glyph, a single remaining value is taken as a width adjustment, and then
    /// builder.Finish closes the output. With five values, DrawInstance takes the top four and the
    /// bottom one becomes the width.
    /// </summary>
    public void Stroke()
    {
        FlushPending();
        if (GetTextures().GetCount() >= 4)
        {
            DrawInstance();
        }
        if (GetTextures().GetCount() == 1)
        {
            ApplyWidth(GetTextures().Pop());
        }
        builder.Finish();
    }

    /// <summary>
    /// Composes two glyphs from the top four stack values, popped in the order accent code, base
    /// code, y offset and x offset. Both codes are turned into names through standardEncoding and
    /// rendered by the font.
    /// </summary>
    public void DrawInstance()
    {
        int accentCode = (int)GetTextures().Pop();
        int baseCode = (int)GetTextures().Pop();
        DrawingModel baseGlyph;
        DrawingModel accentGlyph;
        double x;
        double y;
        double offsetY = GetTextures().Pop();
        double offsetX = GetTextures().Pop();
        // Each code is recorded in the font's active set while it is being rendered, so a code
        // that is already in progress is not rendered again from inside its own rendering, which
        // would otherwise recurse without end.
        if (font.GetActiveCodes().Contains(accentCode) || font.GetActiveCodes().Contains(baseCode))
        {
            return;
        }
        font.GetActiveCodes().Add(accentCode);
        font.GetActiveCodes().Add(baseCode);
        try
        {
            EquatableKey accentKey = new StringToken(standardEncoding[(ushort)accentCode]);
            accentGlyph = font.Render(accentKey, null);
            EquatableKey baseKey = new StringToken(standardEncoding[(ushort)baseCode]);
            baseGlyph = font.Render(baseKey, null);
            if (accentGlyph != null)
            {
                // The accent is placed relative to the model's left edge and top: with MinX 0,
                // MaxY 700 and offsets 50 and 20, it goes to (50, 720). The base glyph's shapes
                // are added with no offset.
                x = GetPage().GetMinX() + offsetX;
                y = GetPage().GetMaxY() + offsetY;
                builder.AddEntities(accentGlyph.GetShapes(), x, y);
            }
            if (baseGlyph != null)
            {
                builder.AddEntities(baseGlyph.GetShapes());
            }
        }
        finally
        {
            font.GetActiveCodes().Remove(accentCode);
            font.GetActiveCodes().Remove(baseCode);
        }
    }

    /// <summary>
    /// Reads a dx, dy pair (dy on top), moves relative to the current point, and adds that point. A
    /// single value left under the pair is taken as a width first. The stack is cleared on both
    /// paths, so extra values are dropped.
    /// </summary>
    public void DrawArc()
    {
        FlushPending();
        if (stackGate.HasItems())
        {
            double dy = GetTextures().Pop();
            double dx = GetTextures().Pop();
            if (GetTextures().GetCount() == 1)
            {
                ApplyWidth(GetTextures().Pop());
            }
            DoublePair point = CanvasPathHelper.AddPointRelative(this, dx, dy);
            builder.AddPoint(point);
        }
        else
        {
            GetLayers().Warn(ResourceStrings2.GetString(-923717633));
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Same as DrawArc but reads one horizontal offset only; the vertical offset is fixed at 0.
    /// </summary>
    public void MoveHorizontal()
    {
        FlushPending();
        if (stackGate.HasPendingItems())
        {
            double dx = GetTextures().Pop();
            if (GetTextures().GetCount() == 1)
            {
                ApplyWidth(GetTextures().Pop());
            }
            DoublePair point = CanvasPathHelper.AddPointRelative(this, dx, 0d);
            builder.AddPoint(point);
        }
        else
        {
            GetLayers().Warn(ResourceStrings2.GetString(-923717633));
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Adds the popped value to the nominal width and records the sum as a horizontal line end:
    /// nominal 500 with value 20 gives LoineTo(520, 0).
    /// </summary>
    private void ApplyWidth(double width)
    {
        double advance = resources.Paths.NominalWidth + width;
        builder.LineTo(advance, 0d);
    }

    /// <summary>
    /// Same as MoveHorizontal but the single offset is vertical.
    /// </summary>
    public void DrawVertical()
    {
        FlushPending();
        if (stackGate.HasPendingItems())
        {
            double dy = GetTextures().Pop();
            if (GetTextures().GetCount() == 1)
            {
                ApplyWidth(GetTextures().Pop());
            }
            DoublePair point = CanvasPathHelper.AddPointRelative(this, 0d, dy);
            builder.AddPoint(point);
        }
        else
        {
            GetLayers().Warn(ResourceStrings2.GetString(-923717633));
        }
        GetTextures().Clear();
    }

    public void DrawLines()
    {
        DrawLines(0);
        GetTextures().Clear();
    }

    /// <summary>
    /// Consumes operands two at a time as relative dx, dy steps and adds a point for each, stopping
    /// before the last kept values. Those kept values are pushed back in their original order so a
    /// following operator can use them: with 10 operands and kept 6, pairs (0,1) and (2,3) are
    /// drawn and operands 4..9 return to the stack.
    /// </summary>
    public void DrawLines(int kept)
    {
        int count = LoadOperands();
        int index = 0;
        while (index < count - kept)
        {
            double dx = operands[index++];
            double dy = operands[index++];
            CoordinatePair point = CanvasPathHelper.AddPointOffset(this, dx, dy);
            builder.AddCircle(point);
        }
        if (kept > 0)
        {
            for (int remaining = kept; remaining > 0; remaining--)
            {
                // Skips a kept slot when there are fewer operands than kept, so a short stack does
                // not index below zero.
                if (count - remaining >= 0)
                {
                    GetTextures().Push(operands[count - remaining]);
                }
            }
        }
    }

    public void DrawAlternatingX()
    {
        DrawAlternating(true);
        GetTextures().Clear();
    }

    public void DrawAlternatingY()
    {
        DrawAlternating(false);
        GetTextures().Clear();
    }

    /// <summary>
    /// Each operand is a one-axis step and the axis flips after every value: starting horizontal,
    /// [10, 20, 30] gives steps (10,0), (0,20), (30,0).
    /// </summary>
    private void DrawAlternating(bool horizontal)
    {
        int count = LoadOperands();
        int index = 0;
        while (index < count)
        {
            double value = operands[index++];
            CoordinatePair point;
            if (horizontal)
            {
                point = CanvasPathHelper.AddPointOffset(this, value, 0d);
            }
            else
            {
                point = CanvasPathHelper.AddPointOffset(this, 0d, value);
            }
            builder.AddCircle(point);
            horizontal = !horizontal;
        }
    }

    public void DrawBeziers()
    {
        DrawBeziers(0);
        GetTextures().Clear();
    }

    /// <summary>
    /// Consumes operands six at a time as the three relative control steps of one curve each, and
    /// returns the last kept values to the stack in order, as DrawLines does.
    /// </summary>
    public void DrawBeziers(int kept)
    {
        int count = LoadOperands();
        int index = 0;
        while (index < count - kept)
        {
            double dx1 = operands[index++];
            double dy1 = operands[index++];
            double dx2 = operands[index++];
            double dy2 = operands[index++];
            double dx3 = operands[index++];
            double dy3 = operands[index++];
            AffineTransform2 curve = CanvasPathHelper.AddCurve(this, dx1, dy1, dx2, dy2, dx3, dy3);
            builder.AddPolygon(curve);
        }
        if (kept > 0)
        {
            for (int remaining = kept; remaining > 0; remaining--)
            {
                if (count - remaining >= 0)
                {
                    GetTextures().Push(operands[count - remaining]);
                }
            }
        }
    }

    /// <summary>
    /// Draws curves from groups of four operands. When the count is not a multiple of four, the
    /// first operand is an extra vertical start offset for the first curve only. Each curve maps
    /// its four values to dx1, dx2, dy2, dx3 and ends with dy3 = 0; with 5 operands, operand 0 is
    /// the start offset and operands 1..4 form the curve.
    /// </summary>
    public void DrawCurveRun()
    {
        int count = LoadOperands();
        int index = 0;
        while (index < count)
        {
            double first = 0d;
            double last = 0d;
            if (index == 0)
            {
                if (count % 4 > 0)
                {
                    first = operands[index++];
                }
            }
            double a = operands[index++];
            double b = operands[index++];
            double c = operands[index++];
            double d = operands[index++];
            AffineTransform2 curve = CanvasPathHelper.AddCurve(this, a, first, b, c, d, last);
            builder.AddPolygon(curve);
        }
        GetTextures().Clear();
    }

    public void DrawCurveSet()
    {
        DrawCurveSet(true);
        GetTextures().Clear();
    }

    /// <summary>
    /// Draws curves from groups of four operands whose first and last steps alternate between the
    /// horizontal and vertical axes. When startHorizontal is true, the first group starts
    /// horizontally; when it is false, it starts vertically.
    /// </summary>
    public void DrawCurveSet(bool startHorizontal)
    {
        int index;
        int count;
        // With exactly six values on the stack, the bottom one is dropped and the top five are put
        // back in the same order, leaving five operands for the curve loop.
        if (GetTextures().GetCount() == 6)
        {
            double[] kept = new double[5];
            for (int i = 0; i < kept.Length; i++)
            {
                kept[i] = GetTextures().Pop();
            }
            GetTextures().Pop();
            for (int j = kept.Length - 1; j >= 0; j--)
            {
                GetTextures().Push(kept[j]);
            }
        }
        count = LoadOperands();
        index = 0;
        while (index < count)
        {
            double dy3, dx3, dx1, dy1, dx2, dy2;
            // The group number is index / 4. When startHorizontal is true, even groups take the
            // horizontal-start branch below and odd groups take this vertical-start branch; when
            // it is false, the parity is reversed.
            if (startHorizontal ? index / 4 % 2 != 0 : (index / 4 & 1) == 0)
            {
                dx1 = 0d;
                dy3 = 0d;
                dy1 = operands[index++];
                dx2 = operands[index++];
                dy2 = operands[index++];
                dx3 = operands[index++];
                // When exactly one operand remains after this group and the count is not a
                // multiple of four, it fills the end coordinate that would otherwise be 0. With
                // startHorizontal and 9 operands, group 0 is horizontal-start, and group 1 reads
                // operands 4..7 and then takes operand 8 as dy3.
                if (index == count - 1 && count % 4 > 0)
                {
                    dy3 = operands[index++];
                }
            }
            else
            {
                dy1 = 0d;
                dx3 = 0d;
                dx1 = operands[index++];
                dx2 = operands[index++];
                dy2 = operands[index++];
                dy3 = operands[index++];
                if (index == count - 1 && count % 4 > 0)
                {
                    dx3 = operands[index++];
                }
            }
            AffineTransform2 curve = CanvasPathHelper.AddCurve(this, dx1, dy1, dx2, dy2, dx3, dy3);
            builder.AddPolygon(curve);
        }
    }

    /// <summary>
    /// Draws all but the last two operands as six-value curves, then draws one line from the two
    /// values that DrawBeziers pushed back.
    /// </summary>
    public void DrawMixedCurves()
    {
        DrawBeziers(2);
        DrawLines(0);
        GetTextures().Clear();
    }

    /// <summary>
    /// Draws all but the last six operands as line steps, then draws one curve from the six values
    /// that DrawLines pushed back.
    /// </summary>
    public void DrawMixedLines()
    {
        DrawLines(6);
        DrawBeziers(0);
        GetTextures().Clear();
    }

    public void DrawAlternatingCurves()
    {
        DrawCurveSet(false);
        GetTextures().Clear();
    }

    /// <summary>
    /// Same grouping as DrawCurveRun, but the values fill the curve the other way: the optional
    /// extra operand becomes the horizontal start step, the four values map to dy1, dx2, dy2, dy3,
    /// and dx3 is 0.
    /// </summary>
    public void DrawReversedCurves()
    {
        int count = LoadOperands();
        int index = 0;
        while (index < count)
        {
            double first = 0d;
            double last = 0d;
            if (index == 0)
            {
                if (count % 4 > 0)
                {
                    first = operands[index++];
                }
            }
            double a = operands[index++];
            double b = operands[index++];
            double c = operands[index++];
            double d = operands[index++];
            AffineTransform2 curve = CanvasPathHelper.AddCurve(this, first, a, b, c, last, d);
            builder.AddPolygon(curve);
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Needs the stack check for 13 values; the top value is discarded and the next twelve are
    /// popped last-first, so the bottom six form the first curve and the upper six form the second.
    /// </summary>
    public void DrawTwoCurves()
    {
        if (stackGate.HasAtLeast(13))
        {
            GetTextures().Pop();
            AffineTransform2 curve;
            double dy6 = GetTextures().Pop();
            double dx6 = GetTextures().Pop();
            double dy5 = GetTextures().Pop();
            double dx5 = GetTextures().Pop();
            double dy4 = GetTextures().Pop();
            double dx4 = GetTextures().Pop();
            double dy3 = GetTextures().Pop();
            double dx3 = GetTextures().Pop();
            double dy2 = GetTextures().Pop();
            double dx2 = GetTextures().Pop();
            double dy1 = GetTextures().Pop();
            double dx1 = GetTextures().Pop();
            curve = CanvasPathHelper.AddCurve(this, dx1, dy1, dx2, dy2, dx3, dy3);
            builder.AddPolygon(curve);
            curve = CanvasPathHelper.AddCurve(this, dx4, dy4, dx5, dy5, dx6, dy6);
            builder.AddPolygon(curve);
        }
        else
        {
            GetLayers().Warn(ResourceStrings2.GetString(-923717633));
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Reads seven values for two curves whose first and last steps are horizontal. The second
    /// curve's middle vertical step is -dy2, so it undoes the first curve's rise and the pair ends
    /// at the starting height.
    /// </summary>
    public void DrawCurvePair()
    {
        if (stackGate.HasAtLeast(7))
        {
            AffineTransform2 curve;
            double dx6 = GetTextures().Pop();
            double dx5 = GetTextures().Pop();
            double dx4 = GetTextures().Pop();
            double dx3 = GetTextures().Pop();
            double dy2 = GetTextures().Pop();
            double dx2 = GetTextures().Pop();
            double dx1 = GetTextures().Pop();
            curve = CanvasPathHelper.AddCurve(this, dx1, 0d, dx2, dy2, dx3, 0d);
            builder.AddPolygon(curve);
            curve = CanvasPathHelper.AddCurve(this, dx4, 0d, dx5, -dy2, dx6, 0d);
            builder.AddPolygon(curve);
        }
        else
        {
            GetLayers().Warn(ResourceStrings2.GetString(-923717633));
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Reads nine values. The second curve's final vertical step is -(dy1 + dy2 + dy5), which makes
    /// the total vertical movement over both curves zero: dy1 3, dy2 4 and dy5 -2 give a final step
    /// of -5.
    /// </summary>
    public void DrawCurvePairB()
    {
        if (stackGate.HasAtLeast(9))
        {
            AffineTransform2 curve;
            double dx6 = GetTextures().Pop();
            double dy5 = GetTextures().Pop();
            double dx5 = GetTextures().Pop();
            double dx4 = GetTextures().Pop();
            double dx3 = GetTextures().Pop();
            double dy2 = GetTextures().Pop();
            double dx2 = GetTextures().Pop();
            double dy1 = GetTextures().Pop();
            double dx1 = GetTextures().Pop();
            curve = CanvasPathHelper.AddCurve(this, dx1, dy1, dx2, dy2, dx3, 0d);
            builder.AddPolygon(curve);
            curve = CanvasPathHelper.AddCurve(this, dx4, 0d, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            builder.AddPolygon(curve);
        }
        else
        {
            GetLayers().Warn(ResourceStrings2.GetString(-923717633));
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// The top value is popped before the stack check, so it is consumed even when the check fails.
    /// The final step follows the larger total movement: with x steps summing to 50 and y steps
    /// summing to 10, the last value becomes dx6 and dy6 is -10, bringing the y position back to
    /// the start; otherwise last becomes dy6 and dx6 cancels the x total.
    /// </summary>
    public void DrawCurveByMax()
    {
        AffineTransform2 curve;
        double last = GetTextures().Pop();
        if (stackGate.HasAtLeast(10))
        {
            double dy6 = 0d;
            double dx6 = 0d;
            double dy5 = GetTextures().Pop();
            double dx5 = GetTextures().Pop();
            double dy4 = GetTextures().Pop();
            double dx4 = GetTextures().Pop();
            double dy3 = GetTextures().Pop();
            double dx3 = GetTextures().Pop();
            double dy2 = GetTextures().Pop();
            double dx2 = GetTextures().Pop();
            double dy1 = GetTextures().Pop();
            double dx1 = GetTextures().Pop();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = last;
                dy6 = -sumY;
            }
            else
            {
                dx6 = -sumX;
                dy6 = last;
            }
            curve = CanvasPathHelper.AddCurve(this, dx1, dy1, dx2, dy2, dx3, dy3);
            builder.AddPolygon(curve);
            curve = CanvasPathHelper.AddCurve(this, dx4, dy4, dx5, dy5, dx6, dy6);
            builder.AddPolygon(curve);
        }
        else
        {
            GetLayers().Warn(ResourceStrings2.GetString(-923717633));
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Discards values in pairs and adds one to hintCount per pair. The first pair is popped once
    /// the stack check passes, and further pairs while two or more values remain. A single value
    /// left over is taken as a width.
    /// </summary>
    public void SkipPairs()
    {
        if (stackGate.HasItems())
        {
            GetTextures().Pop();
            GetTextures().Pop();
            hintCount++;
            while (GetTextures().GetCount() >= 2)
            {
                GetTextures().Pop();
                GetTextures().Pop();
                hintCount++;
            }
        }
        if (GetTextures().GetCount() == 1)
        {
            ApplyWidth(GetTextures().Pop());
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Same pair counting and width handling as SkipPairs.
    /// </summary>
    public void SkipPairsAlt()
    {
        if (stackGate.HasItems())
        {
            GetTextures().Pop();
            GetTextures().Pop();
            hintCount++;
            while (GetTextures().GetCount() >= 2)
            {
                GetTextures().Pop();
                GetTextures().Pop();
                hintCount++;
            }
        }
        if (GetTextures().GetCount() == 1)
        {
            ApplyWidth(GetTextures().Pop());
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Same pair counting and width handling as SkipPairs.
    /// </summary>
    public void CountPairs()
    {
        if (stackGate.HasItems())
        {
            GetTextures().Pop();
            GetTextures().Pop();
            hintCount++;
            while (GetTextures().GetCount() >= 2)
            {
                GetTextures().Pop();
                GetTextures().Pop();
                hintCount++;
            }
        }
        if (GetTextures().GetCount() == 1)
        {
            ApplyWidth(GetTextures().Pop());
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Same pair counting and width handling as SkipPairs.
    /// </summary>
    public void CountPairsAlt()
    {
        if (stackGate.HasItems())
        {
            GetTextures().Pop();
            GetTextures().Pop();
            hintCount++;
            while (GetTextures().GetCount() >= 2)
            {
                GetTextures().Pop();
                GetTextures().Pop();
                hintCount++;
            }
        }
        if (GetTextures().GetCount() == 1)
        {
            ApplyWidth(GetTextures().Pop());
        }
        GetTextures().Clear();
    }

    /// <summary>
    /// Counts any remaining pairs into hintCount, takes a lone leftover value as a width, clears
    /// the stack, and then pushes the number of eight-bit groups needed for hintCount bits, rounded
    /// up: 5 gives (5 + 7) &gt;&gt; 3 = 1 and 9 gives 2.
    /// </summary>
    public void PushByteCount()
    {
        for (; GetTextures().GetCount() > 1; hintCount++)
        {
            GetTextures().Pop();
            GetTextures().Pop();
        }
        if (GetTextures().GetCount() == 1)
        {
            ApplyWidth(GetTextures().Pop());
        }
        GetTextures().Clear();
        GetTextures().Push(hintCount + 7 >> 3);
    }

    /// <summary>
    /// Same behaviour as PushByteCount.
    /// </summary>
    public void PushByteCountAlt()
    {
        for (; GetTextures().GetCount() > 1; hintCount++)
        {
            GetTextures().Pop();
            GetTextures().Pop();
        }
        if (GetTextures().GetCount() == 1)
        {
            ApplyWidth(GetTextures().Pop());
        }
        GetTextures().Clear();
        GetTextures().Push(hintCount + 7 >> 3);
    }

    public void Flush()
    {
        GetTextures().Clear();
    }

    /// <summary>
    /// Replaces the top value with the result of Arithmetic.Abs. The remaining binary operators pop
    /// the top as the right operand and the next value as the left, so stack [8, 2] passes (8, 2).
    /// </summary>
    public void PushSine()
    {
        if (stackGate.HasPendingItems())
        {
            double value = GetTextures().Pop();
            GetTextures().Push(Arithmetic.Abs(value));
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Pops two values and pushes the result of Arithmetic.Add(left, right).
    /// </summary>
    public void PushPower()
    {
        if (stackGate.HasItems())
        {
            double right = GetTextures().Pop();
            double result = Arithmetic.Add(GetTextures().Pop(), right);
            GetTextures().Push(result);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Pops two values and pushes the result of Arithmetic.Subtract(left, right).
    /// </summary>
    public void PushModulo()
    {
        if (stackGate.HasItems())
        {
            double right = GetTextures().Pop();
            double result = Arithmetic.Subtract(GetTextures().Pop(), right);
            GetTextures().Push(result);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Pops two values and pushes the result of Arithmetic.Divide(left, right).
    /// </summary>
    public void PushMinimum()
    {
        if (stackGate.HasItems())
        {
            double right = GetTextures().Pop();
            double result = Arithmetic.Divide(GetTextures().Pop(), right);
            GetTextures().Push(result);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Replaces the top value with the result of Arithmetic.Negate.
    /// </summary>
    public void PushSqrt()
    {
        if (stackGate.HasPendingItems())
        {
            double result = Arithmetic.Negate(GetTextures().Pop());
            GetTextures().Push(result);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Repeats the draw until the value is nonzero, so the pushed value is never 0 and lies in (0,
    /// 1) given Random.NextDouble's [0, 1) range.
    /// </summary>
    public void PushRandom()
    {
        if (random == null)
        {
            random = new Random();
        }
        double value = 0d;
        while (value == 0d)
        {
            value = random.NextDouble();
        }
        GetTextures().Push(value);
    }

    /// <summary>
    /// Pops two values and pushes the result of Arithmetic.Multiply(left, right).
    /// </summary>
    public void PushMaximum()
    {
        if (stackGate.HasItems())
        {
            double right = GetTextures().Pop();
            double result = Arithmetic.Multiply(GetTextures().Pop(), right);
            GetTextures().Push(result);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Replaces the top value with the result of Arithmetic.Sqrt.
    /// </summary>
    public void PushAbs()
    {
        if (stackGate.HasPendingItems())
        {
            double result = Arithmetic.Sqrt(GetTextures().Pop());
            GetTextures().Push(result);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Discards the top value.
    /// </summary>
    public void ReadOneValue()
    {
        GetTextures().Pop();
    }

    public void SwapTwo()
    {
        double top = GetTextures().Pop();
        double below = GetTextures().Pop();
        GetTextures().Push(top);
        GetTextures().Push(below);
    }

    /// <summary>
    /// Pops a depth and pushes a copy of the item that many places below the top. With stack [a, b,
    /// c] and depth 1, count is 3, the copied index is 3 - 1 - 1 = 1, and the stack becomes [a, b,
    /// c, b].
    /// </summary>
    public void RollStack()
    {
        long depth = (long)GetTextures().Pop();
        // LoadOperands empties the stack, so every operand is pushed back before the copy to keep
        // the original items.
        if (depth >= 0L && depth < GetTextures().GetCount())
        {
            int count = LoadOperands();
            double value = operands[(int)(count - 1 - depth)];
            for (int index = 0; index < count; index++)
            {
                GetTextures().Push(operands[index]);
            }
            GetTextures().Push(value);
            return;
        }
        // A negative depth duplicates the top value, and an out-of-range depth or an empty stack
        // pushes 0.
        if (depth < 0L && GetTextures().GetCount() > 0)
        {
            DuplicateTop();
            return;
        }
        GetTextures().Push(0d);
    }

    /// <summary>
    /// Pops a shift and then a size, and rotates the top size items by shift places; C#'s % keeps
    /// the sign of shift. boundary is the index of the last untouched item. With [a, b, c, d, e],
    /// size 3 and shift 1, the result is [a, b, e, c, d]; with shift -1 it is [a, b, d, e, c];
    /// shift 0 leaves the order unchanged.
    /// </summary>
    public void RotateStack()
    {
        long shift = (long)GetTextures().Pop();
        int count;
        long boundary, g, i, j, k, m;
        long size = (long)GetTextures().Pop();
        // When size is not positive or not smaller than the remaining count, nothing is rearranged
        // and the two popped control values are simply gone.
        if (size > 0L && size < GetTextures().GetCount())
        {
            shift = shift % size;
            count = LoadOperands();
            boundary = count - 1 - size;
            for (g = 0L; g <= boundary; g++)
            {
                GetTextures().Push(operands[(int)g]);
            }
            if (shift < 0L)
            {
                for (i = boundary + (int)Math.Abs(shift) + 1L; i < count; i++)
                {
                    GetTextures().Push(operands[(int)i]);
                }
                for (j = boundary + 1L; j < boundary + (int)Math.Abs(shift) + 1L; j++)
                {
                    GetTextures().Push(operands[(int)j]);
                }
                return;
            }
            // For a positive shift, the last shift items move to the front of the rotated block
            // and the rest follow in order.
            for (k = count - shift; k < count; k++)
            {
                GetTextures().Push(operands[(int)k]);
            }
            for (m = boundary + 1L; m < count - shift; m++)
            {
                GetTextures().Push(operands[(int)m]);
            }
        }
    }

    /// <summary>
    /// Pushes the top value back twice so it appears one extra time.
    /// </summary>
    public void DuplicateTop()
    {
        double value = GetTextures().Pop();
        GetTextures().Push(value);
        GetTextures().Push(value);
    }

    /// <summary>
    /// Pops an index from the top and then the value below it. The value is stored only when the
    /// index is within the register array; otherwise both values are still consumed.
    /// </summary>
    public void StoreRegister()
    {
        if (stackGate.HasPendingItems())
        {
            int index = (int)GetTextures().Pop();
            double value = GetTextures().Pop();
            if (index >= 0 && index < registers.Length)
            {
                registers[index] = value;
            }
        }
    }

    /// <summary>
    /// Replaces the popped index with the stored value, or with 0 when the index is outside the
    /// register array.
    /// </summary>
    public void LoadRegister()
    {
        if (stackGate.HasPendingItems())
        {
            int index = (int)GetTextures().Pop();
            if (index >= 0 && index < registers.Length)
            {
                GetTextures().Push(registers[index]);
            }
            else
            {
                GetTextures().Push(0d);
            }
        }
    }

    /// <summary>
    /// Any nonzero value counts as true, and the result is pushed as 1 or 0.
    /// </summary>
    public void LogicalAnd()
    {
        if (stackGate.HasItems())
        {
            double right = GetTextures().Pop();
            if (GetTextures().Pop() != 0d && right != 0d)
            {
                GetTextures().Push(1d);
                return;
            }
            GetTextures().Push(0d);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    public void LogicalOr()
    {
        if (stackGate.HasItems())
        {
            double right = GetTextures().Pop();
            if (GetTextures().Pop() != 0d || right != 0d)
            {
                GetTextures().Push(1d);
                return;
            }
            GetTextures().Push(0d);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Logical negation: pushes 1 when the popped value is exactly 0, and 0 otherwise.
    /// </summary>
    public void ConditionalPush()
    {
        if (!stackGate.HasPendingItems())
        {
            GetLayers().Warn(ResourceStrings2.GetString(-923717633));
            return;
        }
        if (GetTextures().Pop() == 0d)
        {
            GetTextures().Push(1d);
            return;
        }
        GetTextures().Push(0d);
    }

    /// <summary>
    /// Compares the two doubles exactly, with no tolerance, and pushes 1 or 0.
    /// </summary>
    public void CompareEqual()
    {
        if (stackGate.HasItems())
        {
            double right = GetTextures().Pop();
            if (GetTextures().Pop() == right)
            {
                GetTextures().Push(1d);
                return;
            }
            GetTextures().Push(0d);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Pops four values, top first: second, first, otherwise and chosen. With stack [s1, s2, v1,
    /// v2], the result is s1 when v1 &lt;= v2 and s2 otherwise; either way only that one value
    /// replaces the four.
    /// </summary>
    public void SelectValue()
    {
        if (stackGate.HasAtLeast(4))
        {
            double second = GetTextures().Pop();
            double first = GetTextures().Pop();
            double otherwise = GetTextures().Pop();
            double chosen = GetTextures().Pop();
            if (first <= second)
            {
                GetTextures().Push(chosen);
                return;
            }
            GetTextures().Push(otherwise);
            return;
        }
        GetLayers().Warn(ResourceStrings2.GetString(-923717633));
    }

    /// <summary>
    /// Pops an index and adds the bias from resources.Brushes before the bounds check, so with a
    /// bias of 107 an operand of -107 selects entry 0. An index outside the pattern table consumes
    /// the operand and does nothing else.
    /// </summary>
    public void LoadPageItem()
    {
        if (stackGate.HasPendingItems())
        {
            int index = (int)GetTextures().Pop();
            index = index + resources.Brushes.GetBias();
            if (index >= 0 && index < resources.Patterns.GetCount())
            {
                try
                {
                    int offset, length;
                    // Copies the selected byte range into the shared buffer and runs it through
                    // SetRoot. Rewind in finally resets the buffer even when running the range
                    // throws.
                    resources.Patterns.GetRange(index, out offset, out length);
                    subroutineBuffer.Append(resources.Patterns.GetData(), offset, length);
                    SetRoot(subroutineBuffer);
                }
                finally
                {
                    subroutineBuffer.Rewind();
                }
            }
        }
    }

    /// <summary>
    /// Same as LoadPageItem, but uses the font's global index bias and its global subroutine table.
    /// </summary>
    public void LoadFontItem()
    {
        if (stackGate.HasPendingItems())
        {
            int index = (int)GetTextures().Pop();
            index = index + font.GetTables().GetGlobalIndex().GetBias();
            if (index >= 0 && index < font.GetTables().GetGlobalSubroutines().GetCount())
            {
                try
                {
                    int offset, length;
                    font.GetTables().GetGlobalSubroutines().GetRange(index, out offset, out length);
                    subroutineBuffer.Append(font.GetTables().GetGlobalSubroutines().GetData(), offset, length);
                    SetRoot(subroutineBuffer);
                }
                finally
                {
                    subroutineBuffer.Rewind();
                }
            }
        }
    }

    public void DoNothing()
    {
    }

    /// <summary>
    /// Moves every stack value into operands with the bottom value first and returns the count,
    /// leaving the stack empty: stack [1, 2, 3] with 3 on top gives operands [1, 2, 3]. Callers
    /// must read only the first count slots, because slots beyond count keep values from earlier
    /// calls.
    /// </summary>
    private int LoadOperands()
    {
        int count = GetTextures().GetCount();
        if (count > operands.Length)
        {
            operands = new double[count];
        }
        while (GetTextures().GetCount() > 0)
        {
            operands[GetTextures().GetCount() - 1] = GetTextures().Pop();
        }
        return count;
    }

    /// <summary>
    /// Adds the last pending point, if CanvasPathHelper reports one, before an operator that starts
    /// a new movement; Stroke, DrawArc, MoveHorizontal and DrawVertical call this first.
    /// </summary>
    public void FlushPending()
    {
        PairedMeasure pending = CanvasPathHelper.FindLastPoint(this);
        if (pending != null)
        {
            builder.AddText(pending);
        }
    }
}
