/*
 * Stores paragraph formatting as values in a j5, keyed by each Paa key's int value. An I0 is
 * passed to j51RIh: the constructor passes a shared default built from Oaa.b(), and i, j and k
 * pass a style's, another instance's or an Oaa's properties through l. Typed getters and setters
 * wrap GetValue and SetValue. e makes a deep copy, and a separate Xaa holds further properties,
 * created on first use.
 */
using ZenbeMex;

internal sealed class Naa : K0
{
    private Xaa additionalProperties;

    private bool isExplicit;

    /// <summary>
    /// The field initializer runs before the constructor body, so j51RIh there acts on this fresh
    /// store.
    /// </summary>
    private j5 properties = new k5();

    internal Naa()
    {
        this.properties.j51RIh(DefaultProperties);
    }

    /// <summary>
    /// One instance shared by every Naa, built once from Oaa.b().
    /// </summary>
    private static readonly I0 DefaultProperties = new l5((j5)Oaa.b());

    /// <summary>
    /// MemberwiseClone copies fields by reference, so the store and the Xaa are copied first, and
    /// each reference-typed value is then copied and written into the clone. Because
    /// clone.properties is already the copy, SetValue on the clone leaves the original untouched.
    /// </summary>
    internal Naa e()
    {
        Naa clone = (Naa)this.MemberwiseClone();
        if (this.properties != null)
        {
            clone.properties = this.properties.j51RIj();
        }

        if (this.additionalProperties != null)
        {
            clone.additionalProperties = this.additionalProperties.e();
        }

        yaa listFormat = (yaa)this.f(Paa.ListFormat);
        if (listFormat != null)
        {
            clone.SetValue(Paa.ListFormat, listFormat.e());
        }

        zaa shading = (zaa)this.f(Paa.Shading);
        if (shading != null)
        {
            clone.SetValue(Paa.Shading, shading.b());
        }

        Baa frame = (Baa)this.f(Paa.Frame);
        if (frame != null)
        {
            clone.SetValue(Paa.Frame, frame.c());
        }

        Aaa borders = (Aaa)this.f(Paa.Borders);
        if (borders != null)
        {
            clone.SetValue(Paa.Borders, borders.b());
        }

        Raa spaceBefore = (Raa)this.f(Paa.SpaceBefore);
        if (spaceBefore != null)
        {
            clone.SetValue(Paa.SpaceBefore, spaceBefore.Raa1RIb());
        }

        Raa spaceAfter = (Raa)this.f(Paa.SpaceAfter);
        if (spaceAfter != null)
        {
            clone.SetValue(Paa.SpaceAfter, spaceAfter.Raa1RIb());
        }

        Raa lineSpacing = (Raa)this.f(Paa.LineSpacing);
        if (lineSpacing != null)
        {
            clone.SetValue(Paa.LineSpacing, lineSpacing.Raa1RIb());
        }
        TabStopCollection tabStops = (TabStopCollection)this.f(Paa.TabStops);
        if (tabStops != null)
        {
            clone.SetValue(Paa.TabStops, tabStops.c());
        }

        // Revisions are carried over through the base members d and b only when d() is true.
        if (this.d())
        {
            clone.n01RIb(this.b());
        }

        return clone;
    }

    /// <summary>
    /// Reads through j51RIb, which e uses for its presence checks; the typed getters read through
    /// j51RIa.
    /// </summary>
    internal object f(Paa key)
    {
        return this.properties.j51RIb((int)key);
    }

    internal bool h(Paa key)
    {
        return this.properties.j51RIc((int)key);
    }

    internal void i(kba styles)
    {
        this.l(new Naa.adv(this, styles));
    }

    internal void j(Naa source)
    {
        this.l(new l5(source.properties));
    }

    internal void k(Oaa source)
    {
        this.l(new l5((j5)source));
    }

    internal void l(I0 parent)
    {
        this.properties.j51RIh(parent);
    }

    private void SetValue(Paa key, object value)
    {
        this.properties.j51RId((int)key, value);
    }

