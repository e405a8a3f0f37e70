/*
 * Renders a tree of WCi elements by dispatching on the string each element's ZCriFu returns. c
 * picks a handler by that string's length and then its value, d renders a container's children
 * between paired context calls, and RenderReference looks up another element through context.p and
 * renders a copy of it through the same dispatch. Offsets, scales and view-box adjustments
 * accumulate on the ae held at context.k().e0iFd(), mostly by prepending, and clip, mask and
 * aspect-ratio results go through context.k().N0iFv. Calls to context.A(true) and context.a are
 * closed by context.r() and context.H in reverse order, so nested renders unwind in the order they
 * were opened. v is a separate lookup that returns a Be for three of the strings c skips.
 */
using System.Drawing;
internal static class dC0
{
    /// <summary>
    /// Returns the Y0 from the outer context.A(true), or null when nothing is rendered; RenderLink
    /// relies on that null to skip its F0.
    /// </summary>
    internal static Y0 d(uC0 context, WCi element)
    {
        // Emptiness is judged on h(), although the children rendered later come from D().
        if (element.h().Count == 0)
        {
            return null;
        }
        if (IsHidden(context, element))
        {
            return null;
        }
        Y0 group = context.A(true);
        // Clip, mask and root settings are applied before context.a and before any offset or
        // transform, so they sit outside the element's own transform.
        ApplyClipAndMask(element, context);
        ApplyRootSettings(context, element);
        context.a(element);
        // Elements where z() is true get only the two TC0.m offsets; the others get the full TC0.c
        // transform.
        if (element.z())
        {
            ApplyOffset(element, context);
        }
        else
        {
            ApplyTransform(element, context);
        }
        // The same condition is tested again after the children are rendered, so this inner
        // A(true) is closed by the r() there; the view-box values are added inside that inner
        // pair.
        if (element.z() && !element.S() && element.H())
        {
            context.A(true);
            ApplyViewBox(element, context);
        }
        if (element.R())
        {
            RenderChildren(context, element);
        }
        if (element.z() && !element.S() && element.H())
        {
            context.r();
        }
        // H mirrors the context.a call above and runs before the outer r() closes the group.
        context.H(element);
        context.r();
        return group;
    }

    internal static Be v(uC0 context, WCi element, RectangleF bounds)
    {
        // Stays null for any other string, including a null ZCriFu.
        Be result = null;
        string s;
        if ((s = element.ZCriFu()) != null)
        {
            // This string is also in c's length-7 case, and the other two are in its length-14
            // case, where c returns without rendering them.
            if (s == YFP.O(-745954721))
            {
                result = mC0.d(context, element);
            }
            else if (s == YFP.O(-745954412) || s == YFP.O(-745954520))
            {
                result = ZCi.v(context, element, bounds);
            }
        }
        return result;
    }

