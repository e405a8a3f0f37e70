internal sealed partial class RevisionTracker2 {
    /// <summary>
    /// Groups in creation order; Flush walks this list.
    /// </summary>
    private readonly System.Collections.Generic.List<RevisionGroup> groups;
    /// <summary>
    /// The same groups keyed by RevisionEntry.GetKey, so each key has at most one group.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<object, RevisionGroup> groupsByKey;
    private readonly CommandRequest request;
    internal RevisionTracker2(CommandRequest request) {
        this.request =
           request;
        groups = new System.Collections.Generic.List<RevisionGroup>();
        groupsByKey = new System.Collections.Generic.Dictionary<object, RevisionGroup>();
    }

    /// <summary>
    /// Adds the entry to its key's group, creating the group and registering the key with the
    /// request the first time that key appears.
    /// </summary>
    internal void Record(object target, MemberRef kind, bool mark, object tag) {
        RevisionEntry entry =
           new RevisionEntry(target, kind, tag, request);
        RevisionGroup group;
        if (groupsByKey.TryGetValue(entry.GetKey(), out group)) {
            Append(group, entry, mark);
            return;
        }

        AddNew(entry, mark);
    }

    internal void Flush() {
        // Groups are sorted last-created first, then both collections are cleared so the next
        // batch starts empty.
        for (int i = groups.Count - 1; i >= 0; i-- ) {
            SortByPosition(groups [i ]);
        }

        groups.Clear();
        groupsByKey.Clear();
    }

    private void AddNew(RevisionEntry entry, bool mark) {
        object key =
           entry.GetKey();
        request.Register(key);
        RevisionGroup group =
           new RevisionGroup(key);
        group.Add(entry, mark);
        groupsByKey.Add(key, group);
        groups.Add(group);
    }

    private static void Append(RevisionGroup group, RevisionEntry entry, bool mark) {
        RevisionEntry last =
           group.GetLast();
        // Two consecutive entries with equal values in one group are rejected; object.Equals also
        // counts two null values as equal, so that throws too.
        if (last != null && object.Equals(entry.GetValue(), last.GetValue())) {
            throw new System.InvalidOperationException(StringTable.GetString(1247187287 ));
        }

        group.Add(entry, mark);
    }

    /// <summary>
    /// Re-links the same node objects after Clear, ordered by paragraph index then offset;
    /// List.Sort is not stable, so entries at equal positions may swap.
    /// </summary>
    private static void SortByPosition(System.Collections.Generic.LinkedList<RevisionEntry> entries) {
        System.Collections.Generic.List<System.Collections.Generic.LinkedListNode<RevisionEntry>> nodes =
           new System.Collections.Generic.List<System.Collections.Generic.LinkedListNode<RevisionEntry>>(entries.Count);
        for (System.Collections.Generic.LinkedListNode<RevisionEntry> node = entries.First;
            node != null;
            node =
                node.Next) {
            nodes.Add(node);
        }

        nodes.Sort(new RevisionTracker2.NodeOrderComparer());
        entries.Clear();
        foreach (System.Collections.Generic.LinkedListNode<RevisionEntry> node in nodes) {
            entries.AddLast(node);
        }
    }

    /// <summary>
    /// True when entries from start onward add up to exactly totalLength, each beginning where the
    /// run so far ends and equivalent to the first by paragraph. E.g. offset 10 length 3 then
    /// offset 13 length 2 matches a total of 5, while a total of 4 fails because 5 overshoots.
    /// </summary>
    private static bool IsContiguousRun(System.Collections.Generic.LinkedListNode<RevisionEntry> start, int totalLength) {
        RevisionEntry first =
           start.Value;
        int length =
           first.GetLength();
        for (System.Collections.Generic.LinkedListNode<RevisionEntry> node = start.Next;
            node != null && length < totalLength;
            node =
                node.Next) {
            RevisionEntry next =
               node.Value;
            if (next.GetOffset() != first.GetOffset() + length || !AreEquivalent(first, next, true )) {
                return false ;
            }

            length += next.GetLength();
        }

        return length == totalLength;
    }

    private static bool AreEquivalent(RevisionEntry first, RevisionEntry second, bool byParagraph) {
        if (first.GetKind() != second.GetKind()) {
            return false ;
        }

        // In paragraph mode paragraph indices must match, otherwise offsets.
        bool same =
           byParagraph ? first.GetParagraphIndex() == second.GetParagraphIndex() : first.GetOffset() == second.GetOffset();
        if (!same) {
            return false ;
        }

        // For this kind only aux values are compared, and only in paragraph mode; other kinds
        // match only when neither entry is marked, with IsMarked given the opposite of
        // byParagraph.
        if (first.GetKind() == MemberRef.UnitConverterTable) {
            same = !byParagraph || first.GetAuxValue() == second.GetAuxValue();
        } else {
            same = !second.IsMarked(!byParagraph) && !first.IsMarked(!byParagraph);
        }

        if (!same || !object.Equals(first.GetTag(), second.GetTag())) {
            return false ;
        }

        // Texts are compared after trimming surrounding whitespace, so such padding does not
        // matter.
        return first.GetText().Trim() == second.GetText().Trim();
    }

    private sealed class NodeOrderComparer : System.Collections.Generic.IComparer<System.Collections.Generic.LinkedListNode<RevisionEntry>> {
        public NodeOrderComparer() {
        }

        public int Compare(System.Collections.Generic.LinkedListNode<RevisionEntry> left, System.Collections.Generic.LinkedListNode<RevisionEntry> right) {
            if (left.Value.GetParagraphIndex() < right.Value.GetParagraphIndex()) {
                return -1;
            }

            if (left.Value.GetParagraphIndex() > right.Value.GetParagraphIndex()) {
                return 1;
            }

            // Within one paragraph the offset difference decides, so the smaller offset sorts
            // first.
            return left.Value.GetOffset() - right.Value.GetOffset();
        }
    }
}
