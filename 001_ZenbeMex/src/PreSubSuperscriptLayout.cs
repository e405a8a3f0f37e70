/*
 * Lays out a math object with a subscript and a superscript, placed before the base when the
 * object type is PreSubSuperscript or the caller forces it. Three containers sit under this item:
 * omSupArgument, which receives every non-script child and is measured as the base; omSubArgument;
 * and the frame omScript, which holds separate storage for the two script parts. ArrangeChildren
 * measures these, then picks one of three placement routines according to which storage is empty.
 * Each routine sets the frame's offset (fkey) and shift before the frame and the base item are
 * arranged.
 */
using System;
using System.Linq;
using ZenbeMex.Math;

internal sealed class PreSubSuperscriptLayout : LayoutItem2
{
    private readonly bool forcePresub;
    private readonly LayoutItem2 omSubArgument;
    private readonly LayoutItem2 omSupArgument;
    private readonly LayoutFrame omScript;
    private readonly LayoutItem2 omSubScriptStorage;
    private readonly LayoutItem2 omSupScriptStorage;
    private readonly float mScaleFactor;
    private readonly float mBaseCharHeight;

    internal PreSubSuperscriptLayout(MathContext args, OfficeMath officeMath) : this(args, officeMath, officeMath.fgyi().agdw() == MathObjectType.PreSubSuperscript)
    {
    }

    internal PreSubSuperscriptLayout(MathContext args, OfficeMath officeMath, bool isPresubscript) : base(args, officeMath)
    {
        omSupArgument = new LayoutItem2(args, officeMath);
        omSubArgument = new LayoutItem2(args, officeMath);
        omScript = new LayoutFrame(args, officeMath);
        omSubScriptStorage = new LayoutItem2(args, officeMath);
        omSupScriptStorage = new LayoutItem2(args, officeMath);
        forcePresub = isPresubscript;

        ScriptLevel chStorDir = forcePresub ? ScriptLevel.ChildStorDir1 : ScriptLevel.ChildStorDir;
        omScript.dzgj(omSupScriptStorage, chStorDir);
        omScript.dzgj(omSubScriptStorage, chStorDir);

        mScaleFactor = LayoutAdjuster.abjl(dgyr());
        mBaseCharHeight = LayoutAdjuster.abjl(this);

        // base.AddChild bypasses the routing override below, so the containers themselves become
        // direct children. With a presubscript the order is frame, base, sub argument; otherwise
        // it is base, sub argument, frame.
        if (isPresubscript)
            base.AddChild(omScript);
        base.AddChild(omSupArgument);
        base.AddChild(omSubArgument);
        if (!isPresubscript)
            base.AddChild(omScript);
    }

    protected override void AdjustLayoutOffsets()
    {
        base.AdjustLayoutOffsets();

        // Only non-presubscript layouts get the extra adjustment of 2.5% of dgym(), for example
        // 0.5 when dgym() is 20.
        if (!forcePresub)
            LayoutAdjuster.abjn(this, dgym() * 0.025f);

        // When dgzp() holds, an underhang of 7.5% of dgym() is applied and added to fkey, so a
        // dgym() of 20 raises fkey by 1.5.
        if (dgzp())
        {
            LayoutAdjuster.abjl(this, GetUnderhang());
            fkey += GetUnderhang();
        }
    }

    internal override void AddChild(LayoutItem2 child)
    {
        // Routing is by the child's math object type; anything other than the two script parts
        // lands in omSupArgument.
        switch (child.dgyo().fgyi().agdw())
        {
            case MathObjectType.SuperscriptPart:
                omSupScriptStorage.AddChild(child);
                break;
            case MathObjectType.SubscriptPart:
                omSubScriptStorage.AddChild(child);
                break;
            default:
                omSupArgument.AddChild(child);
                break;
        }
    }

    internal override void ArrangeChildren()
    {
        // A first, unscaled pass. The second pass below rearranges with the base character height
        // and the scale factor only when script parts exist.
        omSubScriptStorage.dgxs();
        omSupScriptStorage.dgxs();

        if (dgzp())
            LayoutAdjuster.abjn(omSubArgument, dgyp().cfwj() - GetUnderhang(), dgyp().cfvx() / 2.0f + dgyp().cfwc() - GetUnderhang());

        omSupArgument.dgxs();

        if (HasScriptParts())
        {
            omSubScriptStorage.dgxs(mBaseCharHeight, mScaleFactor);
            omSupScriptStorage.dgxs(mBaseCharHeight, mScaleFactor);
        }

        // Emptiness is judged from each storage's height; when both are empty or both hold
        // content, PositionBothScripts runs.
        bool supEmpty = MathUtil.efpi(omSupScriptStorage.dgze());
        bool subEmpty = MathUtil.efpi(omSubScriptStorage.dgze());

        if (subEmpty && !supEmpty)
            PositionSuperscriptOnly();
        else if (supEmpty && !subEmpty)
            PositionSubscriptOnly();
        else
            PositionBothScripts();

        omScript.dgxs();

        base.ArrangeChildren();
    }