    internal static void c(uC0 context, WCi element)
    {
        // Elements where R() is false are skipped with no warning.
        if (!element.R())
        {
            return;
        }
        string s;
        if ((s = element.ZCriFu()) != null)
        {
            // Matching on length first limits the string comparisons to candidates of that length;
            // any unmatched string breaks out to the warning at the end.
            switch (s.Length)
            {
                case 1:
                    switch (s[0])
                    {
                        case 'a':
                            RenderLink(context, element);
                            return;
                        case 'g':
                            dC0.d(context, element);
                            return;
                    }
                    break;
                case 3:
                    if (s == YFP.O(-745849484))
                    {
                        dC0.d(context, element);
                        return;
                    }
                    if (s == YFP.O(-745954330))
                    {
                        RenderReference(context, element);
                        return;
                    }
                    break;
                case 4:
                    // These strings are consumed silently; the second is also the attribute name
                    // IsHidden and ApplyClipAndMask read.
                    if (s == YFP.O(-745954092) || s == YFP.O(-746400576))
                    {
                        return;
                    }
                    if (s == YFP.O(-745917352) || s == YFP.O(-745954898) || s == YFP.O(-746009153))
                    {
                        NC0.d(context, element);
                        return;
                    }
                    if (s == YFP.O(-745953499))
                    {
                        context.Q(element);
                        return;
                    }
                    break;
                case 5:
                    if (s == YFP.O(-745956258))
                    {
                        cC0.d(context, element);
                        return;
                    }
                    break;
                case 6:
                    if (s == YFP.O(-746355991) || s == YFP.O(-746351577))
                    {
                        return;
                    }
                    if (s == YFP.O(-746003473))
                    {
                        NC0.d(context, element);
                        return;
                    }
                    if (s == YFP.O(-746139016))
                    {
                        // Only the first child for which C is false for all three names is
                        // rendered, and the loop stops there; if no child qualifies nothing is
                        // drawn and no warning is raised.
                        foreach (WCi child in element.h())
                        {
                            if (!child.C(YFP.O(-746490715)) && !child.C(YFP.O(-746490667)) && !child.C(YFP.O(-746490508)))
                            {
                                dC0.c(context, child);
                                return;
                            }
                        }
                        return;
                    }
                    break;
                case 7:
                    if (s == YFP.O(-745954721))
                    {
                        return;
                    }
                    if (s == YFP.O(-745882872) || s == YFP.O(-746090963))
                    {
                        NC0.d(context, element);
                        return;
                    }
                    break;
                case 8:
                    if (s == YFP.O(-745954973))
                    {
                        return;
                    }
                    if (s == YFP.O(-746561318))
                    {
                        NC0.d(context, element);
                        return;
                    }
                    break;
                case 14:
                    if (s == YFP.O(-745954412) || s == YFP.O(-745954520))
                    {
                        return;
                    }
                    break;
            }
        }
        // Also reached when ZCriFu returns null, in which case string.Format inserts an empty
        // string.
        context.I(ZenbeMex.WarningType.UnexpectedContent, string.Format(YFP.O(-746138959), element.ZCriFu()));
    }

    /// <summary>
    /// Returns true only when the attribute is present, its value passes MN.t, context.p finds that
    /// value, and then either context.X returns null or the t3 value checked also passes MN.t.
    /// Because d stops here when X returns null, ApplyClipAndMask only sees a null X when context.p
    /// also failed.
    /// </summary>
    private static bool IsHidden(uC0 context, WCi element)
    {
        if (!element.C(YFP.O(-746400576)))
        {
            return false;
        }
        string text = element.o(YFP.O(-746400576)).t();
        if (!MN.t(text))
        {
            return false;
        }
        WCi wci = context.p(text);
        if (wci == null)
        {
            return false;
        }
        Ly mask = context.X(text);
        return mask == null || MN.t(element.t3().e(YFP.O(-745954863)));
    }

    private static void ApplyViewBox(WCi element, uC0 context)
    {
        if (element.U3() == null)
        {
            return;
        }
        KC0 kc = element.U3();
        ae ae;
        // An ae already held by the context is extended in place; otherwise a new one is built and
        // only stored if it ends up non-trivial.
        if (context.k().e0iFd() != null)
        {
            ae = context.k().e0iFd();
        }
        else
        {
            ae = new ae();
        }
        double num = element.e3();
        double num2 = element.N3();
        // When x() is false and l() is true and both sizes test YJ.Y, the sizes are taken from
        // context.S() instead.
        if (!element.x() && element.l() && YJ.Y(num) && YJ.Y(num2))
        {
            num = context.S().e3();
            num2 = context.S().N3();
        }
        // With both sizes still YJ.Y, the element takes kc.B() and kc.b() through I3 and V3 and no
        // scale is applied.
        if (YJ.Y(num) && YJ.Y(num2))
        {
            element.I3(kc.B());
            element.V3(kc.b());
        }
        else if (!YJ.f(kc.B()) && !YJ.f(kc.b()) && (!YJ.w(kc.B(), num) || !YJ.w(kc.b(), num2)))
        {
            ApplyAspectRatio(element, num, num2, context, ae);
        }
        // Applied in every case, after any scale, using the negated kc.O() and kc.m().
        ae.g(-kc.O(), -kc.m(), IFs.Prepend);
        // When f() is true the ae is not stored, so a freshly made one is dropped and the context
        // keeps what it had.
        if (!ae.f())
        {
            context.k().e0iFv(ae);
        }
    }

