/*
 * Renders the document to an HTML element tree with inline styling forced, rewrites style
 * declarations into attributes and wrapper elements, then serialises the tree and splits it into
 * chunks at a marker string. It resolves links across those chunks and then writes a record file.
 * The file holds one header record, the text records, optional navigation-index records, two
 * groups of resource records and three closing records. The total record count is worked out and
 * passed to n before anything is written, so the write sequence must emit records in exactly the
 * order and numbers counted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class NXa : fXa, tka
{
    public NXa()
    {
    }

    ZenbeMex.Saving.SaveOutputParameters tka.tka1RIa(mbb context)
    {
        this.y(context);
        this.x().T();
        // The HtmlSaveOptions taken from x().d go through ca() and are handed to A; every later
        // step reads its options back through z().
        this.A(((ZenbeMex.Saving.HtmlSaveOptions)this.x().d).ca());
        // Options are overridden before the HTML writer is created, so the tree is built under
        // these settings.
        ConfigureHtmlOptions(this.z());
        GVa resources = new GVa();
        // The map is built at the options' NavigationMapLevel and gets the HTML writer through e;
        // its h() entries feed the index entries later.
        kTa navigation = new kTa(this.z().NavigationMapLevel);
        YSa root;
        // The HTML bytes written into this stream are never read; only the element tree kept in
        // root is used after the block.
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            TRa htmlWriter = new TRa(this.x().a, stream, null, this.z(), this.x(), resources, navigation);
            navigation.e(htmlWriter);
            htmlWriter.Y();
            // Child 0 of this root is searched by RemoveStyleElement and child 1 is checked just
            // below.
            root = htmlWriter.bfp[0].x();
            // Casting child 1 to YSa means the root needs at least two children and the second
            // must be an element; the save stops with InvalidOperationException when that child's
            // tag name is hr.
            if (((YSa)root.n()[1]).i() == "hr")
            {
                throw new System.InvalidOperationException("The first hr is found.");
            }
        }

        // The whole tree is rewritten before the element is removed from child 0 and before links
        // are resolved and the tree serialised.
        this.PrepareElement(root);
        RemoveStyleElement(root);
        // The resolver sees the tree through d, then the serialised chunks: e registers each
        // chunk's text, number and byte offset, and f returns new text for a chunk.
        uXa linkResolver = new uXa(this.z());
        linkResolver.d(root);
        string html = MXa.a(root, this.z());
        List<rXa> chunks = SplitIntoChunks(html, this.z().Encoding);
        // Every chunk goes through e in a full first pass before any f call in the second pass, so
        // f runs with all chunks already registered.
        foreach (rXa chunk in chunks)
        {
            linkResolver.e(chunk.d(), chunk.f(), chunk.g());
        }

        foreach (rXa chunk in chunks)
        {
            chunk.e(linkResolver.f(chunk.d()));
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        foreach (rXa chunk in chunks)
        {
            builder.Append(chunk.d());
        }

        // The rewritten chunks are rejoined in order; textLength is the byte count of this final
        // HTML in the options' encoding and goes to both the fcis record and the header.
        html = builder.ToString();
        int textLength = this.z().Encoding.GetByteCount(html);
        List<vVa> firstResourceRecords = fXa.j(resources);
        List<vVa> secondResourceRecords = fXa.k(resources);
        // The final HTML is cut into text records, with 4096 passed as the size argument.
        List<IXa> textRecords = fXa.h(html, this.z().Encoding, 4096, true);
        LXa entryBuilder = new LXa(chunks);
        List<KXa> entries = entryBuilder.a(navigation.h(), this.z().Encoding);
        // e() on this index decides whether the index, its records and their record slots exist at
        // all; both the counting and the writing below test it.
        JXa navigationIndex = new JXa(entries, textLength);
        List<DXa> indexRecords = null;
        xXa index = null;
        if (navigationIndex.e())
        {
            indexRecords = navigationIndex.b(this.z().Encoding);
            index = CreateIndex(navigationIndex.c(), this.z().Encoding, indexRecords.Count);
        }

        pXa flisRecord = new pXa();
        flisRecord.a();
        oXa fcisRecord = new oXa();
        fcisRecord.a((uint)textLength);
        hXa endRecord = new hXa();
        endRecord.a();
        // A writer over x().b is created and handed to C before the record count is set or any
        // record written.
        this.C(new fo(this.x().b));

        // Counts one header record plus the text records. Example: 10 text records, an index whose
        // l() has 2 items, 3 index records, and 4 plus 1 resource records give 11, so
        // firstNonTextRecord is 11; then 17, so firstResourceRecord is 17; then 22, and 25 after
        // the three closing records.
        int recordCount = 1;
        recordCount += textRecords.Count;
        int firstNonTextRecord = recordCount;
        if (navigationIndex.e())
        {
            recordCount += 1 + index.l().Count;
            recordCount += indexRecords.Count;
        }

        int firstResourceRecord = recordCount;
        recordCount += firstResourceRecords.Count;
        recordCount += secondResourceRecords.Count;
        recordCount += 3;
        // The total goes to n before writing starts, so the writers below must add exactly the
        // records counted above, in the same order.
        this.n(recordCount);

        int recordIndex = 0;
        // Record 0's offset is the stream position taken before the header is written; D().d
        // stores it against index 0.
        int headerOffset = (int)this.B().b().Position;
        this.D().d(recordIndex, (uint)headerOffset);
        // The header receives the text byte length, the number of text records, the first non-text
        // and first resource record indexes, and the fixed value 6.
        this.p(textLength, textRecords.Count, firstNonTextRecord, 6, firstResourceRecord);
        recordIndex++;
        this.o(headerOffset);
        // Text records start at index 1, right after the header; q does not advance recordIndex,
        // so the caller does.
        this.q(textRecords, recordIndex);
        recordIndex += textRecords.Count;
        if (navigationIndex.e())
        {
            // F().l receives the index of the first index record; unlike the other writers, l and
            // m advance recordIndex themselves through ref.
            this.F().l(recordIndex);
            this.l(index, ref recordIndex);
            this.m(indexRecords, ref recordIndex);
        }

        this.r(firstResourceRecords, recordIndex);
        recordIndex += firstResourceRecords.Count;
        this.s(secondResourceRecords, recordIndex);
        recordIndex += secondResourceRecords.Count;
        // The three closing records are written last, matching the 3 added to the count.
        this.t(flisRecord, recordIndex);
        recordIndex++;
        this.u(fcisRecord, recordIndex);
        recordIndex++;
        this.v(endRecord, recordIndex);
        // The save result is built from a fixed iEb string.
        return new ZenbeMex.Saving.SaveOutputParameters(iEb.i(-612972444));
    }

    /// <summary>
    /// fXa.i's shared settings are applied first and then overridden: styles stay inline with no
    /// style sheet file, the document is not split, list labels become HTML tags and font sizes
    /// stay absolute, so declarations remain on the elements where PrepareElement reads them.
    /// </summary>
    private static void ConfigureHtmlOptions(ZenbeMex.Saving.HtmlSaveOptions options)
    {
        fXa.i(options);
        options.CssStyleSheetType = ZenbeMex.Saving.CssStyleSheetType.Inline;
        options.CssStyleSheetFileName = string.Empty;
        options.DocumentSplitCriteria = ZenbeMex.Saving.DocumentSplitCriteria.None;
        options.ExportListLabels = ZenbeMex.Saving.ExportListLabels.ByHtmlTags;
        options.ExportRelativeFontSize = false;
    }

    /// <summary>
    /// Walks the tree depth first. For each element it runs one tag-specific conversion (first
    /// matching test wins, sTa.g checked first), then ApplyFontStyle, then d on the attributes with
    /// the key every converter reads, then recurses into child elements.
    /// </summary>
    private void PrepareElement(YSa element)
    {
        if (sTa.g(element.i()))
        {
            ApplyBlockStyle(element);
        }
        else if (element.i() == iEb.i(-612478892))
        {
            NumberListItems(element);
        }
        else if (element.i() == "p")
        {
            AddParagraphAttribute(element);
        }
        else if (element.i() == "th")
        {
            ApplyCellColor(element);
        }
        else if (element.i() == "img")
        {
            ApplyTextDecorations(element);
        }
        else if (element.i() == "span")
        {
            ReplaceSpan(element);
        }

        ApplyFontStyle(element);
        element.o().d(iEb.i(-612898203));
        // The child count is read again on every pass because the conversions above may change
        // this element's children.
        for (int index = 0; index < element.n().bTa1RIh(); index++)
        {
            NRa child = element.n()[index];
            if (child is YSa)
            {
                this.PrepareElement((YSa)child);
            }
        }
    }

    /// <summary>
    /// If any of the three values read here is set, the children are moved under one new wrapper
    /// that gets up to three attributes; with no children, WrapChildren returns the element itself,
    /// so the attributes land on the element.
    /// </summary>
    private static void ApplyFontStyle(YSa element)
    {
        USa style = element.o()[iEb.i(-612898203)];
        if (style == null)
        {
            return;
        }

        gJa declarations = jLa.j(style.USa1RId(), vJa.None);
        Uh color = declarations.o(iEb.i(-612939398));
        UIa fontFamily = declarations[iEb.i(-612903073)];
        UIa fontSize = declarations[iEb.i(-612898678)];
        if (color == (Uh)null && fontFamily == null && fontSize == null)
        {
            return;
        }

        YSa font = WrapChildren(element, iEb.i(-613124610));
        if (color != (Uh)null)
        {
            WSa colorAttribute = new WSa(iEb.i(-612939398), sTa.m(color));
            font.o().c(colorAttribute);
        }

        if (fontFamily != null)
        {
            string face = fontFamily.f().j();
            WSa faceAttribute = new WSa(iEb.i(-612481426), face);
            font.o().c(faceAttribute);
        }

        if (fontSize != null)
        {
            double points = lMa.i(fontSize.f());
            // Size starts at 1 and gains 1 for each threshold the value reaches, stopping at the
            // first one it is below, giving 1 to 7. Example: 12 reaches 8.5 and 11.5 and stops at
            // 13.5, so 3; 24 reaches all six, so 7; 8 gives 1.
            int size = 1;
            double[] thresholds = { 8.5, 11.5, 13.5, 17.5, 21d, 23d };
            foreach (double threshold in thresholds)
            {
                if (points < threshold)
                {
                    break;
                }

                size++;
            }

            WSa sizeAttribute = new WSa(iEb.i(-613144014), Tf.x(size));
            font.o().c(sizeAttribute);
        }
    }

    /// <summary>
    /// A color from the element's own declarations, or else from its parent's when the parent has
    /// the given tag, is copied into an attribute; then alignment is mapped.
    /// </summary>
    private static void ApplyBlockStyle(YSa element)
    {
        USa style = element.o()[iEb.i(-612898203)];
        if (style == null)
        {
            return;
        }

        gJa declarations = jLa.j(style.USa1RId(), vJa.None);
        Uh color = declarations.o(iEb.i(-612903456));
        if (color == (Uh)null)
        {
            YSa parent = element.e();
            if (parent.i() == iEb.i(-612903187))
            {
                USa parentStyle = parent.o()[iEb.i(-612898203)];
                if (parentStyle != null)
                {
                    gJa parentDeclarations = jLa.j(parentStyle.USa1RId(), vJa.None);
                    color = parentDeclarations.o(iEb.i(-612903456));
                }
            }
        }

        if (color != (Uh)null)
        {
            WSa colorAttribute = new WSa(iEb.i(-612481475), sTa.m(color));
            element.o().c(colorAttribute);
        }

        UIa alignment = declarations[iEb.i(-612476175)];
        if (alignment != null)
        {
            WSa alignAttribute = null;
            // All four candidates are tested with no break, so if several match, the last one in
            // this order sets the attribute; if none match, the element is left unchanged.
            WJa[] values = new WJa[] { MIa.W, MIa.X, MIa.U, MIa.V };
            foreach (WJa value in values)
            {
                if (alignment.f().q().Qc(value))
                {
                    alignAttribute = new WSa(iEb.i(-613409049), value.c());
                }
            }

            if (alignAttribute != null)
            {
                element.o().c(alignAttribute);
            }
        }
    }

    /// <summary>
    /// Items of the matching tag are numbered from the start attribute, or from 1; an item with its
    /// own value resets the count to that value plus 1, and other items get the running number.
    /// Example: start 3 with items (none, value 10, none) gives 3, keeps 10, then 11. Non-element
    /// nodes and other tags do not change the count.
    /// </summary>
    private static void NumberListItems(YSa list)
    {
        int number = 1;
        USa start = list.o()[iEb.i(-613182570)];
        if (start != null)
        {
            number = Tf.V(start.USa1RId());
        }

        foreach (NRa node in list.n())
        {
            if (node is YSa)
            {
                YSa item = (YSa)node;
                if (item.i() == iEb.i(-612478897))
                {
                    USa value = item.o()[iEb.i(-612993648)];
                    if (value != null)
                    {
                        number = Tf.V(value.USa1RId()) + 1;
                    }
                    else
                    {
                        value = new WSa(iEb.i(-612993648), Tf.x(number));
                        item.o().c(value);
                        number++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every p element gets the same fixed attribute.
    /// </summary>
    private static void AddParagraphAttribute(YSa element)
    {
        WSa attribute = new WSa(iEb.i(-612898622), iEb.i(-612976472));
        element.o().c(attribute);
    }

    /// <summary>
    /// Same color copy as ApplyBlockStyle, but without the parent fallback or alignment.
    /// </summary>
    private static void ApplyCellColor(YSa element)
    {
        USa style = element.o()[iEb.i(-612898203)];
        if (style == null)
        {
            return;
        }

        gJa declarations = jLa.j(style.USa1RId(), vJa.None);
        Uh color = declarations.o(iEb.i(-612903456));
        if (color != (Uh)null)
        {
            WSa colorAttribute = new WSa(iEb.i(-612481475), sTa.m(color));
            element.o().c(colorAttribute);
        }
    }

    private static void ApplyTextDecorations(YSa element)
    {
        USa style = element.o()[iEb.i(-612898203)];
        if (style == null)
        {
            return;
        }

        gJa declarations = jLa.j(style.USa1RId(), vJa.None);
        Uh color = declarations.o(iEb.i(-612903456));
        if (color != (Uh)null)
        {
            WSa colorAttribute = new WSa(iEb.i(-612481475), sTa.m(color));
            element.o().c(colorAttribute);
        }

        // Each match wraps the current target's children and makes the wrapper the new target, so
        // wrappers nest weight outermost, then style, then the two decoration tags, then vertical
        // alignment innermost.
        YSa target = element;
        UIa fontWeight = declarations[iEb.i(-612903248)];
        if (fontWeight != null && fontWeight.f().q().Qc(MIa.y))
        {
            target = WrapChildren(target, iEb.i(-612983674));
        }

        UIa fontStyle = declarations[iEb.i(-612903103)];
        if (fontStyle != null && fontStyle.f().q().Qc(MIa.w))
        {
            target = WrapChildren(target, iEb.i(-612983586));
        }

        UIa decoration = declarations[iEb.i(-612481250)];
        if (decoration != null)
        {
            if (decoration.f().q().Qc(MIa.t))
            {
                target = WrapChildren(target, iEb.i(-613353181));
            }

            if (decoration.f().q().Qc(MIa.r))
            {
                target = WrapChildren(target, iEb.i(-612983682));
            }
        }

        UIa verticalAlign = declarations[iEb.i(-612481173)];
        if (verticalAlign != null)
        {
            // The first vertical-align match returns at once, so the second is tried only when the
            // first does not match.
            if (verticalAlign.f().q().Qc(MIa.J))
            {
                WrapChildren(target, iEb.i(-612482040));
                return;
            }

            if (verticalAlign.f().q().Qc(MIa.K))
            {
                WrapChildren(target, iEb.i(-612482046));
            }
        }
    }

    /// <summary>
    /// bTa1RIe wraps the full child range in one new element and returns it; an element with no
    /// children is returned unchanged.
    /// </summary>
    private static YSa WrapChildren(YSa element, string tagName)
    {
        bTa children = element.n();
        if (children.bTa1RIh() > 0)
        {
            return children.bTa1RIe(tagName, 0, children.bTa1RIh());
        }

        return element;
    }

    /// <summary>
    /// When display matches MIa.C, the span and all its children leave the parent and a
    /// self-closing element takes the same index.
    /// </summary>
    private static void ReplaceSpan(YSa element)
    {
        USa style = element.o()[iEb.i(-612898203)];
        if (style == null)
        {
            return;
        }

        gJa declarations = jLa.j(style.USa1RId(), vJa.None);
        UIa display = declarations[iEb.i(-612476927)];
        if (display != null && display.f().q().Qc(MIa.C))
        {
            YSa parent = element.e();
            int index = element.m();
            parent.n().bTa1RIb(element);
            YSa replacement = new YSa(iEb.i(-612407460), IRa.SelfClosing);
            parent.n().bTa1RIc(index, replacement);
        }
    }

    /// <summary>
    /// Child 0 of the root is cast, so it must be an element; only the first matching child is
    /// removed, and returning at once stops the loop from going on over the changed collection.
    /// </summary>
    private static void RemoveStyleElement(YSa root)
    {
        YSa head = (YSa)root.n()[0];
        foreach (NRa node in head.n())
        {
            if (node is YSa)
            {
                YSa child = (YSa)node;
                if (child.i() == iEb.i(-612898203))
                {
                    head.n().bTa1RIb(child);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// A chunk is cut only at a marker that lies more than 8192 characters after the chunk start,
    /// or at the end of the text, so every chunk after the first begins at a marker and at least
    /// one chunk is always returned. Example: length 20000 with markers at 5000, 9000 and 15000
    /// gives chunks [0,9000) and [9000,20000).
    /// </summary>
    private static List<rXa> SplitIntoChunks(string html, System.Text.Encoding encoding)
    {
        List<rXa> chunks = new List<rXa>();
        int chunkStart = 0;
        int chunkNumber = 0;
        int byteOffset = 0;
        int searchStart = 0;
        int markerIndex;
        do
        {
            markerIndex = html.IndexOf(iEb.i(-612931596), searchStart, StringComparison.OrdinalIgnoreCase);
            int chunkEnd = markerIndex >= 0 ? markerIndex : html.Length;
            int chunkLength = chunkEnd - chunkStart;
            if (markerIndex < 0 || chunkLength > 8192)
            {
                string text = html.Substring(chunkStart, chunkLength);
                rXa chunk = new rXa(text, chunkNumber, byteOffset);
                chunks.Add(chunk);
                // After the final chunk, chunkStart becomes -1, but the loop ends on that same
                // negative marker.
                chunkStart = markerIndex;
                chunkNumber++;
                // Each chunk's byte offset is the encoded length of all earlier chunks, measured
                // with the given encoding.
                byteOffset += encoding.GetByteCount(text);
            }

            searchStart = markerIndex + 1;
        }
        while (markerIndex >= 0);

        return chunks;
    }

    /// <summary>
    /// Builds the index from the entries, the encoding and the number of index records, with an EXa
    /// passed as the last argument.
    /// </summary>
    private static xXa CreateIndex(List<KXa> entries, System.Text.Encoding encoding, int recordCount)
    {
        return xXa.f<KXa>(entries, encoding, recordCount, new EXa());
    }
}
