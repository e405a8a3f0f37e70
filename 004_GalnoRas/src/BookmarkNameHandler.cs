/*
 * Turns a bookmark name from an expression holder into a bookmark on the current element, then
 * continues traversal.
 */
using System;
using System.Collections;

    internal sealed class BookmarkNameHandler : ChainedTerm
    {
        private readonly IObjectHolder bookmark;

        internal BookmarkNameHandler(ObjectPair element, IObjectHolder bookmark)
            : base(element)
        {
            this.bookmark = bookmark;
        }

        protected override ScopeBinder.ResolveResult Resolve(ISerializer visitor, ObjectPair element, IDictionary ancestors, TraversalState state)
        {
            object value = this.bookmark.Object();
            // A null result gives a null name, which the check below rejects together with an
            // empty string.
            string name = value != null ? value.ToString() : null;
            if (string.IsNullOrEmpty(name))
            {
                throw new InvalidOperationException("An expression providing bookmark's name should return a non-empty value.");
            }
            visitor.AppendBookmark((NodeRange2)element, name);
            // Traversal runs after the bookmark is appended, so nested content is written after
            // the bookmark's start.
            this.Traverse(visitor, ancestors, state);

            return ScopeBinder.ResolveResult.Continue;
        }
    }
