/*
 * Reads the attributes and child elements under the OCZ context's reader and turns them into
 * formatting on a CCY style. d fills a new SUb set in two passes, attributes first and then
 * children, and attaches the set only when EgiFI() reports more than zero entries. ReadAttributes
 * dispatches on each attribute name. It holds alignment, distribution, shadow and grid values in
 * locals until the loop ends, because each has to be combined with another value. v is a separate
 * entry point that reads only a fill and stores it under key 830 of the object from style.b().
 */
using System;
using ZenbeMex;

internal static class nCZ
{
    internal static void d(OCZ context, CCY style)
    {
        SUb properties = new SUb();
        // Attributes are read before children, so anything the attribute pass stores through
        // style.z() is in place when tab positions add the left indent taken from it.
        ReadAttributes(context, style, properties);
        ReadChildElements(context, style, properties);
        // An empty set is dropped. When style.O() is null the new set goes to style.u; otherwise
        // the existing object is passed to properties.j and style.u is not called.
        if (properties.EgiFI() > 0)
        {
            if (style.O() == null)
            {
                style.u(properties);
            }
            else
            {
                properties.j(style.O());
            }
        }
    }

    internal static void v(OCZ context, CCY style)
    {
        // ReadFill returns null when no attribute produced a fill, and then the style is left
        // untouched.
        pUm fill = ReadFill(context);
        if (fill != null)
        {
            // The container is created on demand with a new qCF, so a style without one still
            // receives the fill.
            if (style.b() == null)
            {
                style.m(new qCF());
            }
            ((Eg)style.b())[830] = fill;
        }
    }

