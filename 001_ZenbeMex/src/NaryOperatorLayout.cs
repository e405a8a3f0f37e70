using System;

/// <summary>
/// Lays out an n-ary operator together with its limits and its base.
/// </summary>
internal sealed partial class NaryOperatorLayout : LayoutItem2
{
    /// <summary>
    /// The top element.
    /// </summary>
    private readonly LayoutItem2 topElement;

    /// <summary>
    /// The bottom element.
    /// </summary>
    private readonly LayoutItem2 bottomElement;

    /// <summary>
    /// The main element.
    /// </summary>
    private readonly LayoutItem2 mainElement;

    /// <summary>
    /// The limit base.
    /// </summary>
    private readonly LayoutFrame limitsFrame;

    /// <summary>
    /// The base element.
    /// </summary>
    private readonly LayoutItem2 baseElement;

    /// <summary>
    /// The n-ary.
    /// </summary>
    private readonly MathScriptNode naryNode;

    /// <summary>
    /// Indicates the height of the n-ary text.
    /// </summary>
    private readonly float naryTextHeight;

    /// <summary>
    /// Indicates the max height one fence symbols.
    /// </summary>
    private readonly float maxFenceHeight;

    /// <summary>
    /// Initializes a new instance of the <see cref="NaryOperatorLayout"/> class.
    /// </summary>
    /// <param name="node">
    /// The node.
    /// </param>
    /// <param name="mathObj">
    /// The math Object.
    /// </param>
    internal NaryOperatorLayout(MathContext node, ZenbeMex.Math.OfficeMath mathObj)
        : base(node, mathObj)
    {
        // The node is cast to MathScriptNode without a check, so a math object of any other kind
        // throws InvalidCastException here.
        naryNode = (MathScriptNode)mathObj.fgyi();

        // All five parts are created before either layout routine runs, because both routines
        // route them into the frame and into this item.
        limitsFrame = new LayoutFrame(node, mathObj);
        topElement = new LayoutItem2(node, mathObj);
        bottomElement = new LayoutItem2(node, mathObj);
        mainElement = new LayoutItem2(node, mathObj);
        baseElement = new LayoutItem2(node, mathObj);

        // Both heights are computed once in the constructor and are reused by NormalizeCharSize
        // for every limit element.
        naryTextHeight = LayoutAdjuster.abjl(dgyr());
        maxFenceHeight = LayoutAdjuster.abjl(this);

        // The choice between the two layouts is made once here and fixes the child order: limits
        // beside the operator, or limits stacked above and below it.
        if (UseSubSupLayout())
        {
            this.LayoutSubSup();
        }
        else
        {
            this.LayoutGeneric();
        }
    }

    /// <summary>
    /// Characters that, at the start of the base, keep the operator from being centered.
    /// </summary>
    private static readonly char[] SeparatorChars = { '(', ')', ',', '.', ':', ';', '?', '[', '\\', ']', '{', '}' };

    /// <summary>
    /// Routes a child element to the top, bottom or base element.
    /// </summary>
    /// <param name="elementBlock">
    /// The leaf box.
    /// </param>
    internal override void RouteChild(LayoutItem2 elementBlock)
    {
        // Subscript parts become the lower limit and superscript parts the upper limit; every
        // other child goes to the base.
        switch (elementBlock.dgyo().fgyi().agdw())
        {
            case ZenbeMex.Math.MathObjectType.SubscriptPart:
                this.bottomElement.RouteChild(elementBlock);
                break;

            case ZenbeMex.Math.MathObjectType.SuperscriptPart:
                this.topElement.RouteChild(elementBlock);
                break;

            default:
                this.baseElement.RouteChild(elementBlock);
                break;
        }
    }

    /// <summary>
    /// The adjust element pos.
    /// </summary>
    protected override void ArrangeContent()
    {
        base.ArrangeContent();
        if (this.dgzp())
        {
            LayoutAdjuster.abjn(this);
        }
    }

