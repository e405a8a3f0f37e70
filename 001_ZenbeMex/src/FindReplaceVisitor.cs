using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Replacing;

/// <summary>
/// Performs a visiting pass for find and replace.
/// </summary>
internal sealed partial class FindReplaceVisitor : DocumentVisitor
{
    /// <summary>
    /// Plain text is escaped into a regex first, so both overloads share the same anchor trimming
    /// and validation.
    /// </summary>
    internal FindReplaceVisitor(Node containerNode, string pattern, string replacement, FindReplaceOptions options)
        : this(containerNode, CreateRegexForSimpleFind(pattern, options), replacement, options)
    {
    }

    internal FindReplaceVisitor(NodeRange fragment, string pattern, string replacement, FindReplaceOptions options)
        : this(fragment, CreateRegexForSimpleFind(pattern, options), replacement, options)
    {
    }

    internal FindReplaceVisitor(Node containerNode, Regex pattern, string replacement, FindReplaceOptions options)
    {
        mOptions = options;

        mNodeContainer = containerNode;
        mDoc = containerNode.Document;

        // The pattern is rebuilt after escape sequences such as &p and &b become break markers, so
        // the regex matches the marker characters held in the text buffer.
        string trimmedPattern = TrimAnchorCharacters(pattern.ToString());
        // A pattern that is not valid after trimming is rejected here, before any node is touched.
        if (!StringHelper.IsValid(trimmedPattern))
            throw new ArgumentException(StringTable2.Lookup(-2076686663));

        // Options and match timeout are carried over from the caller's regex, so case and
        // multiline settings still apply to the rebuilt pattern.
        mRegex = new Regex(trimmedPattern, pattern.Options, pattern.MatchTimeout);

        // The replacement takes the same escapes, so &p in it inserts a paragraph break rather
        // than literal text.
        mReplacement = TrimAnchorCharacters(replacement);
    }

    internal FindReplaceVisitor(NodeRange fragment, Regex pattern, string replacement, FindReplaceOptions options)
    {
        mOptions = options;

        mFragment = fragment;
        mDoc = fragment.GetDocument();

        string trimmedPattern = TrimAnchorCharacters(pattern.ToString());
        if (!StringHelper.IsValid(trimmedPattern))
            throw new ArgumentException(StringTable2.Lookup(-2076686663));

        mRegex = new Regex(trimmedPattern, pattern.Options, pattern.MatchTimeout);

        mReplacement = TrimAnchorCharacters(replacement);
    }

    /// <summary>
    /// Finds and replaces text in the node that was specified when the object was constructed.
    /// </summary>
    internal int ReplaceInStory()
    {
        // The update scope is created inside the document scope, and the finally block disposes
        // the document scope last, after the update scope.
        DocumentScope ctx = new DocumentScope(mDoc, UpdateFlags.Collapse);

        try
        {
            using (DocumentUpdateScope.Create(mDoc))
                return ReplaceInStory(mNodeContainer);
        }
        finally
        {
            ((IDisposable)ctx).Dispose();
        }
    }

