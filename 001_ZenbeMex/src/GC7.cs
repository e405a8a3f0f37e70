/// <summary>
/// Reads one group from the reader that source.YK() returns. Each keyword is tried first in Y and
/// then in d's own branches, which fill new objects and pass them to the table from source.TK(),
/// set FootnoteOptions or EndnoteOptions on source.eK(), or raise MajorFormattingLoss warnings
/// through e3; other keywords go to TUbiFb. Every private handler reads from the same reader, so it
/// consumes what follows its keyword. After the group, ApplyStyles turns table entries into styles
/// of source.eK().Styles and then resolves b() names into g3 calls and list definitions.
/// </summary>
internal static class GC7
{
    internal static void d(OCZ source)
    {
        bCZ reader = source.YK();
        // Loops while reader.t accepts this group key; each pass handles the keyword currently
        // under the reader.
        while (reader.t(YFP.O(-746389955)))
        {
            // Y returns true when it consumed the keyword, so a keyword it handles never reaches
            // the branches below.
            if (!GC7.Y(source, false))
            {
                string keyword = reader.s();

                // Calls VCZ.d with false under a different key from the one Y uses for the same
                // handler.
                if (keyword == YFP.O(-746089754))
                {
                    VCZ.d(source, false);
                }
                else if (keyword == YFP.O(-746091684))
                {
                    source.TK().F(xC7.d(source, YFP.O(-746091684), false));
                }
                else if (keyword == YFP.O(-746089774))
                {
                    ProcessFootnoteLink(source);
                }
                else if (keyword == YFP.O(-746089804))
                {
                    ProcessShape(source);
                }
                else if (keyword == YFP.O(-746351577))
                {
                    ProcessFootnoteReference(source);
                }
                else if (keyword == YFP.O(-746092667))
                {
                    ProcessFootnoteBookmark(source);
                }
                else if (keyword == YFP.O(-745952608))
                {
                    ProcessFootnoteText(source);
                }
                else if (keyword == YFP.O(-746089810))
                {
                    ProcessFootnotePicture(source);
                }
                else if (keyword == YFP.O(-745954412)
                         || keyword == YFP.O(-745954520)
                         || keyword == YFP.O(-746089879)
                         || keyword == YFP.O(-746089848)
                         || keyword == YFP.O(-745952635)
                         || keyword == YFP.O(-746089914)
                         || keyword == YFP.O(-746422486)
                         || keyword == YFP.O(-746089929))
                {
                    source.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, YFP.O(-746089962));
                }
                else
                {
                    // Every keyword not matched above is handed to TUbiFb on the reader.
                    reader.TUbiFb();
                }
            }
        }