    /// <summary>
    /// The calc element spacing.
    /// </summary>
    protected override void ComputeGap()
    {
        // With a zero value there is nothing to space, so no column gap is applied.
        if (dgzg() == 0)
        {
            return;
        }

        // Side-by-side limits get 0.1 of the font size and every other case 0.095; the multiplier
        // then halves it unless dgzi holds. For example, a font size of 20 gives 0.1 * 1 * 20 = 2,
        // or 0.1 * 0.5 * 20 = 1.
        float spacing = UseSubSupLayout() && !this.IsUnderOverLayout()
            ? 0.1f
            : 0.095f;

        float spacingMultiplier = this.dgzi() ? 1f : 0.5f;
        float defColSpaceWidth = spacing * spacingMultiplier * this.dgyl().afhn();

        LayoutAdjuster.abjo(this, defColSpaceWidth);
    }

    /// <summary>
    /// The calculate vertical alignment element.
    /// </summary>
    protected override void FinishLayout()
    {
        LayoutAdjuster.abjq(this);
    }

    /// <summary>
    /// Arranges the operator, its limits and its base.
    /// </summary>
    internal override void ArrangeElements()
    {
        // The base is measured first, because CalcNarySize compares the operator with the base
        // height.
        this.baseElement.dgxs();
        if (dgzk() && !UseSubSupLayout())
        {
            LayoutAdjuster.abjo(this.baseElement, 0f, -this.dgyl().afhn() * 0.1f);
        }

        // The limits are scaled before the operator is sized, and both must happen before the size
        // routines place the limits around the operator.
        this.ScaleLimits();
        this.CalcNarySize();

        if (this.UseSubSupLayout())
        {
            this.CalcCircleOperatorSize();
        }
        else
        {
            this.CalcGenericSize();
        }

        base.ArrangeElements();
    }

    /// <summary>
    /// The calc n-ary size.
    /// </summary>
    private void CalcNarySize()
    {
        // In this mode the operator keeps its size and no scaling run is added.
        if (dgzk())
        {
            this.amxo();
            return;
        }

        if (this.naryNode.bkmj())
        {
            // When the operator grows with its content, it is scaled to the base once the base is
            // at least the threshold height. The 0.5 factor keeps it at no less than half the base
            // height.
            if (this.dgyt() || this.baseElement.dgze() >= this.dgyp().cfwj())
            {
                float maxHeight = this.dgyt()
                    ? Math.Max(this.baseElement.dgze() * 0.5f, this.dgyp().cfvw())
                    : this.dgyp().cfvw();

                this.ScaleNary(maxHeight);
                return;
            }
        }

        if (this.dgyt() && !this.naryNode.bkmj() || this.IsInlineMode())
        {
            this.ScaleNary(this.dgyn());
        }
        else
        {
            this.ScaleNary(this.dgyp().cfvw());
        }
    }

    /// <summary>
    /// The n-ary scale.
    /// </summary>
    /// <param name="fontSize">
    /// The size of the n-ary text.
    /// </param>
    private void ScaleNary(FontProperties fontSize)
    {
        // The operator glyph becomes a new text run in the main element, so each call adds one
        // more run.
        this.mainElement.RouteChild(new MathRun(this.dgys(), this.naryNode.bkmi().ToString(), fontSize));
        if (!this.dgzk())
        {
            LayoutAdjuster.abjn(this.mainElement, this.dgyp().cfwb(), this.dgyp().cfvx() / 2f);
        }

        this.mainElement.dgxs();
        // Only product, coproduct and sum are lowered. Their baseline is set to half their height
        // minus the drop, which centers them on the axis; with font size 20 the drop is 0.4.
        if (this.IsCenteredOperator())
        {
            float z = this.dgyl().afhn() * 0.02f;
            LayoutAdjuster.abjm(this.mainElement, z);

            this.mainElement.fkey = this.mainElement.dgze() / 2f - z;
        }
    }

