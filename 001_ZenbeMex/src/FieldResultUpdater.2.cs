internal static partial class FieldResultUpdater
{
    /// <summary>
    /// Loops while the reader finds another child named by elementName. Each child sets the
    /// context's style name from an unescaped attribute, that style picks the SectionInfo,
    /// EnsureTargetSection chooses the section body, and ProcessFieldCode imports the child.
    /// </summary>
    internal static void ProcessFieldCodes(DocumentContext9 context, string elementName, ZenbeMex.CompositeNode parent)
    {
        PathDataStream reader = context.GetReader();

        while (reader.ReadToNextChild(elementName))
        {
            context.SetStyleName(FormatHelper3.UnescapeXmlName(reader.GetAttribute(StringTable2.Lookup(-2076304612), StringTable2.Lookup(-2077113310))));
            SectionInfo section = ResolveField(context);
            // parent carries over to the next iteration, so after one child starts a new section
            // its later siblings go into that body too.
            parent = EnsureTargetSection(context, section, parent);
            // When no importer took the element, SkipToEnd is called before the loop looks for the
            // next child.
            if (!ProcessFieldCode(context, parent, section, elementName))
                reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Returns true when the element under the reader was imported. Tests run in order: common
    /// elements first, then known attribute names, then h and p, then single names, so a name
    /// matched early never reaches a later test.
    /// </summary>
    internal static bool ProcessFieldCode(DocumentContext9 context, ZenbeMex.CompositeNode parent, SectionInfo section, string elementName)
    {
        string localName = context.GetReader().GetLocalName();

        if (DocumentContext9.TryImportCommonElement(context, parent, null, null, elementName))
            return true;

        // The importer's result passes through, so its false also makes ProcessFieldCodes skip the
        // element.
        if (FormatHelper3.IsKnownAttributeName(localName))
            return KnownElementImporter.ImportElement(context, parent, section, elementName);

        if ((localName == "h") || (localName == "p"))
        {
            ParagraphImporter.ImportBlockContent(context, localName, parent);
            return true;
        }

        if (localName == StringTable2.Lookup(-2076872756))
        {
            RtfReader2.ReadDocumentPart(context, parent, null);
            return true;
        }

        if (localName == StringTable2.Lookup(-2076873820))
        {
            ContentImporter2.ImportContent(context, parent);
            return true;
        }

        if (localName == StringTable2.Lookup(-2076302535))
        {
            ImportSection(context, parent);
            return true;
        }

        if (localName == StringTable2.Lookup(-2076890855))
        {
            SectionBreakHelper.InsertContinuousSection(context, section, parent, elementName);
            return true;
        }

        if (localName == StringTable2.Lookup(-2077033537))
        {
            ContentControlWriter.WriteContent(context, parent, null, null);
            return true;
        }

        if (localName == StringTable2.Lookup(-2076303175))
        {
            DocumentReader2.ReadSettings(context);
            return true;
        }

        if (localName == StringTable2.Lookup(-2076303197))
        {
            // The paragraph joins parent before Merge runs, so Merge gets a node already in the
            // tree.
            ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(context.GetDocument());
            parent.AppendChild(paragraph);
            ParagraphMerger2.Merge(context, paragraph);
            return true;
        }

        if (localName == StringTable2.Lookup(-2076303138))
        {
            ParagraphMerger2.Merge(context);
            return true;
        }

        if (localName == StringTable2.Lookup(-2076303120))
        {
            ParagraphMerger2.Flush(context);
            return true;
        }

        if (localName == StringTable2.Lookup(-2076304987))
        {
            DirectiveHandler.Handle(context);
            return true;
        }

        // Recognized but not imported: a DataLoss warning naming elementName is raised and false
        // makes the caller skip the element.
        if ((localName == StringTable2.Lookup(-2076305374)) || (localName == StringTable2.Lookup(-2076301995)) ||
            (localName == StringTable2.Lookup(-2076305260)) || (localName == StringTable2.Lookup(-2076270647)) ||
            (localName == StringTable2.Lookup(-2076588222)) || (localName == StringTable2.Lookup(-2076304946)) ||
            (localName == StringTable2.Lookup(-2076304917)) || (localName == StringTable2.Lookup(-2076305392)) ||
            (localName == StringTable2.Lookup(-2076588351)) || (localName == StringTable2.Lookup(-2076589393)) ||
            (localName == StringTable2.Lookup(-2076305324)) || (localName == StringTable2.Lookup(-2076305284)) ||
            (localName == StringTable2.Lookup(-2076305308)) || (localName == StringTable2.Lookup(-2076589377)) ||
            (localName == StringTable2.Lookup(-2076588299)) || (localName == StringTable2.Lookup(-2076305199)) ||
            (localName == StringTable2.Lookup(-2076305212)) || (localName == StringTable2.Lookup(-2076305404)) ||
            (localName == StringTable2.Lookup(-2076305223)) || (localName == StringTable2.Lookup(-2076587694)))
        {
            context.Warn(ZenbeMex.WarningType.DataLoss, true, elementName);
            return false;
        }

        // Other names are skipped without a warning.
        return false;
    }

    /// <summary>
    /// While the reader has attributes, six names, including the style attribute that
    /// ProcessFieldCodes reads, raise a MajorFormattingLoss warning and others are reported as
    /// unsupported; the element's children then go through ProcessFieldCodes, recursing through
    /// ProcessFieldCode, and each child may start its own section.
    /// </summary>
    private static void ImportSection(DocumentContext9 context, ZenbeMex.CompositeNode parent)
    {
        PathDataStream reader = context.GetReader();

        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();

            if ((name == StringTable2.Lookup(-2076914704)) || (name == StringTable2.Lookup(-2076586743)) ||
                (name == StringTable2.Lookup(-2076586695)) || (name == StringTable2.Lookup(-2076586708)) ||
                (name == StringTable2.Lookup(-2076304612)) || (name == StringTable2.Lookup(-2076903949)))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false,
                       StringTable2.Lookup(-2076575464));
            }
            else
            {
                context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076575464), reader.GetLocalName());
            }
        }

        ProcessFieldCodes(context, StringTable2.Lookup(-2076302535), parent);
    }


    /// <summary>
    /// parent is kept when CanKeepParent allows it or when it is, by reference, the resolved
    /// section's body. Otherwise a section is started, its page setup may be copied, two context
    /// flags are cleared and pending paragraphs move into the new body, which is returned.
    /// </summary>
    internal static ZenbeMex.CompositeNode EnsureTargetSection(DocumentContext9 context, SectionInfo section,
                                                    ZenbeMex.CompositeNode parent)
    {
        if (CanKeepParent(context, parent) || ((parent != null) && (((object)parent) == section.GetSection().Body)
                                       ))
            return parent;

        ZenbeMex.Section target = StartSection(context, section, parent);
        // This reads the document's LastSection rather than target, so it affects target only when
        // target is the last section.
        CopyPageSetupFromPrevious(context.GetDocument());
        context.SetInAutomaticStyles(false);
        context.SetFirstParagraph(false);

        // Only paragraphs not already in the new body are appended.
        foreach (ZenbeMex.Paragraph paragraph in context.GetPendingParagraphs())
        {
            if (((object)paragraph.ParentNode) != target.Body)
                target.Body.AppendChild(paragraph);
        }

        return target.Body;
    }

    /// <summary>
    /// The parent is kept whenever the current element needs no section; for an element that needs
    /// one, a null parent or a Body is not kept, and any other container is.
    /// </summary>
    private static bool CanKeepParent(DocumentContext9 context, ZenbeMex.CompositeNode parent)
    {
        if (!RequiresSection(context))
        {
            return true;
        }

        if (parent == null)
        {
            return false;
        }

        if (((object)parent) is ZenbeMex.Body)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the last section unless ShouldCreateSection agrees; in that case the section gets
    /// its start type and header/footer spacing, and the context's master page name and pending
    /// page break are refreshed from the current style.
    /// </summary>
    private static ZenbeMex.Section StartSection(DocumentContext9 context, SectionInfo section,
                                             ZenbeMex.CompositeNode parent)
    {
        ZenbeMex.Section result = context.GetDocument().LastSection;

        NamedStyle style;
        {
            // These run before any section is added, so the Sections.Count test in
            // IsSectionBreakRequired still sees an empty document.
            bool masterPageChanged = HasSectionChanged(context, section);
            bool breakRequired = IsSectionBreakRequired(context, masterPageChanged);

            if (ShouldCreateSection(context, parent, breakRequired))
            {
                // At nesting depth zero a section is added only when a break is required; with a
                // null parent and no break, the existing last section is reused and still has its
                // start type and spacing reset. When nested, this branch is reached only because a
                // break was required.
                result = (context.GetNestingStack().Count == 0)
                        ? AppendSectionIfNeeded(context, section, breakRequired, result)
                        : CreateNextSection(context, section);

                result.GetSectionProperties().SetSectionStart(NeedsPageBreak(context, masterPageChanged)
                                                              ? ZenbeMex.SectionStart.NewPage
                                                              : ZenbeMex.SectionStart.Continuous);

                ApplyHeaderFooterSpacing(context, section, result);

                LabelValuePair styleEntry =
                        context.GetStyles()[context.GetStyleName(), null, context.IsInAutomaticStyles(), true];

                // A RenderContext7 entry returns early, so the master page name and pending page
                // break keep their previous values.
                if (((object)styleEntry) is RenderContext7)
                    return result;

                style = (NamedStyle)styleEntry;

                context.SetMasterPageName(style != null ? style.GetMasterPageName() : StringTable2.Lookup(-2077113310));
                // A break stays pending only for a ParagraphStyleInfo with a non-default style
                // name and a master page name that passes StringHelper.IsValid.
                context.SetPageBreakPending((context.GetStyleName() != StringTable2.Lookup(-2077113310)) &&
                       (((object)style) is ParagraphStyleInfo) &&
                       StringHelper.IsValid(style.GetMasterPageName()));
            }
        }

        return result;
    }

    private static bool ShouldCreateSection(DocumentContext9 context, ZenbeMex.CompositeNode parent, bool breakRequired)
    {
        bool isTopLevel = (parent == null) && (context.GetNestingStack().Count == 0);

        return breakRequired || isTopLevel;
    }

    /// <summary>
    /// A changed master page gives a new page except when load settings exist, their first page is
    /// not set and the first section's body is empty; that case gives a continuous start.
    /// </summary>
    private static bool NeedsPageBreak(DocumentContext9 context, bool masterPageChanged)
    {
        return masterPageChanged && ((context.GetLoadSettings() == null) || context.GetLoadSettings().IsFirstPageSet() ||
                     (context.GetDocument().FirstSection.Body.GetChildNodes(
                              ZenbeMex.NodeType.Any, false)
                          .Count > 0));
    }

    private static ZenbeMex.Section AppendSectionIfNeeded(DocumentContext9 context, SectionInfo section,
                                             bool create, ZenbeMex.Section current)
    {
        if (!create)
        {
            return current;
        }

        ZenbeMex.Section created = SectionBreakHelper.CreateSectionFromBody(section);

        context.GetDocument().Sections.Add(created);

        return created;
    }


    /// <summary>
    /// An empty Sections collection always requires a break, so StartSection never returns the
    /// LastSection of a document with no sections.
    /// </summary>
    private static bool IsSectionBreakRequired(DocumentContext9 context, bool masterPageChanged)
    {
        return context.IsBreakRequested() || context.IsPageBreakPending() || masterPageChanged || (context.GetDocument().Sections.Count == 0);
    }

    /// <summary>
    /// Only a Continuous last section with a predecessor copies the predecessor's page size and
    /// four margins. When that section was just started, HeaderDistance and FooterDistance were
    /// already set from its own margins and keep those values.
    /// </summary>
    private static void CopyPageSetupFromPrevious(ZenbeMex.Document document)
    {
        ZenbeMex.PageSetup pageSetup = document.LastSection.PageSetup;

        if ((pageSetup.SectionStart != ZenbeMex.SectionStart.Continuous) || (document.Sections.Count <= 1))
        {
            return;
        }

        ZenbeMex.PageSetup previous =
                ((ZenbeMex.Section)(document.LastSection.GetPreviousOfType(ZenbeMex.NodeType.Section))).PageSetup;

        pageSetup.PageWidth = previous.PageWidth;
        pageSetup.PageHeight = previous.PageHeight;
        pageSetup.TopMargin = previous.TopMargin;
        pageSetup.BottomMargin = previous.BottomMargin;
        pageSetup.LeftMargin = previous.LeftMargin;
        pageSetup.RightMargin = previous.RightMargin;
    }

    /// <summary>
    /// Only a style whose master page name exists in the master pages can report a change. In that
    /// case any one of four conditions is enough: the section label differs from the context's
    /// non-null master page name, the context flags a change, the SectionInfo for the context's
    /// name has other SectionProperties, or the style is a ParagraphStyleInfo with a break before.
    /// </summary>
    private static bool HasSectionChanged(DocumentContext9 context, SectionInfo section)
    {
        LabelValuePair styleEntry;
        SectionInfo previous = null;
        string masterPageName = context.GetMasterPageName();

        styleEntry = context.GetStyles()[context.GetStyleName(), null, context.IsInAutomaticStyles(), true];

        if (!(styleEntry is RenderContext7))
            previous = FindField(context.GetMasterPages(), masterPageName);

        if (!IsKnownMasterPageStyle(context, styleEntry))
        {
            return false;
        }

        {
            SectionProperties previousProperties;
            SectionProperties currentProperties = section.GetSection().GetSectionProperties();

            previousProperties = previous != null
                     ? previous.GetSection().GetSectionProperties()
                     : null;

            // Compared by reference, so distinct objects with equal values still count as a
            // change.
            return IsDifferentMasterPage(section, masterPageName) || context.IsMasterPageChanged() ||
                   (previousProperties != null && !(((object)currentProperties) == previousProperties)) ||
                   ((styleEntry is ParagraphStyleInfo) && ((ParagraphStyleInfo)styleEntry).HasBreakBefore());
        }
    }

    /// <summary>
    /// A null master page name never counts as different; the string comparison is ordinal.
    /// </summary>
    private static bool IsDifferentMasterPage(SectionInfo section, string masterPageName)
    {
        return (section.GetLabel() != masterPageName) && (masterPageName != null);
    }

    /// <summary>
    /// Any entry that is neither null nor a RenderContext7 is cast to NamedStyle, so an entry of
    /// another type throws InvalidCastException.
    /// </summary>
    private static bool IsKnownMasterPageStyle(DocumentContext9 context, LabelValuePair styleEntry)
    {
        if (styleEntry == null ||
            ((object)styleEntry) is RenderContext7)
        {
            return false;
        }

        return context.GetMasterPages()[((NamedStyle)styleEntry).GetMasterPageName()] != null;
    }

    /// <summary>
    /// Known attribute names and a fixed set of local names need a section body; an element named a
    /// needs one only with a particular looked-up prefix.
    /// </summary>
    private static bool RequiresSection(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();

        if (FormatHelper3.IsKnownAttributeName(reader.GetLocalName()))
        {
            return true;
        }

        string name = reader.GetLocalName();

        if (name == "a")
        {
            return reader.GetPrefix() == StringTable2.Lookup(-2076298919);
        }

        return (name == "g") || (name == "h") || (name == "p") ||
               (name == StringTable2.Lookup(-2076795550)) || (name == StringTable2.Lookup(-2076717074)) ||
               (name == StringTable2.Lookup(-2076937315)) || (name == StringTable2.Lookup(-2076872756)) ||
               (name == StringTable2.Lookup(-2076799154)) || (name == StringTable2.Lookup(-2076303197)) ||
               (name == StringTable2.Lookup(-2076904243)) || (name == StringTable2.Lookup(-2076301660)) ||
               (name == StringTable2.Lookup(-2076442001)) || (name == StringTable2.Lookup(-2076301569)) ||
               (name == StringTable2.Lookup(-2076873820)) || (name == StringTable2.Lookup(-2076303138)) ||
               (name == StringTable2.Lookup(-2076288774)) || (name == StringTable2.Lookup(-2076583666)) ||
               (name == StringTable2.Lookup(-2076583653)) || (name == StringTable2.Lookup(-2076303120));
    }

    /// <summary>
    /// HeaderDistance and FooterDistance take the current top and bottom margins even when no
    /// layout is found. A RenderContext7 under the section's header text then adds, for each
    /// present header or footer, its spacing plus its minimum height unless the height is
    /// automatic: a top margin of 72 with minimum height 20 and spacing 10 becomes 102, or 82 when
    /// the height is automatic.
    /// </summary>
    private static void ApplyHeaderFooterSpacing(DocumentContext9 context, SectionInfo section,
                             ZenbeMex.Section target)
    {
        RenderContext7 layout =
                context.GetStyles()[section.GetHeaderText(), null, context.IsInAutomaticStyles(), true] as RenderContext7;

        ZenbeMex.PageSetup pageSetup = target.PageSetup;

        pageSetup.HeaderDistance = pageSetup.TopMargin;
        pageSetup.FooterDistance = pageSetup.BottomMargin;

        if (layout == null)
        {
            return;
        }


        SpacingInfo header = layout.GetHeaderSpacing();

        if (header != null)
        {
            target.GetSectionProperties().SetTopMargin(target.GetSectionProperties().GetTopMargin() + (header.IsAutoHeight()
                                                 ? 0
                                                 : header.GetMinHeight()) + header.GetSpacing());
        }

        SpacingInfo footer = layout.GetFooterSpacing();

        if (footer != null)
        {
            target.GetSectionProperties().SetBottomMargin(target.GetSectionProperties().GetBottomMargin() + (footer.IsAutoHeight()
                                                 ? 0
                                                 : footer.GetMinHeight()) + footer.GetSpacing());
        }
    }

    /// <summary>
    /// A RenderContext7 entry gives the default master page; a NamedStyle gives the master page it
    /// names, and no style gives the one under the context's current master page name.
    /// </summary>
    internal static SectionInfo ResolveField(DocumentContext9 context)
    {
        LabelValuePair styleEntry = context.GetStyles()[context.GetStyleName(), null, context.IsInAutomaticStyles(), true];

        if (!(styleEntry is RenderContext7))
        {
            NamedStyle style = (NamedStyle)styleEntry;
            string masterPageName = style != null ? style.GetMasterPageName() : context.GetMasterPageName();
            return FindField(context.GetMasterPages(), masterPageName);
        }

        return context.GetMasterPages().GetOrCreateDefault();
    }

    /// <summary>
    /// A name missing from masterPages falls back to GetOrCreateDefault.
    /// </summary>
    internal static SectionInfo FindField(NamedSectionList masterPages, string name)
    {
        return masterPages[name] ?? masterPages.GetOrCreateDefault();
    }
}