    /// <summary>
    /// Reorders the list in place. Nodes before the first header or footer keep their order. After
    /// that, each section's headers and footers come first as a group, followed by the other nodes
    /// collected for that section.
    /// </summary>
    internal static void SortHeaderFooterNodes(List<Node> fragment)
    {
        List<Node> source = new List<Node>();
        source.AddRange(fragment);
        // The list is cleared and then refilled from the copy, so the caller's list object is
        // reused.
        fragment.Clear();

        List<Node> headerFooters = new List<Node>();
        Section currentSection = null;
        int sectionStart = -1;

        // For proper replacement backwards, we need to add the HeaderFooters grouped together. This is done
        // by section, the different page headerFooters (first, odd and even pages) grouped together and orderer in correct
        // order (first, odd, even or even, odd, first based on the DifferentFirstPageHeaderFooter for the section they belong to)
        for (int i = 0; i < source.Count; ++i)
        {
            Node node = source[i];

            // Find header or footer. They are added in the order they appear in document.
            if (node.NodeType == NodeType.HeaderFooter)
            {
                HeaderFooter hdrftr = (HeaderFooter)node;

                // Add all collected headers or footers if we hit a different section
                if (currentSection != null && hdrftr.ParentSection != currentSection)
                {
                    headerFooters.Sort(new HeaderFooterComparer(currentSection.PageSetup.DifferentFirstPageHeaderFooter));
                    fragment.AddRange(headerFooters);

                    FlattenRange(source, sectionStart + 1, i - 1, fragment, NodeType.HeaderFooter);

                    headerFooters.Clear();
                    // This header or footer starts the new group, so flattening for it begins at
                    // the next index.
                    sectionStart = i;
                }
                else if (sectionStart < 0)
                    sectionStart = i;

                headerFooters.Add(hdrftr);
                currentSection = hdrftr.ParentSection;
            }

            // Only nodes seen before any header or footer are added here. Later nodes are added by
            // FlattenRange, which keeps them from being added twice.
            if (currentSection == null)
                fragment.Add(node);
        }

        // The last section has no following section to trigger its flush, so it is flushed here,
        // running through to the end of the source list.
        if (headerFooters.Count > 0)
        {
            // The headers and footers of the last section are added as well.
            headerFooters.Sort(new HeaderFooterComparer(currentSection.PageSetup.DifferentFirstPageHeaderFooter));
            fragment.AddRange(headerFooters);

            FlattenRange(source, sectionStart + 1, source.Count - 1, fragment, NodeType.HeaderFooter);
        }
    }

    private int ReplaceInStory(Node node)
    {
        // Mapped XML data is updated before the text in the tag's nodes is replaced.
        if (node != null && !mOptions.IgnoreStructuredDocumentTags &&
            node.NodeType == NodeType.StructuredDocumentTag)
        {
            StructuredDocumentTag sdtNode = (StructuredDocumentTag)node;
            StructuredTagHelpers.ReplaceInXmlMapping(sdtNode, mRegex, mReplacement);
        }

        // A fragment limits collection to the node range. Otherwise the whole node is collected.
        mFindReplaceTextAccessor = mFragment == null ? new ReplaceNodeCollector(node, mOptions) : new ReplaceNodeCollector(mFragment, node, mOptions);

        int count = 0;

        // An empty buffer skips matching, but collected child stories are still processed below.
        if (mFindReplaceTextAccessor.TextBuffer().Length() != 0)
        {
            // With Multiline and an anchor in the pattern, each line is matched on its own, so ^
            // and $ bind to the line limits tracked by the position tracker.
            if (IsMultiline() && mRegex.ToString().IndexOfAny(regexAnchorCharacters) != -1)
            {
                // We need to find matches in the beginning of the lines, so each line is searched separately.
                int startIndex = 0;
                for (int i = 0; i < mFindReplaceTextAccessor.PositionTracker().Count(); ++i)
                {
                    int scopeEnd = mFindReplaceTextAccessor.PositionTracker()[i];
                    // The length includes the scope end. For example, with a start of 0 and an end
                    // of 9, ten characters are searched.
                    string accessorText = mFindReplaceTextAccessor.TextBuffer().GetText(startIndex, scopeEnd - startIndex + 1);

                    count += FindReplaceAccessor(accessorText, startIndex);
                    startIndex = scopeEnd + 1; // Offset start index by one to hop over the current scopeEnd
                }
            }
            else
            {
                count = FindReplaceAccessor(mFindReplaceTextAccessor.TextBuffer().GetText(), 0);
            }
        }

        // Process the collected nodes, recursively.
        if (mFindReplaceTextAccessor.CollectedNodes().Count != 0)
        {
            // Child stories are searched after the main text has been replaced, each with a new
            // collector.
            List<Node> nodesToProcess = mFindReplaceTextAccessor.CollectedNodes();

            SortHeaderFooterNodes(nodesToProcess);

            foreach (Node thisNode in nodesToProcess)
                count += ReplaceInStory(thisNode);
        }

        return count;
    }