    private static void ApplyAspectRatio(WCi element, double width, double height, uC0 context, ae transform)
    {
        // The default alignment is the one whose branch below halves both leftover sizes.
        string align = YFP.O(-746139027);
        bool slice = false;
        string text2 = element.ZCriFB(YFP.O(-746489952));
        if (text2 != null)
        {
            string[] array = ZCe.n3(text2);
            // Only one or two tokens are honoured; an unknown first token leaves the default, and
            // the second token only sets slice when it equals the single compared string.
            if (array.Length != 0 && array.Length < 3)
            {
                string text3 = array[0];
                if (text3 == YFP.O(-745916025)
                    || text3 == YFP.O(-746139044) || text3 == YFP.O(-746139069) || text3 == YFP.O(-746139086)
                    || text3 == YFP.O(-746139103) || text3 == YFP.O(-746139027) || text3 == YFP.O(-746139120)
                    || text3 == YFP.O(-746139129) || text3 == YFP.O(-746138634) || text3 == YFP.O(-746138651))
                {
                    align = text3;
                }
                if (array.Length > 1)
                {
                    slice = (array[1] == YFP.O(-746138668));
                }
            }
        }
        KC0 kc = element.U3();
        // slice takes the larger ratio, otherwise the smaller. Example: width 200, height 100 and
        // kc 100 by 100 give ratios 2 and 1, so slice gives 2 and otherwise 1.
        double val = slice ? global::System.Math.Max(width / kc.B(), height / kc.b()) : global::System.Math.Min(width / kc.B(), height / kc.b());
        // This one alignment uses the two ratios separately, so the axes can scale unequally;
        // every other alignment uses val on both axes.
        double scaleX = (align == YFP.O(-745916025)) ? (width / kc.B()) : val;
        double scaleY = (align == YFP.O(-745916025)) ? (height / kc.b()) : val;
        transform.e((float)scaleX, (float)scaleY, IFs.Prepend);
        // Alignments with no branch below, including the first two in the list, keep both offsets
        // at zero.
        double value = 0.0;
        double value2 = 0.0;
        if (align == YFP.O(-746139103))
        {
            value = width / 2.0 - kc.B() * scaleX / 2.0;
        }
        else if (align == YFP.O(-746139027))
        {
            // Continuing the example with scale 1: value = 200/2 - 100*1/2 = 50 and value2 = 100/2
            // - 100*1/2 = 0.
            value = width / 2.0 - kc.B() * scaleX / 2.0;
            value2 = height / 2.0 - kc.b() * scaleY / 2.0;
        }
        else if (align == YFP.O(-746139120))
        {
            value = width / 2.0 - kc.B() * scaleX / 2.0;
            value2 = height - kc.b() * scaleY;
        }
        else if (align == YFP.O(-746139129))
        {
            value = width - kc.B() * scaleX;
        }
        else if (align == YFP.O(-746138634))
        {
            value = width - kc.B() * scaleX;
            value2 = height / 2.0 - kc.b() * scaleY / 2.0;
        }
        else if (align == YFP.O(-746138651))
        {
            value = width - kc.B() * scaleX;
            value2 = height - kc.b() * scaleY;
        }
        else if (align == YFP.O(-746139069))
        {
            value2 = height / 2.0 - kc.b() * scaleY / 2.0;
        }
        else if (align == YFP.O(-746139086))
        {
            value2 = height - kc.b() * scaleY;
        }
        // The offsets are appended, so they act after the scale prepended above.
        transform.g((float)value, (float)value2, IFs.Append);
        // The rectangle has the given size divided by the scales and is placed at the negated
        // offsets, adjusted by O() and m(). In the example it is 200 by 100 at x = -(50 - O()), y
        // = -(0 - m()).
        float a = (float)(width / scaleX);
        float a2 = (float)(height / scaleY);
        float a3 = (float)(value / scaleX) - kc.O();
        float a4 = (float)(value2 / scaleY) - kc.m();
        context.k().N0iFv(Ly.B(new RectangleF(-a3, -a4, a, a2)));
    }

