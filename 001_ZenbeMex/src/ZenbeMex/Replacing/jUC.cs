/*
 * Reads an embedded-content element from the token store, then loads the referenced content as a
 * separate document and prepares the destination for its insertion. d collects an id and an import
 * format mode from the tokens and passes them to Import. Import resolves the id to a relationship,
 * detects the format of its bytes and loads them through LoadImportDoc. It then splits the current
 * paragraph or inline structured document tag and pushes a TUC entry onto the store's stack. List
 * ids are offset past the largest id already used by the destination and by documents already on
 * that stack.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZenbeMex.Replacing
{
    internal static class jUC
    {
        /// <summary>
        /// The first loop keeps the value of the last item with the expected name, so duplicates
        /// overwrite earlier ones. Any other item raises an UnexpectedContent warning and is
        /// skipped.
        /// </summary>
        internal static void d(CUC tokenStore)
        {
            string id = string.Empty;
            // Stays UseDestinationStyles unless an options element changes it.
            var importFormatMode = ZenbeMex.ImportFormatMode.UseDestinationStyles;

            KUb en = tokenStore.hUCiFv();
            while (((TUb)en).I())
            {
                // Unexpected node type; warning raised
                if (en.s() != YFP.O(-745882630))
                {
                    en.M(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Docx, en.s());
                    continue;
                }

                id = ((TUb)en).r();
            }

            // A nested element with the same name recurses and returns at once, so only the
            // innermost call reaches Import.
            while (en.t(YFP.O(-746380719)))
            {
                string name = en.s();
                if (name == YFP.O(-746380719))
                {
                    d(tokenStore);
                    return;
                }

                if (name == YFP.O(-746380736))
                {
                    importFormatMode = HandleOptions(en, importFormatMode);
                    continue;
                }

                // Any other child goes to TUbiFb without changing id or mode.
                en.TUbiFb();
            }

            Import((oUC)tokenStore, id, importFormatMode);
        }

        /// <summary>
        /// Only the one recognised child changes the mode: true gives KeepSourceFormatting and
        /// false gives UseDestinationStyles. A later value overrides an earlier one, and each other
        /// child raises a warning.
        /// </summary>
        private static ZenbeMex.ImportFormatMode HandleOptions(KUb p, ZenbeMex.ImportFormatMode importMode)
        {
            while (p.t(YFP.O(-746380736)))
            {
                if (p.s() == YFP.O(-746380751))
                {
                    importMode = p.I() ? ZenbeMex.ImportFormatMode.KeepSourceFormatting : ZenbeMex.ImportFormatMode.UseDestinationStyles;
                }
                else
                {
                    p.M(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Docx, p.s());
                }
            }
            return importMode;
        }

        private static void Import(oUC temp, string id, ZenbeMex.ImportFormatMode importMode)
        {
            string relId = temp.hUCiFb(id);
            ii lcRel = temp.k(relId);

            // An unresolved relationship returns without pushing anything onto the stack.
            if (lcRel == null)
                return;

            // The bytes are copied once because both format detection and loading open their own
            // MemoryStream over them.
            byte[] lcBytes = lcRel.K().ToArray();

            hUR helper = new hUR();
            ZenbeMex.FileFormatInfo info = helper.b(new System.IO.MemoryStream(lcBytes));
            // Content of unknown format is skipped silently.
            if (info.LoadFormat == ZenbeMex.LoadFormat.Unknown) return;

            ZenbeMex.Loading.LoadOptions lo = temp.XK().__n4692e283a650ce1a3d25a8f4();
            // The embedded load runs with no progress callback on these options.
            lo.ProgressCallback = null;

            ZenbeMex.Document lcDoc = LoadImportDoc(lcBytes, info.LoadFormat, temp, lo, importMode);

            if (lcDoc.OriginalLoadFormat == ZenbeMex.LoadFormat.Rtf)
            {
                LUF rtfCompatLevel = lcDoc.CompatibilityOptions.j();
                LUF destCompatLevel = ((ZenbeMex.Node)temp.hUCiFd()).u().CompatibilityOptions.j();

                // Table defaults change only for RTF content whose own compatibility level is
                // Auto, inserted into a destination at Word2013 or later.
                if (rtfCompatLevel == LUF.Auto && destCompatLevel >= LUF.Word2013)
                    UpdateTableDefaultsForRtf(lcDoc);
            }

            ZenbeMex.NodeType stackType = ZenbeMex.NodeType.Paragraph;
            // Captured before pending text is inserted and before the split, so it marks the last
            // child of the current node as it is now.
            ZenbeMex.Node rightEnd = temp.Z3().LastChild;

            // Pending text must go into the loaded document before the current node is split.
            InsertPendingText(lcDoc, temp);

            // Splitting happens for a paragraph, or for a structured document tag whose parent is
            // a paragraph. For a tag, the stack type becomes StructuredDocumentTag.
            bool lcSplitNode = temp.Z3().NodeType == ZenbeMex.NodeType.Paragraph;
            if (temp.Z3().NodeType == ZenbeMex.NodeType.StructuredDocumentTag)
            {
                stackType = ZenbeMex.NodeType.StructuredDocumentTag;
                lcSplitNode = ((ZenbeMex.Markup.StructuredDocumentTag)temp.Z3()).ParentNode.NodeType == ZenbeMex.NodeType.Paragraph;
            }

            ZenbeMex.CompositeNode finalNode = temp.Z3();
            // The order is fixed. The original node is kept in finalNode, I3 is called before the
            // new empty node is pushed and again after it, and on a split a clone of the original
            // is pushed. Text that follows the import therefore continues in that clone.
            if (lcSplitNode) temp.I3(stackType);

            ZenbeMex.CompositeNode rNode;
            if (stackType == ZenbeMex.NodeType.StructuredDocumentTag)
            {
                rNode = new ZenbeMex.Markup.StructuredDocumentTag(temp.hUCiFd(), ZenbeMex.Markup.MarkupLevel.Inline);
            }
            else
            {
                rNode = new ZenbeMex.Paragraph(temp.hUCiFd());
            }
            temp.Y3(rNode);

            if (rNode.NodeType == ZenbeMex.NodeType.Paragraph)
            {
                temp.j3(rNode);
                temp.hUCiFv().B3((ZenbeMex.Paragraph)rNode);
            }

            temp.I3(stackType);


            if (lcSplitNode) temp.Y3((ZenbeMex.CompositeNode)finalNode.Clone(false));

            // Add a new item to the token store's stack
            TUC imp = new TUC(rNode, rightEnd, lcDoc, importMode, lcSplitNode);
            // The entry records the new node, rightEnd, the loaded document, the mode and whether
            // a split happened.
            temp.Z(imp);
        }

        /// <summary>
        /// HTML and MHTML go through ImportHtml. Any other format loads from a copy of the options
        /// that carries the current maximum list id. The stream is disposed only after either load
        /// has read it.
        /// </summary>
        private static ZenbeMex.Document LoadImportDoc(byte[] bytes, ZenbeMex.LoadFormat fmt, oUC temp, ZenbeMex.Loading.LoadOptions lo, ZenbeMex.ImportFormatMode importMode)
        {
            ZenbeMex.Document doc = null;

            using (MemoryStream lcStream = new MemoryStream(bytes))
            {
                switch (fmt)
                {
                    case ZenbeMex.LoadFormat.Html:
                    case ZenbeMex.LoadFormat.Mhtml:
                        doc = ImportHtml(temp, lo, importMode, lcStream);
                        break;

                    default:
                        ZenbeMex.Loading.LoadOptions lo_2 = new ZenbeMex.Loading.LoadOptions(lo);
                        lo_2.D(GetMaxListId(temp));
                        doc = new ZenbeMex.Document(lcStream, lo_2, false);
                        break;
                }
            }
            return doc;
        }

        /// <summary>
        /// Builds an empty document and sets its list id base before anything is loaded. It copies
        /// styles from the destination and from every document already on the stack. All of this,
        /// and the compatibility level, must be set before T3 reads the stream.
        /// </summary>
        private static ZenbeMex.Document ImportHtml(oUC temp, ZenbeMex.Loading.LoadOptions lo, ZenbeMex.ImportFormatMode importMode, MemoryStream stream)
        {
            ZenbeMex.Document ret;

            ZenbeMex.DocumentBase destDoc = temp.hUCiFd();
            ret = new ZenbeMex.Document(default(wX));

            int maxListId = GetMaxListId(temp);
            ret.Lists.S(maxListId);

            CopyStyles(destDoc, ret);
            foreach (TUC bei in temp.t3())
            {
                CopyStyles(bei.m(), ret);
            }

            if (importMode == ZenbeMex.ImportFormatMode.UseDestinationStyles)
            {
                // Only with UseDestinationStyles are two of ret's style collections passed through
                // F to the matching ones on the destination.
                destDoc.Styles.w().F(ret.Styles.w());
                destDoc.Styles.a().F(ret.Styles.a());
            }

            // Copy load options to a new instance for the Html
            ZenbeMex.Loading.HtmlLoadOptions hlo = new ZenbeMex.Loading.HtmlLoadOptions(lo);
            hlo.N(true);

            // A glossary destination is mapped to its owning Document through c().
            ZenbeMex.Document tempDest = (destDoc.NodeType == ZenbeMex.NodeType.Document) ? (ZenbeMex.Document)destDoc : ((ZenbeMex.BuildingBlocks.GlossaryDocument)destDoc).c();

            // A fixed destination compatibility level is copied. An Auto level falls back to
            // OptimizeFor with the load options' MswVersion.
            if (tempDest.CompatibilityOptions.j() != LUF.Auto)
                ret.CompatibilityOptions.p(tempDest.CompatibilityOptions.j());
            else
                ret.CompatibilityOptions.OptimizeFor(lo.MswVersion);

            ret.T3(stream, hlo);
            return ret;
        }

        /// <summary>
        /// Returns 0 when there are no lists. Otherwise it sorts them and reads Y() from the last
        /// element.
        /// </summary>
        private static int GetMaxListId(ZenbeMex.DocumentBase doc)
        {
            System.Collections.Generic.List<rUa> lc = doc.Lists.D();

            if (lc.Count == 0)
                return 0;

            lc.Sort();

            // maximum
            return lc[lc.Count - 1].Y();
        }

        /// <summary>
        /// Takes the maximum over the destination, each stacked document and XK().q(). For example,
        /// values 3, 7 and 5 give 7.
        /// </summary>
        private static int GetMaxListId(oUC txt)
        {
            int id = GetMaxListId(txt.hUCiFd());

            foreach (TUC bei in txt.t3())
            {
                id = Math.Max(id, GetMaxListId(bei.m()));
            }
            return Math.Max(id, txt.XK().q());
        }

        private static void CopyStyles(ZenbeMex.DocumentBase doc, ZenbeMex.DocumentBase destDoc)
        {
            // Import styles to destination document.
            destDoc.d3().c(doc.d3());
        }

        /// <summary>
        /// Every table in each body-level child of every section gets the same two property values.
        /// </summary>
        private static void UpdateTableDefaultsForRtf(ZenbeMex.Document doc)
        {
            foreach (ZenbeMex.Node section in doc.Sections)
            {
                foreach (ZenbeMex.Node childNode in (ZenbeMex.Section)section)
                {
                    foreach (ZenbeMex.Tables.Table table in ((ow)childNode).Tables)
                    {
                        table.E(4140, ZenbeMex.Tables.TableStyleOptions.Default2003);
                        table.E(4340, -5);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the pending buffer is empty. If the first body node is a paragraph,
        /// the buffer is prepended as a new run and then cleared, so "ab" before "cd" gives "abcd".
        /// Otherwise z is called and the buffer is kept.
        /// </summary>
        private static void InsertPendingText(ZenbeMex.Document code, CUC txt)
        {
            if (txt.hUCiFv().G().Length == 0) return;

            ZenbeMex.Node firstNode = code.FirstSection.Body.O();
            ZenbeMex.Paragraph lcPara = firstNode.NodeType == ZenbeMex.NodeType.Paragraph ? (ZenbeMex.Paragraph)firstNode : null;
            if (lcPara != null)
            {
                string lcText = txt.hUCiFv().G().ToString();
                ZenbeMex.Run lcRun = new ZenbeMex.Run(code, lcText, new qCF());
                lcPara.PrependChild<ZenbeMex.Run>(lcRun);
                txt.hUCiFv().G().Length = 0;
            }
            else
            {
                ((oUC)txt).z(txt.hUCiFd());
            }
        }
    }
}