    private void PositionBothScripts()
    {
        // A subscript deeper than both half the ascent and the base offset gets a fixed shift of
        // 11% of dgym(), with the superscript height as offset.
        if (GetSubscriptOffset() > Math.Max(dgyp().cfvx() / 2.0f, GetBaseOffset()))
        {
            SetScriptShift(dgym() * 0.11f);

            SetScriptOffset(GetSuperscriptHeight());
            return;
        }

        float supYShift = GetKerningOffset(omSupScriptStorage);
        float subYShift = GetKerningOffset(omSubScriptStorage);
        float supScriptChildAscent = GetSuperscriptOffset() + GetScaledDescent() / 2.0f - supYShift;
        float subScriptChildHeight = GetSubscriptOffset() + GetScaledAscent() / 2.0f;

        // A short base measures from half the ascent plus the descent; otherwise the shift
        // combines base height, superscript height and ascent with the subscript kerning.
        SetScriptShift(IsBaseShort() ? dgyp().cfvx() / 2.0f + dgyp().cfvy() - subScriptChildHeight : GetBaseHeight() - GetSuperscriptHeight() + supScriptChildAscent - subScriptChildHeight + GetScaledAscent() / 4.0f + subYShift);

        // The shift never drops below 6.55% of dgym(); with dgym() at 20 the floor is 1.31.
        SetScriptShift(Math.Max(GetScriptShift(), dgym() * 0.0655f));

        SetScriptOffset(IsBaseShort() ? GetSuperscriptHeight() : supScriptChildAscent + GetBaseOffset());
    }

    private void PositionSubscriptOnly()
    {
        // The offset defaults to the base offset and is reset to 0 for a deep subscript, using the
        // same depth test as PositionBothScripts.
        SetScriptOffset(GetBaseOffset());

        if (GetSubscriptOffset() > Math.Max(dgyp().cfvx() / 2.0f, GetBaseOffset()))
        {
            SetScriptOffset(0.0f);
            return;
        }

        if (HasScriptParts())
        {
            // A correction applies only when the subscript offset is above half the scaled ascent
            // and MathUtil.efph holds against 0.875 of it. It is half the scaled descent for a
            // short base and a quarter otherwise.
            float childHeightOffset = GetSubscriptOffset() > GetScaledAscent() * 0.5f && MathUtil.efph(GetSubscriptOffset(), GetScaledAscent() * 0.875f) ? IsBaseShort() ? GetScaledDescent() / 2.0f : GetScaledDescent() / 4.0f : 0.0f;
            float f2 = GetSubscriptOffset() + GetScaledAscent() / 2.0f + GetScaledDescent() / 2.0f - childHeightOffset - dgyp().cfvy();
            SetScriptShift(IsBaseShort() ? omSupArgument.fkey + dgyp().cfvx() / 2.0f - f2 + GetScaledDescent() / 4.0f : omSupArgument.dgze() - f2);
        }
        else
        {
            SetScriptShift(omSupArgument.dgze() / 2.0f);
        }
    }

    private void PositionSuperscriptOnly()
    {
        float num1 = omSupScriptStorage.dgyp().cfwj() * mScaleFactor;
        MathRun lastBaseRun = GetLastBaseRun();
        // An italic final run in the base nudges the superscript storage by 2.5% of dgym().
        if (lastBaseRun != null && lastBaseRun.bsdk() == FontStyle2.Italic)
            LayoutAdjuster.abjo(omSupScriptStorage, dgym() * 0.025f);
        // A superscript taller than num1 that also reaches further above its offset than the base
        // does is offset by its height less 13.8% of dgym().
        if (GetSuperscriptHeight() > num1 && GetSuperscriptHeight() - GetSuperscriptOffset() > GetBaseHeight() - GetBaseOffset())
        {
            float num2 = dgym() * 0.138f;
            SetScriptOffset(GetSuperscriptHeight() - num2);
        }
        else if (HasScriptParts())
        {
            bool flag1 = this.dgxx(MathObjectType.Denominator);
            bool flag2 = this.dgxx(MathObjectType.Fraction);
            bool flag3 = this.dgxx(MathObjectType.Radical);
            // Extra clearance is 3.5% of dgym() for a denominator or radical together with a
            // fraction, 2% for a denominator or radical alone, and 0 otherwise; with dgym() at 20
            // this gives 0.7, 0.4 or 0.
            float num2 = (flag1 || flag3 ? flag2 ? 0.035f : 0.02f : 0.0f) * dgym();
            float num3 = GetKerningOffset(omSupScriptStorage) + num2;
            float num4 = IsBaseShort() ? GetScaledAscent() / 2.0f : GetBaseOffset() + GetScaledDescent() / 2.0f;
            SetScriptOffset(GetSuperscriptOffset() - num3 + num4);
        }
        else
        {
            SetScriptOffset(GetSuperscriptOffset() + GetScaledAscent() / 2.0f + GetScaledDescent());
        }
    }

