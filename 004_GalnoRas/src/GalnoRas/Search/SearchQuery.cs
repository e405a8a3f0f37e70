/*
 * Defines the abstract node of a search query tree, which static factory methods build after
 * checking each proposed parent and child pair against a type table that the static constructor
 * fills once. Each node keeps a parent link that can be set only once, and its field name, search
 * options and kind of searcher are resolved by walking up that link. Serialize and WriteTo turn a
 * tree into bytes, and Deserialize and ReadQuery rebuild it by switching on a leading varint type
 * tag. Optional per-node options travel in the same stream behind a one-byte presence flag.
 */
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.QueryTree;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace GalnoRas.Search
{
    /// <summary>
    /// Represents a search query to the Index.
    /// </summary>
    [ComVisible(false)]
    public abstract class SearchQuery
    {
        /// <summary>
        /// Matrix indexed as [parentType][childType], where true means the child type may sit
        /// directly under the parent type; indexing by the (int) cast only works while every
        /// TreeQueryType value lies in 0..count-1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly bool[][] allowedChildren;
        /// <summary>
        /// Null for a root node; FieldName, ResolveOptions and CreateSearcher all read it to
        /// inherit from ancestors.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SearchQuery parent;
        /// <summary>
        /// Per-node override; null means the options are inherited, as resolved by ResolveOptions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SearchOptions searchOptions;

        /// <summary>Gets a child query by its index.</summary>
        /// <param name="index">Index of the child query</param>
        /// <returns>Child query</returns>
        public abstract SearchQuery GetChild(int index);

        /// <summary>Gets text representation of the current query.</summary>
        /// <returns>Textual query</returns>
        public abstract override string ToString();

        /// <summary>
        /// Serves as the row or column index into allowedChildren, depending on whether the node is
        /// the parent or the child being checked.
        /// </summary>
        internal abstract TreeQueryType GetTreeQueryType();

        /// <summary>
        /// For Deserialize to read the output back, it must begin with the type tag as a varint
        /// that ReadQuery switches on, followed by what the matching stream constructor reads.
        /// </summary>
        internal abstract void WriteTo(Stream stream);

        internal abstract string FormatWith(SearchContext4 context);

        internal abstract SearchOperation CreateMatcher(SearchContext4 context);

        /// <summary>
        /// Runs once before the first use of the class; every pair not registered below keeps the
        /// default false and is rejected by EnsureAllowedChild.
        /// </summary>
        static SearchQuery()
        {
            // One row and one column per enum name, so a new TreeQueryType member is added to the
            // table automatically, but all of its pairs stay disallowed until they are registered.
            int count = Enum.GetNames(typeof(TreeQueryType)).Length;
            allowedChildren = new bool[count][];
            for (int i = 0; i < allowedChildren.Length; i++)
            {
                allowedChildren[i] = new bool[count];
            }

            // Leaf kinds such as Word may sit under any of the five container types; leaf kinds
            // are never registered as parents, so they can hold no children.
            Register(TreeQueryType.Field, TreeQueryType.Word);
            Register(TreeQueryType.PhraseSearch, TreeQueryType.Word);
            Register(TreeQueryType.Not, TreeQueryType.Word);
            Register(TreeQueryType.Or, TreeQueryType.Word);
            Register(TreeQueryType.And, TreeQueryType.Word);

            Register(TreeQueryType.Field, TreeQueryType.WordPattern);
            Register(TreeQueryType.PhraseSearch, TreeQueryType.WordPattern);
            Register(TreeQueryType.Not, TreeQueryType.WordPattern);
            Register(TreeQueryType.Or, TreeQueryType.WordPattern);
            Register(TreeQueryType.And, TreeQueryType.WordPattern);

            Register(TreeQueryType.Field, TreeQueryType.NumericRange);
            Register(TreeQueryType.PhraseSearch, TreeQueryType.NumericRange);
            Register(TreeQueryType.Not, TreeQueryType.NumericRange);
            Register(TreeQueryType.Or, TreeQueryType.NumericRange);
            Register(TreeQueryType.And, TreeQueryType.NumericRange);

            Register(TreeQueryType.Field, TreeQueryType.Regex);
            Register(TreeQueryType.PhraseSearch, TreeQueryType.Regex);
            Register(TreeQueryType.Not, TreeQueryType.Regex);
            Register(TreeQueryType.Or, TreeQueryType.Regex);
            Register(TreeQueryType.And, TreeQueryType.Regex);

            // Fields may nest and may be combined by Not, Or and And, but they are not registered
            // under PhraseSearch, so a phrase cannot contain a field query.
            Register(TreeQueryType.Field, TreeQueryType.Field);
            Register(TreeQueryType.Not, TreeQueryType.Field);
            Register(TreeQueryType.Or, TreeQueryType.Field);
            Register(TreeQueryType.And, TreeQueryType.Field);

            Register(TreeQueryType.Field, TreeQueryType.DateRange);
            Register(TreeQueryType.PhraseSearch, TreeQueryType.DateRange);
            Register(TreeQueryType.Not, TreeQueryType.DateRange);
            Register(TreeQueryType.Or, TreeQueryType.DateRange);
            Register(TreeQueryType.And, TreeQueryType.DateRange);

            // Phrases may contain phrases, but Not, Or and And are not registered under
            // PhraseSearch, so boolean logic cannot appear inside a phrase.
            Register(TreeQueryType.Field, TreeQueryType.PhraseSearch);
            Register(TreeQueryType.PhraseSearch, TreeQueryType.PhraseSearch);
            Register(TreeQueryType.Not, TreeQueryType.PhraseSearch);
            Register(TreeQueryType.Or, TreeQueryType.PhraseSearch);
            Register(TreeQueryType.And, TreeQueryType.PhraseSearch);

            Register(TreeQueryType.Field, TreeQueryType.Not);
            Register(TreeQueryType.Not, TreeQueryType.Not);
            Register(TreeQueryType.Or, TreeQueryType.Not);
            Register(TreeQueryType.And, TreeQueryType.Not);

            Register(TreeQueryType.Field, TreeQueryType.Or);
            Register(TreeQueryType.Not, TreeQueryType.Or);
            Register(TreeQueryType.Or, TreeQueryType.Or);
            Register(TreeQueryType.And, TreeQueryType.Or);

            Register(TreeQueryType.Field, TreeQueryType.And);
            Register(TreeQueryType.Not, TreeQueryType.And);
            Register(TreeQueryType.Or, TreeQueryType.And);
            Register(TreeQueryType.And, TreeQueryType.And);

            // Wildcard is allowed only inside a phrase; for example,
            // CreateAndQuery(CreateWildcardQuery(2), word) throws.
            Register(TreeQueryType.PhraseSearch, TreeQueryType.Wildcard);
        }

        /// <summary>Name of the queried field or null if the query is not field or contains subqueries.</summary>
        public virtual string FieldName
        {
            // Walks up the parent chain, so a node returns the nearest answer from an ancestor; a
            // root that does not override this property yields null.
            get { return parent == null ? null : parent.FieldName; }
        }

        /// <summary>Number of children queried or zero if the query has no subqueries.</summary>
        public virtual int ChildCount
        {
            get { return 0; }
        }

        /// <summary>The first child query or null if the query has no children.</summary>
        public virtual SearchQuery FirstChild
        {
            get { return null; }
        }

        /// <summary>The second child query or null if the query has less than two children.</summary>
        public virtual SearchQuery SecondChild
        {
            get { return null; }
        }

        /// <summary>Gets search options specified for this query.</summary>
        public SearchOptions SearchOptions
        {
            get { return searchOptions; }
            // Setting null restores inheritance from the parent or the context.
            set { searchOptions = value; }
        }

        /// <summary>Creates a word query.</summary>
        /// <param name="term">The word to search for</param>
        /// <returns>Word query</returns>
        public static SearchQuery CreateWordQuery(string term)
        {
            // Keeps both the term as given and its culture-invariant lowercase form; a null term
            // throws NullReferenceException from ToLowerInvariant.
            return new WordQuery(term, term.ToLowerInvariant());
        }

        /// <summary>Creates a word pattern query.</summary>
        /// <param name="pattern">The word pattern</param>
        /// <returns>Word pattern query</returns>
        public static SearchQuery CreateWordPatternQuery(WordPattern pattern)
        {
            return new WordPatternQuery(pattern);
        }

        /// <summary>Creates a case-insensitive regular expression query.</summary>
        /// <param name="pattern">The regular expression pattern</param>
        /// <returns>Regular expression query</returns>
        public static SearchQuery CreateRegexQuery(string pattern)
        {
            // Defaults to IgnoreCase, so "Abc" also matches "abc".
            return CreateRegexQuery(pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>Creates a regular expression query.</summary>
        /// <param name="pattern">The regular expression pattern</param>
        /// <param name="options">The regular expression options</param>
        /// <returns>Regular expression query</returns>
        public static SearchQuery CreateRegexQuery(string pattern, RegexOptions options)
        {
            return new RegexQuery(pattern, options);
        }

        /// <summary>Creates a numeric range query.</summary>
        /// <param name="start">Start of the range</param>
        /// <param name="end">End of the range</param>
        /// <returns>Numeric range query</returns>
        public static SearchQuery CreateNumericRangeQuery(long start, long end)
        {
            return new NumericRangeQuery(start, end);
        }

        /// <summary>Creates a date range query.</summary>
        /// <param name="start">Start of the range</param>
        /// <param name="end">End of the range</param>
        /// <returns>Date range query</returns>
        public static SearchQuery CreateDateRangeQuery(DateTime start, DateTime end)
        {
            return new DateRangeQuery(start, end);
        }

        /// <summary>Creates a phrase search query from the specified child queries.</summary>
        /// <param name="queries">Child queries</param>
        /// <returns>Phrase search query</returns>
        public static SearchQuery CreatePhraseSearchQuery(params SearchQuery[] queries)
        {
            ArgumentGuard3.ThrowIfNull(queries, "queries");
            // A phrase needs at least two parts; passing a single query throws ArgumentException.
            if (queries.Length < 2)
                throw new ArgumentException("The number of child queries must be greater than one.", "queries");

            // Copying into a new array means later changes to the caller's params array do not
            // alter the phrase's children.
            SearchQuery[] children = new SearchQuery[queries.Length];
            for (int i = 0; i < queries.Length; i++)
            {
                SearchQuery query = queries[i];
                // A null element throws NullReferenceException here; Wildcard is accepted, while
                // Field, Not, Or and And are rejected.
                EnsureAllowedChild(TreeQueryType.PhraseSearch, query.GetTreeQueryType());
                children[i] = query;
            }
            return new PhraseQuery(children);
        }

        /// <summary>Creates a query in the specified field.</summary>
        /// <param name="fieldName">Field name</param>
        /// <param name="query">Query to search in the field</param>
        /// <returns>Field query</returns>
        public static SearchQuery CreateFieldQuery(string fieldName, SearchQuery query)
        {
            // An empty name is rejected as well as a null one, both with ArgumentException.
            if (string.IsNullOrEmpty(fieldName))
                throw new ArgumentException("The field name must be non-null.");
            if (query == null)
                throw new ArgumentNullException("query");
            EnsureAllowedChild(TreeQueryType.Field, query.GetTreeQueryType());
            return new FieldQuery(fieldName, query);
        }

        /// <summary>Creates a negation query.</summary>
        /// <param name="query">Query to negate</param>
        /// <returns>Negation query</returns>
        public static SearchQuery CreateNotQuery(SearchQuery query)
        {
            // A null query throws NullReferenceException at this call.
            EnsureAllowedChild(TreeQueryType.Not, query.GetTreeQueryType());
            return new NotSearchQuery(query);
        }

        /// <summary>Creates a conjunction of two queries.</summary>
        /// <param name="leftQuery">Left query</param>
        /// <param name="rightQuery">Right query</param>
        /// <returns>Conjunction query</returns>
        public static SearchQuery CreateAndQuery(SearchQuery leftQuery, SearchQuery rightQuery)
        {
            // Both sides are checked before anything is constructed, so a disallowed side leaves
            // no partial node.
            EnsureAllowedChild(TreeQueryType.And, leftQuery.GetTreeQueryType());
            EnsureAllowedChild(TreeQueryType.And, rightQuery.GetTreeQueryType());
            return new CompositeSearchQuery2(leftQuery, rightQuery);
        }

        /// <summary>Creates a conjunction of the specified queries.</summary>
        /// <param name="queries">Child queries</param>
        /// <returns>Conjunction query</returns>
        public static SearchQuery CreateAndQuery(params SearchQuery[] queries)
        {
            ArgumentGuard3.ThrowIfNull(queries, "queries");
            if (queries.Length < 2)
                throw new ArgumentException("The number of child queries must be greater than one.", "queries");

            // Every child is validated before any node is built, so an invalid child at any
            // position throws without creating intermediate And nodes.
            for (int i = 0; i < queries.Length; i++)
            {
                EnsureAllowedChild(TreeQueryType.And, queries[i].GetTreeQueryType());
            }

            // Folds to the left: for [a, b, c, d] the result is And(And(And(a, b), c), d). The
            // nested And results pass the check because And is registered under And.
            SearchQuery result = CreateAndQuery(queries[0], queries[1]);
            for (int i = 2; i < queries.Length; i++)
            {
                result = CreateAndQuery(result, queries[i]);
            }
            return result;
        }

        /// <summary>Creates a disjunction of two queries.</summary>
        /// <param name="leftQuery">Left query</param>
        /// <param name="rightQuery">Right query</param>
        /// <returns>Disjunction query</returns>
        public static SearchQuery CreateOrQuery(SearchQuery leftQuery, SearchQuery rightQuery)
        {
            EnsureAllowedChild(TreeQueryType.Or, leftQuery.GetTreeQueryType());
            EnsureAllowedChild(TreeQueryType.Or, rightQuery.GetTreeQueryType());
            return new OrQuery(leftQuery, rightQuery);
        }

        /// <summary>Creates a disjunction of the specified queries.</summary>
        /// <param name="queries">Child queries</param>
        /// <returns>Disjunction query</returns>
        public static SearchQuery CreateOrQuery(params SearchQuery[] queries)
        {
            ArgumentGuard3.ThrowIfNull(queries, "queries");
            if (queries.Length < 2)
                throw new ArgumentException("The number of child queries must be greater than one.", "queries");

            // As with And, all children are checked before folding, and Or is registered under Or,
            // so the nested results are accepted.
            for (int i = 0; i < queries.Length; i++)
            {
                EnsureAllowedChild(TreeQueryType.Or, queries[i].GetTreeQueryType());
            }

            SearchQuery result = CreateOrQuery(queries[0], queries[1]);
            for (int i = 2; i < queries.Length; i++)
            {
                result = CreateOrQuery(result, queries[i]);
            }
            return result;
        }

        /// <summary>Creates a wildcard query matching the specified number of words.</summary>
        /// <param name="count">Number of words</param>
        /// <returns>Wildcard query</returns>
        public static SearchQuery CreateWildcardQuery(int count)
        {
            // Exact count: minimum and maximum are both the given value, e.g. 3 gives (3, 3).
            return new WildcardQuery(count, count);
        }

        /// <summary>Creates a wildcard query matching a number of words in the specified range.</summary>
        /// <param name="minCount">Minimum number of words</param>
        /// <param name="maxCount">Maximum number of words</param>
        /// <returns>Wildcard query</returns>
        public static SearchQuery CreateWildcardQuery(int minCount, int maxCount)
        {
            // No check that minCount is at most maxCount is made here.
            return new WildcardQuery(minCount, maxCount);
        }

        /// <summary>
        /// Called only from the static constructor, so the table is complete before any factory can
        /// run.
        /// </summary>
        private static void Register(TreeQueryType parentType, TreeQueryType childType)
        {
            allowedChildren[(int)parentType][(int)childType] = true;
        }

        /// <summary>
        /// The message names both types, e.g. "Query of type 'Wildcard' can not be a child of
        /// 'And'."
        /// </summary>
        private static void EnsureAllowedChild(TreeQueryType parentType, TreeQueryType childType)
        {
            if (!allowedChildren[(int)parentType][(int)childType])
                throw new ArgumentException("Query of type '" + childType.ToString() + "' can not be a child of '" + parentType.ToString() + "'.");
        }

        /// <summary>
        /// Polynomial hash with base 31 over the UTF-16 characters; in the default unchecked
        /// context, overflow wraps. For example, "ab" gives 97, then 97*31+98 = 3105; an empty
        /// string gives 0; a null string throws NullReferenceException.
        /// </summary>
        internal static int ComputeHash(string value)
        {
            int hashCode = 0;
            for (int i = 0; i < value.Length; ++i)
                hashCode = hashCode * 31 + value[i];
            return hashCode;
        }

        internal SearchQuery GetParent()
        {
            return parent;
        }

        /// <summary>
        /// A node can belong to only one parent; a second call throws InvalidOperationException
        /// until DetachParent clears the link.
        /// </summary>
        internal void SetParent(SearchQuery parent)
        {
            if (this.parent != null)
                throw new InvalidOperationException("Parent is already set for query: " + ToString());
            this.parent = parent;
        }

        /// <summary>
        /// These kind predicates default to false, and AllowsWildcards defaults to true; subclasses
        /// override the ones that apply to them.
        /// </summary>
        internal virtual bool IsLeafQuery()
        {
            return false;
        }

        internal virtual bool IsCompositeQuery()
        {
            return false;
        }

        internal virtual bool IsNegatedQuery()
        {
            return false;
        }

        internal virtual bool IsPhraseQuery()
        {
            return false;
        }

        internal virtual bool IsFieldQuery()
        {
            return false;
        }

        internal virtual bool RequiresHeavyMatches()
        {
            return false;
        }

        internal virtual bool IsWildcardQuery()
        {
            return false;
        }

        internal virtual bool AllowsWildcards()
        {
            return true;
        }

        internal virtual void DetachParent()
        {
            parent = null;
        }

        /// <summary>
        /// Instance form of the factory check, using the same table with this node's type as the
        /// parent.
        /// </summary>
        internal bool IsAllowedChild(SearchQuery query)
        {
            return allowedChildren[(int)this.GetTreeQueryType()][(int)query.GetTreeQueryType()];
        }

        /// <summary>
        /// Writes the whole tree into an in-memory stream and returns a copy of its bytes; the
        /// stream is disposed afterwards.
        /// </summary>
        internal byte[] Serialize()
        {
            byte[] buffer;
            using (MemoryStream stream = new MemoryStream())
            {
                WriteTo(stream);
                buffer = stream.ToArray();
            }
            return buffer;
        }

        /// <summary>
        /// Mirrors WriteOptions: a flag byte above zero means serialized options follow, and zero
        /// leaves searchOptions null, meaning inherit. It must be called at the same stream
        /// position where WriteOptions wrote.
        /// </summary>
        internal void ReadOptions(Stream stream)
        {
            if (BinarySerializer.ReadByte(stream) > 0)
                searchOptions = new SearchOptions(stream);
        }

        /// <summary>
        /// Writes 0 for no options, or 1 followed by the options' own serialized form.
        /// </summary>
        internal void WriteOptions(Stream stream)
        {
            if (searchOptions == null)
                BinarySerializer.Write((byte)0, stream);
            else
            {
                BinarySerializer.Write((byte)1, stream);
                searchOptions.WriteTo(stream);
            }
        }

        /// <summary>
        /// Inverse of Serialize: reads exactly one query tree from the start of the byte array.
        /// </summary>
        internal static SearchQuery Deserialize(byte[] data)
        {
            SearchQuery query;
            using (MemoryStream stream = new MemoryStream(data))
            {
                query = ReadQuery(stream);
            }
            return query;
        }

        internal static SearchQuery ReadQuery(Stream stream)
        {
            // The varint tag selects the subclass, whose stream constructor reads the rest of that
            // node; any tag outside the eleven cases falls through to NotSupportedException.
            TreeQueryType type = (TreeQueryType)BinarySerializer.ReadVarInt(stream);
            switch (type)
            {
                case TreeQueryType.Word:
                    return new WordQuery(stream);
                case TreeQueryType.NumericRange:
                    return new NumericRangeQuery(stream);
                case TreeQueryType.Regex:
                    return new RegexQuery(stream);
                case TreeQueryType.Field:
                    return new FieldQuery(stream);
                case TreeQueryType.DateRange:
                    return new DateRangeQuery(stream);
                case TreeQueryType.PhraseSearch:
                    return new PhraseQuery(stream);
                case TreeQueryType.Not:
                    return new NotSearchQuery(stream);
                case TreeQueryType.Or:
                    return new OrQuery(stream);
                case TreeQueryType.And:
                    return new CompositeSearchQuery2(stream);
                case TreeQueryType.Wildcard:
                    return new WildcardQuery(stream);
                case TreeQueryType.WordPattern:
                    return new WordPatternQuery(stream);
            }
            throw new NotSupportedException("The search query type is not supported: " + type.ToString());
        }

        /// <summary>
        /// A base node reports that it cannot match; subclasses override this to return true when
        /// they can.
        /// </summary>
        internal virtual bool CanMatch(SearchContext4 context)
        {
            return false;
        }

        /// <summary>
        /// Concatenates while treating null as absent: ("a", null) gives "a", (null, null) gives
        /// null, and ("a", "b") gives "ab".
        /// </summary>
        internal string JoinNonNull(string left, string right)
        {
            return left == null ? right : right == null ? left : left + right;
        }

        internal SearchOptions ResolveOptions(SearchContext4 context)
        {
            // Resolution order is this node's options, then the nearest ancestor's, then the
            // context's. For example, a root and child that both have null options resolve to
            // context.GetSearchOptions().
            return searchOptions != null ? searchOptions : parent != null ? parent.ResolveOptions(context) : context.GetSearchOptions();
        }

        internal SearchOperation CreateSearcher(SearchContext4 context)
        {
            // The occurrence limits come from the context's options, not from ResolveOptions, so
            // per-node options do not change them here.
            SearchOptions options = context.GetSearchOptions();
            // A root node, or one whose parent does not require heavy matches, gets a LightHitSet;
            // otherwise it gets a HeavyMatchSet. Both wrap this node with the same limits and the
            // context's matches.
            return parent == null || !parent.RequiresHeavyMatches() ? (SearchOperation)new LightHitSet(this, options.MaxTotalOccurrenceCount, options.MaxOccurrenceCountPerTerm, context.GetMatches(), null) : new HeavyMatchSet(this, options.MaxTotalOccurrenceCount, options.MaxOccurrenceCountPerTerm, context.GetMatches(), null);
        }

        internal SearchOperation CreateBasicSearcher(SearchContext4 context)
        {
            // Unlike CreateSearcher, this always builds a LightHitSet, whatever the parent
            // requires.
            SearchOptions options = context.GetSearchOptions();
            return new LightHitSet(this, options.MaxTotalOccurrenceCount, options.MaxOccurrenceCountPerTerm, context.GetMatches(), null);
        }
    }
}
