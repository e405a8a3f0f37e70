/*
 * Writes a document's settings as one nested block through a sequential writer. d takes the
 * Document from the context, reads its settings object and view options, and emits values in a
 * fixed order between an opening jpiFv and the closing jpiFO. The private helpers write their own
 * sub-blocks or a single attribute element onto the same writer, so they run while the outer block
 * is open. Some values are written only when they differ from a given number or enum value, and
 * some booleans are written negated.
 */
#nullable disable
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Settings;

internal static class NCa
{
    /// <summary>
    /// Each jpiFv here and in the helpers is matched by a jpiFO before the final close, so a new
    /// value must go at its place in the sequence, inside the outer block.
    /// </summary>
    internal static void d(FCa context)
    {
        Document document = (Document)context.vURiFd();
        ACb settings = document.O3();
        kUR writer = context.cURiFt();
        writer.jpiFv(YFP.O(-746192592));
        writer.B(YFP.O(-746442093), bCa.e(document.ViewOptions.ViewType));
        WriteZoom(document.ViewOptions, writer);
        writer.U(YFP.O(-746442022), settings.R3);
        writer.U(YFP.O(-746442051), settings.P3);
        writer.U(YFP.O(-746442112), settings.v);
        writer.U(YFP.O(-746192602), document.ViewOptions.DoNotDisplayPageBoundaries);
        writer.U(YFP.O(-746442201), document.ViewOptions.DisplayBackgroundShape);
        writer.U(YFP.O(-746441780), settings.n);
        writer.U(YFP.O(-746436804), settings.B);
        writer.U(YFP.O(-746436856), settings.m);
        writer.U(YFP.O(-746441797), settings.O);
        // settings.j holds one MultiplePagesType, so at most one of the flags compared against it
        // is true: this one, the two-pages-per-sheet flag and the two book-fold flags below.
        writer.U(YFP.O(-746441839), settings.j == MultiplePagesType.MirrorMargins);
        writer.U(YFP.O(-746441841), settings.u);
        writer.U(YFP.O(-746192640), settings.g);
        writer.U(YFP.O(-746191134), settings.e);
        writer.U(YFP.O(-746441942), settings.N);
        WriteAttributePair(settings, writer);
        writer.U(YFP.O(-746441978), document.ViewOptions.FormsDesign);
        writer.b(YFP.O(-746442510), settings.K);
        writer.B(YFP.O(-746442600), bCa.T(settings.s));
        // X is left out when c() returns 20516; any other value is converted by bu.Q and written.
        if (settings.X.c() != 20516)
        {
            writer.B(YFP.O(-746442554), bu.Q(settings.X.c()));
        }
        // Settings A are written by a separate ICa that is given the same context rather than this
        // writer, at this point in the sequence.
        ICa subWriter = new ICa();
        subWriter.v(settings.A, context);
        writer.U(YFP.O(-746442710), settings.r);
        WriteProtection(settings.H, writer);
        writer.e(YFP.O(-746442361), settings.z);
        // Each style index is written only when it is not its skip value (0 for the first, 12287
        // for the second) and z3(index, false) finds a style for it. The value written is the
        // context's K3().m mapping of the index, not the raw number.
        int styleIndex = settings.R;
        if (styleIndex != 0 && document.Styles.z3(styleIndex, false) != null)
        {
            writer.B(YFP.O(-746442370), context.K3().m(styleIndex));
        }
        styleIndex = settings.P;
        if (styleIndex != 12287 && document.Styles.z3(styleIndex, false) != null)
        {
            writer.B(YFP.O(-746442416), context.K3().m(styleIndex));
        }
        HyphenationOptions hyphenation = settings.l;
        writer.U(YFP.O(-746442468), hyphenation.AutoHyphenation);
        writer.N(YFP.O(-746440972), hyphenation.ConsecutiveHyphenLimit);
        writer.j(YFP.O(-746440981), hyphenation.HyphenationZone, 360);
        // HyphenateCaps is written inverted, so true in the settings is written as false.
        writer.U(YFP.O(-746441021), !hyphenation.HyphenateCaps);
        writer.U(YFP.O(-746441069), settings.E);
        writer.j(YFP.O(-746441183), settings.D, 180);
        writer.j(YFP.O(-746441202), settings.h, 180);
        writer.j(YFP.O(-746440727), settings.C, 1);
        writer.j(YFP.O(-746440781), settings.W, 1);
        // The negation of settings.o is written, and J and G follow only in that case, that is,
        // when o is false.
        writer.U(YFP.O(-746191156), !settings.o);
        if (!settings.o)
        {
            writer.j(YFP.O(-746440849), settings.J, 1800);
            writer.j(YFP.O(-746440885), settings.G, 1440);
        }
        writer.U(YFP.O(-746440939), settings.Z);
        writer.U(YFP.O(-746191189), settings.d3);
        writer.B(YFP.O(-746441491), bCa.m(settings.v3));
        writer.U(YFP.O(-746441523), settings.j == MultiplePagesType.TwoPagesPerSheet);
        writer.U(YFP.O(-746441541), settings.c3);
        // These calls hand the settings or the writer to other code, and the context is given a3;
        // their output falls between the values around them.
        XCk.e(settings, writer, NJ.O((int)settings.t3));
        LCk.d(writer, context.dURiFB(), true);
        context.vURiFO(settings.a3, true);
        writer.U(YFP.O(-746191218), !settings.b);
        writer.U(YFP.O(-746441050), settings.x);
        writer.kURiFV(YFP.O(-746191252), settings.I3);
        writer.U(YFP.O(-746191294), settings.V3);
        writer.U(YFP.O(-746441679), settings.F3);
        writer.U(YFP.O(-746441265), settings.y3);
        // s3 gets its own nested block only when MN.t accepts it; otherwise nothing is written for
        // it.
        if (MN.t(settings.s3))
        {
            writer.jpiFv(YFP.O(-746191303));
            writer.jpiFY(YFP.O(-746191343), settings.s3);
            writer.jpiFO();
        }
        writer.U(YFP.O(-746435483), settings.m3);
        writer.U(YFP.O(-746435496), settings.u3);
        writer.U(YFP.O(-746435510), settings.g3);
        writer.U(YFP.O(-746435525), settings.e3);
        writer.U(YFP.O(-746191354), settings.N3);
        writer.U(YFP.O(-746435088), settings.Y3);
        writer.U(YFP.O(-746435114), settings.M3);
        // T3 is left out when it is 96, and K3 when it is lCb.Quill.
        if (settings.T3 != 96)
        {
            writer.e(YFP.O(-746435148), settings.T3);
        }
        if (settings.K3 != lCb.Quill)
        {
            writer.B(YFP.O(-746435166), JCb.x(settings.K3));
        }
        writer.U(YFP.O(-746441355), settings.A3);
        writer.U(YFP.O(-746441708), settings.j3);
        writer.U(YFP.O(-746442274), settings.H.y());
        bool bookFold = settings.j == MultiplePagesType.BookFoldPrinting;
        bool bookFoldReverse = settings.j == MultiplePagesType.BookFoldPrintingReverse;
        writer.U(YFP.O(-746441111), bookFold);
        writer.U(YFP.O(-746441099), bookFoldReverse);
        // Both book-fold flags are always written, and q only when settings.j is one of the two
        // book-fold types.
        if (bookFold | bookFoldReverse)
        {
            writer.e(YFP.O(-746441150), settings.q);
        }
        writer.U(YFP.O(-746190868), settings.p3);
        writer.U(YFP.O(-746442517), settings.I);
        writer.U(YFP.O(-746441754), settings.t);
        writer.U(YFP.O(-746442234), settings.c);
        WriteCompatibility(settings.H3, writer);
        // rCk.d runs, with SaveFormat.WordML, only when the context's K3().B().f() returns true.
        if (context.K3().B().f())
        {
            rCk.d(settings, writer, SaveFormat.WordML);
        }
        WriteVariables(document.Variables, writer);
        writer.jpiFO();
    }

