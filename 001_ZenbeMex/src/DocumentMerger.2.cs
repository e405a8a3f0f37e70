/*
 * Merges the revised document held by ComparerOptions into the original, and adds static helpers
 * that post-process a document. Merge settles comment ids, metadata and package data first. It
 * then runs MergeState and NodeMerger, pairs sections to merge headers and footers, rewrites
 * imported list definitions with mapped style indices, and normalizes the original. The helpers
 * relabel matching deletion and insertion groups as moves, number tables whose text occurs in both
 * documents, unwrap multi-paragraph plain-text tags, and give custom XML bindings with an empty
 * store id a generated one.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Comparing;
using ZenbeMex.Lists;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

internal sealed class DocumentMerger
{
    private DocumentMerger(ComparerOptions settings)
    {
        this.settings = settings;
    }

    private void Merge()
    {
        Document original = this.settings.GetOriginal();
        Document revised = this.settings.GetRevised();
        // MaxCommentId ends as the largest comment id in either document, or keeps its prior value
        // if that is larger.
        foreach (Comment comment in original.GetChildNodes(NodeType.Comment, true))
        {
            this.settings.MaxCommentId = Math.Max(this.settings.MaxCommentId, comment.Id);
        }
        foreach (Comment comment2 in revised.GetChildNodes(NodeType.Comment, true))
        {
            this.settings.MaxCommentId = Math.Max(this.settings.MaxCommentId, comment2.Id);
        }
        // Only when the target is the new document does the original take the revised metadata.
        // Variables it lacks are added, and existing ones keep their original values. Seven
        // built-in properties are copied as strings, and a named part reference is retargeted or
        // cloned in.
        if (this.settings.CompareOptions.Target == ComparisonTargetType.New)
        {
            foreach (KeyValuePair<string, string> keyValuePair in revised.Variables)
            {
                if (!original.Variables.Contains(keyValuePair.Key))
                {
                    original.Variables.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }
            foreach (string key in new string[]
            {
                StringTable2.Lookup(-2076958678),
                StringTable2.Lookup(-2076958682),
                StringTable2.Lookup(-2076783047),
                StringTable2.Lookup(-2076782160),
                StringTable2.Lookup(-2076783062),
                StringTable2.Lookup(-2076958639),
                StringTable2.Lookup(-2076783068)
            })
            {
                original.BuiltInDocumentProperties[key].SetValueFromString(revised.BuiltInDocumentProperties[key].ToString());
            }
            PartReference partReference = revised.GetPackageData().Relations.GetPartReferences().FindByName(StringTable2.Lookup(-2076783032));
            if (partReference != null)
            {
                PartReference partReference2 = original.GetPackageData().Relations.GetPartReferences().FindByName(StringTable2.Lookup(-2076783032));
                if (partReference2 != null)
                {
                    partReference2.SetTarget(partReference.Target());
                }
                else
                {
                    original.GetPackageData().Relations.GetPartReferences().Add(partReference.Clone());
                }
            }
        }
        // Bitwise OR keeps every package flag set in either document.
        original.GetPackageData().Flags |= revised.GetPackageData().Flags;
        new MergeState(this.settings).Execute();
        NodeMerger.Merge(original, revised, this.settings);
        // i walks original sections and revisedIndex walks revised ones. Both advance together,
        // except where only i moves on: for a null revised section, or for an original section
        // whose last paragraph carries a revision.
        int i = 0;
        int revisedIndex = 0;
        // Temporary header/footer partners are built in this copy, so the revised document itself
        // does not receive them.
        Document revisedCopy = (Document)this.settings.GetRevised().Clone(false);
        revisedCopy.EnsureMinimum();
        HeaderFooterType[] array = DocumentMerger.HeaderFooterTypes;
        while (i < original.Sections.Count)
        {
            Section section = original.Sections[i];
            Section section2 = revised.Sections[revisedIndex];
            if (section2 == null)
            {
                i++;
            }
            else
            {
                IHeaderFooterPair lastParagraph = section.Body.LastParagraph;
                // Such a section gets no revised partner: its headers and footers only pass
                // through FieldContentMerger.
                if (lastParagraph != null && lastParagraph.GetRevision() != null)
                {
                    foreach (HeaderFooterType headerFooterType in array)
                    {
                        if (!this.settings.CompareOptions.IgnoreHeadersAndFooters)
                        {
                            HeaderFooter headerFooter = section.HeadersFooters[headerFooterType];
                            if (headerFooter != null)
                            {
                                FieldContentMerger.ProcessNodeSafe(headerFooter, this.settings);
                            }
                        }
                    }
                    i++;
                }
                else
                {
                    if (!this.settings.CompareOptions.IgnoreHeadersAndFooters)
                    {
                        foreach (HeaderFooterType headerFooterType2 in array)
                        {
                            HeaderFooter headerFooter2 = section.HeadersFooters[headerFooterType2];
                            HeaderFooter headerFooter3 = (section2 != null) ? section2.HeadersFooters[headerFooterType2] : null;
                            // For each of the six kinds, a pair where both parts are missing is
                            // skipped; otherwise exactly one of four cases applies.
                            if (!ArgumentGuard.AreBothNull(headerFooter2, headerFooter3))
                            {
                                // Revised lacks the part: unless the original one is linked to the
                                // previous section, an empty partner is built in the copy with the
                                // imported Header or Footer style. It is attached before the
                                // copy's first body, merged, and then detached.
                                if (headerFooter3 == null)
                                {
                                    if (!headerFooter2.IsLinkedToPrevious)
                                    {
                                        headerFooter3 = this.CreateHeaderFooter(revisedCopy, headerFooter2);
                                        revisedCopy.Styles.ImportStyle(this.settings.GetOriginal().Styles[headerFooter2.IsHeader ? StyleIdentifier.Header : StyleIdentifier.Footer]);
                                        revisedCopy.FirstSection.InsertBefore<HeaderFooter>(headerFooter3, revisedCopy.FirstSection.Body);
                                        NodeMerger.Merge(headerFooter2, headerFooter3, this.settings);
                                        headerFooter3.Remove();
                                    }
                                }
                                else if (headerFooter2 == null)
                                {
                                    headerFooter2 = this.CreateHeaderFooter(this.settings.GetOriginal(), headerFooter3);
                                    section.InsertBefore<HeaderFooter>(headerFooter2, section.Body);
                                    NodeMerger.Merge(headerFooter2, headerFooter3, this.settings);
                                }
                                else if (headerFooter2.IsLinkedToPrevious)
                                {
                                    foreach (Node node in headerFooter3.GetChildNodes(NodeType.Any, false))
                                    {
                                        headerFooter2.AppendChild<Node>(FieldContentMerger.CloneNode(node, this.settings, true));
                                    }
                                }
                                else
                                {
                                    NodeMerger.Merge(headerFooter2, headerFooter3, this.settings);
                                }
                            }
                        }
                    }
                    i++;
                    revisedIndex++;
                }
            }
        }
        // This rewrite needs both a style map and a list map. Each imported revised definition is
        // cloned into the original under the same id. Its style index and each level's style index
        // go through MapStyleIndex unless they equal 12287. The clone then replaces the original's
        // definition at that id's position.
        if (this.settings.HasStyleMap() && this.settings.HasListMap())
        {
            ListCollection lists = this.settings.GetOriginal().Lists;
            ListCollection lists2 = this.settings.GetRevised().Lists;
            foreach (int listId in this.settings.ImportedListIds)
            {
                ListDefinition3 list = lists2.GetDefinition(listId);
                int index = lists.IndexOfDefinition(listId);
                ListDefinition3 list2 = list.Clone(this.settings.GetOriginal(), listId);
                bool flag = list2.GetStyleIndex() != 12287;
                if (flag)
                {
                    list2.SetStyleIndex(this.settings.MapStyleIndex(list2.GetStyleIndex()));
                }
                foreach (ListLevel listLevel in list2.GetLevels())
                {
                    bool flag2 = listLevel.GetStyleIndex() != 12287;
                    if (flag2)
                    {
                        listLevel.SetStyleIndex(this.settings.MapStyleIndex(listLevel.GetStyleIndex()));
                    }
                }
                lists.GetDefinitions()[index] = list2;
                lists.UpdateDefinition(listId);
            }
        }
        this.settings.GetOriginal().Normalize();
    }

    /// <summary>
    /// The new part holds one paragraph whose style index comes from the original document's Header
    /// or Footer style, whichever document it is built for.
    /// </summary>
    private HeaderFooter CreateHeaderFooter(Document document, HeaderFooter source)
    {
        HeaderFooter headerFooter = new HeaderFooter(document, source.HeaderFooterType);
        headerFooter.AppendParagraph(null);
        Style style = this.settings.GetOriginal().Styles.GetByIdentifier(source.IsHeader ? StyleIdentifier.Header : StyleIdentifier.Footer, true);
        headerFooter.FirstParagraph.GetParagraphProperties().SetStyleIndex(style.GetStyleIndex());
        return headerFooter;
    }

    /// <summary>
    /// Unwraps plain-text tags holding more than one paragraph with child nodes; empty paragraphs
    /// are not counted. Tags are collected first and removed after the scan, so the tree is not
    /// changed while it is being enumerated.
    /// </summary>
    private static void RemoveMultiParagraphPlainTextTags(Document document)
    {
        List<StructuredDocumentTag> list = new List<StructuredDocumentTag>();
        foreach (StructuredDocumentTag structuredDocumentTag in document.GetChildNodes(NodeType.StructuredDocumentTag, true))
        {
            if (structuredDocumentTag.SdtType == SdtType.PlainText)
            {
                int num = 0;
                foreach (Node node in structuredDocumentTag.GetChildNodes(NodeType.Paragraph, true))
                {
                    if (((Paragraph)node).HasChildNodes)
                    {
                        num++;
                    }
                }
                if (num > 1)
                {
                    list.Add(structuredDocumentTag);
                }
            }
        }
        using (List<StructuredDocumentTag>.Enumerator enumerator3 = list.GetEnumerator())
        {
            while (enumerator3.MoveNext())
            {
                StructuredDocumentTag structuredDocumentTag2 = enumerator3.Current;
                structuredDocumentTag2.RemoveSelfOnly();
            }
        }
    }

    /// <summary>
    /// Gives each distinct table text found in both documents a sequential id, starting at 1, in
    /// the revised document's table order. Example: revised texts A, B, A, all present in the
    /// original, give A=1 and B=2, and the second A is skipped. The matched original table is used
    /// only in the log.
    /// </summary>
    private static void AssignTableIds(ComparerOptions settings)
    {
        DebugTrace.WriteLog(StringTable2.Lookup(-2076782992));
        DebugTrace.IncreaseIndent();
        LookupTable2<Table> tablesByText = new LookupTable2<Table>();
        foreach (Table table in settings.GetOriginal().GetChildNodes(NodeType.Table, true))
        {
            tablesByText[table.GetText()] = table;
        }
        foreach (Table table2 in settings.GetRevised().GetChildNodes(NodeType.Table, true))
        {
            string text = table2.GetText();
            bool flag = tablesByText.ContainsKey(text);
            if (flag)
            {
                Table table3 = tablesByText[text];
                bool enabled = DebugTrace.Enabled;
                if (enabled)
                {
                    string text2 = DebugTrace.EscapeString(text);
                    // The logged text is cut to 30 escaped characters plus a looked-up suffix.
                    DebugTrace.WriteLog(string.Format(StringTable2.Lookup(-2076782946), new object[]
                    {
                        table3,
                        table2,
                        (text2.Length > 30) ? (text2.Substring(0, 30) + StringTable2.Lookup(-2076746653)) : text2
                    }));
                }
                bool flag2 = !settings.TableTextIds.ContainsKey(text);
                if (flag2)
                {
                    settings.TableTextIds[text] = settings.TableTextIds.GetCount() + 1;
                }
            }
        }
        DebugTrace.DecreaseIndent();
    }

    /// <summary>
    /// For each deletion/insertion pair, the shared trimmed text is extended forward while both
    /// group texts keep agreeing. Matches longer than 10 characters are split into node ranges,
    /// relabelled as move-from and move-to, and joined by move markers.
    /// </summary>
    private static void DetectMoves(Document document)
    {
        foreach (RevisionPair revisionPair in DocumentMerger.FindMovePairs(document))
        {
            RevisionGroup revisionGroup = (RevisionGroup)revisionPair.GetFirst();
            RevisionGroup revisionGroup2 = (RevisionGroup)revisionPair.GetSecond();
            string text = DocumentMerger.GetMatchText(revisionGroup);
            int num = text.Length;
            // IndexOf takes the first occurrence, and characters trimmed from the front are never
            // part of the move.
            int num2 = revisionGroup.Text.IndexOf(text, StringComparison.Ordinal);
            int num3 = revisionGroup2.Text.IndexOf(text, StringComparison.Ordinal);
            while (num2 + num < revisionGroup.Text.Length)
            {
                int num4 = num3 + num;
                if (num4 >= revisionGroup2.Text.Length || revisionGroup.Text[num2 + num] != revisionGroup2.Text[num4])
                {
                    break;
                }
                num++;
            }
            // Example: "Hello" (5) followed by ". " in both groups reaches 7, so the pair is
            // skipped; "Hello world" (11) qualifies as it stands.
            bool flag = num <= 10;
            if (!flag)
            {
                NodeRange range = DocumentMerger.CreateRange(revisionGroup.GetNodes(), num2, num);
                DocumentMerger.MarkAsMove(revisionGroup, range, document.GetRevisionInfo());
                NodeRange range2 = DocumentMerger.CreateRange(revisionGroup2.GetNodes(), num3, num);
                DocumentMerger.MarkAsMove(revisionGroup2, range2, document.GetRevisionInfo());
                MoveRangeHelper.InsertMoveMarkers(range2, range, document.GetRevisionInfo().GetAuthor(), document.GetRevisionInfo().GetDate());
            }
        }
        document.Revisions.Refresh();
    }

    /// <summary>
    /// Pairs groups whose trimmed text is identical, keeping only groups made of paragraphs and
    /// inline nodes. When several deletions share a text, the last one enumerated wins. Several
    /// insertions can pair with that same deletion.
    /// </summary>
    private static List<RevisionPair> FindMovePairs(Document document)
    {
        Dictionary<string, RevisionGroup> dictionary = new Dictionary<string, RevisionGroup>();
        List<RevisionPair> list = new List<RevisionPair>();
        using (IEnumerator<RevisionGroup> enumerator = document.Revisions.Groups.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                RevisionGroup revisionGroup = enumerator.Current;
                string key = DocumentMerger.GetMatchText(revisionGroup);
                bool flag = revisionGroup.RevisionType == RevisionType.Deletion && DocumentMerger.HasOnlyInlineNodes(revisionGroup);
                if (flag)
                {
                    dictionary[key] = revisionGroup;
                }
            }
        }
        foreach (RevisionGroup revisionGroup2 in document.Revisions.Groups)
        {
            string key2 = DocumentMerger.GetMatchText(revisionGroup2);
            bool flag2 = revisionGroup2.RevisionType == RevisionType.Insertion && DocumentMerger.HasOnlyInlineNodes(revisionGroup2) && dictionary.ContainsKey(key2);
            if (flag2)
            {
                list.Add(new RevisionPair(dictionary[key2], revisionGroup2));
            }
        }
        return list;
    }

    private static string GetMatchText(RevisionGroup group)
    {
        return group.Text.Trim(new char[] { ' ', '.', '\r' });
    }

    /// <summary>
    /// From the range start through the range end inclusive, each node with font properties loses
    /// its revisionKey attribute and gets a MoveTo or MoveFrom CopyableNode under moveKey.
    /// Insertions use 14/15 and deletions 12/13.
    /// </summary>
    private static void MarkAsMove(RevisionGroup group, NodeRange range, ListFormat2 revisionInfo)
    {
        int revisionKey = (group.RevisionType == RevisionType.Insertion) ? 14 : 12;
        int moveKey = (group.RevisionType == RevisionType.Insertion) ? 15 : 13;
        ChangeKind changeKind = (group.RevisionType == RevisionType.Insertion) ? ChangeKind.MoveTo : ChangeKind.MoveFrom;
        bool flag = false;
        foreach (Node node in group.GetNodes())
        {
            bool flag2 = !flag && node != range.StartPoint().GetNode();
            if (!flag2)
            {
                flag = true;
                FontProperties fontProperties = DocumentMerger.GetFontProperties(node);
                bool flag3 = fontProperties != null;
                if (flag3)
                {
                    fontProperties.Remove(revisionKey);
                    CopyableNode v = new CopyableNode(changeKind, revisionInfo.GetAuthor(), revisionInfo.GetDate());
                    fontProperties.SetAttribute(moveKey, v);
                }
                bool flag4 = node == range.EndPoint().GetNode();
                if (flag4)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Finds the nodes spanning [start, start+length) in the concatenated node text, splitting a
    /// Run where a boundary falls inside it. Example: "ab", "cdef", "gh" with start 3 and length 4:
    /// "cdef" is split at 1 and becomes the start, and "gh" is split at 1 and becomes the end. A
    /// boundary inside a non-Run node makes the cast throw.
    /// </summary>
    private static NodeRange CreateRange(List<Node> nodes, int start, int length)
    {
        Node from = null;
        Node to = null;
        int num = 0;
        int num2 = start + length;
        foreach (Node node in nodes)
        {
            string text = node.IsComposite ? ((CompositeNode)node).GetInnerText() : node.GetText();
            bool flag = from == null && num == start;
            if (flag)
            {
                from = node;
            }
            bool flag2 = to == null && num + text.Length == num2;
            if (flag2)
            {
                to = node;
            }
            flag2 = (from == null && num + text.Length > start);
            if (flag2)
            {
                Run run = (Run)node;
                run.SplitStart(start - num);
                from = run;
            }
            flag2 = (to == null && num + text.Length > num2);
            if (flag2)
            {
                Run run2 = (Run)node;
                run2.SplitEnd(start + length - num);
                to = run2;
            }
            num += text.Length;
        }
        return new NodeRange(from, to);
    }

    /// <summary>
    /// Relies on NodeType order: Run through FieldEnd counts as inline. An empty group returns
    /// true.
    /// </summary>
    private static bool HasOnlyInlineNodes(RevisionGroup group)
    {
        using (IEnumerator<Node> enumerator = group.GetNodes().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Node node = enumerator.Current;
                NodeType nodeType = node.NodeType;
                bool flag = nodeType != NodeType.Paragraph && (nodeType < NodeType.Run || nodeType > NodeType.FieldEnd);
                if (flag)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Any other node type yields null, which MarkAsMove skips.
    /// </summary>
    private static FontProperties GetFontProperties(Node node)
    {
        NodeType nodeType = node.NodeType;
        if (nodeType != NodeType.Paragraph)
        {
            if (nodeType >= NodeType.Run && nodeType <= NodeType.FieldEnd)
            {
                return ((Inline)node).GetFontProperties();
            }
        }
        else
        {
            return ((Paragraph)node).GetBreakFontProperties();
        }
        return null;
    }

    /// <summary>
    /// One upper-case GUID string goes to every mapped tag with an empty store item id while a
    /// custom XML part exists under the empty id. That part then takes the same id, so the tags and
    /// the part still match.
    /// </summary>
    private static void FixStoreItemIds(Document document)
    {
        string text = string.Empty;
        foreach (StructuredDocumentTag structuredDocumentTag in document.GetChildNodes(NodeType.StructuredDocumentTag, true))
        {
            bool isMapped = structuredDocumentTag.XmlMapping.IsMapped;
            if (isMapped)
            {
                CustomXmlPart byId = document.CustomXmlParts.GetById(structuredDocumentTag.XmlMapping.StoreItemId);
                bool flag = string.IsNullOrEmpty(structuredDocumentTag.XmlMapping.StoreItemId) && byId != null;
                if (flag)
                {
                    bool flag2 = string.IsNullOrEmpty(text);
                    if (flag2)
                    {
                        text = GuidFactory.NewGuid().ToString().ToUpper();
                    }
                    structuredDocumentTag.XmlMapping.SetStoreItemId(text);
                }
            }
        }
        bool flag3 = !string.IsNullOrEmpty(text);
        if (flag3)
        {
            document.CustomXmlParts.GetById(string.Empty).Id = text;
        }
    }

    private readonly ComparerOptions settings;

    /// <summary>
    /// Headers then footers, in the order the section walk visits them.
    /// </summary>
    private static readonly HeaderFooterType[] HeaderFooterTypes = new HeaderFooterType[]
    {
        HeaderFooterType.HeaderPrimary,
        HeaderFooterType.HeaderFirst,
        HeaderFooterType.HeaderEven,
        HeaderFooterType.FooterPrimary,
        HeaderFooterType.FooterFirst,
        HeaderFooterType.FooterEven
    };
}