    /// <summary>
    /// Finds and replaces in the given text.
    /// </summary>
    /// <param name="text">The string to search in.</param>
    /// <param name="scopeOffset">The offset of the scope start to the whole accessor text start.</param>
    private int FindReplaceAccessor(string text, int scopeOffset)
    {
        // All matches are found before any edit. With backward direction, the later matches are
        // replaced first, so the indexes of the earlier ones stay valid.
        MatchCollection matches = mRegex.Matches(text);
        int i, length, counter;

        // Selecting the direction of our index iteration. Iteration doesn't depends on Regex.RightToLeft.
        int indexIteration = IsForward() ? 1 : -1;
        // A forward pass edits the buffer before later matches run. This depends on the collector
        // keeping the global indexes in line after each replace.
        i = IsForward() ? 0 : matches.Count - 1;
        length = matches.Count;
        counter = 0;

        while (length > 0)
        {
            ReplaceAction action = ReplaceAction.Replace;
            string replacement = mReplacement;
            // Match indexes are local to the searched line, so the scope offset turns them into
            // buffer indexes.
            int matchIndex = matches[i].Index + scopeOffset;

            if (IsFindWholeWordsOnly() && (CheckIfCharacterAdjacent(matches[i], scopeOffset) == false))
                action = ReplaceAction.Skip;

            if (GetReplacingCallback() != null && action == ReplaceAction.Replace)
            {
                Node nodeStart = mFindReplaceTextAccessor.IndexToNode(matchIndex);
                // The callback gets the offset inside the start node, not the global index.
                int nodeStartIndex = matchIndex - mFindReplaceTextAccessor.IndexToNodeScopeStart(matchIndex); // A local start for the nodeStart.
                int endIndex = matchIndex + matches[i].Length;
                Node nodeEnd = mFindReplaceTextAccessor.IndexToNode(endIndex);

                ReplacingArgs args = new ReplacingArgs(matches[i], nodeStartIndex, nodeStart, nodeEnd, mReplacement);
                action = GetReplacingCallback().Replacing(args);
                // The callback's replacement goes through escape trimming again, so it may also
                // use &p and similar escapes.
                replacement = TrimAnchorCharacters(args.Replacement);
            }

            // Stop ends the loop at once. Replacements already made are still counted.
            if (action == ReplaceAction.Stop)
                break;

            if (action != ReplaceAction.Skip)
            {
                // Substitutions such as $1 are expanded after the callback, so they also apply to
                // a replacement the callback set.
                if (IsUseSubstitutions())
                    replacement = matches[i].Result(replacement);

                // Replace may decline, for example when the match starts in a shape. Only
                // successful replacements are counted.
                if (Replace(replacement, matchIndex, matches[i].Length))
                    counter++;
            }

            length--;
            i += indexIteration;
        }

        return counter;
    }

