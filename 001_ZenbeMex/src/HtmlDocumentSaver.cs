using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex.Saving;

/// <summary>
/// Writes the document as one HTML text stream followed by tables of byte offsets, so replacement
/// objects can later be patched in place by position.
/// </summary>
internal sealed class HtmlDocumentSaver : wev, IPageSaver
{
    //==========================================
    SaveOutputParameters IPageSaver.Save(SaveContext2 context)
    {
        // The context is stored first because essi() and essj() read from it on the following
        // lines.
        this.essg(context);
        this.essi().bxdc();
        this.essh(((HtmlSaveOptions)this.essi().bxbu).fibo());
        // This changes the options object that every later essj() call returns, so the exporter
        // and all byte counts see the adjusted settings.
        PrepareSaveOptions(essj());

        IOutputStream replaceObjects = new IOutputStream();
        ParagraphVisitor2 navigationVisitor = new ParagraphVisitor2(essj().NavigationMapLevel);
        List<mfw> pages = new List<mfw>();
        HtmlNodeList nodeList = new HtmlNodeList(essj());

        using (MemoryStream stream = new MemoryStream())
        {
            HtmlExporter exporter = new HtmlExporter(this.essi().bxbr, stream, null, essj(), essi(), replaceObjects, navigationVisitor);
            navigationVisitor.dfvw(exporter);
            exporter.WriteDocument();

            WarningCollector warnings = new WarningCollector(context.bxbr);
            for (int pageIndex = 0; pageIndex < exporter.bdit.Count; ++pageIndex)
            {
                // Each exported page becomes one mfw and keeps its index, so pages keep export
                // order.
                mfw page = new mfw(exporter.bdit[pageIndex], essj(), warnings, nodeList, pageIndex);
                pages.Add(page);
            }
        }

        // This must run before page text is joined and objects are collected, because it assigns
        // each page its text and object offsets.
        InitializePages(pages);

        List<fch> headReplacements = CollectHeadReplacements(replaceObjects);
        List<fch> headOnceReplacements = CollectHeadOnceReplacements(replaceObjects);
        List<ufw> firstObjects = wev.essg(replaceObjects);
        List<ufw> secondObjects = wev.essh(replaceObjects);

        StringBuilder text = new StringBuilder();

        // One size entry for all page text together, then one per head and head-once replacement,
        // added in the same order the text is appended below.
        int patchCount = 1;
        patchCount += headReplacements.Count;
        patchCount += headOnceReplacements.Count;
        ryi sizes = new ryi((uint)patchCount);

        // Example: pages of 100 and 40 give a single size entry of 140.
        int pageTextLength = 0;
        foreach (mfw page in pages)
        {
            text.Append(page.cttu());
            pageTextLength += page.cttv();
        }
        sizes.dvpg((uint)pageTextLength);

        // Text and sizes are appended in matching order, so the n-th size describes the n-th
        // appended block.
        AppendReplacementText(text, headReplacements);
        this.AddReplacementSizes(sizes, headReplacements);
        AppendReplacementText(text, headOnceReplacements);
        this.AddReplacementSizes(sizes, headOnceReplacements);

        //-------

        string documentText = text.ToString();
        // Offsets are in bytes of the output encoding, not chars. In UTF-8, "é" is one char but
        // two bytes.
        int documentByteCount = essj().Encoding.GetByteCount(documentText);

        //-------

        List<fjj> pageObjects = CollectPageObjects(pages);
        List<ova> pageHeaders = CollectPageHeaders(pages);

        // Each chunk produced here takes one record in the count below.
        List<rki> chunks = wev.essg(documentText, this.essj().Encoding, 4096, true);

        sra replacementSet = new sra(pageHeaders, pageObjects);
        TreeLayout layout = new TreeLayout(replacementSet.aziy(navigationVisitor.dfvw(), essj().Encoding), documentByteCount);

        ibz layoutTable = null;
        List<pbd> layoutReplacements = null;
        // The layout table and its replacements exist only when the tree has items. Otherwise both
        // stay null, so every use is guarded by HasItems().
        if (layout.HasItems())
        {
            layoutTable = new ibz(this.essj().Encoding);
            layoutReplacements = BuildReplacements(layout.Items(), layoutTable, this.essj().Encoding);
        }

        ibz objectTable = new ibz(this.essj().Encoding);
        List<pbd> objectReplacements = BuildReplacements(pageObjects, objectTable, this.essj().Encoding);
        List<pbd> headerReplacements = BuildReplacements(pageHeaders, this.essj().Encoding);

        this.essg(new ByteWriter(this.essi().bxbs));

        // Mirrors the writes that follow, in order. Example: 3 chunks, no layout, 2 object
        // replacements, 1 table entry and 1 header replacement give headerCount 1+3+2+1+1+1 = 9.
        int replacementCount = 1;
        replacementCount += chunks.Count;
        replacementCount += layout.HasItems() ? layoutReplacements.Count : 0;
        replacementCount += layout.HasItems() ? layoutTable.bxhv().Count : 0;
        replacementCount += objectReplacements.Count;
        replacementCount += objectTable.bxhv().Count;
        replacementCount += headerReplacements.Count;
        replacementCount++;

        // This is the record count up to the end of the header section. It goes into the preamble
        // before the trailing objects are added.
        int headerCount = replacementCount;
        replacementCount += firstObjects.Count;
        replacementCount += secondObjects.Count;
        replacementCount++;
        replacementCount++;
        replacementCount++;

        this.essg(replacementCount);
        this.essg(8, documentByteCount, chunks.Count, headerCount);
        this.essg(chunks);

        if (layout.HasItems())
        {
            // Each section's start position is recorded before the section is written, so readers
            // can find where it begins.
            this.essm().eubo(this.essl().ciaf());
            this.essg(layoutReplacements);
            this.essg(layoutTable.bxhv());
        }

        this.essm().eubp(this.essl().ciaf());
        this.essg(objectReplacements);
        this.essg(objectTable.bxhv());

        this.essm().eubq(this.essl().ciaf());
        this.essg(headerReplacements);

        // The patch table is written after the header replacements and before the trailing
        // objects.
        this.WritePatchInfo(sizes, patchCount);

        this.essg(firstObjects);
        this.essh(secondObjects);
        this.essg();
        this.essh(documentByteCount);
        this.essh();

        return new SaveOutputParameters(jqq.cgza(1247036510));
    }