    private object GetValue(Paa key)
    {
        return this.properties.j51RIa((int)key);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Jf<X6> n01RIa()
    {
        return (Jf<X6>)this.GetValue(Paa.Revisions);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void n01RIb(Jf<X6> value)
    {
        this.SetValue(Paa.Revisions, value);
    }

    internal yaa n()
    {
        return (yaa)this.GetValue(Paa.ListFormat);
    }

    internal void o(yaa value)
    {
        this.SetValue(Paa.ListFormat, value);
    }

    internal zaa p()
    {
        return (zaa)this.GetValue(Paa.Shading);
    }

    internal void q(zaa value)
    {
        this.SetValue(Paa.Shading, value);
    }

    internal Baa r()
    {
        return (Baa)this.GetValue(Paa.Frame);
    }

    internal void s(Baa value)
    {
        this.SetValue(Paa.Frame, value);
    }

    internal Aaa t()
    {
        return (Aaa)this.GetValue(Paa.Borders);
    }

    internal void u(Aaa value)
    {
        this.SetValue(Paa.Borders, value);
    }

    /// <summary>
    /// The stored value is unboxed, so whatever j51RIa yields must be a boxed int; unboxing null to
    /// a value type throws.
    /// </summary>
    internal int v()
    {
        return (int)this.GetValue(Paa.StyleIndex);
    }

    internal void B(int value)
    {
        this.SetValue(Paa.StyleIndex, value);
    }

    internal ParagraphAlignment G()
    {
        return (ParagraphAlignment)this.GetValue(Paa.Alignment);
    }

    internal void H(ParagraphAlignment value)
    {
        this.SetValue(Paa.Alignment, value);
    }

    internal int w()
    {
        return (int)this.GetValue(Paa.OutlineLevel);
    }

    internal void C(int value)
    {
        this.SetValue(Paa.OutlineLevel, value);
    }

    internal bool I()
    {
        return (bool)this.GetValue(Paa.KeepWithNext);
    }

    internal void P(bool value)
    {
        this.SetValue(Paa.KeepWithNext, value);
    }

    internal Iaa U()
    {
        return (Iaa)this.GetValue(Paa.LineSpacingRule);
    }

    internal void V(Iaa value)
    {
        this.SetValue(Paa.LineSpacingRule, value);
    }

    internal bool J()
    {
        return (bool)this.GetValue(Paa.KeepTogether);
    }

    internal void Q(bool value)
    {
        this.SetValue(Paa.KeepTogether, value);
    }

    internal int x()
    {
        return (int)this.GetValue(Paa.LeftIndent);
    }

    internal void D(int value)
    {
        this.SetValue(Paa.LeftIndent, value);
    }

    internal bool K()
    {
        return (bool)this.GetValue(Paa.PageBreakBefore);
    }

    internal void R(bool value)
    {
        this.SetValue(Paa.PageBreakBefore, value);
    }

    internal int y()
    {
        return (int)this.GetValue(Paa.RightIndent);
    }

    internal void E(int value)
    {
        this.SetValue(Paa.RightIndent, value);
    }

    internal int z()
    {
        return (int)this.GetValue(Paa.FirstLineIndent);
    }

    internal void F(int value)
    {
        this.SetValue(Paa.FirstLineIndent, value);
    }

    internal bool L()
    {
        return (bool)this.GetValue(Paa.WidowControl);
    }

    internal void S(bool value)
    {
        this.SetValue(Paa.WidowControl, value);
    }

    /// <summary>
    /// Creates an empty Xaa on first access and returns that same object afterwards.
    /// </summary>
    internal Xaa W()
    {
        if (this.additionalProperties == null)
        {
            this.additionalProperties = new Xaa();
        }

        return this.additionalProperties;
    }

    internal void X(Xaa value)
    {
        this.additionalProperties = value;
    }

    internal Raa Y()
    {
        return (Raa)this.GetValue(Paa.SpaceBefore);
    }

    internal void ba(Raa value)
    {
        this.SetValue(Paa.SpaceBefore, value);
    }

    internal Raa Z()
    {
        return (Raa)this.GetValue(Paa.SpaceAfter);
    }

    internal void ca(Raa value)
    {
        this.SetValue(Paa.SpaceAfter, value);
    }

    internal Raa aa()
    {
        return (Raa)this.GetValue(Paa.LineSpacing);
    }

    internal void da(Raa value)
    {
        this.SetValue(Paa.LineSpacing, value);
    }

    internal TabStopCollection ea()
    {
        return (TabStopCollection)this.GetValue(Paa.TabStops);
    }

    internal void fa(TabStopCollection value)
    {
        this.SetValue(Paa.TabStops, value);
    }

    internal int A()
    {
        return this.properties.j51RIm();
    }

    /// <summary>
    /// True only when a list format exists and its j() is nonzero.
    /// </summary>
    internal bool M()
    {
        return this.n() != null && this.n().j() != 0;
    }

    internal bool N()
    {
        return this.isExplicit;
    }

    internal void T(bool value)
    {
        this.isExplicit = value;
    }

    /// <summary>
    /// True only when j51RIm reports zero, isExplicit is false and Waa1RIb returns 0; calling W
    /// here creates an empty Xaa if none existed.
    /// </summary>
    internal bool O()
    {
        return this.A() == 0 && !this.N() && this.W().Waa1RIb() == 0;
    }

    /// <summary>
    /// At construction it looks up the style at owner.v() in kba and keeps that style's j5, so
    /// owner's style index must already be set; later changes to that index do not move this link.
    /// </summary>
    internal sealed class adv : I0
    {
        private j5 properties;

        public adv(Naa owner, kba styles)
        {
            this.properties = styles.d(owner.v()).properties;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public j5 I01RIa()
        {
            return this.properties;
        }

        /// <summary>
        /// The copy gets its own clone of the captured store through j51RIj.
        /// </summary>
        public I0 I01RIb()
        {
            Naa.adv clone = (Naa.adv)this.MemberwiseClone();
            if (this.properties != null)
            {
                clone.properties = this.properties.j51RIj();
            }

            return clone;
        }
    }
}