    /// <summary>
    /// Loops while reader.I() returns true. The values kept in locals are applied only after every
    /// attribute has been seen: alignment needs the distribution value, the grid check needs both
    /// coordinates, and the shadow flag is shared by all four borders.
    /// </summary>
    private static void ReadAttributes(OCZ context, CCY style, SUb properties)
    {
        bCZ reader = context.YK();
        string distributeValue = null;
        string alignmentValue = null;
        bool shadow = false;
        // Grid coordinates stay 0 when their attributes are absent, and ApplyGridSettings treats 0
        // as below 2.
        int gridX = 0;
        int gridY = 0;
        while (reader.I())
        {
            // Because of short-circuit evaluation, the four OCZ helpers are tried in this order
            // and at most one handles an attribute. Only attributes none of them claims fall
            // through to the name checks.
            if (OCZ.M3(reader, style, properties) || OCZ.f3(reader, style.z()) || OCZ.T3(reader, style.l()) || OCZ.K3(reader, style.x()))
            {
                continue;
            }

            // The value, its integer form and the name are read for every attribute, whichever
            // branch ends up using them.
            string value = reader.r();
            int intValue = reader.a();
            string name = reader.s();
            if (name == YFP.O(-746087569))
            {
                style.w(value == YFP.O(-745846010));
            }
            else if (name == YFP.O(-746087660))
            {
                distributeValue = ReadDistributeValue(context, value);
            }
            else if (name == YFP.O(-746425248))
            {
                alignmentValue = value;
            }
            else if (name == YFP.O(-746423231))
            {
                ReadIndent(context, properties, value);
            }
            else if (name == YFP.O(-746088196))
            {
                properties.m(1240, value == YFP.O(-746088000));
            }
            else if (name == YFP.O(-746425920))
            {
                if (value != YFP.O(-745969139))
                {
                    style.S(value);
                }
            }
            else if (name == YFP.O(-746425888))
            {
                style.j(intValue);
            }
            else if (name == YFP.O(-746089531))
            {
                properties.x3(value != YFP.O(-745846010));
            }
            else if (name == YFP.O(-746090221))
            {
                // This attribute changes the style only while MN.t reports false for style.B().
                if (!MN.t(style.B()))
                {
                    style.u(CCk.C(value));
                }
            }
            else if (name == YFP.O(-746425263))
            {
                // The same value feeds both helpers. ApplyLayoutFlow acts only on WCY styles,
                // while ApplyTextFlowMode updates key 1560 and may warn.
                ApplyLayoutFlow(style, value);
                ApplyTextFlowMode(context, properties, value);
            }
            else if (name == YFP.O(-745914604))
            {
                ApplyLineSpacing(properties, value);
            }
            else if (name == YFP.O(-746088271))
            {
                // Sets the AtLeast rule directly, unlike ApplyLineSpacing, which picks between
                // Multiple and Exactly.
                properties.G3(ZenbeMex.LineSpacingRule.AtLeast);
                properties.l(HCk.d(value));
            }
            else if (name == YFP.O(-746088300))
            {
                if (value == YFP.O(-745914626))
                {
                    properties.m(1040, true);
                }
            }
            else if (name == YFP.O(-746088215))
            {
                if (value == YFP.O(-745914626))
                {
                    properties.m(1050, true);
                }
            }
            else if (name == YFP.O(-745915286))
            {
                if (value != YFP.O(-745953690))
                {
                    // The current value at key 1460, cast to Shading, is passed to CCk.B3 with the
                    // new text, so the result is built from the existing shading. One literal
                    // value skips the update.
                    properties.m(1460, CCk.B3(value, (ZenbeMex.Shading)properties[1460]));
                }
            }
            else if (name == YFP.O(-746087610))
            {
                if (value == YFP.O(-746549962))
                {
                    properties.m(1090, false);
                }
            }
            else if (name == YFP.O(-746423285))
            {
                ZenbeMex.BaselineAlignment alignment = lCk.j3(value);
                // Baseline is never stored; only other alignments are written to key 1510.
                if (alignment != ZenbeMex.BaselineAlignment.Baseline)
                {
                    properties.m(1510, alignment);
                }
            }
            else if (name == YFP.O(-746088324))
            {
                if (value == YFP.O(-745846010))
                {
                    properties.m(1260, true);
                }
            }
            else if (name == YFP.O(-746088376))
            {
                if (value == YFP.O(-746088002))
                {
                    properties.m(1410, true);
                }
            }
            else if (name == YFP.O(-746088401))
            {
                // Takes effect only when style.c() is null. It writes to the ACb object from
                // context.eK().O3(), which ApplyGridSettings also updates, and not to the style.
                if (style.c() == null)
                {
                    context.eK().O3().z = HCk.d(value);
                }
            }
            else if (name == YFP.O(-745723789))
            {
                // Any value other than one literal turns the shadow on.
                shadow = value != YFP.O(-745916025);
            }
            else if (name == YFP.O(-746423245))
            {
                gridX = intValue;
            }
            else if (name == YFP.O(-746422504))
            {
                gridY = intValue;
            }
            else if (name == YFP.O(-746087619) || name == YFP.O(-746548058) || name == YFP.O(-746087678)
                || name == YFP.O(-746088250) || name == YFP.O(-746088320) || name == YFP.O(-746088362)
                || name == YFP.O(-746094442) || name == YFP.O(-746553881) || name == YFP.O(-746553752)
                || name == YFP.O(-746553402) || name == YFP.O(-746094170) || name == YFP.O(-746088441)
                || name == YFP.O(-746094287) || name == YFP.O(-746087964))
            {
                // These names are recognised but not converted, so each raises a
                // MajorFormattingLoss warning instead of being passed to context.Y3.
                context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746088019));
            }
            else
            {
                // Any other name is passed to context.Y3 together with its text.
                context.Y3(YFP.O(-746088019), reader.s());
            }
        }

        ApplyTextAlignment(context, properties, alignmentValue, distributeValue);
        ApplyGridSettings(context.eK().O3(), style, properties, gridX, gridY);
        ApplyBorders(properties, style, shadow);
    }

    /// <summary>
    /// Only a WCY style with one particular value is affected: its B() object is created with a new
    /// mUy when missing, and key 136 is set to TopToBottom. That value is also in
    /// ApplyTextFlowMode's warning list, so it both sets the flow and raises a warning.
    /// </summary>
    private static void ApplyLayoutFlow(CCY style, string value)
    {
        WCY frameStyle = style as WCY;
        if (frameStyle != null && value == YFP.O(-746487323))
        {
            if (frameStyle.B() == null)
            {
                frameStyle.b(new mUy());
            }
            frameStyle.B().m(136, ZenbeMex.Drawing.LayoutFlow.TopToBottom);
        }
    }

    /// <summary>
    /// A value ending in the checked suffix raises a MajorFormattingLoss warning but is still
    /// converted by HCk.d and stored through properties.w. ApplyLineSpacing tests the same suffix.
    /// </summary>
    private static void ReadIndent(OCZ context, SUb properties, string value)
    {
        if (value.EndsWith(YFP.O(-745846749), StringComparison.Ordinal))
        {
            context.u3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746088019), YFP.O(-746091957), YFP.O(-745837045));
        }

        properties.w(HCk.d(value));
    }

    /// <summary>
    /// Every value except one literal raises a warning, and the value is returned unchanged either
    /// way. ApplyTextAlignment acts only on that same literal, so any other value has no effect
    /// beyond the warning.
    /// </summary>
    private static string ReadDistributeValue(OCZ context, string value)
    {
        if (value != YFP.O(-746485843))
        {
            context.u3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746088019), YFP.O(-746088050), value);
        }

        return value;
    }

    /// <summary>
    /// One literal value leaves spacing untouched. Otherwise the amount comes from CCk.z, and the
    /// rule comes from the suffix: values ending with it get Multiple, all others get Exactly.
    /// </summary>
    private static void ApplyLineSpacing(SUb properties, string value)
    {
        if (value == YFP.O(-745914855))
        {
            return;
        }

        properties.l(CCk.z(value));
        properties.G3(value.EndsWith(YFP.O(-745846749), StringComparison.Ordinal) ? ZenbeMex.LineSpacingRule.Multiple : ZenbeMex.LineSpacingRule.Exactly);
    }

    /// <summary>
    /// Key 1560 is set true for two values and false for two others; any value outside those four
    /// leaves it unchanged. A further four values raise a warning without touching the key.
    /// </summary>
    private static void ApplyTextFlowMode(OCZ context, SUb properties, string value)
    {
        if (value == YFP.O(-746485204) || value == YFP.O(-746089211))
        {
            properties.m(1560, true);
        }

        if (value == YFP.O(-746487311) || value == YFP.O(-746089202))
        {
            properties.m(1560, false);
        }

        if (value == YFP.O(-746092887) || value == YFP.O(-746005450) || value == YFP.O(-746487323) || value == YFP.O(-746487319))
        {
            context.u3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746088019), YFP.O(-746089172), value);
        }
    }

    /// <summary>
    /// Without an alignment attribute nothing happens, so a distribution value on its own is
    /// ignored. One alignment value raises a warning but is still mapped through lCk.k3. If the
    /// distribution value matched the accepted literal, key 1020 is then set to Distributed after
    /// the mapped alignment.
    /// </summary>
    private static void ApplyTextAlignment(OCZ context, SUb properties, string alignmentValue, string distributeValue)
    {
        if (alignmentValue == null)
        {
            return;
        }

        if (alignmentValue == YFP.O(-745722113))
        {
            context.u3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746088019), YFP.O(-746091802), alignmentValue);
        }

        properties.W(lCk.k3(alignmentValue));
        if (distributeValue == YFP.O(-746485843))
        {
            properties.m(1020, ZenbeMex.ParagraphAlignment.Distributed);
        }
    }

    /// <summary>
    /// When style.c() is null or equals one literal, the result goes to settings.nK. It is false
    /// when either coordinate is below 2, true when both are exactly 2, and unchanged otherwise.
    /// For example, absent attributes give 0 and 0, so nK becomes false, while 3 and 2 leave it as
    /// it was. Any other style only gets key 1470 set true, and only in the 2 by 2 case.
    /// </summary>
    private static void ApplyGridSettings(ACb settings, CCY style, SUb properties, int gridX, int gridY)
    {
        bool isDefaultGrid = gridX == 2 && gridY == 2;
        if (style.c() == null || style.c() == YFP.O(-745560825))
        {
            if (gridX < 2 || gridY < 2)
            {
                settings.nK = false;
            }
            else if (isDefaultGrid)
            {
                settings.nK = true;
            }
        }
        else if (isDefaultGrid)
        {
            properties.m(1470, true);
        }
    }

    /// <summary>
    /// Handles the four sides in turn. Each border key is paired with a spacing key and with the
    /// matching parts of style.l(), style.x() and style.z(), and the same shadow flag is used for
    /// all four.
    /// </summary>
    private static void ApplyBorders(yX attributes, CCY style, bool shadow)
    {
        xCY lines = style.l();
        ZC7 widths = style.x();
        EC7 spacing = style.z();
        SetBorder(attributes, 1350, 1200, lines.n(), widths.n(), spacing.t().c(), spacing.t().b(), shadow);
        SetBorder(attributes, 1370, 1220, lines.B(), widths.B(), spacing.t().t(), spacing.t().m(), shadow);
        SetBorder(attributes, 1360, 1160, lines.b(), widths.b(), spacing.c().c(), spacing.c().b(), shadow);
        SetBorder(attributes, 1380, 1150, lines.m(), widths.m(), spacing.c().t(), spacing.c().m(), shadow);
    }

    /// <summary>
    /// A border is written when a line object exists or YJ.Y reports false for the width, so a
    /// width alone can produce one. Spacing is written separately, only when hasSpace is true,
    /// after conversion by Ru.k.
    /// </summary>
    private static void SetBorder(yX attributes, int borderKey, int spaceKey, lCY line, double width, double space, bool hasSpace, bool shadow)
    {
        if (line != null || !YJ.Y(width))
        {
            attributes.yXiFn(borderKey, CreateBorder(line, width, shadow));
        }

        if (hasSpace)
        {
            attributes.yXiFn(spaceKey, Ru.k(space));
        }
    }

    private static ZenbeMex.Border CreateBorder(lCY line, double width, bool shadow)
    {
        // lCY.n is called with false as its third argument, and Shadow is then set on the returned
        // object.
        ZenbeMex.Border border = lCY.n(line, width, false);
        border.Shadow = shadow;
        return border;
    }

    private static void ReadChildElements(OCZ context, CCY style, SUb properties)
    {
        bCZ reader = context.YK();
        // Loops while reader.t returns true for the named parent. Only two child names are read;
        // every other child is handed to reader.TUbiFb().
        while (reader.t(YFP.O(-746088089)))
        {
            string name = reader.s();
            if (name == YFP.O(-746480703))
            {
                properties.m(1140, ReadTabStops(context, style));
            }
            else if (name == YFP.O(-746529189))
            {
                ReadExtraAttributes(context, properties, style);
            }
            else
            {
                reader.TUbiFb();
            }
        }
    }

    private static ZenbeMex.TabStopCollection ReadTabStops(OCZ context, CCY style)
    {
        ZenbeMex.TabStopCollection tabStops = new ZenbeMex.TabStopCollection();
        bCZ reader = context.YK();
        while (reader.t(YFP.O(-746480703)))
        {
            if (reader.s() == YFP.O(-746555145))
            {
                // The inherited left indent is computed again for each tab child, by walking the
                // base-style chain.
                tabStops.Add(ReadTabStop(context, GetLeftIndent(context.TK(), style)));
            }
            else
            {
                reader.TUbiFb();
            }
        }

        return tabStops;
    }

    /// <summary>
    /// The position is HCk.d of the attribute plus the left indent converted by Ru.k, so every stop
    /// is offset by the indent. Leader text and size start empty rather than null. A leader is set
    /// only when MN.t reports true for either of them, while Alignment is always set, from an empty
    /// string when no alignment attribute appears.
    /// </summary>
    private static ZenbeMex.TabStop ReadTabStop(OCZ context, double indent)
    {
        ZenbeMex.TabStop tabStop = new ZenbeMex.TabStop();
        bCZ reader = context.YK();
        string leader = string.Empty;
        string leaderSize = string.Empty;
        string alignment = string.Empty;
        while (reader.I())
        {
            string value = reader.r();
            string name = reader.s();
            if (name == YFP.O(-745916407))
            {
                tabStop.b(HCk.d(value) + Ru.k(indent));
            }
            else if (name == YFP.O(-746088102))
            {
                leader = value;
            }
            else if (name == YFP.O(-746088173))
            {
                leaderSize = value;
            }
            else if (name == YFP.O(-745881819))
            {
                alignment = value;
            }
            else if (name == YFP.O(-745938230) || name == YFP.O(-746088139) || name == YFP.O(-746088160)
                || name == YFP.O(-746088179) || name == YFP.O(-746086657))
            {
                // Recognised but unconverted tab attributes raise a MajorFormattingLoss warning;
                // unknown ones go to context.Y3.
                context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746086697));
            }
            else
            {
                context.Y3(YFP.O(-746086697), reader.s());
            }
        }

        if (MN.t(leader) || MN.t(leaderSize))
        {
            tabStop.Leader = lCk.z3(leader, leaderSize);
        }

        tabStop.Alignment = lCk.w3(alignment);
        return tabStop;
    }

    private static void ReadExtraAttributes(OCZ context, SUb properties, CCY style)
    {
        bCZ reader = context.YK();
        while (reader.I())
        {
            string name = reader.s();
            if (name == YFP.O(-746533409))
            {
                properties.q(reader.a());
            }
            else if (name == YFP.O(-746528421))
            {
                properties.m(1500, HCk.d(reader.r()));
            }
            else if (name == YFP.O(-745976886))
            {
                // A single literal value sets style.i(true); any other value has its integer form
                // passed to style.X.
                if (reader.r() == YFP.O(-746086708))
                {
                    style.i(true);
                }
                else
                {
                    style.X(reader.a());
                }
            }
            else if (name == YFP.O(-746566193))
            {
                context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746086729));
            }
            else
            {
                context.Y3(YFP.O(-746086729), reader.s());
            }
        }
    }

    /// <summary>
    /// Walks up the base-style chain. A style whose style.z().c().b() is true returns its own
    /// value. Otherwise the name from DCk.b() is looked up through styles.g with style.n(), and the
    /// base style's indent is used. If the name is empty or the lookup returns null, the style's
    /// own value is returned even though the flag was false.
    /// </summary>
    private static double GetLeftIndent(hCk styles, CCY style)
    {
        double indent = style.z().c().c();
        if (style.z().c().b())
        {
            return indent;
        }

        if (!System.String.IsNullOrEmpty(((DCk)style).b()))
        {
            CCY baseStyle = (CCY)styles.g(((DCk)style).b(), style.n());
            if (baseStyle != null)
            {
                indent = GetLeftIndent(styles, baseStyle);
            }
        }

        return indent;
    }

    /// <summary>
    /// Alpha and luminance offset are held until the loop ends, because they modify the fill, which
    /// may be built from a later attribute. Returns null when no fill attribute appears, and the
    /// held values are then discarded.
    /// </summary>
    private static pUm ReadFill(OCZ context)
    {
        pUm fill = null;
        string alpha = null;
        string luminanceOffset = null;
        bCZ reader = context.YK();
        while (reader.I())
        {
            string name = reader.s();
            if (name == YFP.O(-746092991))
            {
                alpha = reader.r();
            }
            else if (name == YFP.O(-746422486))
            {
                luminanceOffset = reader.r();
            }
            else if (name == YFP.O(-745955640))
            {
                fill = pUm.c(lCk.h(reader.r()));
            }
            else
            {
                context.u3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746093317), YFP.O(-746093042), reader.r());
            }
        }

        if (fill != null)
        {
            // Alpha is applied only to a SolidFill and is dropped for other fill kinds.
            if (MN.t(alpha) && fill.pUmiFe() == iUm.SolidFill)
            {
                fill.jUmiFn(CCk.T3(alpha));
            }

            if (MN.t(luminanceOffset))
            {
                // The offset is parsed by CCk.x and passed through Ru.P3 before being set on the
                // fill.
                fill.jUmiFN(Ru.P3(CCk.x(luminanceOffset)));
            }
        }

        return fill;
    }
}