    private static void ApplyClipAndMask(WCi element, uC0 context)
    {
        // The two values are passed to N0iFv in this order when both are present; the mask is
        // passed only when context.X returns non-null.
        string text = element.t3().e(YFP.O(-745954863));
        if (MN.t(text))
        {
            context.k().N0iFv(context.U(text));
        }
        if (element.C(YFP.O(-746400576)))
        {
            string text2 = element.o(YFP.O(-746400576)).t();
            if (MN.t(text2))
            {
                Ly ly = context.X(text2);
                if (ly != null)
                {
                    context.k().N0iFv(ly);
                }
            }
        }
    }

    private static void RenderLink(uC0 context, WCi element)
    {
        string text = element.ZCriFB(YFP.O(-745916337));
        string text2 = element.ZCriFB(YFP.O(-745917637));
        // d runs first, so a null result means an empty h() or a hidden element, and no F0 is
        // attached.
        Y0 y = dC0.d(context, element);
        if (y == null)
        {
            return;
        }
        if (text == null && text2 == null)
        {
            return;
        }
        ua ua = new ua();
        // Bounds are taken from the finished Y0, so they include every rendered child.
        RectangleF f = ua.e(y);
        y.b(new F0(f, text, text2, null));
    }

    private static void RenderChildren(uC0 context, WCi element)
    {
        foreach (WCi wci in element.D())
        {
            // Each child goes back through c, so nesting recurses to any depth.
            dC0.c(context, wci);
        }
    }

    private static void RenderReference(uC0 context, WCi element)
    {
        // This A(true) is closed by r() at the end whether or not the reference resolves.
        context.A(true);
        // Both the transform and the offset are applied, unlike d, which picks one; the offset is
        // prepended to the transform already stored.
        ApplyTransform(element, context);
        ApplyOffset(element, context);
        WCi wci = ResolveReference(element, context);
        if (wci != null)
        {
            context.a(wci);
            // c returns without rendering this string in its length-6 case, so such targets are
            // sent to d directly.
            if (wci.ZCriFu() == YFP.O(-746355991))
            {
                dC0.d(context, wci);
            }
            else
            {
                dC0.c(context, wci);
            }
            context.H(wci);
        }
        context.r();
    }

    private static void ApplyOffset(WCi element, uC0 context)
    {
        float num = TC0.m(context, element, YFP.O(-745846577), 0f);
        float num2 = TC0.m(context, element, YFP.O(-745835818), 0f);
        // The transform is created and changed only when at least one offset does not test YJ.f.
        if (!YJ.f(num) || !YJ.f(num2))
        {
            EnsureTransform(context);
            context.k().e0iFd().g(num, num2, IFs.Prepend);
        }
    }

    private static void ApplyTransform(WCi element, uC0 context)
    {
        ae ae = TC0.c(context, element, null);
        // A null or f() result leaves the context's current ae in place.
        if (ae != null && !ae.f())
        {
            context.k().e0iFv(ae);
        }
    }

