/*
 * Builds one header or footer for a section from the element name: its prefix selects header or
 * footer, and its suffix selects even or first page. CopyHeaderFooter finds a render context for
 * the section's header text, picks the type, and copies spacing properties and page-setup flags.
 * It then scans for warnings and imports child content through the shared reader, unlinks the
 * result and adds it to the section. A non-empty footer text skips even names, turns other names
 * into first-page types, and causes an existing first-page item to be removed first.
 */
using System;

internal static class HeaderFooterCopier
{
    internal static void CopyHeaderFooter(DocumentContext9 context, SectionInfo sectionInfo, string name)
    {
        // Without a render context for the header text, nothing is created and the section is left
        // unchanged.
        RenderContext7 renderContext = context.eofb()[sectionInfo.GetHeaderText(), (string)null, context.eoew(), true] as RenderContext7;
        if (renderContext == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(sectionInfo.GetFooterText()) && IsEven(name))
        {
            return;
        }
        ZenbeMex.HeaderFooter headerFooter = new ZenbeMex.HeaderFooter(context.eoey(), GetHeaderFooterType(sectionInfo, name));
        // Headers take their spacing from dxso and all other names from dxsp; when spacing or its
        // properties are null, copying is skipped.
        SpacingInfo spacing = IsHeader(name) ? renderContext.dxso() : renderContext.dxsp();
        SectionProperties properties = spacing != null ? spacing.ctxl() : null;
        if (IsEven(name))
        {
            context.eoey().fcyf().bybz = true;
        }
        if (properties != null)
        {
            properties.CopyEntriesTo((PropertyMap)sectionInfo.GetSection().fifw());
        }
        if (IsFirst(name))
        {
            sectionInfo.GetSection().PageSetup.DifferentFirstPageHeaderFooter = true;
        }
        WarnOnUnsupportedElements(context, name);
        ImportContent(context, sectionInfo, name, headerFooter);
        headerFooter.IsLinkedToPrevious = false;
        // Removal runs before Add, so the indexer lookup finds the earlier item of the same type
        // and not the new one.
        RemoveReplacedHeaderFooter(headerFooter, sectionInfo);
        sectionInfo.GetSection().HeadersFooters.Add(headerFooter);
    }

    /// <summary>
    /// Only first-page types are replaced, and only when footer text is non-empty; when no item of
    /// that type exists, the collection is left as is.
    /// </summary>
    private static void RemoveReplacedHeaderFooter(ZenbeMex.HeaderFooter headerFooter, SectionInfo sectionInfo)
    {
        if (!IsFirstPageType(headerFooter.HeaderFooterType))
        {
            return;
        }
        if (string.IsNullOrEmpty(sectionInfo.GetFooterText()))
        {
            return;
        }
        ZenbeMex.HeaderFooter existing = sectionInfo.GetSection().HeadersFooters[headerFooter.HeaderFooterType];
        if (existing == null)
        {
            return;
        }
        existing.Remove();
    }

    /// <summary>
    /// Reads tokens while bcub reports more content inside the element called name, passing each
    /// token to an importer. Tokens that match no branch are skipped with bcuc so the loop keeps
    /// advancing.
    /// </summary>
    private static void ImportContent(DocumentContext9 context, SectionInfo sectionInfo, string name, ZenbeMex.HeaderFooter headerFooter)
    {
        context.eogc().Clear();
        PathDataStream reader = context.eofa();
        while (reader.bcub(name))
        {
            string token = reader.bcun();
            if (FormatHelper3.IsKnownAttributeName(token))
            {
                // When field-code insertion returns false, the token is skipped with bcuc, as
                // unknown tokens are.
                if (!FieldCodeConverter.InsertFieldCode(context, headerFooter, sectionInfo, name))
                {
                    context.eofa().bcuc();
                }
            }
            else if (token == "h" || token == "p")
            {
                ParagraphImporter.ImportBlockContent(context, token, headerFooter);
            }
            else if (token == StringTable2.Lookup(-2076872756))
            {
                RtfReader2.ReadDocumentPart(context, headerFooter, null);
            }
            else if (token == StringTable2.Lookup(-2076873820))
            {
                ContentImporter2.ImportContent(context, headerFooter);
            }
            else if (token == StringTable2.Lookup(-2076890855))
            {
                FieldResultUpdater.ProcessFieldCodes(context, StringTable2.Lookup(-2076890855), headerFooter);
            }
            else if (token == StringTable2.Lookup(-2076303175))
            {
                DocumentReader2.ReadSettings(context);
            }
            else if (token == StringTable2.Lookup(-2076303197))
            {
                ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(context.eoey());
                headerFooter.AppendChild(paragraph);
                ParagraphMerger2.esst(context, paragraph);
            }
            else if (token == StringTable2.Lookup(-2076303138))
            {
                ParagraphMerger2.esst(context);
            }
            else if (token == StringTable2.Lookup(-2076303120))
            {
                ParagraphMerger2.essu(context);
            }
            else if (token == StringTable2.Lookup(-2076304987))
            {
                DirectiveHandler.bipm(context);
            }
            else if (IsUnsupportedElement(token))
            {
                // Unsupported tokens only raise a data-loss warning tagged with the name; unlike
                // the final branch, no bcuc call follows.
                context.eoes(ZenbeMex.WarningType.DataLoss, true, name);
            }
            else
            {
                reader.bcuc();
            }
        }
    }