    /// <summary>
    /// Verifies if the found result is standing "by his own", without characters around him.
    /// </summary>
    /// <param name="match">Match string to verificate.</param>
    private bool CheckIfCharacterAdjacent(Match match, int scopeOffset)
    {
        // The buffer neighbours are checked, not the neighbours within the line text. At the
        // buffer's start or end, a missing neighbour counts as a separator.
        int matchIndex = match.Index + scopeOffset;

        if (matchIndex > 0)
        {
            if (!IsWordSeparator(mFindReplaceTextAccessor.TextBuffer()[matchIndex - 1]))
                return false;
        }

        matchIndex += match.Length;

        int length = mFindReplaceTextAccessor.TextBuffer().Length();
        if (matchIndex < length)
        {
            if (!IsWordSeparator(mFindReplaceTextAccessor.TextBuffer()[matchIndex]))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Defines if the character is a valid word separator.
    /// </summary>
    private static bool IsWordSeparator(char c)
    {
        return (((c == ' ') || (c == '\t') ||
          (c == ParagraphBreakMarker) || (c == SectionBreakMarker) || (c == '\uE010') ||
          (c == ControlChar.ColumnBreakChar) || StringTable2.Lookup(-2076686648).Contains(c.ToString())));
    }

    /// <summary>
    /// Copies the nodes of the specified range that are not of the specified type into the target list.
    /// The end of the range is inclusive.
    /// </summary>
    private static void FlattenRange(List<Node> list, int start, int end, List<Node> target, NodeType type)
    {
        for (int i = start; i <= end; ++i)
        {
            if (list[i].NodeType != type)
                target.Add(list[i]);
        }
    }

    /// <summary>
    /// Replaces the matched text with the replacement.
    /// </summary>
    /// <param name="replacement">Trimmed replacement that should be inserted.</param>
    /// <param name="matchStart">Start index of the match.</param>
    /// <param name="matchLength">Length of the match.</param>
    private bool Replace(string replacement, int matchStart, int matchLength)
    {
        // Locate the node to start modifications at.
        Node nodeStart = mFindReplaceTextAccessor.IndexToNode(matchStart);

        // A match that starts at a shape is left unchanged and is not counted.
        if (nodeStart.NodeType == NodeType.Shape)
            return false; // Find/replace not implemented for shapes

        // Smart tags are unwrapped first, so the splitting and removal below work on runs that are
        // direct children of the paragraph.
        if (nodeStart.ParentNode is SmartTag)
            MoveNodeOutOfSmartTag(nodeStart);

        // Split the first run if the match begins in its middle.
        if (nodeStart.NodeType == NodeType.Run)
            PrepareReplaceSplitRun(matchStart, (Run)nodeStart);

        // Collect the formatting for the replacement.
        PrepareReplaceFormatting(matchStart);

        // The text is read again from the buffer, so the scope holds the actual break marker
        // characters that ReplaceDifferentRunsBatch handles.
        string scope = mFindReplaceTextAccessor.TextBuffer().GetText(matchStart, matchLength);
        int endIndex = matchStart + scope.Length;

        // Locate the node to end modifications at.
        Node nodeEnd = null;

        // For an empty match at index 0 there is no preceding node, so the null branch below is
        // taken.
        if (endIndex > 0)
            nodeEnd = mFindReplaceTextAccessor.IndexToNode(endIndex - 1);

        // When no end node is found, or it is detached, only a form field at the end index can
        // take the replacement. It is added as a run after the field, and nothing is removed.
        if ((nodeEnd == null) || (nodeEnd.ParentNode == null))
        {
            Node nodeToHandlePara = mFindReplaceTextAccessor.IndexToNode(endIndex);

            if (nodeToHandlePara == null || nodeToHandlePara.ParentNode == null)
                return false;

            if (nodeToHandlePara.GetNodeKind() == NodeKind5.FormField)
            {
                // The replacement is inserted as a new run after the form field.
                Run inserted = new Run(mDoc, replacement, ((Inline)nodeToHandlePara).GetRunProperties());
                nodeToHandlePara.InsertNextSibling(inserted);
                return true;
            }

            return false;
        }

        if (nodeEnd.NodeType == NodeType.Run)
        {
            // Split the last run if the match ends in its middle.
            PrepareReplaceSplitRun(endIndex, (Run)nodeEnd);
        }

        if (nodeEnd.ParentNode is SmartTag)
            MoveNodeOutOfSmartTag(nodeEnd);

        // The replacement is inserted after the match before the matched text is removed, so its
        // insertion point is not affected by the removal.
        InsertReplacement(endIndex, replacement);
        ReplaceDifferentRunsBatch(matchStart, scope);

        return true;
    }

    /// <summary>
    /// Splits the run in two if the specified index lands in its middle.
    /// </summary>
    /// <param name="matchIndex">Index to split at.</param>
    /// <param name="run">The run to split.</param>
    private void PrepareReplaceSplitRun(int matchIndex, Run run)
    {
        // The split happens only when the index falls strictly inside the run. Index 0 or the
        // run's length leaves it whole.
        int nodeStartIndex = mFindReplaceTextAccessor.IndexToNodeScopeStart(matchIndex);

        // See if we replace somewhere in the middle of the node and we need to split it into halves.
        int localNodeStart = matchIndex - nodeStartIndex;
        if ((localNodeStart <= 0) || (localNodeStart >= run.Text.Length))
            return;

        Run clone;

        using (new DocumentScope(mDoc))
            clone = run.Split(localNodeStart);

        // The collector is told about the split. The part before the split is registered at the
        // old start, and the original run becomes the node from the split point onward.
        mFindReplaceTextAccessor.InsertNode(nodeStartIndex, nodeStartIndex, clone);
        mFindReplaceTextAccessor.SetUnderlyingNode(nodeStartIndex + localNodeStart, run);
    }

    /// <summary>
    /// Collects the run and paragraph formatting that is applied to the replacement.
    /// </summary>
    /// <param name="matchIndex">Index of the matched text.</param>
    private void PrepareReplaceFormatting(int matchIndex)
    {
        // Formatting is reset for each match, so the properties of a previous match do not carry
        // over.
        mRunProperties.Clear();
        mParaProperties.Clear();

        Node prepNodeStart = mFindReplaceTextAccessor.IndexToNode(matchIndex);
        IParagraphSource source = prepNodeStart as IParagraphSource;

        if (source != null)
        {
            source.GetRunAttributes().CopyEntriesTo(mRunProperties);
            if (source.GetParentParagraph() != null)
                source.GetParentParagraph().GetParagraphAttributes().CopyEntriesTo(mParaProperties);
        }
        else if (NodeUtils.IsInlineLevelMarkup(prepNodeStart))
        {
            // Inline markup has no run attributes of its own, so the formatting comes from the
            // enclosing paragraph.
            Paragraph para = (Paragraph)prepNodeStart.GetAncestor(NodeType.Paragraph);
            if (para != null)
            {
                para.GetRunAttributes().CopyEntriesTo(mRunProperties);
                para.GetParagraphAttributes().CopyEntriesTo(mParaProperties);
            }
        }
        else if (prepNodeStart.NodeType == NodeType.Paragraph)
        {
            ((Paragraph)prepNodeStart).GetRunAttributes().CopyEntriesTo(mRunProperties);
            ((Paragraph)prepNodeStart).GetParagraphAttributes().CopyEntriesTo(mParaProperties);
        }

        if (mOptions == null)
            return;

        if (mOptions.GetFontAttributes() != null)
        {
            mOptions.GetFontAttributes().CopyEntriesTo(mRunProperties);
            // When the option attributes set key 160 but not key 500, key 500 is removed from the
            // formatting taken from the document. This keeps a value 500 from the source
            // overriding the option.
            if (mOptions.GetFontAttributes().ContainsKey(160) && !mOptions.GetFontAttributes().ContainsKey(500))
                mRunProperties.Remove(500);
        }

        if (mOptions.GetParagraphAttributes() != null)
            mOptions.GetParagraphAttributes().CopyEntriesTo(mParaProperties);
    }

    /// <summary>
    /// Inserts the replacement text after the node that precedes the specified index.
    /// </summary>
    /// <param name="index">Index to insert at.</param>
    /// <param name="replacement">Replacement expression.</param>
    private void InsertReplacement(int index, string replacement)
    {
        // Inserts after the node holding the match's last character, so each new run or break
        // follows the one before it.
        Node node = mFindReplaceTextAccessor.IndexToNode(index - 1);
        StringBuilder builder = new StringBuilder(replacement.Length);

        for (int i = 0; i < replacement.Length; ++i)
        {
            char newChar = replacement[i];
            // Break markers split the replacement. Text before a marker becomes a run, then the
            // break goes in. Markers with no break handler are dropped.
            if (IsControlChar(newChar))
            {
                if (builder.Length > 0)
                {
                    node = InsertRun(node, builder.ToString(), index);
                    builder.Length = 0;
                }

                node = InsertBreak(node, newChar);
            }
            else
                builder.Append(newChar);
        }

        if (builder.Length > 0)
            InsertRun(node, builder.ToString(), index);
    }

    /// <summary>
    /// Inserts a break for the specified control character after the node.
    /// </summary>
    private Node InsertBreak(Node node, char newChar)
    {
        switch (newChar)
        {
            case ParagraphBreakMarker:
                return InsertParagraphBreak(node);
            case SectionBreakMarker:
                return InsertSectionBreak(node);
            default:
                return node;
        }
    }

    /// <summary>
    /// Returns true if the text consists of right-to-left characters and whitespace only,
    /// with at least one right-to-left character.
    /// </summary>
    private static bool IsRightToLeftText(string text)
    {
        // Empty or whitespace-only text returns false.
        bool hasRightToLeft = false;

        foreach (char c in text)
        {
            BidiClass bidiClass = BidiClassifier.GetBidiClass(c);
            bool isRightToLeft = bidiClass == BidiClass.RightToLeft || bidiClass == BidiClass.ArabicLetter;
            hasRightToLeft |= isRightToLeft;

            if (!isRightToLeft && !char.IsWhiteSpace(c))
                return false;
        }

        return hasRightToLeft;
    }

    /// <summary>
    /// Removes a paragraph break by merging the paragraph into the following one.
    /// </summary>
    private void ReplaceWithParagraphBreak(Node node)
    {
        Paragraph curPara = (Paragraph)node;

        // When lists are in use, only a range end marker is added, and the paragraphs are not
        // merged.
        if (mDoc.CheckIfListsUsed())
        {
            ListFormat2 listFormat = mDoc.GetListCollection().CreateListFormat();
            MoveRangeHelper.AddRangeEndMarker(curPara, listFormat);

            return;
        }

        // If SmartParagraphBreakReplacement is specified, the next paragraph in the document is used,
        // otherwise the node following the current paragraph.
        Paragraph nextPara = mOptions.SmartParagraphBreakReplacement ? (Paragraph)curPara.GetNextNodeOfType(curPara.Document, NodeType.Paragraph) :
                                       node.GetNextNode() as Paragraph;

        if (nextPara == null)
            return;

        // Nodes between this paragraph and the next one, such as tables, are moved to the start of
        // the next paragraph first. The current paragraph's content is then placed in front of
        // them.
        Node nextOfNextPara = node.GetNextNode();
        if (curPara.NextSibling != nextOfNextPara)
        {
            nextPara.InsertRangeBefore(curPara.NextSibling, nextOfNextPara.PreviousSibling, nextPara.FirstChild);
        }

        // Move the content of the current paragraph to the start of the next paragraph.
        nextPara.InsertRangeBefore(curPara.FirstChild, null, nextPara.FirstChild);
        curPara.Remove();
    }

    /// <summary>
    /// Removes a section break by merging the section into the following one.
    /// </summary>
    private void ReplaceWithSectionBreakNewPage(Node node)
    {
        Paragraph curPara = (Paragraph)node;
        Section curSection = (Section)curPara.GetAncestor(NodeType.Section);
        // Assumes a following section exists. For the last section, the cast gives null and the
        // next line throws.
        Section nextSection = (Section)curSection.NextSibling;

        // Move everything from current section to the following section.
        nextSection.Body.InsertRangeBefore(curSection.Body.FirstChild, null, nextSection.Body.FirstChild);
        curSection.Remove();

        // After the sections merge, the paragraph whose break was matched is merged as a paragraph
        // break as well.
        ReplaceWithParagraphBreak(curPara);
    }

    /// <summary>
    /// Recursively moves the node out of the smart tag. Assumes the node is inside a smart tag!
    /// </summary>
    private static void MoveNodeOutOfSmartTag(Node node)
    {
        // Simply move our nodes out of the smart tag to make them accessible by the regex.
        while (node.ParentNode.NodeType != NodeType.Paragraph)
        {
            CompositeNode smartTag = node.ParentNode;
            smartTag.ParentNode.InsertRangeBefore(smartTag.FirstChild, null, smartTag.NextSibling);
            smartTag.Remove();
        }
    }

    private static bool IsOutsideInlineSdt(Node node)
    {
        Node parent = node.ParentNode;

        while (parent != null)
        {
            if (parent.NodeType == NodeType.StructuredDocumentTag &&
                ((StructuredDocumentTag)parent).Level == MarkupLevel.Inline)
                return false;

            parent = parent.ParentNode;
        }

        return true;
    }

    private static bool IsSupportedReplacementContainer(Node node)
    {
        Node parent = node.ParentNode;

        while (parent != null)
        {
            switch (parent.NodeType)
            {
                case NodeType.HeaderFooter:
                case NodeType.Cell:
                case NodeType.GroupShape:
                case NodeType.Shape:
                case NodeType.Comment:
                case NodeType.StructuredDocumentTag:
                    return false;
                default:
                    break;
            }

            parent = parent.ParentNode;
        }

        return true;
    }

    /// <summary>
    /// Removes the matched text that starts at the specified global index.
    /// </summary>
    private void ReplaceDifferentRunsBatch(int globalIndex, string scope)
    {
        StringBuilder builder = new StringBuilder(scope.Length);
        int currentCharIndex = globalIndex;

        // Text between break markers is removed as one run range, and each marker is removed as a
        // paragraph or section merge. The index moves past each marker by one.
        for (int i = 0; i < scope.Length; ++i)
        {
            char newChar = scope[i];
            if (IsControlChar(newChar))
            {
                if (builder.Length > 0)
                    ReplaceDifferentRuns(currentCharIndex, builder.Length);

                ReplaceDifferentRuns(currentCharIndex + builder.Length, newChar);

                currentCharIndex += builder.Length + 1;
                builder.Length = 0;
            }
            else
                builder.Append(newChar);
        }

        if (builder.Length > 0)
        {
            ReplaceDifferentRuns(currentCharIndex, builder.Length);
        }
    }

    /// <summary>
    /// Removes the specified number of characters from the runs starting at the index,
    /// splitting the last run where needed.
    /// </summary>
    /// <param name="globalIndex">Index in accessor to start deletion at.</param>
    /// <param name="count">Number of chars to remove.</param>
    private void ReplaceDifferentRuns(int globalIndex, int count)
    {
        Run curNode;
        UniqueSet<StructuredDocumentTag> editedSdts = new UniqueSet<StructuredDocumentTag>();

        int removed = count;
        while (removed > 0)
        {
            // Every index in the deleted span is assumed to map to a Run. Any other node type
            // makes the cast throw.
            curNode = (Run)mFindReplaceTextAccessor.IndexToNode(globalIndex);

            // Only runs under XML-mapped tags are recorded. Their bound data is set again after
            // the text is deleted.
            if (mOptions.IgnoreStructuredDocumentTags)
            {
                // Store the parent SDT for later as its mapped data will be changed.
                StructuredDocumentTag parentSdt = (StructuredDocumentTag)curNode.GetAncestor(NodeType.StructuredDocumentTag);

                if (parentSdt != null && parentSdt.XmlMapping.IsMapped)
                    editedSdts.Add(parentSdt);
            }

            // A whole run is consumed when the remaining count covers it. The global index moves
            // on by the run's length so the next run can be looked up.
            if (curNode.GetTextLength() <= removed)
            {
                removed -= curNode.GetTextLength();
                globalIndex += curNode.GetTextLength();

                curNode.Text = string.Empty;

                // Remove the node
                SmartTag parent = curNode.ParentNode as SmartTag;

                curNode.Remove();

                // A smart tag left with no children is removed as well.
                if (parent != null && parent.Count == 0)
                    parent.Remove();
            }
            else
            {
                // Otherwise the node will not be removed and remaining text replaced
                if (curNode.ParentNode is SmartTag)
                    MoveNodeOutOfSmartTag(curNode);

                Run clonedRun;
                using (new DocumentScope(mDoc))
                    clonedRun = curNode.Split(removed);

                mFindReplaceTextAccessor.InsertNode(globalIndex, globalIndex, clonedRun);
                mFindReplaceTextAccessor.SetUnderlyingNode(globalIndex + removed, curNode);

                // After the collector has been updated, the front part is removed, which deletes
                // the last part of the match.
                clonedRun.Remove();

                removed = 0;
            }
        }

        // Refresh the mapped data of all SDTs affected by the removal.
        foreach (StructuredDocumentTag sdt in editedSdts)
        {
            string updatedText = sdt.GetText();

            // A mapped tag that is left empty is removed. Otherwise its bound XML takes the new
            // text.
            if (updatedText.Length == 0)
                sdt.Remove();
            else
                sdt.XmlMapping.SetValue(updatedText);
        }
    }

    /// <summary>
    /// Removes the break that is represented by the control character at the specified index.
    /// </summary>
    /// <param name="index">Index in Global Buffer</param>
    /// <param name="newChar">The removed control character.</param>
    private void ReplaceDifferentRuns(int index, char newChar)
    {
        Node curNode = mFindReplaceTextAccessor.IndexToNode(index);

        switch (newChar)
        {
            case ParagraphBreakMarker:
                ReplaceWithParagraphBreak(curNode);
                break;
            case SectionBreakMarker:
                ReplaceWithSectionBreakNewPage(curNode);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns true if the character is a break marker that is handled separately from text.
    /// </summary>
    private static bool IsControlChar(char c)
    {
        switch (c)
        {
            case ParagraphBreakMarker:
            case SectionBreakMarker:
            case '\uE010':
            case '\uE019':
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Replaces the escape sequences (&amp;b, &amp;l, &amp;m, &amp;p and &amp;&amp;) with the characters they stand for.
    /// </summary>
    private static string TrimAnchorCharacters(string value)
    {
        // && gives one &. The letters b, l, m and p after & give section, line, page and paragraph
        // breaks. An & before any other character, or at the end, stays literal.
        bool escaped = false;
        StringBuilder sb = new StringBuilder();

        foreach (char c in value)
        {
            switch (c)
            {
                case '&':
                    if (escaped)
                        sb.Append('&');
                    escaped = !escaped;

                    continue;
                case 'b':
                case 'l':
                case 'm':
                case 'p':
                    sb.Append(escaped ? GetControlChar(c) : c);
                    escaped = false;

                    continue;
                default:
                    break;
            }

            if (escaped)
                sb.Append('&');

            sb.Append(c);
            escaped = false;
        }

        if (escaped)
            sb.Append('&');

        return sb.ToString();
    }

    /// <summary>
    /// Matches the given character to a ControlChar.
    /// </summary>
    private static char GetControlChar(char value)
    {
        switch (value)
        {
            case 'b':
                return SectionBreakMarker;
            case 'p':
                return ParagraphBreakMarker;
            case 'm':
                return ControlChar.PageBreakChar;
            case 'l':
                return ControlChar.LineBreakChar;
            case '&':
                return '&';
            default:
                return value;
        }
    }

    /// <summary>
    /// Creates a RegEx from a plain search string by escaping the reserved characters.
    /// </summary>
    private static Regex CreateRegexForSimpleFind(string value, FindReplaceOptions options)
    {
        // Regex.Escape leaves & alone, so the Replace has no effect on its output. A single & in
        // plain text therefore still goes through escape trimming.
        string pattern = Regex.Escape(value).Replace(@"\&", @"&&");
        // The case option is the only one taken from the settings. The timeout is the regex
        // default.
        RegexOptions regOptions = options.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;

        return new Regex(pattern, regOptions);
    }

    private IReplacingCallback GetReplacingCallback()
    {
        if (mOptions == null)
            return null;

        return mOptions.ReplacingCallback;
    }

    private bool IsForward()
    {
        // A missing options object counts as forward search with no callback, whole-word or
        // substitution handling.
        return mOptions == null || mOptions.Direction == FindReplaceDirection.Forward;
    }

    private bool IsFindWholeWordsOnly()
    {
        return mOptions != null && mOptions.FindWholeWordsOnly;
    }

    private bool IsUseSubstitutions()
    {
        return mOptions != null && mOptions.UseSubstitutions;
    }

    private bool IsMultiline()
    {
        return mRegex != null && (mRegex.Options & RegexOptions.Multiline) != 0;
    }

    private ReplaceNodeCollector mFindReplaceTextAccessor;

    private readonly DocumentBase mDoc;

    private readonly Node mNodeContainer;
    private readonly NodeRange mFragment;
    private readonly string mReplacement;
    private readonly Regex mRegex;
    private readonly FindReplaceOptions mOptions;

    private readonly FontProperties mRunProperties = new FontProperties();
    private readonly ParagraphFormatData2 mParaProperties = new ParagraphFormatData2();

    private static readonly char[] regexAnchorCharacters = { '^', '$' };

    internal static bool legacyMode = false;

    /// <summary>
    /// These private markers stand for paragraph and section breaks in the buffer and the
    /// replacement. IsControlChar and IsWordSeparator check for them.
    /// </summary>
    private const char ParagraphBreakMarker = '\uE00D';
    private const char SectionBreakMarker = '\uE00F';

    #region Helper class

    /// <summary>
    /// Used to sort headers and footers in correct order for find and replace.
    /// </summary>
    private sealed partial class HeaderFooterComparer : IComparer<Node>
    {
        private readonly bool mDifferentFirstPageHeaderFooter;

        internal HeaderFooterComparer(bool differentFirstPageHeaderFooter)
        {
            mDifferentFirstPageHeaderFooter = differentFirstPageHeaderFooter;
        }

        public int Compare(Node x, Node y)
        {
            HeaderFooter a = x as HeaderFooter;
            HeaderFooter b = y as HeaderFooter;

            if (a == null || b == null)
                throw new InvalidOperationException("The input should contain only nodes of type Node.");

            // GetNodeTypeIndex decides the group order. The section's different-first-page setting
            // is stored for use in that ordering.
            return GetNodeTypeIndex(a) - GetNodeTypeIndex(b);
        }
    }

    #endregion
}
