/*
 * Static helpers that match certificate entries against a list, gather candidate entries through a
 * CertificateSelector and a shared collector, work out the time to check against, and maintain a
 * tree of TreeNode objects. The tree helpers keep two views in step: parent/child links between
 * nodes, and the levels array, where levels[r] holds the nodes of rank r. Inserts add to both
 * views, and removals take from both or reset the levels. Most failures are rethrown as new
 * exceptions with a pooled message, usually keeping the original as the inner exception. Owners
 * may be CertificateData or another source type, and GetOwnerKey and GetOwnerNumber pick their
 * field by runtime type. PackedHeader2 is a plain holder of two bytes and a byte array.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Resolves entries, their keys and their place in a levelled tree of references.
/// </summary>
internal sealed class EntryResolver
{
    /// <summary>
    /// Shared collector that BuildItems and BuildFiltered query with a selector, options and time.
    /// </summary>
    private static readonly ItemCollector entryCollector = new ItemCollector();

    /// <summary>
    /// Caption that InsertOrUpdate and AttachChild look for when choosing a parent node; a list
    /// holding it makes IsEmptyOrNull return true.
    /// </summary>
    internal static readonly string DefaultKey = StringPool.Lookup(-188366146);

    internal static readonly string DefaultTag = AlertData.bozc.GetIdentifier();

    internal static readonly int PrimaryKind = 5;

    /// <summary>
    /// First-slot value that ProcessTargets requires before it treats a target list as a path.
    /// </summary>
    internal static readonly int SecondaryKind = 6;

    internal static readonly string[] LookupKeys = new string[]
    {
        StringPool.Lookup(-188366200),
        StringPool.Lookup(-188366182),
        StringPool.Lookup(-188365450),
        StringPool.Lookup(-188365501),
        StringPool.Lookup(-188365478),
        StringPool.Lookup(-188365515),
        StringPool.Lookup(-188365554),
        StringPool.Lookup(-187856344),
        StringPool.Lookup(-188365340),
        StringPool.Lookup(-188365328),
        StringPool.Lookup(-188365365),
    };

    /// <summary>
    /// Finds the first entry of the list that matches the given certificate.
    /// </summary>
    internal static MatchResult FindMatchingEntry(CertificateData certificate, ErrorList entries)
    {
        // Walks entries in order and keeps the first MatchResult that fits the certificate and
        // whose node can be applied to it with bvcj. Each element must be a MatchResult, or the
        // cast throws. Returns null when nothing fits.
        IEnumerator enumerator = entries.GetEnumerator();
        MatchResult match = null;
        FlaggedEquatable node = null;
        Exception lastError = null;
        ChainBuilder2 builder = new ChainBuilder2();
        try
        {
            // The builder is primed once with the owner key before the loop; an IOException here
            // fails the whole lookup instead of returning null.
            builder.cafb(GetOwnerKey(certificate));
        }
        catch (IOException ex)
        {
            throw new Exception(StringPool.Lookup(-188365404), ex);
        }

        while (enumerator.MoveNext() && match == null)
        {
            match = (MatchResult)enumerator.Current;
            if (match.cbty() != null)
            {
                // First form: the entry carries its own reference, and the builder decides whether
                // it fits the owner key; on a fit, the node comes from that reference.
                if (builder.Matches(match.cbty()))
                {
                    node = match.cbty().bvdc();
                }
                else
                {
                    match = null;
                }
            }
            else if (match.cbua() != null && match.cbub() != null)
            {
                // Second form: a key plus a node, where the key is compared with the owner key; an
                // UnsupportedCurveException from that comparison only skips this entry.
                try
                {
                    AlternateKey ownerKey = GetOwnerKey(certificate);
                    AlternateKey key = new AlternateKey(match.cbua());
                    if (ownerKey.noh(key, true))
                    {
                        node = match.cbub();
                    }
                    else
                    {
                        match = null;
                    }
                }
                catch (UnsupportedCurveException)
                {
                    match = null;
                }
            }
            else
            {
                // Entries with neither form are skipped.
                match = null;
            }

            // Applying the node is the last check; if it throws, the entry is dropped, the
            // exception is remembered and the search goes on.
            if (node != null)
            {
                try
                {
                    certificate.bvcj(node);
                }
                catch (Exception ex)
                {
                    lastError = ex;
                    match = null;
                }
            }
        }

        // Apply errors surface only when no entry matched; if a later entry matches, the earlier
        // errors are discarded.
        if (match == null && lastError != null)
        {
            throw new Exception(StringPool.Lookup(-188365415), lastError);
        }

        return match;
    }

    internal static bool HasMatchingEntry(CertificateData certificate, ErrorList entries)
    {
        try
        {
            // Every exception from the lookup, including the wrapped key and apply failures, is
            // reported as no match.
            return FindMatchingEntry(certificate, entries) != null;
        }
        catch (Exception)
        {
            return false;
        }
    }

    internal static void ProcessTargets(CertificateData certificate, ChainOptions options)
    {
        // bvdb() yields lists. Only lists whose first slot equals SecondaryKind are handled, and
        // their second slot must be a string path.
        if (certificate.bvdb() != null)
        {
            foreach (IList list in certificate.bvdb())
            {
                // Equals on the boxed first slot is true only for a boxed int of the same value;
                // another numeric type holding 6 does not match.
                if (list[0].Equals(SecondaryKind))
                {
                    ProcessPath((string)list[1], options);
                }
            }
        }
    }

    internal static DateTime GetModifiedTime(ChainOptions options)
    {
        // Uses the timestamp held by the options when there is one, otherwise the current UTC
        // time, so results without a held timestamp change with the clock.
        TimestampHolder holder = options.azur();
        if (holder == null)
        {
            return DateTime.UtcNow;
        }
        return holder.GetTimestamp();
    }

    internal static AlternateKey GetOwnerKey(object owner)
    {
        // Any owner that is not CertificateData is cast to SourceContext and the first element of
        // its key list is used; other types throw on the cast, and an empty list throws on the
        // index.
        if (owner is CertificateData)
        {
            return ((CertificateData)owner).bvcm();
        }
        return ((SourceContext)owner).anmp().bxxa()[0];
    }

    internal static bool IsSelfReference(CertificateData certificate)
    {
        // Compares the certificate's bvcn() key with its own owner key, using the same noh
        // comparison with the flag set as the rest of this class.
        return certificate.bvcn().noh(certificate.bvcm(), true);
    }

    internal static Algorithm ResolveNode(FlaggedEquatable node)
    {
        // Any failure while encoding the node or reading alqo() becomes a
        // CollectionIndexException, so callers catch a single type.
        try
        {
            return KeyEncoder.Encode(node).alqo();
        }
        catch (Exception ex)
        {
            throw new CollectionIndexException(StringPool.Lookup(-188365742), ex);
        }
    }

    internal static bool IsEmptyOrNull(ErrorList list)
    {
        // The null test comes first, so Contains is never called on null. A list holding
        // DefaultKey counts as empty even with other items; for example, {DefaultKey, "x"} gives
        // true.
        return list == null || list.Contains(DefaultKey) || list.Count == 0;
    }

    internal static void ProcessPath(string path, ChainOptions options)
    {
        // Does nothing unless options.azva() is true.
        if (options.azva())
        {
            try
            {
                if (StreamUtil.CreateList(path, StringPool.Lookup(-188365818)))
                {
                    throw StreamUtil.aylc(StringPool.Lookup(-188365804));
                }
            }
            catch (Exception)
            {
                // The throw for a true CreateList result is itself caught here, so every failure,
                // that one included, leaves as a plain Exception with a pooled message and no
                // inner exception.
                throw new Exception(StringPool.Lookup(-188365591));
            }
        }
    }

    private static BigNumber2 GetOwnerNumber(object owner)
    {
        // Same dispatch as GetOwnerKey: CertificateData gives bvcl(), and anything else is cast to
        // dkb.
        if (owner is CertificateData)
        {
            return ((CertificateData)owner).bvcl();
        }
        return ((dkb)owner).anmn();
    }

    internal static ErrorList ToItemList(ElementSet set)
    {
        // A null set gives an empty list, never null.
        ErrorList items = new EnumerableWrapper();
        if (set == null)
        {
            return items;
        }

        // Elements are converted in set order; an IOException on any element aborts with a
        // CollectionIndexException and discards the partial list.
        foreach (SerializableBase element in set)
        {
            try
            {
                items.Add(igp.bqxv(element.GetIdentity()));
            }
            catch (IOException ex)
            {
                throw new CollectionIndexException(StringPool.Lookup(-188365612), ex);
            }
        }

        return items;
    }

    internal static TreeNode DetachNode(TreeNode root, IList[] levels, TreeNode node)
    {
        // Removes the node and its subtree from both the tree and the levels, then returns root; a
        // null result means the tree is gone. The parent is read before the root check, so node
        // must not be null even when root is.
        TreeNode parent = node.GetParent();
        if (root == null)
        {
            return null;
        }

        // A node without a parent is treated as the root: each level is replaced by a new empty
        // list and null is returned, while the links between nodes stay as they were.
        if (parent == null)
        {
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = StreamUtil.CreateArrayList();
            }
            return null;
        }

        parent.RemoveChild(node);
        RemoveFromLevels(levels, node);
        return root;
    }

    /// <summary>
    /// Removes the node and all of its children from their levels.
    /// </summary>
    private static void RemoveFromLevels(IList[] levels, TreeNode node)
    {
        // Each node is removed from the list that matches its own rank, so a node's rank must
        // equal the index of the level list it was added to. The recursion is as deep as the
        // subtree is high.
        levels[node.GetRank()].Remove(node);
        if (node.HasChildren())
        {
            foreach (TreeNode child in node.GetChildren())
            {
                RemoveFromLevels(levels, child);
            }
        }
    }

    internal static void InsertOrUpdate(int level, IList[] levels, string key, IDictionary references, CertificateData certificate)
    {
        // First pass: if a node at this level already has caption key, only its tags are replaced
        // by references[key], and nothing is added.
        bool found = false;
        IEnumerator enumerator = levels[level].GetEnumerator();
        while (enumerator.MoveNext())
        {
            TreeNode node = (TreeNode)enumerator.Current;
            if (node.GetCaption().Equals(key))
            {
                found = true;
                node.SetTags((ErrorList)references[key]);
                break;
            }
        }

        if (!found)
        {
            // Second pass: the first node at this level captioned DefaultKey decides where the new
            // node goes.
            enumerator = levels[level].GetEnumerator();
            while (enumerator.MoveNext())
            {
                TreeNode candidate = (TreeNode)enumerator.Current;
                if (DefaultKey.Equals(candidate.GetCaption()))
                {
                    ErrorList childReferences = null;
                    ElementSet attributes = null;
                    try
                    {
                        // Any failure reading or converting the certificate's bozl attribute is
                        // wrapped, with the original as the inner exception.
                        attributes = ElementSet.FromObject(ReadAttribute((ContextProvider)certificate, AlertData.bozl));
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(StringPool.Lookup(-188365691), ex);
                    }

                    IEnumerator attributeEnumerator = attributes.GetEnumerator();
                    while (attributeEnumerator.MoveNext())
                    {
                        FunctionExpression expression = null;
                        try
                        {
                            expression = FunctionExpression.FromObject(attributeEnumerator.Current);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(StringPool.Lookup(-188364949), ex);
                        }

                        // Only the first expression whose first operand is DefaultKey supplies
                        // child references; later ones are ignored, and with none the references
                        // stay null.
                        if (DefaultKey.Equals(expression.GetFirstOperand().GetIdentifier()))
                        {
                            try
                            {
                                childReferences = ToItemList(expression.GetSecondOperand());
                            }
                            catch (CollectionIndexException ex)
                            {
                                // ToItemList failures are wrapped again with a message specific to
                                // this step.
                                throw new CollectionIndexException(StringPool.Lookup(-188364961), ex);
                            }
                            break;
                        }
                    }

                    bool isMarked = false;
                    // A null tag list leaves isMarked false.
                    ErrorList tags = certificate.afwm();
                    if (tags != null)
                    {
                        isMarked = tags.Contains(AlertData.bozl.GetIdentifier());
                    }

                    TreeNode parent = candidate.GetParent();
                    // The new node is added only when the DefaultKey node's parent is also
                    // captioned DefaultKey; otherwise the search ends and key is not inserted.
                    if (!DefaultKey.Equals(parent.GetCaption()))
                    {
                        break;
                    }

                    // The new node becomes a sibling of the DefaultKey node under the same parent.
                    // It is linked to that parent and added to levels[level], so both views stay
                    // in step; references[key] becomes its tags.
                    TreeNode child = new TreeNode(StreamUtil.CreateArrayList(), level, (ErrorList)references[key], parent, childReferences, key, isMarked);
                    parent.AddChild(child);
                    levels[level].Add(child);
                    return;
                }
            }
        }
    }

    internal static TreeNode FindAndRemove(int level, IList[] levels, string key, TreeNode root)
    {
        // The loop runs over a copy, so RemoveAt on the live list does not break it. index counts
        // only non-matching nodes and so tracks positions in the shrinking live list. Example:
        // live [A,K,B,K] with key K: A sets index to 1; K removes at 1, leaving [A,B,K]; B sets
        // index to 2; K removes at 2, leaving [A,B].
        int index = 0;
        foreach (TreeNode node in StreamUtil.CopyToList(levels[level]))
        {
            if (!node.GetCaption().Equals(key))
            {
                index++;
                continue;
            }

            node.GetParent().RemoveChild(node);
            levels[level].RemoveAt(index);
            // After each removal, levels from level-1 down to 0 are walked and nodes left without
            // children are detached, together with their subtrees. A null from DetachNode ends
            // only the scan of that level; later DetachNode calls with a null root return null
            // without changes.
            for (int i = level - 1; i >= 0; i--)
            {
                IList previous = levels[i];
                for (int j = 0; j < previous.Count; j++)
                {
                    TreeNode candidate = (TreeNode)previous[j];
                    if (!candidate.HasChildren())
                    {
                        root = DetachNode(root, levels, candidate);
                        if (root == null)
                        {
                            break;
                        }
                    }
                }
            }
        }

        // The possibly updated root, or null when a detach cleared the tree.
        return root;
    }

    internal static void FillTimestamp(DateTime time, DatedEntry entry, object owner, LayoutSettings settings)
    {
        // Re-parses entry.agql() into a DatedEntry and finds the signer matching the owner's
        // number. Settings are written only when the owner key equals the signer's key or the
        // entry's agqn() key; otherwise the method returns without changes.
        DatedEntry signedEntry = null;
        try
        {
            signedEntry = new DatedEntry(Converter3.bppl((ElementSet)Asn1Object.ageq(entry.agql())));
        }
        catch (Exception ex)
        {
            // A parse failure is wrapped, with the original as the inner exception.
            throw new Exception(StringPool.Lookup(-188365045), ex);
        }

        eeh signer = signedEntry.agql(GetOwnerNumber(owner));
        if (signer == null)
        {
            return;
        }

        AlternateKey ownerKey = GetOwnerKey(owner);
        if (!ownerKey.noh(signer.arox(), true) && !ownerKey.noh(entry.agqn(), true))
        {
            return;
        }

        // kind stays 0 unless the signer reports arpb() and an ItemFactory can be built from its
        // bozd attribute.
        int kind = 0;
        if (signer.arpb())
        {
            try
            {
                ItemFactory factory = ItemFactory.arhj(ReadAttribute((ContextProvider)signer, AlertData.bozd));
                if (factory != null)
                {
                    kind = factory.arhk();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(StringPool.Lookup(-188364859), ex);
            }
        }

        DateTime signedAt = signer.arpa();
        // Skips only when time is before the signing time and kind is outside 0..2 and is not 10.
        // Example: kind 5 with an earlier time returns; kind 1 or 10 goes on whatever the time;
        // any kind goes on when time is at or after signedAt.
        if (time.Ticks < signedAt.Ticks && (kind < 0 || kind > 2) && kind != 10)
        {
            return;
        }

        // kind is stored as the column count, and the signing time is wrapped in a
        // TimestampHolder.
        settings.SetColumnCount(kind);
        settings.SetLayout(new TimestampHolder(signedAt));
    }

    internal static FlaggedEquatable ResolveCombinedSource(IList list, int index)
    {
        // The node of list[index] is returned as is unless it is a bvm without sle() parameters.
        // Every list element must be CertificateData.
        FlaggedEquatable node = ((CertificateData)list[index]).bvdc();
        if (!(node is bvm))
        {
            return node;
        }

        bvm first = (bvm)node;
        if (first.sle() != null)
        {
            return first;
        }

        // Later entries are scanned, and each must also be a bvm. The first one with sle()
        // supplies the parameters for a new bvm built from the first entry's acyp(). A non-bvm
        // entry on the way, or reaching the end without parameters, throws
        // CollectionIndexException.
        for (int i = index + 1; i < list.Count; i++)
        {
            node = ((CertificateData)list[i]).bvdc();
            if (!(node is bvm))
            {
                throw new CollectionIndexException(StringPool.Lookup(-188364871));
            }

            bvm next = (bvm)node;
            if (next.sle() != null)
            {
                Key parameters = next.sle();
                try
                {
                    return new bvm(first.acyp(), parameters);
                }
                catch (Exception ex)
                {
                    // Rethrown as a plain Exception carrying only the message.
                    throw new Exception(ex.Message);
                }
            }
        }

        throw new CollectionIndexException(StringPool.Lookup(-188364871));
    }

    internal static DateTime GetEffectiveTime(ChainOptions options, ChainSource source, int index)
    {
        // When azux() is not 1, or index is 0 or below, the time comes from GetModifiedTime.
        if (options.azux() != 1)
        {
            return GetModifiedTime(options);
        }

        if (index <= 0)
        {
            return GetModifiedTime(options);
        }

        // For index 1, the previous entry's ghn.bfaa attribute, when present, is parsed as an ISO
        // date-time; a bad attribute or value throws with a pooled message.
        if (index == 1)
        {
            IsoDateTimeValue value = null;
            try
            {
                value = IsoDateTimeValue.FromObject(((CertificateData)source.aqgx()[index - 1]).afwm(ghn.bfaa));
            }
            catch (ArgumentException)
            {
                throw new Exception(StringPool.Lookup(-188365243));
            }

            if (value != null)
            {
                try
                {
                    return value.ParseValue();
                }
                catch (ArgumentException ex)
                {
                    throw new Exception(StringPool.Lookup(-188365263), ex);
                }
            }
        }

        // Used for index above 1, and for index 1 without the attribute. Example: azux 1 and index
        // 3 give entry 2's bvco().
        return ((CertificateData)source.aqgx()[index - 1]).bvco();
    }

    internal static ICollection CollectAll(ChainBuilder2 builder, IList commands)
    {
        // Runs each command against the builder and appends its items in command order. A failure
        // in any command, including an item that is not CertificateData failing the cast inside
        // the try, aborts the whole collection with a wrapped exception.
        ErrorList result = new EnumerableWrapper();
        foreach (Command command in commands)
        {
            try
            {
                foreach (CertificateData item in command.bovp(builder))
                {
                    result.Add(item);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(StringPool.Lookup(-188365071), ex);
            }
        }
        return result;
    }

    internal static void LoadReferences(BindingCandidate candidate, ICollection keys, CertificateSelector selector, ChainOptions options)
    {
        // Builds the selector's policy list. When candidate.psm() is present, only its areas of
        // kind 4 contribute, each converted from its identity, and keys is not consulted.
        IList names = StreamUtil.CreateArrayList();
        if (candidate.psm() != null)
        {
            AreaReference[] areas = candidate.psm().CopyItems();
            for (int i = 0; i < areas.Length; i++)
            {
                if (areas[i].aajr() == 4)
                {
                    try
                    {
                        names.Add(AlternateKey.noh((object)areas[i].aajs().GetIdentity()));
                    }
                    catch (IOException ex)
                    {
                        throw new Exception(StringPool.Lookup(-188365142), ex);
                    }
                }
            }
        }
        else
        {
            // Without psm(), psk() must be present; then every element of keys is used as is and
            // must be an AlternateKey.
            if (candidate.psk() == null)
            {
                throw new Exception(StringPool.Lookup(-188360334));
            }

            foreach (AlternateKey key in keys)
            {
                names.Add(key);
            }
        }

        selector.SetPolicyList(names);
    }

    internal static ErrorList BuildItems(BindingCandidate candidate, object owner, DateTime time, ChainOptions options)
    {
        ErrorList keys;
        CertificateSelector selector = new CertificateSelector();
        // A dkb owner contributes the first key of its list and any other owner goes through
        // GetOwnerKey; any failure up to and including LoadReferences is wrapped.
        try
        {
            keys = new EnumerableWrapper();
            if (owner is dkb)
            {
                keys.Add(((dkb)owner).anmp().bxxa()[0]);
            }
            else
            {
                keys.Add(GetOwnerKey(owner));
            }

            LoadReferences(candidate, keys, selector, options);
        }
        catch (Exception ex)
        {
            throw new Exception(StringPool.Lookup(-188360426), ex);
        }

        if (owner is CertificateData)
        {
            selector.SetSubject((CertificateData)owner);
        }
        else if (owner is dkb)
        {
            // A dkb owner is cast to SourceContext here, so it must also be one.
            selector.SetNameMatcher((SourceContext)owner);
        }

        // Collection requires a present private-key period on every selected entry.
        selector.SetRequirePresentPrivateKeyPeriod(true);
        ErrorList found = entryCollector.CollectEntries(selector, options, time);
        // An empty result throws instead of returning an empty list, so callers always receive at
        // least one entry.
        if (found.IsEmpty())
        {
            if (owner is SourceContext)
            {
                SourceContext context = (SourceContext)owner;
                // A null key adds nothing to the message, because ?. yields null and string
                // concatenation treats null as empty.
                throw new Exception(StringPool.Lookup(-188360234) + context.anmp().bxxa()[0]?.ToString() + StringPool.Lookup(-187751795));
            }

            // Any owner that is not a SourceContext is cast to CertificateData here; other types
            // throw InvalidCastException instead of the pooled message.
            CertificateData certificate = (CertificateData)owner;
            throw new Exception(StringPool.Lookup(-188360234) + certificate.bvcm()?.ToString() + StringPool.Lookup(-187751795));
        }

        return found;
    }

    internal static ErrorList BuildFiltered(DateTime time, ChainOptions options, DatedEntry entry)
    {
        // The policy list holds only entry.agqn(); the bozc serial and the bozh identifier bytes
        // narrow the selection further when the entry has them.
        CertificateSelector selector = new CertificateSelector();
        try
        {
            IList issuers = StreamUtil.CreateArrayList();
            issuers.Add(entry.agqn());
            selector.SetPolicyList(issuers);
        }
        catch (IOException ex)
        {
            throw new Exception(StringPool.Lookup(-188360271), ex);
        }

        BigNumber2 serial = null;
        try
        {
            Asn1Object attribute = ReadAttribute((ContextProvider)entry, AlertData.bozc);
            if (attribute != null)
            {
                serial = Header.abwv(attribute).abww();
            }
        }
        catch (Exception ex)
        {
            throw new Exception(StringPool.Lookup(-188360289), ex);
        }

        byte[] identifier = null;
        try
        {
            Asn1Object attribute = ReadAttribute((ContextProvider)entry, AlertData.bozh);
            if (attribute != null)
            {
                identifier = attribute.TrySerialize();
            }
        }
        catch (Exception ex)
        {
            throw new Exception(StringPool.Lookup(-188360621), ex);
        }

        // With a serial, the maximum version is serial.anvv(BigNumber2.anva) and the private-key
        // maximum is the serial itself; without one, both limits are set to null.
        selector.SetMaximumVersion(serial == null ? null : serial.anvv(BigNumber2.anva));
        selector.SetSubjectKeyIdentifier(identifier);
        selector.SetMatchSubjectKeyIdentifier(true);
        selector.SetPrivateKeyMaximumVersion(serial);
        ErrorList found = entryCollector.CollectEntries(selector, options, time);
        ErrorList result = new EnumerableWrapper();
        // Keeps only the collected items that IsMarked accepts. Each item must be a DatedEntry.
        foreach (DatedEntry candidate in found)
        {
            if (IsMarked(candidate))
            {
                result.Add(candidate);
            }
        }
        return result;
    }

    private static bool IsMarked(DatedEntry entry)
    {
        // The entry's afwm() list must be non-null, because Contains is called on it directly.
        return entry.afwm().Contains(AlertData.bozg.GetIdentifier());
    }

    internal static ICollection CollectDkbs(evn source, IList commands)
    {
        // Same steps as CollectAll, but the commands run against an evn source and the items must
        // be dkb; failures use the same pooled message.
        ErrorList result = new EnumerableWrapper();
        foreach (Command command in commands)
        {
            try
            {
                foreach (dkb item in command.bovp(source))
                {
                    result.Add(item);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(StringPool.Lookup(-188365071), ex);
            }
        }
        return result;
    }

    internal static void ScanAssemblies(MemberResolver resolver, ChainOptions options)
    {
        // A null resolver does nothing. A failure to list the candidates is wrapped.
        if (resolver != null)
        {
            BindingCandidate[] candidates = null;
            try
            {
                candidates = resolver.bdgh();
            }
            catch (Exception ex)
            {
                throw new Exception(StringPool.Lookup(-188360673), ex);
            }

            for (int i = 0; i < candidates.Length; i++)
            {
                ValueReference reference = candidates[i].psk();
                // Only references of kind 0 are read as area lists, and within them only areas of
                // kind 6 become paths for ProcessPath, which acts only when options.azva() is
                // true.
                if (reference != null && reference.GetKind() == 0)
                {
                    AreaReference[] areas = ElementList3.FromObject(reference.GetInner()).CopyItems();
                    for (int j = 0; j < areas.Length; j++)
                    {
                        if (areas[j].aajr() == 6)
                        {
                            ProcessPath(DescriptorBase2.awul(areas[j].aajs()).oxq(), options);
                        }
                    }
                }
            }
        }
    }

    internal static bool TryAttachChild(int level, IList[] levels, ObjectIdentifier id, ErrorList references)
    {
        // level must be at least 1, because levels[level - 1] is read. The first node above whose
        // tags contain the identifier becomes the parent, and the new node is tagged and captioned
        // with that identifier. Returns false, with no change, when no such parent exists.
        IList previous = levels[level - 1];
        for (int i = 0; i < previous.Count; i++)
        {
            TreeNode parent = (TreeNode)previous[i];
            if (parent.GetTags().Contains(id.GetIdentifier()))
            {
                ErrorList tags = new EnumerableWrapper();
                tags.Add(id.GetIdentifier());
                TreeNode child = new TreeNode(StreamUtil.CreateArrayList(), level, tags, parent, references, id.GetIdentifier(), false);
                parent.AddChild(child);
                levels[level].Add(child);
                return true;
            }
        }
        return false;
    }

    internal static void AttachChild(int level, IList[] levels, ObjectIdentifier id, ErrorList references)
    {
        // Like TryAttachChild, but the parent is the first node above captioned DefaultKey; with
        // none, nothing is added and the caller is not told.
        IList previous = levels[level - 1];
        for (int i = 0; i < previous.Count; i++)
        {
            TreeNode parent = (TreeNode)previous[i];
            if (DefaultKey.Equals(parent.GetCaption()))
            {
                ErrorList tags = new EnumerableWrapper();
                tags.Add(id.GetIdentifier());
                TreeNode child = new TreeNode(StreamUtil.CreateArrayList(), level, tags, parent, references, id.GetIdentifier(), false);
                parent.AddChild(child);
                levels[level].Add(child);
                return;
            }
        }
    }

    internal static ICollection CollectSplit(CertificateData certificate, PathBuilder5 path)
    {
        // Primes a builder with the certificate's owner key, then collects the azuz() commands
        // followed by the azuy() commands into one list.
        ChainBuilder2 builder = new ChainBuilder2();
        ErrorList result = new EnumerableWrapper();
        try
        {
            builder.cafb(certificate.bvcm());
        }
        catch (IOException ex)
        {
            throw new Exception(StringPool.Lookup(-188360510), ex);
        }

        try
        {
            result.AddRange(CollectAll(builder, path.azuz()));
            result.AddRange(CollectAll(builder, path.azuy()));
        }
        catch (Exception ex)
        {
            // Failures that CollectAll already wrapped are wrapped once more here.
            throw new Exception(StringPool.Lookup(-188359839), ex);
        }

        return result;
    }

    internal static Asn1Object ReadAttribute(ContextProvider source, ObjectIdentifier id)
    {
        // Returns null when the source has no value for id, so callers must check for null before
        // using the result.
        BlobValue value = source.afwm(id);
        if (value == null)
        {
            return null;
        }
        return StructureConverter.ToStructured(value);
    }
}

/// <summary>
/// Holds two single-byte values and a byte payload.
/// </summary>
internal struct PackedHeader2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte primary;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte secondary;

    /// <summary>
    /// SetPayload stores the array reference itself, so later changes to that array show through
    /// GetPayload.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] payload;

    internal byte GetPrimary()
    {
        return primary;
    }

    /// <summary>
    /// As a struct, calling a setter on a copy, such as a value read from a property or a
    /// collection, changes only that copy.
    /// </summary>
    internal void SetPrimary(byte value)
    {
        this.primary = value;
    }

    internal byte GetSecondary()
    {
        return secondary;
    }

    internal void SetSecondary(byte value)
    {
        this.secondary = value;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }

    internal void SetPayload(byte[] value)
    {
        this.payload = value;
    }
}