    /// <summary>
    /// The check op locations.
    /// If the operator is very small in relation to the text size, step increases.
    /// </summary>
    /// <param name="currentDefinition">
    /// The current Definition.
    /// </param>
    /// <param name="fontSizeMultiplier">
    /// The multiplayer for the font size.
    /// </param>
    /// <returns>
    /// The <see cref="int"/>.
    /// </returns>
    private int CheckOperatorLocations(int currentDefinition, float fontSizeMultiplier)
    {
        // Each threshold is a linear function of the multiplier, rounded to whole units, converted
        // and then offset by the current font size. The first threshold is the larger one, so it
        // is tested first and adds 2; the smaller one adds 1.
        var firstLocation = GetSizeDelta((double)(37.789f * fontSizeMultiplier + 0.2892f), this.dgzs());
        var secondLocation = GetSizeDelta(26.94 * fontSizeMultiplier + 0.2484, this.dgzs());
        // The base height below the baseline. The 1.22 factor lets a deep base trigger the same
        // step as a tall one.
        var operatorHeight = this.baseElement.dgze() - this.baseElement.fkey;

        if (this.baseElement.fkey >= firstLocation || operatorHeight >= firstLocation * 1.22f)
        {
            // Increase Definition.
            return currentDefinition + 2;
        }

        if (this.baseElement.fkey >= secondLocation || operatorHeight >= secondLocation * 1.22f)
        {
            // Increase Definition.
            return currentDefinition + 1;
        }

        // Use current Definition.
        return currentDefinition;
    }

    private static float GetSizeDelta(double requiredSize, float origFontSize)
    {
        // The requested size is rounded to a whole number before conversion, so fractional results
        // snap to whole units.
        return (float)UnitConverter.dprt((int)Math.Round(requiredSize, 0)) - origFontSize;
    }

    /// <summary>
    /// The calc generic size.
    /// </summary>
    private void LayoutGeneric()
    {
        // The order top, operator, bottom inside the frame is the vertical stacking order that
        // CalcGenericSize indexes by position.
        this.limitsFrame.RouteChild(this.topElement);
        this.limitsFrame.RouteChild(this.mainElement);
        this.limitsFrame.RouteChild(this.bottomElement);
        base.RouteChild(this.limitsFrame);
        base.RouteChild(this.baseElement);
    }

    /// <summary>
    /// The calc super script size.
    /// </summary>
    private void LayoutSubSup()
    {
        // Here the operator sits outside the frame, ahead of it, and the frame holds only the two
        // limits, so the limits appear to the right of the symbol.
        this.limitsFrame.RouteChild(this.topElement);
        this.limitsFrame.RouteChild(this.bottomElement);
        base.RouteChild(this.mainElement);
        base.RouteChild(this.limitsFrame);
        base.RouteChild(this.baseElement);
    }

    /// <summary>
    /// The generic size calc.
    /// </summary>
    private void CalcGenericSize()
    {
        // The index follows the order set in LayoutGeneric: 0 is the top, 1 is the operator and 2
        // is the bottom.
        for (var loop = 0; loop < this.limitsFrame.dgyj().Count; loop++)
        {
            ((LayoutPass)this.limitsFrame.dgyj()[loop]).akox(this.GetTextDefinition(loop));
        }

        this.limitsFrame.dgxs();

        if (this.dgzk())
        {
            // The base is pulled left by half the width difference between the frame and the
            // operator, so it starts close to the symbol instead of the wider limits.
            var delta = (this.limitsFrame.dgzf() - this.mainElement.dgzf()) / 2f;
            LayoutAdjuster.abjo(this.baseElement, -delta);
        }
        else
        {
            // Add some room so the fences do not collided with the main part of the n-ary.
            var addDelta = (this.naryNode.bkmm() ? 0.075f : 0.09f) *
                                    this.dgyl().afhn();
            LayoutAdjuster.abjn(this.limitsFrame, addDelta);
        }

        // align the base of the nary.
        this.limitsFrame.fkey = this.topElement.dgze() + (this.mainElement.dgzr().Height / 2f);
    }

    /// <summary>
    /// The n-ary text definition.
    /// </summary>
    /// <param name="index">
    /// The index.
    /// </param>
    /// <returns>
    /// The <see cref="ScriptLevel"/>.
    /// </returns>
    private ScriptLevel GetTextDefinition(int index)
    {
        // For integrals the top limit, operator and bottom limit each get their own script level.
        // Every other operator uses one level for all three.
        return this.IsIntegral()
               ? index == 0 ? ScriptLevel.ltsup : index == 1 ? ScriptLevel.ltblk : ScriptLevel.lt
               : ScriptLevel.ltblk;
    }