    private static WCi ResolveReference(WCi element, uC0 context)
    {
        string text = element.ZCriFB(YFP.O(-745916337));
        if (!MN.t(text))
        {
            return null;
        }
        WCi wci = context.p(text);
        if (wci == null)
        {
            return null;
        }
        // The view-box step runs on the looked-up element before it is copied through W.
        ApplyViewBox(wci, context);
        if (wci.P())
        {
            ApplyReferenceSize(element, wci, context);
        }
        // The returned value is the result of W, not the element context.p found, and context.f
        // gets the referring element's t3 together with that copy.
        WCi wci2 = wci.W(element);
        context.f(element.t3(), wci2);
        return wci2;
    }

    private static void ApplyReferenceSize(WCi element, WCi target, uC0 context)
    {
        float num = TC0.m(context, element, YFP.O(-745882753), 0f);
        float num2 = TC0.m(context, element, YFP.O(-745882745), 0f);
        // Throughout, num is handled as the height and num2 as the width when passed to the
        // helpers below.
        if (YJ.f(num) && YJ.f(num2))
        {
            FitViewport(target, context, num, num2);
            return;
        }
        if (YJ.f(num))
        {
            FitWidth(target, context, num2);
            return;
        }
        if (YJ.f(num2))
        {
            FitHeight(target, context, num);
            return;
        }
        ScaleToSize(target, context, num2, num);
    }

    private static void ScaleToSize(WCi target, uC0 context, float width, float height)
    {
        if (!YJ.Y(target.N3()) && !YJ.Y(target.e3()))
        {
            EnsureTransform(context);
            context.k().e0iFd().e((float)((double)width / target.e3()), (float)((double)height / target.N3()), IFs.Prepend);
        }
    }

    private static void FitHeight(WCi target, uC0 context, float height)
    {
        // Example: context.S().N3() of 100 and height 40 give 100/2 - 40/2 = 30, passed as the
        // second argument of g.
        float x = (float)context.S().N3() / 2f - height / 2f;
        EnsureTransform(context);
        context.k().e0iFd().g(0f, x, IFs.Prepend);
        if (!YJ.Y(target.N3()))
        {
            context.k().e0iFd().N((float)((double)height / target.N3()), IFs.Prepend);
        }
    }

    private static void FitWidth(WCi target, uC0 context, float width)
    {
        float x = (float)context.S().e3() / 2f - width / 2f;
        EnsureTransform(context);
        context.k().e0iFd().g(x, 0f, IFs.Prepend);
        if (!YJ.Y(target.e3()))
        {
            context.k().e0iFd().N((float)((double)width / target.e3()), IFs.Prepend);
        }
    }

    private static void FitViewport(WCi target, uC0 context, float height, float width)
    {
        // For targets where l() is true or that have this string, the sizes from context.S()
        // replace the given ones.
        if (target.l() || target.ZCriFu() == YFP.O(-746355991))
        {
            height = (float)context.S().N3();
            width = (float)context.S().e3();
        }
        if (YJ.f(height) && YJ.f(width))
        {
            return;
        }
        // The width ratio wins when it can be computed; the height ratio is used only when the
        // width tests YJ.Y, so at most one N call is made.
        if (!YJ.Y(target.e3()))
        {
            EnsureTransform(context);
            context.k().e0iFd().N((float)((double)width / target.e3()), IFs.Prepend);
            return;
        }
        if (!YJ.Y(target.N3()))
        {
            EnsureTransform(context);
            context.k().e0iFd().N((float)((double)height / target.N3()), IFs.Prepend);
        }
    }

    /// <summary>
    /// The helpers above call e0iFd() right after this without their own null check.
    /// </summary>
    private static void EnsureTransform(uC0 context)
    {
        if (context.k().e0iFd() == null)
        {
            context.k().e0iFv(new ae());
        }
    }

    private static void ApplyRootSettings(uC0 context, WCi element)
    {
        // TC0.u runs only for elements where l() is true.
        if (!element.l())
        {
            return;
        }
        TC0.u(context, element);
    }
}