    private MathRun GetLastBaseRun()
    {
        if (omSupArgument.dgyj().Count == 0)
            return null;

        // The last child of the base's first child, or null when either level is empty or that
        // child is not a MathRun.
        int index2 = omSupArgument.dgyj()[0].dgyj().Count;
        return index2 <= 0 ? null : omSupArgument.dgyj()[0].dgyj()[index2 - 1] as MathRun;
    }

    protected override void MoveNext()
    {
        Move(true);
    }

    protected override void MovePrevious()
    {
        Move(false);
    }

    private void Move(bool left)
    {
        // With left true the method stops at index 0 or below; with left false it stops at the
        // last index of the parent's children.
        if (dgzg() <= 0 && left || dgzg() == dgyd().dgyj().Count - 1 && !left)
            return;
        if (dgyt() && LayoutAdjuster.abjs(this) || LayoutAdjuster.abju(this))
            return;
        int index = dgzg() + (left ? -1 : 1);
        LayoutItem2 child = dgyd().dgyj()[index];
        if (LayoutAdjuster.abkd(child))
            return;
        child.dgxs();
        if (left ? dgzi() : dgzh())
        {
            if (!child.dgyz() || LayoutAdjuster.abjy(child))
                return;
        }

        if (child.dgzj() == MathObjectType.Delimiter && child.dgze() < dgyp().cfwb() * 1.8f)
            return;

        if (left)
        {
            LayoutAdjuster.abjo(this, 0.05f * dgyl().afhn());
        }
        else
        {
            LayoutAdjuster.abjn(this, 0.055f * dgyl().afhn());
        }
    }

    private float GetKerningOffset(LayoutItem2 child)
    {
        // Three percent of dgym() applies only when the child's offset lies strictly between a
        // quarter of the scaled ascent and the full scaled ascent. With a scaled ascent of 8, an
        // offset of 5 qualifies and an offset of 1 does not.
        float kerningOffset = child.fkey < GetScaledAscent() && child.fkey > GetScaledAscent() / 4.0f ? 0.03f : 0.0f;
        return dgym() * kerningOffset;
    }

    private float GetUnderhang()
    {
        return dgym() * 0.075f;
    }

    private bool IsBaseShort()
    {
        return omSupArgument.dgze() < dgyp().cfwj();
    }

    private float GetScaledAscent()
    {
        return dgyp().cfvx() * mScaleFactor;
    }

    private float GetScaledDescent()
    {
        return dgyp().cfvy() * mScaleFactor;
    }

    private float GetBaseHeight()
    {
        return forcePresub && GetFirstBaseChild() != null
            ? GetFirstBaseChild().dgze()
            : omSupArgument.dgze();
    }

    private float GetBaseOffset()
    {
        return forcePresub && GetFirstBaseChild() != null
            ? GetFirstBaseChild().fkey
            : omSupArgument.fkey;
    }

    private LayoutItem2 GetFirstBaseChild()
    {
        if (omSupArgument.dgyj().Count == 0 || omSupArgument.dgyj()[0].dgyj().Count == 0)
            return null;
        return omSupArgument.dgyj()[0].dgyj()[0];
    }

    private float GetSuperscriptOffset()
    {
        return omSupScriptStorage.fkey;
    }

    private float GetSuperscriptHeight()
    {
        return omSupScriptStorage.dgze();
    }

    private float GetSubscriptOffset()
    {
        return omSubScriptStorage.fkey;
    }

    private void SetScriptOffset(float value)
    {
        omScript.fkey = value;
    }

    private float GetScriptShift()
    {
        return omScript.bads();
    }

    private void SetScriptShift(float value)
    {
        omScript.badn(value);
    }

    private bool HasScriptParts()
    {
        // Numerator and denominator also count as script parts when dgyo().fgxz() is true.
        if (!dgyo().fgxz())
            return this.dgxs(MathObjectType.SubscriptPart, MathObjectType.SuperscriptPart);
        return this.dgxs(MathObjectType.Numerator, MathObjectType.Denominator, MathObjectType.SubscriptPart, MathObjectType.SuperscriptPart);
    }

    internal override bool IsCompound()
    {
        return true;
    }
}
