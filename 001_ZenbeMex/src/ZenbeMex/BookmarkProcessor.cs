/*
 * Validates bookmark start and end markers as a traversal reports them. It pairs each end with an
 * earlier start under the same key and deletes any marker that cannot be paired, raising a
 * DataLoss warning for each deletion. While a shape is on the stack (PushShape and PopShape
 * bracket it), every marker seen is recorded against that shape, and markers for which
 * node.fhga(shape.fewu()) holds are held back instead of checked at once. ValidateAll runs after
 * the traversal: it drops starts that never got an end, then replays each shape's held markers
 * through a fresh processor so each shape is checked on its own. When truncateLongNames is set,
 * names are cut to 40 characters first.
 */
using System.Linq.Expressions;

namespace ZenbeMex
{
    internal sealed partial class BookmarkProcessor
    {
        private readonly ZenbeMex.IWarningCallback warningCallback;
        private readonly bool truncateLongNames;
        /// <summary>
        /// Bookmark records by key. A null from the indexer means no record exists for that key,
        /// and any record whose euez() is true is treated as a start still waiting for its end.
        /// </summary>
        private readonly ZenbeMex.StringKeyedDictionary<ZenbeMex.wlj> bookmarks = new ZenbeMex.StringKeyedDictionary<ZenbeMex.wlj>(false);
        /// <summary>
        /// Per-shape record of every marker reported while that shape was on top of shapeStack; an
        /// entry is created on the first such marker.
        /// </summary>
        private readonly System.Collections.Generic.IDictionary<ZenbeMex.Drawing.ShapeBase, BookmarkProcessor.ShapeNodes> shapeNodes = new System.Collections.Generic.Dictionary<ZenbeMex.Drawing.ShapeBase, BookmarkProcessor.ShapeNodes>();
        /// <summary>
        /// Only shapes with a non-null fewu() are ever pushed, so a shape without it never holds
        /// markers back.
        /// </summary>
        private readonly System.Collections.Generic.Stack<ZenbeMex.Drawing.ShapeBase> shapeStack = new System.Collections.Generic.Stack<ZenbeMex.Drawing.ShapeBase>();
        internal BookmarkProcessor(ZenbeMex.IWarningCallback warningCallback, bool truncateLongNames)
        {
            this.truncateLongNames = truncateLongNames;
            this.warningCallback = warningCallback;
        }
        /// <summary>
        /// Markers held back for the current shape skip the immediate check here; ValidateAll
        /// checks them later. ValidateBookmarkEnd follows the same rule.
        /// </summary>
        internal void ValidateBookmarkStart(ZenbeMex.BookmarkStart bookmarkStart, ZenbeMex.StoryType storyType)
        {
            if (this.TryDeferToShape(bookmarkStart))
            {
                return;
            }
            this.ProcessBookmarkStart(bookmarkStart, storyType);
        }
        internal void ValidateBookmarkEnd(ZenbeMex.BookmarkEnd bookmarkEnd, ZenbeMex.StoryType storyType)
        {
            if (this.TryDeferToShape(bookmarkEnd))
            {
                return;
            }
            this.ProcessBookmarkEnd(bookmarkEnd, storyType);
        }
        internal void PushShape(ZenbeMex.Drawing.ShapeBase shape)
        {
            {
                // Shapes without fewu() are not pushed, so when PopShape is later called for one,
                // it sees another shape on top and does nothing.
                if (shape.fewu() == null)
                {
                    return;
                }
                this.shapeStack.Push(shape);
            }
        }
        internal void PopShape(ZenbeMex.Drawing.ShapeBase shape)
        {
            // Popping only when the given shape is on top keeps a pop for a shape that was never
            // pushed from removing its parent.
            if (shape != this.PeekShape())
            {
                return;
            }
            this.shapeStack.Pop();
        }
        internal void ValidateAll()
        {
            // Main-document starts are cleared before the per-shape passes, which use their own
            // processors and never touch this.bookmarks.
            this.RemoveUnclosedBookmarks();
            foreach (BookmarkProcessor.ShapeNodes entry in this.shapeNodes.Values)
            {
                // A new processor per shape gives each shape its own key space, so equal names in
                // two shapes, or in a shape and the main text, are not counted as duplicates.
                BookmarkProcessor processor = new BookmarkProcessor(this.warningCallback, this.truncateLongNames);
                StringSet names = entry.GetNames();
                foreach (ZenbeMex.Node node in entry.GetNodes())
                {
                    // A marker whose name is missing from the entry's name set is deleted outright
                    // with no warning. The rest are replayed with StoryType.MainText, whatever
                    // story they came from.
                    if (!names.Contains(((INamed2)node).Name))
                    {
                        node.Remove();
                    }
                    else
                    {
                        if (node.NodeType == ZenbeMex.NodeType.BookmarkStart)
                        {
                            processor.ProcessBookmarkStart((ZenbeMex.BookmarkStart)node, ZenbeMex.StoryType.MainText);
                        }
                        else
                        {
                            processor.ProcessBookmarkEnd((ZenbeMex.BookmarkEnd)node, ZenbeMex.StoryType.MainText);
                        }
                    }
                }
                // Starts in this shape that found no end are removed with a warning, as in the
                // main pass.
                processor.RemoveUnclosedBookmarks();
            }
        }
        /// <summary>
        /// Returns true only when a shape is on top and node.fhga(shape.fewu()) holds. Every marker
        /// seen under a shape still goes to AddNode along with that flag, so the entry also lists
        /// markers outside the shape's content.
        /// </summary>
        private bool TryDeferToShape(ZenbeMex.Node node)
        {
            ZenbeMex.Drawing.ShapeBase shape = this.PeekShape();
            if (shape == null)
            {
                return false;
            }
            BookmarkProcessor.ShapeNodes entry;
            if (!this.shapeNodes.TryGetValue(shape, out entry))
            {
                entry = new BookmarkProcessor.ShapeNodes();
                this.shapeNodes.Add(shape, entry);
            }
            bool isInShape = shape.fewu() != null && node.fhga(shape.fewu());
            entry.AddNode(node, isInShape);
            return isInShape;
        }
        /// <summary>
        /// Example: with truncation on, a 45-character name counts as too long and is cut to its
        /// first 40 characters; a name of 40 characters or fewer, or truncation off, leaves the
        /// name unchanged.
        /// </summary>
        private bool IsNameTooLong(string name)
        {
            return this.truncateLongNames && name.Length > 40;
        }
        private void ProcessBookmarkStart(ZenbeMex.BookmarkStart bookmarkStart, ZenbeMex.StoryType storyType)
        {
            if (this.IsNameTooLong(bookmarkStart.Name))
            {
                ZenbeMex.WarningDispatcher.dcsu(this.warningCallback, ZenbeMex.StringTable.cgza(1247352333));
                bookmarkStart.fcpe(bookmarkStart.Name.Substring(0, 40));
            }
            // The key is taken after any truncation.
            string key = ZenbeMex.wlj.euez(bookmarkStart);
            ZenbeMex.wlj existing = this.bookmarks[key];
            if (existing == null)
            {
                this.bookmarks.Add(key, new ZenbeMex.wlj(bookmarkStart, storyType));
                return;
            }
            // If a duplicate start arrives while the earlier one still waits for its end, the new
            // start is deleted and the earlier one kept. If the earlier pair is complete, both its
            // start and end are deleted and the new start takes over the key. Either case ends
            // with one DataLoss warning naming the new start.
            if (existing.euez())
            {
                bookmarkStart.Remove();
            }
            else
            {
                existing.eufa().Remove();
                existing.eufb().Remove();
                this.bookmarks[key] = new wlj(bookmarkStart, storyType);
            }
            this.Warn(ZenbeMex.WarningType.DataLoss, string.Format(ZenbeMex.StringTable.cgza(1247352258), bookmarkStart.Name));
        }
        private void ProcessBookmarkEnd(ZenbeMex.BookmarkEnd bookmarkEnd, ZenbeMex.StoryType storyType)
        {
            if (this.IsNameTooLong(bookmarkEnd.Name))
            {
                this.Warn(ZenbeMex.WarningType.DataLoss, ZenbeMex.StringTable.cgza(1247352333));
                bookmarkEnd.fcox(bookmarkEnd.Name.Substring(0, 40));
            }
            string key = ZenbeMex.wlj.euez(bookmarkEnd);
            ZenbeMex.wlj existing = this.bookmarks[key];
            // An end that cannot close a record is deleted with a warning. A matching end is
            // passed to the record through euez(bookmarkEnd).
            if (CanCloseBookmark(existing, bookmarkEnd, storyType))
            {
                existing.euez(bookmarkEnd);
                return;
            }
            bookmarkEnd.Remove();
            this.Warn(ZenbeMex.WarningType.DataLoss, string.Format(ZenbeMex.StringTable.cgza(1247352203), bookmarkEnd.Name));
        }
        /// <summary>
        /// Removes only the start of each record still lacking an end, with one DataLoss warning
        /// per record. The records stay in the dictionary, so GetBookmarkNames still returns their
        /// keys.
        /// </summary>
        private void RemoveUnclosedBookmarks()
        {
            foreach (ZenbeMex.wlj bookmark in this.bookmarks.Values())
            {
                if (bookmark.euez())
                {
                    this.Warn(ZenbeMex.WarningType.DataLoss, string.Format(ZenbeMex.StringTable.cgza(1247352141), bookmark.eufa().Name));
                    bookmark.eufa().Remove();
                }
            }
        }
        /// <summary>
        /// An end closes a record only if all of these hold: the record exists, it still lacks an
        /// end, it was opened in the same story type, and, for comments, both markers share the
        /// same Comment ancestor. Two markers that sit outside any comment both yield null and
        /// pass.
        /// </summary>
        private static bool CanCloseBookmark(ZenbeMex.wlj bookmark, ZenbeMex.BookmarkEnd bookmarkEnd, ZenbeMex.StoryType storyType)
        {
            if (bookmark == null)
            {
                return false;
            }
            if (!bookmark.euez())
            {
                return false;
            }
            if (bookmark.eufc() != storyType)
            {
                return false;
            }
            if (storyType == ZenbeMex.StoryType.Comments)
            {
                ZenbeMex.Comment endComment = (ZenbeMex.Comment)bookmarkEnd.GetAncestor(ZenbeMex.NodeType.Comment);
                if ((ZenbeMex.Comment)bookmark.eufa().GetAncestor(ZenbeMex.NodeType.Comment) != endComment)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns every record key, including keys whose start RemoveUnclosedBookmarks has
        /// deleted.
        /// </summary>
        internal ZenbeMex.NameSource<string> GetBookmarkNames()
        {
            return new ZenbeMex.UniqueSet<string>(this.bookmarks.Keys());
        }
        /// <summary>
        /// Without a callback, warnings are dropped silently.
        /// </summary>
        private void Warn(ZenbeMex.WarningType warningType, string description)
        {
            if (this.warningCallback != null)
            {
                this.warningCallback.Warning(new ZenbeMex.WarningInfo(warningType, ZenbeMex.WarningSource.Validator, description));
            }
        }
        private sealed partial class ShapeNodes
        {
            /// <summary>
            /// Holds the markers that TryDeferToShape recorded for one shape.
            /// </summary>
            private readonly System.Collections.Generic.List<ZenbeMex.Node> nodes;
            private readonly System.Collections.Generic.List<ZenbeMex.Node> innerNodes = new System.Collections.Generic.List<ZenbeMex.Node>();
            internal ShapeNodes()
            {
                this.nodes = new System.Collections.Generic.List<ZenbeMex.Node>();
            }
        }
    }
}