    /// <summary>
    /// ZoomPercent is always written; the zoom type is left out when ZoomType is 0 and is otherwise
    /// converted by bCa.Y.
    /// </summary>
    private static void WriteZoom(ViewOptions viewOptions, kUR writer)
    {
        writer.jpiFv(YFP.O(-746440675));
        if (viewOptions.ZoomType != 0)
        {
            writer.O(YFP.O(-746447120), bCa.Y(viewOptions.ZoomType));
        }
        writer.Y(YFP.O(-746440702), viewOptions.ZoomPercent);
        writer.jpiFO();
    }

    /// <summary>
    /// Writes one element in a single p call, whose arguments alternate name and value for
    /// settings.M and settings.T, each converted by bCa.u.
    /// </summary>
    private static void WriteAttributePair(ACb settings, kUR writer)
    {
        writer.p(YFP.O(-746440206), (object)YFP.O(-746440211), (object)bCa.u(settings.M), (object)YFP.O(-746440226), (object)bCa.u(settings.T));
    }

    private static void WriteProtection(rCb protection, kUR writer)
    {
        // An unprotected document returns here before anything is opened, so it gets no protection
        // block at all.
        if (protection.U() == ProtectionType.NoProtection)
        {
            return;
        }

        writer.jpiFv(YFP.O(-746440242));
        writer.O(YFP.O(-746440287), bCa.B(protection.U()));
        writer.kURiFF(YFP.O(-746442654), protection.j());
        writer.kURiFF(YFP.O(-746440298), protection.F());
        writer.O(YFP.O(-746190899), IUb.B(protection.i()));
        writer.jpiFO();
    }