    /// <summary>
    /// The calc circle op size.
    /// </summary>
    private void CalcCircleOperatorSize()
    {
        // The top offset is taken before the limits are scaled down and measured, so it uses the
        // unscaled sizes.
        this.CalcTopOffset();

        foreach (LayoutPass element in this.limitsFrame.dgyj())
        {
            element.akox(ScriptLevel.lt);
        }

        this.limitsFrame.dgxs();
        this.CalcBottomOffset();

        // The default baseline sums the baselines of the operator and the top limit. The branch
        // below may replace it.
        this.limitsFrame.fkey = this.mainElement.fkey + this.topElement.fkey;

        // Align on the base line.
        if (this.dgyt() && !this.IsIntegral() && !this.naryNode.bkmj())
        {
            this.limitsFrame.fkey = !MathUtil.efpi(this.limitsFrame.bads())
                                 ? this.naryNode.bkmm()
                                       ? this.mainElement.fkey
                                       : Math.Max(this.topElement.dgze(), this.mainElement.fkey)
                                 : this.limitsFrame.dgze() / 2f;
        }
    }

    /// <summary>
    /// The top element of defDisplay 2-D structure calc offset.
    /// </summary>
    private void CalcTopOffset()
    {
        var topHeight = (this.dgyt() ? 0.047f : 0.035f) * this.dgyl().afhn();
        // The gap left between the limits alongside the operator, minus a small top margin. It is
        // applied only when positive.
        var theOffset = (this.mainElement.dgze() - (this.topElement.dgze()-this.topElement.fkey) - this.bottomElement.fkey) - topHeight;

        if (this.dgyt() && !this.IsIntegral() && !this.naryNode.bkmj())
        {
            if (this.naryNode.bkmm() && this.naryNode.bkml())
            {
                // With both limits hidden, no vertical offset is applied.
                theOffset = 0;
            }
            else
            {
                var extraSpace = this.mainElement.dgze() + this.dgyl().afhn() *
                                 0.01f
                                 - this.bottomElement.dgze() - this.topElement.dgze();

                // A positive gap is kept but not allowed below 0.075 of the font size. A negative
                // gap becomes a fixed 0.09 of the font size.
                theOffset = extraSpace > 0
                    ? Math.Max(extraSpace, 0.075f * this.dgyl().afhn())
                    : 0.09f * this.dgyl().afhn();
            }
        }

        if (theOffset > 0)
        {
            this.limitsFrame.badn(theOffset);
        }
    }

    /// <summary>
    /// The bottom 2-D structure element calc offset.
    /// </summary>
    private void CalcBottomOffset()
    {
        var bottomHeight = (this.dgyt() ? 0.01f : 0.085f) *
                           this.dgyl().afhn();
        // The extra 0.09 of the font size applies only when the operator should be centered and
        // the operator is hidden, inline, or no taller than the base plus margin.
        var calcDis = (this.naryNode.bkmm() ||
                      this.IsInlineMode() ||
                      this.limitsFrame.bads() - bottomHeight < this.baseElement.dgze())
                      && this.ShouldCenterOperator()
            ? 0.09f
            : 0f;

        var myDistance = this.dgyl().afhn() * calcDis;

        // Change the width depending on the presence of top limits and superscripted width.
        if (this.IsIntegral() && !this.dgzk())
        {
            var offset = (this.IsUnderOverLayout() ? 0.1f : 0.2f) *
                         this.dgyl().afhn();

            LayoutAdjuster.abjo(this.bottomElement, -offset, 0);

            var superscriptAndOperatorDiff =
                Math.Max(this.bottomElement.dgzf() - this.topElement.dgzf(), 0);

            // For integrals the lower limit is shifted left, and the horizontal gap is reduced by
            // at most that shift, bounded by how much wider the lower limit is than the upper one.
            var operatorOffset = Math.Min(offset, superscriptAndOperatorDiff);
            myDistance -= operatorOffset;
        }

        LayoutAdjuster.abjn(this.limitsFrame, myDistance);
    }

    /// <summary>
    /// Wherever we need to center the circle operator.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private bool ShouldCenterOperator()
    {
        // An empty base, or an empty first line, has nothing to collide with, so centering is
        // allowed.
        if (this.baseElement.dgyj().Count == 0)
        {
            return true;
        }

        if (this.baseElement.dgyj()[0].dgyj().Count == 0)
        {
            return true;
        }

        var firstElement = this.baseElement.dgyj()[0].dgyj()[0];
        if (firstElement is iko)
        {
            return false;
        }

        return !this.StartsWithSeparator();
    }

