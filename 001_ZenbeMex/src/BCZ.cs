/*
 * Turns the element under the context's current reader into Paragraph nodes of the document
 * returned by context.eK(). t is the central path. It takes a paragraph, either popped from
 * context.GK() or newly appended, and puts any pending field in front of it. It scans the
 * element's attributes, then copies the element's inner markup into a separate in-memory reader
 * that is handed to context.MK while X walks the children. X sends each child to a reader for
 * text, spaces, tabs, bookmarks, nested FONT groups, footnotes or comments. After that, N applies
 * style, breaks, section settings and drop-cap splitting, T adjusts cells with upward text, and d
 * can attach list numbering. Most state passes through the OCZ context: the current reader, the
 * style table from TK(), and the flags read back by d3() and W().
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

internal static class BCZ
{
    /// <summary>
    /// Always builds the paragraph through t first, because ApplyList then needs the paragraph that
    /// t appended as the parent's u() result. List formatting is added only when listInfo is
    /// present and context.B3() is true.
    /// </summary>
    internal static void d(OCZ context, string elementName, string listKind, CompositeNode parent, lC7 listInfo, bool applyList)
    {
        BCZ.t(context, elementName, parent);
        if (listInfo != null && context.B3())
        {
            // A "PLAIN" list kind, or applyList false, still goes through ApplyList. It then takes
            // the non-start branch, which only copies the level formatting.
            bool startList = applyList && listKind != "PLAIN";
            BCZ.ApplyList(context, (Paragraph) parent.u(), listInfo, startList);
        }
    }

    /// <summary>
    /// Puts the paragraph into the list from listInfo.n(), or into a fresh multilevel copy of it,
    /// at the level given by context.kK(). When startList is false, only the level's paragraph
    /// format is merged in.
    /// </summary>
    private static void ApplyList(OCZ context, Paragraph paragraph, lC7 listInfo, bool startList)
    {
        SUb format = paragraph.l();
        int level = context.kK();
        // kK() returns -1 when there is no level, and then levelFormat stays null and no
        // indentation is added. levelFormat is taken at this original level, even if the bullet
        // branch below picks another level.
        SUb levelFormat = level != -1 ? listInfo.n().ListLevels.B(level).T3() : (SUb) null;
        if (startList)
        {
            ZenbeMex.Lists.List list = listInfo.n();
            bool isBullet = listInfo.c() == "BULLET";
            // A numbered list, not bullet-styled at this level, is replaced by a new MultiLevel
            // list built from the original's m() data. It gets a level override with d set to 1
            // and v set to true. This happens only when context.v3() is false and listInfo.O() is
            // true.
            if (!isBullet && !context.v3() && listInfo.O() && list.ListLevels[level].NumberStyle != NumberStyle.Bullet)
            {
                list = context.eK().Lists.N(SUa.MultiLevel);
                list.e(listInfo.n().m());
                HUa levelOverride = new HUa((DocumentBase) context.eK(), level);
                levelOverride.d = 1;
                levelOverride.v = true;
                list.Y().c(levelOverride);
            }
            // Bullets take their level from context.SK() instead of kK(). The list id, level, and
            // the m()[level] check below all use that new level.
            if (isBullet)
                level = context.SK();
            format.a(list.ListId);
            format.Q(level);
            listInfo.u(true);
            paragraph.P().EgiFM(830);
            // Indents under keys 1160 and 1170 are added only when listInfo.m() holds zero for the
            // level in use.
            if (levelFormat != null && (int) listInfo.m()[level] == 0)
            {
                BCZ.AddIndent(paragraph, levelFormat, 1160);
                BCZ.AddIndent(paragraph, levelFormat, 1170);
            }
        }
        else if (levelFormat != null)
        {
            // Without startList, the level's N() format is merged through H, and key 1170 is then
            // passed to EgiFM.
            format.H(levelFormat.N());
            format.EgiFM(1170);
        }
    }

    /// <summary>
    /// Adds the level's value for key to the paragraph's value, taken from its own format or,
    /// failing that, from H().MK in the Original revisions view. For example, an own value of 720
    /// plus a level value of 360 stores 1080. If neither source has the key, nothing is written.
    /// </summary>
    private static void AddIndent(Paragraph paragraph, SUb levelFormat, int key)
    {
        SUb format = paragraph.l();
        int value;
        if (format.EgiFr(key))
        {
            value = (int) format.n(key);
        }
        else
        {
            object inherited = paragraph.H().MK(key, RevisionsView.Original);
            if (inherited != null)
                value = (int) inherited;
            else
                return;
        }
        value += (int) ((Hw) levelFormat).B(key);
        format.m(key, (object) value);
    }

    /// <summary>
    /// The order matters here. The paragraph and its pending field come first, then attributes
    /// through m, then the children through X on a copy of the content, and only then the style in
    /// N, cell alignment in T and line spacing. N and T inspect runs that X has already created.
    /// </summary>
    internal static void t(OCZ context, string elementName, CompositeNode parent)
    {
        Paragraph paragraph = BCZ.GetOrCreateParagraph(context, parent);
        BCZ.InsertPendingField(context, paragraph);
        BCZ.m(context, paragraph);
        // The style entry is looked up under the current style name FK() with kind "Para". Its b()
        // run format becomes the base for every run that X creates.
        CCY style = (CCY) context.TK()[context.FK(), "Para", context.o(), true];
        qCF runFormat = style == null ? (qCF) null : style.b();
        bCZ savedReader = context.YK();
        // The reader is moved back to the element itself, so that HCB.K serializes it. The
        // resulting text is then converted by tCZ.n and encoded as UTF-8 into a MemoryStream for
        // innerReader.
        context.YK().P().MoveToElement();
        string content = tCZ.n(HCB.K(context.YK().P()));
        bCZ innerReader = new bCZ((Stream) new MemoryStream(Encoding.UTF8.GetBytes(content)));
        // innerReader goes to MK before X and savedReader goes back to MK after it. X and its
        // helpers all read through context.YK(), so they consume the copy, and the caller
        // continues with the reader it had.
        context.MK(innerReader);
        BCZ.X(context, paragraph, elementName, runFormat, parent);
        context.MK(savedReader);
        BCZ.N(context, style, paragraph);
        BCZ.T(paragraph);
        BCZ.ApplyLineSpacing(style, paragraph);
    }

    /// <summary>
    /// Runs only for a style whose L() is true. The font size is taken from s3() when the paragraph
    /// has exactly one run, and from ParagraphBreakFont otherwise, so an empty paragraph uses the
    /// paragraph-mark font.
    /// </summary>
    private static void ApplyLineSpacing(CCY style, Paragraph paragraph)
    {
        if (style == null || !style.L())
            return;
        paragraph.l().w(Ru.E(paragraph.Runs.Count == 1 ? paragraph.s3().Font.Size : paragraph.ParagraphBreakFont.Size));
    }

    /// <summary>
    /// Paragraphs waiting in context.GK() are reused only under a Body, and the last one is taken
    /// first. It is removed from the list so that it can't be reused twice.
    /// </summary>
    private static Paragraph GetOrCreateParagraph(OCZ context, CompositeNode parent)
    {
        Paragraph paragraph;
        if (context.GK().Count > 0 && parent is Body)
        {
            paragraph = context.GK()[context.GK().Count - 1];
            context.GK().RemoveAt(context.GK().Count - 1);
            // Appending is skipped when the paragraph already belongs to this parent, which keeps
            // its current position.
            if ((object) paragraph.ParentNode != (object) parent)
                parent.AppendChild<Paragraph>(paragraph);
        }
        else
        {
            paragraph = new Paragraph((DocumentBase) context.eK());
            parent.AppendChild<Paragraph>(paragraph);
        }
        return paragraph;
    }

    /// <summary>
    /// Places the pending field's nodes ahead of the paragraph's existing content in this order:
    /// FieldStart, a Run holding field.e() as code, FieldSeparator, and FieldEnd only when
    /// field.j() is true. Each node is inserted after the one before it. Nothing happens when there
    /// is no field or when field.F() is true.
    /// </summary>
    private static void InsertPendingField(OCZ context, Paragraph paragraph)
    {
        zCZ field = context.dr();
        if (field == null || field.F())
            return;
        Document document = context.eK();
        paragraph.InsertBefore((Node) new FieldStart(document, new qCF(), field.U()), paragraph.FirstChild);
        Node code = (Node) paragraph.InsertAfter((Node) new Run((DocumentBase) document, field.e(), new qCF()), paragraph.FirstChild);
        Node separator = (Node) paragraph.InsertAfter((Node) new FieldSeparator((DocumentBase) document, new qCF(), field.U()), code);
        if (field.j())
            paragraph.InsertAfter((Node) new FieldEnd(document, new qCF(), field.U(), true), separator);
        // p(true) is called only after the nodes are in place. An early return above leaves the
        // field untouched.
        field.p(true);
    }

    /// <summary>
    /// ApplyBreaks runs before the style is applied, and it runs even when style is null.
    /// SplitDropCap runs last, so the cloned drop-cap paragraph picks up the fully styled format.
    /// </summary>
    internal static void N(OCZ context, CCY style, Paragraph paragraph)
    {
        BCZ.ApplyBreaks(context, paragraph, style);
        Document document = context.eK();
        // Without a style entry, the paragraph still gets the document style named by FK(), but
        // only if the document defines that style.
        if (style == null)
        {
            string styleName = context.FK();
            if (styleName != null && document.Styles[styleName] is Style namedStyle)
                paragraph.ParagraphFormat.Style = namedStyle;
        }
        else
        {
            if (style.O() != null)
                paragraph.x(zw.d<SUb>(style.O()));
            // After the base style's B3() format is merged, any tab stop of the current paragraph
            // style with no counterpart in the paragraph is added back marked Clear.
            if (MN.t(((DCk) style).b()) && document.Styles[((DCk) style).b()] is Style baseStyle)
            {
                paragraph.l().f(baseStyle.B3());
                BCZ.ClearInheritedTabStops(paragraph.ParagraphFormat.Style.i3().W3(), paragraph.l().W3());
            }
            // Key 3050 is written only when paragraph.u() is true and style.N() is nonzero.
            if (paragraph.u() && (int) style.N() != 0)
                paragraph.f().O().m(3050, (object) style.N());
            BCZ.ApplySectionSettings(context, paragraph, style);
        }
        BCZ.SplitDropCap(paragraph, style);
    }

    /// <summary>
    /// Scans the attributes of the current element. context.i3 runs after every attribute, and
    /// names "Para", "Typography" and "Binding" go to e3 as MajorFormattingLoss with the position
    /// string. mK(null) clears the style name first.
    /// </summary>
    internal static void m(OCZ context, Paragraph paragraph)
    {
        bCZ reader = context.YK();
        context.mK((string) null);
        // The position is captured before the loop, because the loop moves the reader and y() and
        // s() would then describe a later attribute.
        string position = string.Format("({0}, {1})", (object) reader.y(), (object) reader.s());
        bool hasTypography = false;
        for (; reader.I(); context.i3(context.YK()))
        {
            string name = reader.s();
            if (name == "Typography")
                hasTypography = true;
            if (name == "Para" || name == "Typography" || name == "Binding")
                context.e3(WarningType.MajorFormattingLoss, false, position);
        }
        // Typography is applied in a second pass, after ReadTypography calls reader.K(), because
        // the first pass has already consumed the attributes.
        if (!hasTypography)
            return;
        BCZ.ReadTypography(context, paragraph);
    }

    /// <summary>
    /// Only the first paragraph of a section's body changes section settings. Paragraphs elsewhere,
    /// or outside a section, return at once.
    /// </summary>
    private static void ApplySectionSettings(OCZ context, Paragraph paragraph, CCY style)
    {
        Section section = paragraph.ParentSection;
        if (section == null || paragraph != section.Body.FirstParagraph)
            return;
        FCb sectionFormat = section.m();
        if (MN.t(style.k()))
        {
            // When k() is set, it is parsed by bu.q into key 2200, and key 2050 is set to true.
            sectionFormat.m(2200, (object) bu.q(style.k()));
            sectionFormat.m(2050, (object) true);
        }
        // Headers and footers come from the section that QCZ.U returns for style.B(), but only
        // when this section has none yet. Deep clones are added, so the two sections don't share
        // nodes.
        if (section.HeadersFooters.Count == 0)
        {
            foreach (HeaderFooter headerFooter in QCZ.U(context.IK(), style.B()).m().HeadersFooters)
                section.HeadersFooters.Add(headerFooter.Clone(true));
        }
        // Line numbering from U() is applied only for positive values, and never overrides a
        // section that already numbers continuously. Key 1130 of the paragraph is then set to
        // false.
        if (style.U() <= 0 || sectionFormat.x3() == LineNumberRestartMode.Continuous)
            return;
        sectionFormat.m(2180, (object) style.U());
        sectionFormat.m(2110, (object) LineNumberRestartMode.RestartSection);
        paragraph.l().m(1130, (object) false);
    }

    /// <summary>
    /// Adjusts only paragraphs in a cell whose text orientation is Upward. It swaps horizontal
    /// alignment and cell vertical alignment as follows. Under Bottom, Left becomes vertical Top,
    /// Right becomes Left, and Center becomes Left with vertical Center. Otherwise, Left becomes
    /// Right, Right becomes vertical Bottom, and Center becomes Right with vertical Center.
    /// Justified and other alignments are left unchanged.
    /// </summary>
    internal static void T(Paragraph paragraph)
    {
        if (!paragraph.IsInCell || paragraph.f().O().a() != TextOrientation.Upward)
            return;
        VCx cellFormat = paragraph.f().O();
        CellVerticalAlignment verticalAlignment = cellFormat.H();
        SUb format = paragraph.l();
        ParagraphAlignment alignment = format.C();
        if (verticalAlignment == CellVerticalAlignment.Bottom)
        {
            if (alignment == ParagraphAlignment.Left)
            {
                cellFormat.w(CellVerticalAlignment.Top);
            }
            else
            {
                if (alignment == ParagraphAlignment.Right)
                {
                    format.W(ParagraphAlignment.Left);
                    return;
                }
                if (alignment != ParagraphAlignment.Center)
                    return;
                format.W(ParagraphAlignment.Left);
                cellFormat.w(CellVerticalAlignment.Center);
            }
        }
        else if (alignment == ParagraphAlignment.Left)
        {
            format.W(ParagraphAlignment.Right);
        }
        else
        {
            if (alignment == ParagraphAlignment.Right)
            {
                cellFormat.w(CellVerticalAlignment.Bottom);
                return;
            }
            if (alignment != ParagraphAlignment.Center)
                return;
            format.W(ParagraphAlignment.Right);
            cellFormat.w(CellVerticalAlignment.Center);
        }
    }

    /// <summary>
    /// Does nothing when either collection is null. The match is made on each stop's c() value, and
    /// own grows while the loop runs only over inherited.
    /// </summary>
    private static void ClearInheritedTabStops(TabStopCollection inherited, TabStopCollection own)
    {
        if (inherited == null || own == null)
            return;
        for (int i = 0; i < inherited.Count; ++i)
        {
            if (own.m(inherited[i].c()) == null)
            {
                TabStop clearStop = inherited[i].v();
                clearStop.Alignment = TabAlignment.Clear;
                own.Add(clearStop);
            }
        }
    }

    /// <summary>
    /// Moves the first characters of the paragraph into a shallow clone, which P receives and which
    /// gets a drop-cap position and square wrapping. The count is style.I(), with a minimum of 1,
    /// or the length of the first run of letters and digits in the text when style.p() is true.
    /// </summary>
    private static void SplitDropCap(Paragraph paragraph, CCY style)
    {
        if (!BCZ.HasDropCap(paragraph, style))
            return;
        Paragraph dropCap = (Paragraph) paragraph.Clone(false);
        paragraph.P(dropCap);
        int remaining = style.I() > 1 ? style.I() : 1;
        if (style.p())
        {
            Match word = Regex.Match(paragraph.GetText(), "[A-Za-z0-9]+");
            if (word.Success)
                remaining = word.Length;
        }
        int index = 0;
        // Example with remaining 3 and runs "Ab" and "cdef". "Ab" is removed whole and remaining
        // becomes 1, with index still 0 because the list shifted. "cdef" is then split: "c" goes
        // to the drop cap, "def" stays, and the loop ends. Each run removed or split contributes
        // its clone to dropCap.
        while (index < paragraph.Runs.Count && remaining > 0)
        {
            Run run = paragraph.Runs[index];
            Run copy = (Run) run.Clone(true);
            string text = run.Text;
            if (remaining >= text.Length)
            {
                run.Remove();
                remaining -= text.Length;
            }
            else
            {
                copy.Text = copy.Text.Substring(0, remaining);
                run.Text = text.Substring(remaining);
                remaining = 0;
                ++index;
            }
            dropCap.Runs.Add(copy);
        }
        // If nothing is left in the original paragraph, it is removed, and only the drop-cap clone
        // remains. Otherwise, key 1450 is passed to EgiFM on the original.
        dropCap.l().m(1440, (object) DropCapPosition.Normal);
        dropCap.l().m(1340, (object) WrapType.Square);
        if (paragraph.HasChildNodes)
            paragraph.l().EgiFM(1450);
        else
            paragraph.Remove();
    }

    /// <summary>
    /// True only when key 1450 passes EgiFA, the paragraph has runs, and a style entry exists. A
    /// null style therefore never reaches style.I() in SplitDropCap.
    /// </summary>
    private static bool HasDropCap(Paragraph paragraph, CCY style)
    {
        return paragraph.l().EgiFA(1450) && paragraph.Runs.Count != 0 && style != null;
    }

    /// <summary>
    /// Reads the attributes again after reader.K(). An "onesided" value is parsed with bu.q, stored
    /// under key 1000 and passed to DK reduced by one, so a value of 3 becomes DK(2). The "BULLET"
    /// list entry, if any, is then applied as a starting list.
    /// </summary>
    private static void ReadTypography(OCZ context, Paragraph paragraph)
    {
        bCZ reader = context.YK();
        reader.K();
        while (reader.I())
        {
            string name = reader.s();
            if (reader.s() == "onesided" && MN.t(reader.r()))
            {
                int number = bu.q(reader.r());
                paragraph.l().m(1000, (object) number);
                context.DK(number - 1);
                if (context.TK().g("BULLET", (string) null) is lC7 listInfo)
                    BCZ.ApplyList(context, paragraph, listInfo, true);
            }
            // "twosided", "gutterAtTop" and "sameLetter" are not converted. They go to e3 as
            // MajorFormattingLoss under "Typography".
            if (name == "twosided" || name == "gutterAtTop" || name == "sameLetter")
                context.e3(WarningType.MajorFormattingLoss, false, "Typography");
        }
    }

    /// <summary>
    /// Reads every child of elementName into the paragraph, using a run format built from
    /// baseFormat and the style definition. Key 830 is passed to EgiFM on that format before it is
    /// used. For "FONT" it returns the format from the last child, or runFormat when that is null;
    /// for any other element it returns null.
    /// </summary>
    internal static qCF X(OCZ context, Paragraph paragraph, string elementName, qCF baseFormat, CompositeNode parent)
    {
        bool isFontGroup = elementName == "FONT";
        string styleKind = isFontGroup ? "PUB" : "Para";
        hCY styleDefinition = BCZ.FindStyleDefinition(context, context.FK(), styleKind);
        qCF runFormat = BCZ.CreateRunFormat(baseFormat, styleDefinition);
        runFormat.EgiFM(830);
        Style style = BCZ.GetParagraphStyle(context, styleDefinition, styleKind);
        BCZ.ApplyStyleFlag(styleDefinition, runFormat);
        context.fK(true);
        qCF lastFormat = (qCF) null;
        // lastFormat is overwritten on each child. A trailing child that is not a font group
        // returns null, which resets it, so only the final child counts.
        while (context.YK().B(elementName, (iCB) 7))
            lastFormat = BCZ.ReadInlineElement(context, paragraph, elementName, runFormat, parent, runFormat, style);
        BCZ.ApplyEmptyParagraphFormat(paragraph, elementName, styleDefinition, lastFormat);
        return isFontGroup ? lastFormat ?? runFormat : (qCF) null;
    }

    private static void ApplyStyleFlag(hCY styleDefinition, qCF runFormat)
    {
        if (styleDefinition == null || !styleDefinition.M())
            return;
        runFormat.EgiFM(160);
    }

    /// <summary>
    /// A document Style is looked up only for the "PUB" kind, so ordinary paragraphs pass a null
    /// style to the run creators.
    /// </summary>
    private static Style GetParagraphStyle(OCZ context, hCY styleDefinition, string styleKind)
    {
        Style style = (Style) null;
        if (styleDefinition != null && styleKind == "PUB" && MN.t(((DCk) styleDefinition).b()))
            style = context.eK().Styles[((DCk) styleDefinition).b()];
        return style;
    }

    /// <summary>
    /// With no style definition, baseFormat is ignored and runs start from an empty qCF. If the
    /// definition has b(), it combines itself with baseFormat through B. Otherwise a copy of
    /// baseFormat from zw.d is used.
    /// </summary>
    private static qCF CreateRunFormat(qCF baseFormat, hCY styleDefinition)
    {
        qCF runFormat = new qCF();
        if (styleDefinition != null)
        {
            if (styleDefinition.b() != null)
                runFormat = styleDefinition.B(baseFormat);
            else if (baseFormat != null)
                runFormat = zw.d<qCF>(baseFormat);
        }
        return runFormat;
    }

    private static hCY FindStyleDefinition(OCZ context, string styleName, string styleKind)
    {
        // The lookup first uses context.o() with true, then repeats with false and false when that
        // returns null.
        return (hCY) context.TK()[styleName, styleKind, context.o(), true] ?? (hCY) context.TK()[styleName, styleKind, false, false];
    }

    /// <summary>
    /// Dispatch happens in three stages. OCZ.Q3 gets the first chance, then the fixed element names
    /// below, and then VC7.v. Anything still unhandled goes to e3 as DataLoss and is read
    /// recursively through X under its own name, so its children still land in the paragraph.
    /// </summary>
    private static qCF ReadInlineElement(OCZ context, Paragraph paragraph, string elementName, qCF baseFormat, CompositeNode parent, qCF runFormat, Style style)
    {
        bCZ reader = context.YK();
        if (OCZ.Q3(context, paragraph, runFormat, style, elementName))
        {
            context.fK(true);
            return (qCF) null;
        }
        switch (reader.s())
        {
            case "":
                BCZ.ReadText(context, paragraph, runFormat, style);
                return (qCF) null;
            case "?":
                BCZ.ReadSpace(context, paragraph, runFormat, style);
                return (qCF) null;
            case "tab":
                BCZ.ReadTab(context, paragraph, runFormat, style);
                return (qCF) null;
            case "ln":
                BCZ.AppendText(context, paragraph, runFormat, ControlChar.LineBreak, style);
                return (qCF) null;
            case "BKMKSTART":
                BCZ.ReadShapeMarker(context, paragraph);
                return (qCF) null;
            case "FONT":
                // Only this case returns a format. X uses it as the group's resulting run format.
                qCF fontFormat = BCZ.ReadFontGroup(context, paragraph, baseFormat, parent);
                context.fK(true);
                return fontFormat;
            case "cell":
                BCZ.ReadFootnote(context, paragraph, runFormat, baseFormat);
                context.fK(true);
                return (qCF) null;
            case "line":
                BCZ.ReadComment(context, paragraph, runFormat);
                context.fK(true);
                return (qCF) null;
            case "position":
                BCZ.ReadBookmark(context, paragraph);
                return (qCF) null;
            case "ChFPg":
                context.Ur().OgiFd(BCZ.ReadBookmarkStart(context, paragraph).Name);
                return (qCF) null;
            case "footer":
                BCZ.ReadBookmarkEnd(context, paragraph);
                return (qCF) null;
            case "BKMKHDN":
                BCZ.ReadSpecialRun(context, paragraph, runFormat, baseFormat, parent);
                return (qCF) null;
            case "header":
                ECY.d(context, paragraph);
                return (qCF) null;
            case "step":
                ECY.B(context);
                return (qCF) null;
            case "skip":
                ECY.b(context);
                return (qCF) null;
        }
        // After a handled element, fK(true) is called, as in most non-text cases, before control
        // returns to the loop in X.
        if (VC7.v(context, paragraph, runFormat, style, baseFormat, parent))
        {
            context.fK(true);
            return (qCF) null;
        }
        context.e3(WarningType.DataLoss, true, elementName);
        BCZ.X(context, paragraph, reader.s(), runFormat, parent);
        return (qCF) null;
    }

    /// <summary>
    /// A style definition with its own b() format is applied through E only for "Font" or "Pub"
    /// element names. The given run format is applied only to a "Font" paragraph that has no child
    /// nodes.
    /// </summary>
    private static void ApplyEmptyParagraphFormat(Paragraph paragraph, string elementName, hCY styleDefinition, qCF runFormat)
    {
        if (styleDefinition != null && styleDefinition.b() != null && (elementName == "Font" || elementName == "Pub"))
            paragraph.E(styleDefinition.b());
        if (runFormat == null || !(elementName == "Font") || paragraph.HasChildNodes)
            return;
        paragraph.E(runFormat);
    }

    /// <summary>
    /// Bookmark starts are appended at the current end of the paragraph. The start is returned so
    /// that the "ChFPg" case can pass its Name to context.Ur().OgiFd.
    /// </summary>
    private static Gw ReadBookmarkStart(OCZ context, Paragraph paragraph)
    {
        Gw bookmark = (Gw) new BookmarkStart((DocumentBase) context.eK());
        BCZ.ReadBookmarkAttributes(context, bookmark);
        paragraph.AppendChild<Node>((Node) bookmark);
        context.fK(true);
        return bookmark;
    }

    private static void ReadBookmarkEnd(OCZ context, Paragraph paragraph)
    {
        Gw bookmark = (Gw) new BookmarkEnd((DocumentBase) context.eK());
        BCZ.ReadBookmarkAttributes(context, bookmark);
        // An end is kept only when Ur().OgiFv accepts its name, and afterwards OgiFc is called
        // with that name. A rejected end is read and then discarded.
        if (!context.Ur().OgiFv(bookmark.Name))
            return;
        paragraph.AppendChild<Node>((Node) bookmark);
        context.fK(true);
        context.Ur().OgiFc(bookmark.Name);
    }

    /// <summary>
    /// The start and end are appended next to each other, so the bookmark spans no content.
    /// </summary>
    private static void ReadBookmark(OCZ context, Paragraph paragraph)
    {
        Gw start = BCZ.ReadBookmarkStart(context, paragraph);
        paragraph.AppendChild<BookmarkEnd>(new BookmarkEnd((DocumentBase) context.eK(), start.Name));
    }

    /// <summary>
    /// Only "Name" is read. Every other attribute goes to g3 with the element name from reader.A().
    /// </summary>
    private static void ReadBookmarkAttributes(OCZ context, Gw bookmark)
    {
        bCZ reader = context.YK();
        string elementName = reader.A();
        while (reader.I())
        {
            if (reader.s() == "Name")
                bookmark.Name = reader.r();
            else
                context.g3(WarningType.MajorFormattingLoss, false, elementName, reader.A());
        }
    }

    /// <summary>
    /// The text of each BKMKSTART child is appended to shape.i3() through Q3. Two children "a" and
    /// "b" on an empty i3() give "ab". The shape is then given key 952 set to true and appended.
    /// </summary>
    private static void ReadShapeMarker(OCZ context, Paragraph paragraph)
    {
        bCZ reader = context.YK();
        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape((DocumentBase) context.eK());
        shape.a3("BookmarkStart");
        while (reader.B("BKMKSTART", (iCB) 7))
            shape.Q3(string.Format("{0}{1}", (object) shape.i3(), (object) reader.r()));
        shape.Om().m(952, (object) true);
        paragraph.AppendChild<ZenbeMex.Drawing.Shape>(shape);
    }

    /// <summary>
    /// Adds an empty-text run whose copied format holds a new SCF under key 885. The children then
    /// fill that SCF: the style entry named by "PageRef" supplies d, BitmapFallback children go
    /// through ReadFallback, and Special children supply text.
    /// </summary>
    private static void ReadSpecialRun(OCZ context, Paragraph paragraph, qCF runFormat, qCF baseFormat, CompositeNode parent)
    {
        Run run = new Run((DocumentBase) context.eK(), string.Empty, zw.d<qCF>(runFormat));
        paragraph.AppendChild<Run>(run);
        SCF special = new SCF();
        run.m().EgiFV(885, (object) special);
        bCZ reader = context.YK();
        string styleName = reader.O("PageRef", (string) null);
        if (context.TK().g(styleName, "BKMKHDN") is NCZ entry)
            special.d = entry.c();
        while (reader.t("BKMKHDN"))
        {
            string name = context.YK().s();
            if (name == "BitmapFallback")
            {
                BCZ.ReadFallback(context, special);
            }
            else if (name == "Special")
            {
                Paragraph textParagraph = new Paragraph((DocumentBase) context.eK());
                BCZ.X(context, textParagraph, reader.s(), baseFormat, parent);
                special.M().t(new PCF());
                // Special content is read into a detached paragraph through X. Its text, with
                // trailing carriage returns removed, becomes the d of a new PCF at index 0 of M().
                special.M()[0].d = textParagraph.GetText().TrimEnd(new char[1]
                {
                    '\r'
                });
            }
            else
            {
                context.YK().TUbiFb();
            }
        }
    }

    /// <summary>
    /// Records a fallback PCF at index 0 of Y(), with the content from reader.j(). Its v is set
    /// only when the "PUB" entry named by "PageRef" has a run format.
    /// </summary>
    private static void ReadFallback(OCZ context, SCF special)
    {
        bCZ reader = context.YK();
        string styleName = reader.O("PageRef", (string) null);
        hCY styleDefinition = (object) context.TK().g(styleName, "PUB") as hCY;
        special.Y().t(new PCF());
        if (styleDefinition != null && styleDefinition.b() != null)
            special.Y()[0].v = zw.d<qCF>(styleDefinition.b());
        special.Y()[0].d = reader.j();
    }

    /// <summary>
    /// Text starts a new run when NeedsNewRun says so, and fK(false) is then called. Otherwise it
    /// is concatenated onto the last run, and that run's own format gets the character flags.
    /// </summary>
    private static void AppendText(OCZ context, Paragraph paragraph, qCF runFormat, string text, Style style)
    {
        if (BCZ.NeedsNewRun(context, paragraph))
        {
            BCZ.ApplyCharacterFlags(runFormat, text);
            paragraph.Runs.Add((Node) BCZ.CreateRun(context, runFormat, text, style));
            context.fK(false);
        }
        else
        {
            Run lastRun = paragraph.Runs[paragraph.Runs.Count - 1];
            BCZ.ApplyCharacterFlags(lastRun.m(), text);
            lastRun.Text = string.Format("{0}{1}", (object) lastRun.Text, (object) text);
        }
    }

    /// <summary>
    /// Checks each character. A character accepted by s4.M triggers Q(1054) when key 340 is unset.
    /// A character accepted by CCk.B sets Z3(aw.c) unless H3().m() is already true.
    /// </summary>
    private static void ApplyCharacterFlags(qCF runFormat, string text)
    {
        string chars = text;
        for (int i = 0; i < chars.Length; ++i)
        {
            char ch = chars[i];
            if (s4.M(ch) && runFormat.n(340) == null)
                runFormat.Q(1054);
            if (CCk.B(ch) && !runFormat.H3().m())
                runFormat.Z3(aw.c);
        }
    }

    /// <summary>
    /// The run gets a copy of runFormat, so later changes to the shared format don't reach runs
    /// already created. OCZ.o3 and SCZ.O are then applied to it.
    /// </summary>
    private static Run CreateRun(OCZ context, qCF runFormat, string text, Style style)
    {
        Run run = new Run((DocumentBase) context.eK(), text, zw.d<qCF>(runFormat));
        OCZ.o3(run, style);
        SCZ.O(context, run);
        return run;
    }

    /// <summary>
    /// An empty paragraph always needs a new run, whatever context.d3() returns.
    /// </summary>
    private static bool NeedsNewRun(OCZ context, Paragraph paragraph)
    {
        return context.d3() || paragraph.Runs.Count == 0;
    }

    /// <summary>
    /// Passes W() through as key 1060 on this paragraph. style.y() is then handed to sK, which lets
    /// a later paragraph receive it through W().
    /// </summary>
    private static void ApplyBreaks(OCZ context, Paragraph paragraph, CCY style)
    {
        if (context.W())
        {
            paragraph.l().m(1060, (object) true);
            context.sK(false);
        }
        context.sK(style != null && style.y());
        if (style == null)
            return;
        // A column break is put before the first run when needed, and after the last run when
        // style.s() is true. An empty paragraph that needs either one gets only a single break
        // run.
        bool leadingBreak = BCZ.NeedsLeadingBreak(paragraph, style);
        if (paragraph.Runs.Count > 0)
        {
            if (leadingBreak)
                paragraph.s3().Text = string.Format("{0}{1}", (object) ControlChar.ColumnBreak, (object) paragraph.s3().Text);
            if (style.s())
            {
                Run lastRun = paragraph.Runs[paragraph.Runs.Count - 1];
                lastRun.Text = string.Format("{0}{1}", (object) lastRun.Text, (object) ControlChar.ColumnBreak);
            }
        }
        else
        {
            if (!leadingBreak && !style.s())
                return;
            paragraph.Runs.Add(new Run((DocumentBase) context.eK(), ControlChar.ColumnBreak));
        }
    }

    /// <summary>
    /// True when style.A() holds and the paragraph either sits in a section but is not its body's
    /// first paragraph, or is inside a table cell.
    /// </summary>
    private static bool NeedsLeadingBreak(Paragraph paragraph, CCY style)
    {
        Section section = paragraph.ParentSection;
        return style.A() && (section != null && section.Body.FirstParagraph != paragraph || paragraph.IsInCell);
    }

    /// <summary>
    /// A "ty" attribute replaces the default ControlChar.O text with that many plain spaces from
    /// reader.a(). For example, a value of 4 gives four spaces. If the attribute appears more than
    /// once, the last one wins.
    /// </summary>
    private static void ReadSpace(OCZ context, Paragraph paragraph, qCF runFormat, Style style)
    {
        bCZ reader = context.YK();
        string text = ControlChar.O;
        while (reader.I())
        {
            if (reader.s() == "ty")
                text = new string(' ', reader.a());
        }
        BCZ.AppendText(context, paragraph, runFormat, text, style);
    }

    /// <summary>
    /// The tab is appended before the attributes are read. Scanning stops at the first "fTabVch",
    /// leaving any later attributes unread.
    /// </summary>
    private static void ReadTab(OCZ context, Paragraph paragraph, qCF runFormat, Style style)
    {
        BCZ.AppendText(context, paragraph, runFormat, ControlChar.Tab, style);
        bCZ reader = context.YK();
        while (reader.I())
        {
            if (reader.s() == "fTabVch")
            {
                context.e3(WarningType.MajorFormattingLoss, false, "Pic");
                break;
            }
        }
    }

    /// <summary>
    /// The current style name is saved first, because the attributes and the nested X can change
    /// it. It is passed back to mK after the group is read.
    /// </summary>
    private static qCF ReadFontGroup(OCZ context, Paragraph paragraph, qCF baseFormat, CompositeNode parent)
    {
        string styleName = context.FK();
        bCZ reader = context.YK();
        while (reader.I())
        {
            // context.i3 gets the first chance at each attribute. Only "Para" that it declines
            // goes to e3 as MajorFormattingLoss.
            if (!context.i3(reader) && reader.s() == "Para")
                context.e3(WarningType.MajorFormattingLoss, false, "FONT");
        }
        qCF fontFormat = BCZ.X(context, paragraph, "FONT", baseFormat, parent);
        context.mK(styleName);
        return fontFormat;
    }

    /// <summary>
    /// A footnote whose content produced no paragraph gets no reference mark, but it is still
    /// appended to the paragraph.
    /// </summary>
    private static void ReadFootnote(OCZ context, Paragraph paragraph, qCF runFormat, qCF baseFormat)
    {
        Footnote footnote = BCZ.CreateFootnote(context, baseFormat);
        BCZ.ReadFootnoteContent(context, paragraph, runFormat, footnote);
        if (footnote.FirstParagraph != null)
            BCZ.InsertReferenceMark(context, baseFormat, footnote);
        paragraph.AppendChild<Footnote>(footnote);
    }

    private static void InsertReferenceMark(OCZ context, qCF runFormat, Footnote footnote)
    {
        Inline mark;
        if (footnote.IsAuto)
            mark = (Inline) new SpecialChar(context.eK(), '\u0002', zw.d<qCF>(runFormat));
        else
            mark = (Inline) new Run((DocumentBase) context.eK(), footnote.ReferenceMark, zw.d<qCF>(runFormat));
        mark.m().s(footnote.B().d3());
        footnote.FirstParagraph.InsertBefore((Node) mark, footnote.FirstParagraph.FirstChild);
    }

    /// <summary>
    /// An "AutoNum" child with a "ref" attribute switches the footnote to a custom mark. "Para"
    /// children are read into the footnote with HK(true) set around them. All other children are
    /// passed to TUbiFb.
    /// </summary>
    private static void ReadFootnoteContent(OCZ context, Paragraph paragraph, qCF runFormat, Footnote footnote)
    {
        bCZ reader = context.YK();
        while (reader.t("cell"))
        {
            string name = reader.s();
            if (!(name == "AutoNum"))
            {
                if (name == "Para")
                {
                    context.HK(true);
                    BCZ.ReadNoteText(context, paragraph, "Para", runFormat, (CompositeNode) footnote);
                    context.HK(false);
                }
                else
                    reader.TUbiFb();
            }
            else
            {
                string referenceMark = reader.O("ref", (string) null);
                if (referenceMark != null)
                {
                    footnote.IsAuto = false;
                    footnote.ReferenceMark = referenceMark;
                }
            }
        }
    }

    /// <summary>
    /// Only the Type value "End" yields an Endnote, and every other value keeps Footnote. A
    /// "Binding" attribute goes to e3 as MajorFormattingLoss.
    /// </summary>
    private static Footnote CreateFootnote(OCZ context, qCF runFormat)
    {
        bCZ reader = context.YK();
        FootnoteType type = FootnoteType.Footnote;
        while (reader.I())
        {
            if (reader.s() == "Type")
            {
                if (reader.r() == "End")
                    type = FootnoteType.Endnote;
            }
            else if (reader.s() == "Binding")
                context.e3(WarningType.MajorFormattingLoss, false, "Footnote");
        }
        Footnote footnote = new Footnote((DocumentBase) context.eK(), type, true, (string) null, zw.d<qCF>(runFormat));
        // The footnote's B() is passed into runFormat.j, and the document style matching the type
        // from JUF.c then supplies B() through s.
        runFormat.j(footnote.B());
        StyleIdentifier styleId = JUF.c(type);
        footnote.B().s(context.eK().Styles[styleId].B3());
        return footnote;
    }

    /// <summary>
    /// Works like X, but for note bodies. Names accepted by CCk.K go to lCZ.d and are otherwise
    /// passed to TUbiFb. Then OCZ.Q3 is tried, then the switch below, and any unmatched name ends
    /// at TUbiFb.
    /// </summary>
    private static void ReadNoteText(OCZ context, Paragraph paragraph, string elementName, qCF baseFormat, CompositeNode parent)
    {
        bCZ reader = context.YK();
        string styleKind = BCZ.GetStyleKind(elementName);
        hCY styleDefinition = BCZ.FindStyleDefinition(context, context.FK(), styleKind);
        qCF runFormat = BCZ.CreateRunFormat(baseFormat, styleDefinition);
        Style style = BCZ.GetParagraphStyle(context, styleDefinition, styleKind);
        context.fK(true);
        qC7 numbering = QCZ.V(context);
        while (reader.t(elementName))
        {
            string name = reader.s();
            if (CCk.K(name))
            {
                if (!lCZ.d(context, parent, numbering, elementName))
                    context.YK().TUbiFb();
            }
            else if (OCZ.Q3(context, paragraph, runFormat, style, elementName))
            {
                context.fK(true);
            }
            else
            {
                switch (name)
                {
                    // Nested "h" and "p" children become separate paragraphs appended to parent
                    // through t, not runs in the current paragraph.
                    case "h":
                    case "p":
                        BCZ.t(context, name, parent);
                        continue;
                    case "Cont":
                        zC7.d(context, parent, (string) null);
                        continue;
                    case "EmbPn":
                        ACZ.d(context, parent);
                        continue;
                    case "AutoNum":
                        MCZ.d(context, numbering, paragraph, elementName);
                        continue;
                    // These names go to e3 as DataLoss with elementName, and nothing else is done
                    // with them.
                    case "PartialAutoNum":
                    case "header":
                    case "skip":
                    case "step":
                    case "DrwPatch":
                        context.e3(WarningType.DataLoss, true, elementName);
                        continue;
                }
                reader.TUbiFb();
            }
        }
        BCZ.ApplyEmptyParagraphFormat(paragraph, elementName, styleDefinition, (qCF) null);
    }

    /// <summary>
    /// Uses the same mapping as X: "FONT" gives "PUB", and every other name gives "Para".
    /// </summary>
    private static string GetStyleKind(string elementName)
    {
        return elementName != "FONT" ? "Para" : "PUB";
    }

    /// <summary>
    /// Attributes are consumed before the content, because CreateComment reads the children with
    /// the same reader.
    /// </summary>
    private static void ReadComment(OCZ context, Paragraph paragraph, qCF runFormat)
    {
        BCZ.ReadCommentAttributes(context);
        Comment comment = BCZ.CreateComment(context, runFormat);
        paragraph.AppendChild<Comment>(comment);
    }

    private static void ReadCommentAttributes(OCZ context)
    {
        bCZ reader = context.YK();
        while (reader.I())
        {
            // The listed names go to e3 as MajorFormattingLoss under "objattr". Every other
            // attribute goes to Y3 with its name.
            switch (reader.s())
            {
                case "x":
                case "y":
                case "NotecontentType":
                case "NotetargetType":
                case "Notetextscale":
                case "Para":
                case "Attribution":
                case "Ruler":
                case "pageh":
                case "pagex":
                case "pagey":
                case "zOffset":
                case "dispkey":
                case "endNotesInShape":
                case "truncatedHeight":
                case "txtAdjustPos":
                case "Binding":
                case "Name":
                case "PageRef":
                case "shyPosAdj":
                case "sftHdr":
                case "ChangeShapeType":
                    context.e3(WarningType.MajorFormattingLoss, false, "objattr");
                    break;
                default:
                    context.Y3("objattr", reader.s());
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the comment from the "line" children. "Init" sets Author and a one-letter uppercase
    /// Initial, "Dttm" is parsed by bu.K and passed to comment.X, "Font" and "Cont" add content
    /// inside the comment, and "Ref" goes to e3 as DataLoss.
    /// </summary>
    private static Comment CreateComment(OCZ context, qCF runFormat)
    {
        bCZ reader = context.YK();
        Comment comment = new Comment((DocumentBase) context.eK(), runFormat);
        while (reader.t("line"))
        {
            string name = context.YK().s();
            if (name == "Init")
            {
                comment.Author = reader.j();
                // The initial is taken only when MN.t accepts the author. An author "abc" gives
                // Initial "A".
                if (MN.t(comment.Author))
                    comment.Initial = comment.Author.Substring(0, 1).ToUpper();
            }
            else if (name == "Dttm")
            {
                comment.X(bu.K(reader.j()));
            }
            else if (name == "Font")
            {
                BCZ.t(context, reader.s(), (CompositeNode) comment);
            }
            else if (name == "Cont")
            {
                zC7.d(context, (CompositeNode) comment, (string) null);
            }
            else if (name == "Ref")
            {
                context.e3(WarningType.DataLoss, true, "objattr");
            }
            else
            {
                context.YK().TUbiFb();
            }
        }
        return comment;
    }

    /// <summary>
    /// Maps the non-breaking hyphen U+2011 to U+001E and the soft hyphen U+00AD to U+001F before
    /// appending. Text that MN.t rejects is dropped without creating a run.
    /// </summary>
    private static void ReadText(OCZ context, Paragraph paragraph, qCF runFormat, Style style)
    {
        string text = context.YK().r().Replace('‑', '\u001E').Replace('\u00AD', '\u001F');
        if (!MN.t(text))
            return;
        BCZ.AppendText(context, paragraph, runFormat, text, style);
    }
}
