/*
 * Turns an IEntry into a SearchCriteria holding one regex and a list of group names. Results are
 * cached by entry title in a dictionary and lock that the caller supplies and may share. A lookup
 * first checks under a reader lock, and only on a miss does it take the writer path, validate the
 * rule and tokens, build the criteria and add it. BuildRegex joins a header line and one section
 * per token, recording names for group indices as it goes.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

internal sealed class RegexCache : IEntryConverter {
    private readonly Dictionary<string, SearchCriteria> _cache;

    private readonly ReaderWriterLock _lock;

    /// <summary>
    /// Milliseconds allowed for each lock request; ReaderWriterLock throws ApplicationException
    /// when a request times out.
    /// </summary>
    private readonly int _timeout = 5000;

    public RegexCache(
        Dictionary<string, SearchCriteria> internalCache, 
        ReaderWriterLock rwLock) {
        _cache = internalCache;
        _lock = rwLock;
    }

    private static readonly Regex GroupPattern = new Regex(
        StringTable.Lookup(678436986), RegexOptions.Compiled);

    public SearchCriteria __need8e0840db03f29c1a4d5a7(IEntry block) {

        Guard.ThrowIfNull(block, StringTable.Lookup(678437092));

        // The title is the cache key, so it is checked before any lock is taken.
        if (string.IsNullOrEmpty(block.GetTitle())) {
            throw new System.ArgumentException(
                StringTable.Lookup(678436947),
                StringTable.Lookup(678438787));
        }

        _lock.AcquireReaderLock(_timeout);
        try {
            if (_cache.ContainsKey(block.GetTitle())) {
                return _cache[block.GetTitle()];
            }
        } finally {
            _lock.ReleaseReaderLock();
        }

        LockCookie lc = _lock.UpgradeToWriterLock(_timeout);
        try {
            // Checked again because another thread may have added the title between releasing the
            // reader lock and getting the writer lock.
            if (_cache.ContainsKey(block.GetTitle())) {
                return _cache[block.GetTitle()];
            }
            _lock.AcquireWriterLock(5000);
            try {
                // The rule and tokens are validated only on a miss, so a cached title is returned
                // even when the new entry's rule or tokens are empty.
                if (string.IsNullOrEmpty(block.GetRule())) {
                    throw new System.ArgumentException(
                        StringTable.Lookup(678438808),
                        StringTable.Lookup(678438861));
                }

                if (block.GetTokens() == null ||
                    block.GetTokens().Count == 0) {
                    throw new System.ArgumentException(
                        StringTable.Lookup(678438874),
                        StringTable.Lookup(678438659));
                }

                SearchCriteria transform = CreateCriteria(block);
                _cache.Add(transform.Title(), transform);

                return transform;
            } finally {
                _lock.ReleaseWriterLock();
            }
        } finally {
            _lock.DowngradeFromWriterLock(ref lc);
        }
    }

    private static SearchCriteria CreateCriteria(IEntry entry) {

        string id = entry.GetTitle();
        string rule = entry.GetRule();

        Regex regex;
        IList<string> groupNames;
        BuildRegex(entry.GetTokens(), out regex, out groupNames);

        return new SearchCriteria(id, 
            rule, 
            regex,
            groupNames);
    }

    private static void BuildRegex(IList<IndexedTextMap> tokens,
        out Regex regex, 
        out IList<string> groupNames) {

        StringBuilder s = new StringBuilder();
        // Add 0-index group.
        groupNames = new List<string>();

        s.AppendLine(StringTable.Lookup(678438680));
        // Slot 0 stands for the whole-match group and has no name.
        groupNames.Add(null);
        // An empty token list never reaches this point, because the caller rejects it first.
        AppendToken(tokens[0], s, groupNames, true);

        for (int i = 1; i < tokens.Count; i++) {
            AppendToken(tokens[i], s, groupNames, false);
        }

        regex = new Regex(s.ToString());
    }

    private static void AppendToken(IndexedTextMap token, StringBuilder builder, ICollection<string> groupNames, bool first) {
        // Group header.
        if (!first) {
            builder.AppendLine();
            builder.AppendLine();
            // Tokens after the first are separated by two blank lines, a lookup line and another
            // blank line.
            builder.AppendLine(StringTable.Lookup(678438677));
            builder.AppendLine();
        }
        // Add pattern.

        builder.AppendFormat(StringTable.Lookup(678438765), token.GetName());

        // Map names to regex.
        int groupCount = CountGroups(token.GetName());
        // Adds groupCount + 1 names per token, one for each index from 0 to groupCount, and an
        // index missing from the token's lookup adds null. Example: two GroupPattern matches and a
        // lookup {1: "year"} add null, "year", null.
        for (int i = 0; i <= groupCount; i++) {
            string id = null;
            foreach (int key in token.GetLookup().Keys) {
                if (i == key) {
                    id = token.GetLookup()[key];
                    break;
                }
            }
            groupNames.Add(id);
        }
    }

    private static int CountGroups(string input) {
        return GroupPattern.Matches(input).Count;
    }
}