    /// <summary>
    /// Determines whether the base starts with a separator character.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private bool StartsWithSeparator()
    {
        // Only the first run of the first line is checked. An empty run never counts as a
        // separator.
        var firstChild = this.baseElement.dgyj()[0].dgyj()[0] as MathRun;

        return firstChild != null && firstChild.bscy().Length > 0 && SymbolCatalog.ctvl(SeparatorChars, firstChild.bscy()[0]);
    }

    /// <summary>
    /// The scale the fences.
    /// </summary>
    private void ScaleLimits()
    {
        this.NormalizeCharSize(this.topElement);

        // The upper limit is raised by 0.13 of the font size only when it is not hidden and the
        // limits are stacked.
        if (!this.naryNode.bkmm() && !this.UseSubSupLayout())
        {
            LayoutAdjuster.abjm(this.topElement, 0.13f * this.dgyl().afhn());
        }

        if (!this.UseSubSupLayout() && !this.naryNode.bkml() && !this.dgzk())
        {
            LayoutAdjuster.abjn(this.bottomElement, this.dgyp().cfvx(), this.dgyp().cfvx() / 2f);
        }

        this.NormalizeCharSize(this.bottomElement);

        if (!this.naryNode.bkml() && !this.UseSubSupLayout())
        {
            LayoutAdjuster.abjl(this.bottomElement, 0.02f * this.dgyl().afhn());
        }
    }

    /// <summary>
    /// The normalization char size.
    /// </summary>
    /// <param name="collection">
    /// The layout item whose children are normalized.
    /// </param>
    private void NormalizeCharSize(LayoutItem2 collection)
    {
        // Each child is measured before it is normalized, and the whole collection is measured
        // again once all children have changed.
        foreach (LayoutItem2 element in collection.dgyj())
        {
            element.dgxs();

            if (!this.dgzk())
            {
                element.dgxs(this.maxFenceHeight, this.dgxs(this.naryTextHeight));
            }
        }

        collection.dgxs();
    }

    /// <summary>
    /// The mapping char code to its size definition.
    /// </summary>
    /// <param name="def">
    /// The char code.
    /// </param>
    /// <returns>
    /// The <see cref="int"/>.
    /// </returns>
    private static int GetCharDefinition(int def)
    {
        // The table is rebuilt on every call. A code that is not one of the listed keys returns
        // whatever ChangeList gives for a missing key.
        var definitions = new ChangeList();
        definitions[8719] = 3537;
        definitions[8721] = 3533;
        definitions[8720] = 4641;
        definitions[8747] = 3505;
        definitions[8748] = 3509;
        definitions[8749] = 3512;
        definitions[8750] = 3515;
        definitions[8751] = 3518;
        definitions[8752] = 3521;
        definitions[8896] = 4645;
        definitions[8897] = 4647;
        definitions[8898] = 4649;
        definitions[8899] = 4651;
        return definitions[def];
    }

    /// <summary>
    /// Determine what type of layout should be performed.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private bool UseSubSupLayout()
    {
        // An undefined kind puts integrals side by side by default. Other operators go side by
        // side only in the conditions of IsUnderOverLayout.
        switch (this.naryNode.bkmk())
        {
            case ScriptLayoutKind.SubscriptSuperscript:
                return true;
            case ScriptLayoutKind.UnderOver:
                return this.IsUnderOverLayout();
            case ScriptLayoutKind.Undefined:
                return this.IsIntegral() || this.IsUnderOverLayout();

            default:
                return this.IsUnderOverLayout();
        }
    }

    /// <summary>
    /// The under and overlap layout element.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private bool IsUnderOverLayout()
    {
        return this.dgyt() || this.IsInlineMode();
    }

    /// <summary>
    /// Requires default vertical alignment.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    protected bool IsInlineMode()
    {
        return LayoutAdjuster.abjr(this);
    }

    /// <summary>
    /// The is circle sum size.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private bool IsIntegral()
    {
        // Inclusive range 8747 to 8752, matching the integral entries in GetCharDefinition.
        return this.naryNode.bkmi() >= 8747 && !(this.naryNode.bkmi() > 8752);
    }

    /// <summary>
    /// The is center element.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private bool IsCenteredOperator()
    {
        return this.naryNode.bkmi() == 8719 ||
               this.naryNode.bkmi() == 8721 ||
               this.naryNode.bkmi() == 8720;
    }
}