    /// <summary>
    /// The block is always written, one flag per option in a fixed order. Five options are written
    /// negated: DoNotBreakWrappedTables, DoNotSnapToGridInCell, DoNotWrapTextWithPunct,
    /// DoNotUseEastAsianBreakRules and GrowAutofit. For example, GrowAutofit = true is written as
    /// false.
    /// </summary>
    private static void WriteCompatibility(CompatibilityOptions options, kUR writer)
    {
        writer.jpiFv(YFP.O(-746439081));
        writer.U(YFP.O(-746190937), options.UseSingleBorderforContiguousCells);
        writer.U(YFP.O(-746438820), options.WPJustification);
        writer.U(YFP.O(-746438860), options.NoTabHangInd);
        writer.U(YFP.O(-746438879), options.NoLeading);
        writer.U(YFP.O(-746439098), options.SpaceForUL);
        writer.U(YFP.O(-746438893), options.NoColumnBalance);
        writer.U(YFP.O(-746439119), options.BalanceSingleByteDoubleByteWidth);
        writer.U(YFP.O(-746190950), options.TransparentMetafiles);
        writer.U(YFP.O(-746438901), options.NoExtraLineSpacing);
        writer.U(YFP.O(-746439142), options.DoNotLeaveBackslashAlone);
        writer.U(YFP.O(-746438661), options.UlTrailSpace);
        writer.U(YFP.O(-746438704), options.DoNotExpandShiftReturn);
        writer.U(YFP.O(-746439442), options.SpacingInWholePoints);
        writer.U(YFP.O(-746439485), options.LineWrapLikeWord6);
        writer.U(YFP.O(-746439515), options.PrintBodyTextBeforeHeader);
        writer.U(YFP.O(-746439545), options.PrintColBlack);
        writer.U(YFP.O(-746436904), options.WPSpaceWidth);
        writer.U(YFP.O(-746439555), options.ShowBreaksInFrames);
        writer.U(YFP.O(-746439600), options.SubFontBySize);
        writer.U(YFP.O(-746439602), options.SuppressBottomSpacing);
        writer.U(YFP.O(-746439636), options.SuppressTopSpacing);
        writer.U(YFP.O(-746190977), options.SuppressSpacingAtTopOfPage);
        writer.U(YFP.O(-746439198), options.SuppressTopSpacingWP);
        writer.U(YFP.O(-746439225), options.SuppressSpBfAfterPgBrk);
        writer.U(YFP.O(-746439258), options.SwapBordersFacingPgs);
        writer.U(YFP.O(-746439291), options.ConvMailMergeEsc);
        writer.U(YFP.O(-746191010), options.TruncateFontHeightsLikeWP6);
        writer.U(YFP.O(-746439335), options.MWSmallCaps);
        writer.U(YFP.O(-746439371), options.UsePrinterMetrics);
        writer.U(YFP.O(-746191055), options.DoNotSuppressParagraphBorders);
        writer.U(YFP.O(-746437899), options.WrapTrailSpaces);
        writer.U(YFP.O(-746437907), options.FootnoteLayoutLikeWW8);
        writer.U(YFP.O(-746437949), options.ShapeLayoutLikeWW8);
        writer.U(YFP.O(-746437978), options.AlignTablesRowByRow);
        writer.U(YFP.O(-746437990), options.ForgetLastTabAlignment);
        writer.U(YFP.O(-746438729), options.AdjustLineHeightInTable);
        writer.U(YFP.O(-746438023), options.AutoSpaceLikeWord95);
        writer.U(YFP.O(-746438051), options.NoSpaceRaiseLower);
        writer.U(YFP.O(-746438089), options.DoNotUseHTMLParagraphAutoSpacing);
        writer.U(YFP.O(-746438120), options.LayoutRawTableWidth);
        writer.U(YFP.O(-746437636), options.LayoutTableRowsApart);
        writer.U(YFP.O(-746191064), options.UseWord97LineBreakRules);
        writer.kURiFV(YFP.O(-746191093), !options.DoNotBreakWrappedTables);
        writer.U(YFP.O(-746191634), !options.DoNotSnapToGridInCell);
        writer.U(YFP.O(-746191673), options.SelectFldWithFirstOrLastChar);
        writer.U(YFP.O(-746438761), options.ApplyBreakingRules);
        writer.U(YFP.O(-746191705), !options.DoNotWrapTextWithPunct);
        writer.U(YFP.O(-746191719), !options.DoNotUseEastAsianBreakRules);
        writer.U(YFP.O(-746437857), options.UseWord2002TableStyleRules);
        writer.U(YFP.O(-746191748), !options.GrowAutofit);
        writer.jpiFO();
    }

    private static void WriteVariables(VariableCollection variables, kUR writer)
    {
        // With no variables nothing is written; otherwise one element is written per key/value
        // pair, in the collection's enumeration order.
        if (variables.Count <= 0)
        {
            return;
        }

        writer.jpiFv(YFP.O(-746436969));
        foreach (KeyValuePair<string, string> variable in variables)
        {
            writer.p(YFP.O(-746436985), (object)YFP.O(-746450383), (object)variable.Key, (object)YFP.O(-746447120), (object)variable.Value);
        }

        writer.jpiFO();
    }
}