    //==========================================
    private static void PrepareSaveOptions(HtmlSaveOptions options)
    {
        wev.essg(options);

        options.PrettyFormat = false;

        options.CssStyleSheetType = ZenbeMex.Saving.CssStyleSheetType.External;
        options.CssStyleSheetFileName = String.Empty;
        options.ExportRelativeFontSize = true;
    }

    //-----------

    private static void InitializePages(List<mfw> pages)
    {
        // Each page gets the running text and object totals of all pages before it. With text
        // lengths 100 and 40, the pages start at 0 and 100.
        int textOffset;
        int objectOffset;

        textOffset = 0;
        objectOffset = 0;
        foreach (mfw page in pages)
        {
            page.cttq(textOffset, objectOffset);
            textOffset += page.cttv();
            objectOffset += page.cttt().Count;
        }

        // cttq() and cttr() run in separate passes, so every page has its offsets, and then
        // finishes cttq(), before any page starts the next step.
        foreach (mfw page in pages)
        {
            page.cttq();
        }

        foreach (mfw page in pages)
        {
            page.cttr();
        }
    }

    //-----------

    private static List<fch> CollectHeadReplacements(IOutputStream replaceObjects)
    {
        List<fch> result = new List<fch>();
        foreach (fzs item in replaceObjects.dkki())
        {
            // The item must match both the tag and the fch type. Items with the same tag but
            // another type are skipped.
            if (item.bnkp() == jqq.cgza(1247103875) && item is fch)
            {
                result.Add((fch)item);
            }
        }
        return result;
    }

    private static List<fch> CollectHeadOnceReplacements(IOutputStream replaceObjects)
    {
        List<fch> result = new List<fch>();
        foreach (fzs item in replaceObjects.dkki())
        {
            if (item.bnkp() == jqq.cgza(1247036592) && item is fch)
            {
                result.Add((fch)item);
            }
        }
        return result;
    }

    //---- 

    private static void AppendReplacementText(StringBuilder text, List<fch> replacements)
    {
        foreach (fch replacement in replacements)
        {
            text.Append(replacement.bdzm());
        }
    }

    private void AddReplacementSizes(ryi sizes, List<fch> replacements)
    {
        foreach (fch replacement in replacements)
        {
            // These are byte counts in the output encoding, the same measure used for the document
            // length.
            sizes.dvpg((uint)essj().Encoding.GetByteCount(replacement.bdzm()));
        }
    }

    //-------

    private void WritePatchInfo(ryi sizes, int patchCount)
    {
        // The current position is taken before ciae() runs. The final size entry comes from essk()
        // after that.
        int position = this.essl().ciaf();
        this.essl().ciae();

        this.essm().eubi(position);
        this.essm().eubj(patchCount);
        sizes.dvpg(essk());
    }

    //-----------

    private static List<fjj> CollectPageObjects(List<mfw> pages)
    {
        // Objects are flattened in page order, the same order InitializePages used to compute
        // object offsets.
        List<fjj> result = new List<fjj>();

        foreach (mfw page in pages)
        {
            foreach (fjj item in page.cttt())
            {
                result.Add(item);
            }
        }

        return result;
    }

    //-----------

    private static List<ova> CollectPageHeaders(List<mfw> pages)
    {
        // Exactly one header per page, in page order.
        List<ova> result = new List<ova>();

        foreach (mfw page in pages)
        {
            result.Add(page.ctts());
        }

        return result;
    }

    //-----------

    private static List<pbd> BuildReplacements(List<LayoutBox> boxes, ibz table, Encoding encoding)
    {
        // The three overloads differ only in the source adapter passed to gux.
        ljx source = new ljx(boxes, table, encoding);
        gux builder = new gux(source, encoding);
        return builder.bodf();
    }

    //---------------------------------
    private static List<pbd> BuildReplacements(List<fjj> objects, ibz table, Encoding encoding)
    {
        xbs source = new xbs(objects, table, encoding);
        gux builder = new gux(source, encoding);
        return builder.bodf();
    }
    //-----------

    private static List<pbd> BuildReplacements(List<ova> headers, Encoding encoding)
    {
        hws source = new hws(headers, encoding);
        gux builder = new gux(source, encoding);
        return builder.bodf();
    }
}
