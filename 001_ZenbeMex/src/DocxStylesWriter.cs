/// <summary>
/// Writes a document's styles in a fixed order through a writer built by context.wa and passed to
/// context.za: defaults, then latent styles (only when context.Ka().x() is true), then every style
/// in the collection. The section methods get their writer from context.Ga() instead of taking a
/// parameter. WriteStyle may skip a style before writing anything. For table styles it also writes
/// table-level data and each conditional style through WriteConditionalStyle.
/// </summary>
internal static class DocxStylesWriter
{
    internal static void Write(IFa context)
    {
        rYa obj = context.wa(iEb.i(-612467708), iEb.i(-612467593), context.La().n());
        context.za(obj);
        // The sections below are written between obj.p() and obj.vJ1RIi(), and context.E() runs
        // only after the closing call.
        obj.p();
        WriteDocDefaults(context);
        if (context.Ka().x())
        {
            WriteLatentStyles(context);
        }
        WriteStyles(context);
        obj.vJ1RIh();
        context.E();
    }

    private static void WriteDocDefaults(IFa context)
    {
        ZenbeMex.StyleCollection styles = context.HFa1RIa().Styles;
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-612467801));
        writer.vJ1RIb(iEb.i(-612467829));
        // The same sf collection is changed in place and then passed as both arguments to WFa.b.
        jbb sf = styles.D();
        // Keys 390 and 340 are dropped only when present and holding 127; any other stored value
        // is written unchanged.
        RemoveAutoValue(sf, 390);
        RemoveAutoValue(sf, 340);
        WFa.b(sf, sf, context);
        writer.vJ1RIi();
        writer.vJ1RIb(iEb.i(-612467716));
        wYa.a(styles.E(), context);
        writer.vJ1RIi();
        writer.vJ1RIi();
    }

    /// <summary>
    /// Removes the key only when Df1RIB reports it present and its value, cast to int, equals 127.
    /// Otherwise the style is left untouched.
    /// </summary>
    private static void RemoveAutoValue(jbb style, int key)
    {
        if (style.Df1RIB(key) && (int)style[key] == 127)
        {
            style.Df1RIo(key);
        }
    }

    /// <summary>
    /// Writes the shared attributes from sr first. Each accepted entry then repeats only the
    /// attributes that differ from those shared values, so an entry that matches all five carries
    /// just its name.
    /// </summary>
    private static void WriteLatentStyles(IFa context)
    {
        Hka sr = null;
        Gka latentStyle = null;
        ZenbeMex.DocumentBase documentBase = context.HFa1RIa();
        sr = documentBase.Styles.P();
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613316250));
        writer.rGa1RIu(iEb.i(-612467743), sr.o());
        writer.n(iEb.i(-612467754), sr.B());
        writer.rGa1RIu(iEb.i(-612467908), sr.q());
        writer.rGa1RIu(iEb.i(-612467934), sr.r());
        writer.rGa1RIu(iEb.i(-612467956), sr.p());
        writer.n(iEb.i(-612467855), sr.C());
        // When sr.D() is zero or less, sr.i() runs first, and the loop reads sr.D() afresh on each
        // pass.
        if (sr.D() <= 0)
        {
            sr.i();
        }
        for (int i = 0; i < sr.D(); i++)
        {
            latentStyle = sr.I(i);
            string text = Vua.H(latentStyle.i(), string.Empty);
            // Entries are written only when VO.d accepts the name returned by Vua.H, which
            // receives an empty string as its fallback.
            if (VO.d(text))
            {
                // Mention, SmartHyperlink, Hashtag and UnresolvedMention entries are written only
                // when context.Ka().v() is true; every other identifier passes.
                bool flag = context.Ka().v() || (latentStyle.i() != ZenbeMex.StyleIdentifier.Mention && latentStyle.i() != ZenbeMex.StyleIdentifier.SmartHyperlink && latentStyle.i() != ZenbeMex.StyleIdentifier.Hashtag && latentStyle.i() != ZenbeMex.StyleIdentifier.UnresolvedMention);
                if (flag)
                {
                    writer.vJ1RIb(iEb.i(-612467857));
                    writer.vJ1RIn(iEb.i(-613310060), text);
                    // Each check pairs one entry attribute with its shared value: j with o, l with
                    // q, r with B, m with r, and k with p.
                    if (latentStyle.j() != sr.o())
                    {
                        writer.rGa1RIu(iEb.i(-612467886), latentStyle.j());
                    }
                    if (latentStyle.l() != sr.q())
                    {
                        writer.rGa1RIu(iEb.i(-612467901), latentStyle.l());
                    }
                    if (latentStyle.r() != sr.B())
                    {
                        writer.n(iEb.i(-612468044), latentStyle.r());
                    }
                    if (latentStyle.m() != sr.r())
                    {
                        writer.rGa1RIu(iEb.i(-612468071), latentStyle.m());
                    }
                    if (latentStyle.k() != sr.p())
                    {
                        writer.rGa1RIu(iEb.i(-612468082), latentStyle.k());
                    }
                    writer.vJ1RIi();
                }
            }
        }
        writer.vJ1RIi();
    }

    /// <summary>
    /// Visits styles by index from 0 to Count - 1, so they are written in collection order.
    /// </summary>
    private static void WriteStyles(IFa context)
    {
        ZenbeMex.StyleCollection styles = context.HFa1RIa().Styles;
        for (int i = 0; i < styles.Count; i++)
        {
            WriteStyle(context, styles[i]);
        }
    }

    private static void WriteStyle(IFa context, ZenbeMex.Style s)
    {
        // A null result counts as go-ahead; only an explicit false skips the style, and it does so
        // before anything is written.
        bool? flag = Ceb.g(s, context.HFa1RIa().WarningCallback, ZenbeMex.WarningSource.Docx);
        if (flag == false)
        {
            return;
        }

        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613314022));
        writer.vJ1RIn(iEb.i(-613307762), Gva.U(s.Type));
        // The four built-in identifiers get one attribute and User styles get a different one with
        // the same value; all other identifiers get neither.
        switch (s.StyleIdentifier)
        {
            case ZenbeMex.StyleIdentifier.Normal:
            case ZenbeMex.StyleIdentifier.DefaultParagraphFont:
            case ZenbeMex.StyleIdentifier.TableNormal:
            case ZenbeMex.StyleIdentifier.NoList:
                writer.vJ1RIn(iEb.i(-613312556), iEb.i(-612976472));
                break;
            case ZenbeMex.StyleIdentifier.User:
                writer.vJ1RIn(iEb.i(-612467970), iEb.i(-612976472));
                break;
        }

        writer.vJ1RIn(iEb.i(-612467998), context.HFa1RIb(s.ja()));
        writer.f(iEb.i(-613310060), Vua.H(s.StyleIdentifier, s.Name));
        writer.f(iEb.i(-612468014), s.Styles.Ba(s, false));
        if (Ceb.f(s.ka()))
        {
            writer.f(iEb.i(-612468030), context.HFa1RIb(s.ka()));
        }

        // The la link is written only when it differs from ja, which is already written above, and
        // Ceb.f accepts it.
        if (s.la() != s.ja() && Ceb.f(s.la()))
        {
            writer.f(iEb.i(-612468174), context.HFa1RIb(s.la()));
        }

        if (Ceb.f(s.ma()))
        {
            writer.f(iEb.i(-612468191), context.HFa1RIb(s.ma()));
        }

        writer.t(iEb.i(-612468196), s.AutomaticallyUpdate);
        writer.t(iEb.i(-612468221), s.O());
        writer.m(iEb.i(-612468044), s.oa());
        writer.t(iEb.i(-612467901), s.P());
        writer.t(iEb.i(-612468071), s.Q());
        writer.t(iEb.i(-612468082), s.IsQuickStyle);
        writer.t(iEb.i(-612467886), s.Locked);
        writer.t(iEb.i(-612468112), s.T());
        writer.t(iEb.i(-612468125), s.R());
        writer.t(iEb.i(-612468149), s.S());
        // A zero na writes nothing.
        if (s.na() != 0)
        {
            writer.f(iEb.i(-612468303), Nua.e(s.na()));
        }

        // A non-null but empty Va collection causes key 1140 to be removed from Ha before Ha is
        // written.
        if (s.Ha().Va() != null && s.Ha().Va().Count <= 0)
        {
            s.Ha().Df1RIo(1140);
        }

        // Character styles skip wYa.a, but every style type still goes through WFa.b.
        if (s.Type != ZenbeMex.StyleType.Character)
        {
            wYa.a(s.Ha(), context);
        }

        WFa.b(s.Ja(), s, context);
        if (s.Type == ZenbeMex.StyleType.Table)
        {
            // The cast goes through object and depends on the Type check above.
            ZenbeMex.TableStyle tableStyle = (ZenbeMex.TableStyle)(object)s;
            yYa.a(tableStyle.p(), true, true, context);
            yYa.a(tableStyle.q(), false, true, context);
            sYa.a(tableStyle.A(), context);
            foreach (ZenbeMex.ConditionalStyle conditionalStyle in ((System.Collections.Generic.IEnumerable<ZenbeMex.ConditionalStyle>)tableStyle.ConditionalStyles.j()))
            {
                WriteConditionalStyle(conditionalStyle, context);
            }
        }

        writer.vJ1RIi();
    }

    /// <summary>
    /// Each block has its own flag. T is written when N or P is true, and X only when P is true, so
    /// P on its own brings both.
    /// </summary>
    private static void WriteConditionalStyle(ZenbeMex.ConditionalStyle cs, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-612468308));
        writer.i(iEb.i(-613307762), Vua.p(cs.I()));
        if (cs.L())
        {
            wYa.a(cs.J(), context);
        }

        if (cs.M())
        {
            WFa.b(cs.R(), cs.R(), context);
        }

        if (cs.N() || cs.P())
        {
            yYa.a(cs.T(), true, true, context);
        }

        if (cs.O())
        {
            yYa.a(cs.U(), false, true, context);
        }

        if (cs.P())
        {
            sYa.a(cs.X(), context);
        }

        writer.vJ1RIi();
    }
}