    private static bool IsUnsupportedElement(string token)
    {
        return token == StringTable2.Lookup(-2076303165)
            || token == StringTable2.Lookup(-2076302581)
            || token == StringTable2.Lookup(-2076302535)
            || token == StringTable2.Lookup(-2076305199)
            || token == StringTable2.Lookup(-2076305212)
            || token == StringTable2.Lookup(-2076303129)
            || token == StringTable2.Lookup(-2076305223)
            || token == StringTable2.Lookup(-2076304917);
    }

    /// <summary>
    /// Runs over the same reader from eofa before ImportContent does, raising a formatting-loss
    /// warning, not a data-loss one, for each matching token.
    /// </summary>
    private static void WarnOnUnsupportedElements(DocumentContext9 context, string name)
    {
        PathDataStream reader = context.eofa();
        while (reader.bcuf())
        {
            if (reader.bcun() == StringTable2.Lookup(-2076440638))
            {
                context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, name);
            }
        }
    }

    /// <summary>
    /// Uses an ordinal comparison, so matching is case-sensitive and culture-independent; IsEven
    /// and IsFirst test the end of the same name.
    /// </summary>
    private static bool IsHeader(string name)
    {
        return name.StartsWith(StringTable2.Lookup(-2076982218), System.StringComparison.Ordinal);
    }

    private static bool IsEven(string name)
    {
        return name.EndsWith(StringTable2.Lookup(-2076302545), System.StringComparison.Ordinal);
    }

    private static bool IsFirst(string name)
    {
        return name.EndsWith(StringTable2.Lookup(-2076302501), System.StringComparison.Ordinal);
    }

    private static bool IsFirstPageType(ZenbeMex.HeaderFooterType type)
    {
        return type == ZenbeMex.HeaderFooterType.HeaderFirst || type == ZenbeMex.HeaderFooterType.FooterFirst;
    }

    /// <summary>
    /// The even suffix wins over first. Otherwise a first suffix or any non-empty footer text gives
    /// a first-page type, and the rest are primary. For example, a footer name with no suffix
    /// becomes FooterFirst once footer text is non-empty.
    /// </summary>
    private static ZenbeMex.HeaderFooterType GetHeaderFooterType(SectionInfo sectionInfo, string name)
    {
        bool isHeader = IsHeader(name);
        if (IsEven(name))
        {
            if (!isHeader)
            {
                return ZenbeMex.HeaderFooterType.FooterEven;
            }
            return ZenbeMex.HeaderFooterType.HeaderEven;
        }
        if (IsFirst(name) || !string.IsNullOrEmpty(sectionInfo.GetFooterText()))
        {
            if (!isHeader)
            {
                return ZenbeMex.HeaderFooterType.FooterFirst;
            }
            return ZenbeMex.HeaderFooterType.HeaderFirst;
        }
        if (!isHeader)
        {
            return ZenbeMex.HeaderFooterType.FooterPrimary;
        }
        return ZenbeMex.HeaderFooterType.HeaderPrimary;
    }
}