        // ApplyStyles runs only after the loop, so it sees every entry that the handlers passed to
        // source.TK().
        source.D3(true, false);
        GC7.ApplyStyles(source);
    }

    /// <summary>
    /// One dCZ serves the whole group: each time the inner keyword matches, vCZ.v fills it and it
    /// goes to TK().j, so a repeated keyword passes the same instance again.
    /// </summary>
    private static void ProcessShape(OCZ source)
    {
        dCZ shape = new dCZ();
        bCZ reader = source.YK();
        while (reader.t(YFP.O(-746089804)))
        {
            if (reader.s() == YFP.O(-746089982))
            {
                vCZ.v(source, shape);
                source.TK().j(shape);
            }
            else
            {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Both passes use the same reader, first the pairs yielded by reader.I() and then the rest of
    /// the group through reader.t, so swapping the two calls changes which loop sees each token.
    /// </summary>
    private static void ProcessFootnotePicture(OCZ source)
    {
        source.er(new fCk());
        GC7.ProcessPictureCropping(source, YFP.O(-746089810));
        GC7.ProcessPictureProperty(source, YFP.O(-746089810));
    }

    private static void ProcessPictureProperty(OCZ source, string groupName)
    {
        bCZ reader = source.YK();
        while (reader.t(groupName))
        {
            if (reader.s() == YFP.O(-746089497))
            {
                source.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, groupName);
            }
            else
            {
                reader.TUbiFb();
            }
        }
    }

    /// <summary>
    /// Fetches the target fCk from source.gr() for every pair rather than keeping a reference, so
    /// values go into whatever object gr returns at that moment.
    /// </summary>
    private static void ProcessPictureCropping(OCZ source, string groupName)
    {
        bCZ reader = source.YK();
        while (reader.I())
        {
            fCk picture = source.gr();
            string value = reader.r();
            string keyword = reader.s();

            if (keyword == YFP.O(-746089531))
            {
                picture.O(value);
            }
            else if (keyword == YFP.O(-745739506))
            {
                picture.u(value);
            }
            else if (keyword == YFP.O(-745955124))
            {
                picture.g(value);
            }
            else if (keyword == YFP.O(-746089552))
            {
                picture.e(value);
            }
            else if (keyword == YFP.O(-746089554)
                     || keyword == YFP.O(-746557257)
                     || keyword == YFP.O(-746566193)
                     || keyword == YFP.O(-746557242)
                     || keyword == YFP.O(-746089596)
                     || keyword == YFP.O(-746089604))
            {
                // Recognized but unsupported keys warn with false as the second argument, while
                // the group-level warnings in d and ProcessPictureProperty pass true.
                source.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, groupName);
            }
            else
            {
                // Unknown keys are reported to Y3 under the fixed picture key; the only caller
                // passes that same key as groupName.
                source.Y3(YFP.O(-746089810), reader.s());
            }
        }
    }

    /// <summary>
    /// Builds a kCk from the pairs of reader.I(); OCZ.L3 gets each pair first, and only pairs it
    /// returns false for are matched here. The finished object is passed to TK().m once, after the
    /// loop.
    /// </summary>
    private static void ProcessFootnoteText(OCZ source)
    {
        bCZ reader = source.YK();
        kCk text = new kCk();
        while (reader.I())
        {
            if (!OCZ.L3(reader, text))
            {
                string value = reader.r();
                string keyword = reader.s();

                if (keyword == YFP.O(-745915622))
                {
                    text.V(value);
                }
                else if (keyword == YFP.O(-746000034))
                {
                    text.F(value);
                }
                else if (keyword == YFP.O(-745954555))
                {
                    text.U(value);
                }
                else if (keyword == YFP.O(-745954546))
                {
                    text.X(value);
                }
                else if (keyword == YFP.O(-745916039))
                {
                    // This key is both stored in j and answered with a MajorFormattingLoss
                    // warning.
                    text.j(value);
                    source.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746089702));
                }
                else if (keyword == YFP.O(-746089642))
                {
                    text.p(value);
                }
                else if (keyword == YFP.O(-746089664))
                {
                    text.y(value);
                }
                else if (keyword == YFP.O(-746089680))
                {
                    text.s(value);
                }
                else if (keyword == YFP.O(-746089682))
                {
                    text.A(value);
                }
                else
                {
                    source.Y3(YFP.O(-745952608), reader.s());
                }
            }
        }

        source.TK().m(text, false, false);
    }

    /// <summary>
    /// Returns true after calling the matching handler with isFootnote passed through, and false
    /// otherwise so the caller can try its own keywords.
    /// </summary>
    internal static bool Y(OCZ source, bool isFootnote)
    {
        string keyword = source.YK().s();

        if (keyword == YFP.O(-745915622))
        {
            VCZ.d(source, isFootnote);
            return true;
        }

        if (keyword == YFP.O(-746424884))
        {
            xC7.d(source, YFP.O(-746424884), isFootnote);
            return true;
        }

        if (keyword == YFP.O(-746090250) || keyword == YFP.O(-746090265))
        {
            eC7.d(source, isFootnote);
            return true;
        }

        if (keyword == YFP.O(-746090303))
        {
            eC7.v(source, isFootnote);
            return true;
        }

        if (keyword == YFP.O(-746090288))
        {
            eC7.c(source, isFootnote);
            return true;
        }

        // These three keys only warn, with the label chosen by isFootnote; d passes false and so
        // gets the label its own eight-key branch uses.
        if (keyword == YFP.O(-746090308) || keyword == YFP.O(-746090327) || keyword == YFP.O(-746090368))
        {
            source.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, isFootnote
                                                                      ? YFP.O(-746090372)
                                                                      : YFP.O(-746089962));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Follows the ProcessFootnoteText pattern: L3 first, six keys stored on a qCk, unknown keys
    /// reported to Y3 under the bookmark key, and one TK().m call after the loop.
    /// </summary>
    private static void ProcessFootnoteBookmark(OCZ source)
    {
        bCZ reader = source.YK();
        qCk bookmark = new qCk();

        while (reader.I())
        {
            if (!OCZ.L3(reader, bookmark))
            {
                string value = reader.r();
                string keyword = reader.s();

                if (keyword == YFP.O(-745915622))
                {
                    bookmark.N(value);
                }
                else if (keyword == YFP.O(-746090414))
                {
                    bookmark.Y(value);
                }
                else if (keyword == YFP.O(-746090426))
                {
                    bookmark.M(value);
                }
                else if (keyword == YFP.O(-746090447))
                {
                    bookmark.T(value);
                }
                else if (keyword == YFP.O(-746090459))
                {
                    bookmark.K(value);
                }
                else if (keyword == YFP.O(-746528421))
                {
                    bookmark.I(value);
                }
                else
                {
                    source.Y3(YFP.O(-746092667), reader.s());
                }
            }
        }

        source.TK().m(bookmark, false, false);
    }

    /// <summary>
    /// Only two keys are stored on the PCk; any other pair that L3 does not take is skipped without
    /// a Y3 report.
    /// </summary>
    private static void ProcessFootnoteReference(OCZ source)
    {
        bCZ reader = source.YK();
        PCk reference = new PCk();

        while (reader.I())
        {
            if (!OCZ.L3(reader, reference))
            {
                if (reader.s() == YFP.O(-745955306))
                {
                    reference.n(reader.r());
                }
                else if (reader.s() == YFP.O(-745837210))
                {
                    reference.B(reader.r());
                }
            }
        }

        source.TK().m(reference, false, false);
    }

    /// <summary>
    /// The name attribute defaults to an empty string; when it is absent or empty, neither
    /// ProcessFootnoteInfo nor ProcessOptions runs, so the options keep their earlier values.
    /// </summary>
    private static void ProcessFootnoteLink(OCZ source)
    {
        string name = source.YK().O(YFP.O(-746090480), string.Empty);

        if (name == string.Empty)
        {
            return;
        }

        // ProcessFootnoteInfo reads this element's pairs before ProcessOptions walks the rest of
        // the group with reader.t on the same reader.
        ProcessFootnoteInfo(source, name);
        GC7.ProcessOptions(source);
    }

    private static void ProcessOptions(OCZ source)
    {
        bCZ reader = source.YK();
        string text;

        while (reader.t(YFP.O(-746089774)))
        {
            text = reader.s();

            if (text == YFP.O(-746090495) || text == YFP.O(-746090008))
            {
                source.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, YFP.O(-746090064));
            }
            else
            {
                reader.TUbiFb();
            }
        }
    }

    private static void ProcessFootnoteInfo(OCZ source, string type)
    {
        bCZ reader = source.YK();

        CUF options;

        // Only one name value selects EndnoteOptions; every other name selects FootnoteOptions.
        bool isEndnote = type == YFP.O(-746399245);

        if (!isEndnote)
        {
            options = source.eK().FootnoteOptions;
        }
        else
        {
            options = source.eK().EndnoteOptions;
        }

        // Resetting before reading means that a group without a number-style or start key leaves
        // None and 0 rather than values from an earlier group.
        options.NumberStyle = ZenbeMex.NumberStyle.None;
        options.StartNumber = 0;
        reader.K();
        while (reader.I())
        {
            string value = reader.r();
            string keyword = reader.s();

            // The name key was already read by ProcessFootnoteLink, so it is skipped instead of
            // being reported to Y3.
            if (keyword == YFP.O(-746090480))
            {
                continue;
            }

            if (keyword == YFP.O(-746557242))
            {
                options.NumberStyle = qCZ.t(value);
            }
            else if (keyword == YFP.O(-746092398)
                     || keyword == YFP.O(-746092383)
                     || keyword == YFP.O(-746090182)
                     || keyword == YFP.O(-746090221)
                     || keyword == YFP.O(-746557257))
            {
                source.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746090064));
            }
            else if (keyword == YFP.O(-746090136))
            {
                options.CUFiFm(lCk.n3(value));
            }
            else if (keyword == YFP.O(-746090175))
            {
                // One particular value raises a warning through N3, but RestartRule is still
                // assigned from lCk.Z afterwards.
                if (value == YFP.O(-746555856))
                {
                    source.N3(ZenbeMex.WarningType.MajorFormattingLoss, YFP.O(-746090230));
                }

                options.RestartRule = lCk.Z(value);
            }
            else if (keyword == YFP.O(-746090089))
            {
                // The two custom-mark keys differ only in isText: false selects the reference
                // identifiers and true selects the text identifiers.
                GC7.ProcessCustomFootnoteMark(source, value, isEndnote, false);
            }
            else if (keyword == YFP.O(-746090103))
            {
                GC7.ProcessCustomFootnoteMark(source, value, isEndnote, true);
            }
            else if (keyword == YFP.O(-746091570))
            {
                // StartNumber is one more than reader.a(): a value of 0 gives 1, and 4 gives 5.
                options.StartNumber = reader.a() + 1;
            }
            else
            {
                source.Y3(YFP.O(-746089774), reader.s());
            }
        }
    }

    /// <summary>
    /// Does nothing unless MN.t accepts styleName. The flags pick one of four identifiers: false
    /// and false give FootnoteReference, and true and true give EndnoteText. A character Style
    /// built with that identifier and the entry's c() then receives the entry's b() run data in
    /// Q3().
    /// </summary>
    private static void ProcessCustomFootnoteMark(OCZ source, string styleName, bool isEndnote, bool isText)
    {
        if (!MN.t(styleName))
        {
            return;
        }

        ZenbeMex.StyleIdentifier styleId = isEndnote
                                             ? ZenbeMex.StyleIdentifier.EndnoteReference
                                             : ZenbeMex.StyleIdentifier.FootnoteReference;

        if (isText)
        {
            styleId = isEndnote
                    ? ZenbeMex.StyleIdentifier.EndnoteText
                    : ZenbeMex.StyleIdentifier.FootnoteText;
        }

        // A missing entry yields null and ends the method; a non-null entry of another type makes
        // the explicit cast throw.
        hCY styleProperties = (hCY)source.TK()[CCk.C(styleName), null, false, false];

        if (styleProperties != null)
        {
            ZenbeMex.Style style = ZenbeMex.Style.z(ZenbeMex.StyleType.Character, 0, styleId, styleProperties.c());

            if (styleProperties.b() != null)
            {
                styleProperties.b().j(style.Q3());
            }
        }
    }

    private static void ApplyStyles(OCZ source)
    {
        for (int i = 0; i < source.TK().K(); i++)
        {
            DCk styleProperties = source.TK().Y(i) as DCk;

            if (styleProperties != null)
            {
                if (styleProperties.n() == YFP.O(-745835653))
                {
                    GC7.AddStyle(source, styleProperties);
                }

                if (GC7.IsMissingCharacterStyle(source, styleProperties))
                {
                    GC7.AddReferenceStyle(source, styleProperties);
                }
            }
        }

        GC7.CheckStylesHeritage(source);
    }

    private static bool IsMissingCharacterStyle(OCZ source, DCk styleProperties)
    {
        // True only when n() equals the character key and the c() name either fails MN.t or is not
        // yet in the document's Styles.
        return styleProperties.n() == YFP.O(-745953499) && (!MN.t(styleProperties.c()) || source.eK().Styles.l3(styleProperties.c(), false) == null);
    }

    /// <summary>
    /// Entries named by any lC7 list are left alone. Otherwise a name that MN.t accepts becomes a
    /// new character style holding the run data and is added through K3, while a rejected name
    /// sends the run data to styles.a() and the paragraph data to styles.w().
    /// </summary>
    private static void AddReferenceStyle(OCZ source, DCk styleProperties)
    {
        if (GC7.CheckReferenceStyle(source, styleProperties))
        {
            return;
        }

        hCY characterProperties = (hCY)styleProperties;
        qCF runProperties = characterProperties.b();
        ZenbeMex.StyleCollection styles = source.eK().Styles;

        if (MN.t(styleProperties.c()))
        {
            ZenbeMex.Style style = GC7.CreateStyle(ZenbeMex.StyleType.Character, styleProperties.c(), source.eK());

            if (runProperties != null)
            {
                runProperties.j(style.Q3());
            }

            styles.K3(style, null);

            return;
        }

        if (runProperties != null)
        {
            runProperties.j(styles.a());
        }

        SUb paragraphProperties = characterProperties.O();

        if (paragraphProperties != null)
        {
            paragraphProperties.j(styles.w());
        }
    }

    /// <summary>
    /// Returns true at the first lC7 entry whose b() and the style name satisfy Cr.q, and false
    /// when none does, including when the table holds no lC7.
    /// </summary>
    private static bool CheckReferenceStyle(OCZ source, DCk styleProperties)
    {
        for (int i = 0; i < source.TK().K(); i++)
        {
            lC7 list = source.TK().Y(i) as lC7;

            if (list != null && Cr.q(list.b(), styleProperties.c()))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// NCk.d sets up the empty style from lCk.s(name) against the document's Styles, and x assigns
    /// the name only after that call.
    /// </summary>
    private static ZenbeMex.Style CreateStyle(ZenbeMex.StyleType type, string name, ZenbeMex.Document document)
    {
        ZenbeMex.Style style = ZenbeMex.Style.w(type);

        NCk.d(lCk.s(name), document.Styles, false, false, false, style);
        style.x(name);

        return style;
    }

    /// <summary>
    /// Mirrors AddReferenceStyle for paragraph styles, without the list check. After run data is
    /// copied, EgiFM(830) is called on the target, either the new style's Q3() or styles.a().
    /// </summary>
    private static void AddStyle(OCZ source, DCk styleProperties)
    {
        ZenbeMex.Style style;

        ZenbeMex.StyleCollection styles = source.eK().Styles;

        CCY paragraphStyleProperties = (CCY)styleProperties;
        qCF runProperties = paragraphStyleProperties.b();
        SUb paragraphProperties = paragraphStyleProperties.O();

        if (MN.t(styleProperties.c()))
        {
            style = GC7.CreateStyle(ZenbeMex.StyleType.Paragraph, styleProperties.c(), source.eK());

            // Only a style whose identifier comes out of CreateStyle as Normal is marked as a
            // quick style.
            if (style.StyleIdentifier == ZenbeMex.StyleIdentifier.Normal)
            {
                style.IsQuickStyle = true;
            }

            if (runProperties != null)
            {
                runProperties.j(style.Q3());
                style.Q3().EgiFM(830);
            }

            if (paragraphProperties != null)
            {
                paragraphProperties.j(style.i3());
            }

            // When V() is not -1, its value is stored on the paragraph data and the style is also
            // added to TK().p().
            if (paragraphStyleProperties.V() != -1)
            {
                style.i3().m(1280, (object)paragraphStyleProperties.V());
                source.TK().p().Add(style);
            }

            // The style joins the collection only after all its data is filled in.
            styles.K3(style, null);

            return;
        }

        if (runProperties != null)
        {
            runProperties.j(styles.a());
            styles.a().EgiFM(830);
        }

        if (paragraphProperties != null)
        {
            paragraphProperties.j(styles.w());
        }
    }

    /// <summary>
    /// In the first pass, each style other than Normal and DefaultParagraphFont that has a
    /// same-named DCk gets the B3() of the style named by that entry's b(), when CanLinkStyle
    /// allows it. In the second pass, each lC7 entry finds the character DCk named by its first b()
    /// element and gives the list definition for its ListId the B3() of the style that entry's b()
    /// names, unless that style is NoList.
    /// </summary>
    private static void CheckStylesHeritage(OCZ source)
    {
        ZenbeMex.StyleCollection styles = source.eK().Styles;
        hCk table = source.TK();
        int num = 0;

        while (num < styles.Count)
        {
            ZenbeMex.Style style = styles[num];

            if (!GC7.IsDefaultStyle(style.StyleIdentifier))
            {
                DCk styleProperties = table[style.Name, null, false, false] as DCk;

                if (styleProperties != null)
                {
                    string linkName = styleProperties.b();

                    // CanLinkStyle has already checked that the l3 result is non-null before it is
                    // looked up again here.
                    if (linkName != null && GC7.CanLinkStyle(styles.l3(linkName, false), style, styleProperties))
                    {
                        style.g3(styles.l3(linkName, false).B3());
                    }
                }
            }

            num++;
        }

        num = 0;

        while (num < table.K())
        {
            lC7 list = table.Y(num) as lC7;

            if (list != null)
            {
                // Only the first name in the list's b() is used.
                string styleName = list.b()[0];
                DCk styleProperties = (DCk)table[styleName, YFP.O(-745953499), false, false];

                if (styleProperties != null && styleProperties.b() != null)
                {
                    ZenbeMex.Style style = styles.l3(styleProperties.b(), false);

                    if (style != null)
                    {
                        // The list definition is fetched before the NoList check, so the lookup
                        // runs even when nothing is set.
                        rUa listDefinition = source.eK().Lists.GetListByListId(list.n().ListId).M();

                        if (style.StyleIdentifier != ZenbeMex.StyleIdentifier.NoList)
                        {
                            listDefinition.V(style.B3());
                        }
                    }
                }
            }

            num++;
        }
    }

    private static bool IsDefaultStyle(ZenbeMex.StyleIdentifier styleId)
    {
        return styleId == ZenbeMex.StyleIdentifier.Normal || styleId == ZenbeMex.StyleIdentifier.DefaultParagraphFont;
    }

    private static bool CanLinkStyle(ZenbeMex.Style linkedStyle, ZenbeMex.Style style, DCk styleProperties)
    {
        // Requires the b() style to exist with the same Type, and rejects an entry whose c() name
        // equals its own b(), so no entry is given its own style.
        return linkedStyle != null && linkedStyle.Type == style.Type && styleProperties.c() != styleProperties.b();
    }
}
