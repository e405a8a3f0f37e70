/*
 * Collects bookmark start and end pairs from a document, limited by a RevisionCollector selection.
 * CollectBookmarks starts a fresh map and walks the tree depth-first through CollectFrom. Each
 * BookmarkStart becomes a key, and its value is filled when a later BookmarkEnd with a matching
 * name turns up; FindStart does that name lookup. A node that passes BookmarkNodeChecker.cnem and
 * lies outside the selection stops the whole walk.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class BookmarkCollector
{
   private readonly ZenbeMex.DocumentBase document;
   private readonly RevisionCollector selection;
   /// <summary>
   /// Rebuilt by each CollectBookmarks call and returned as is, so callers share this instance
   /// until the next call.
   /// </summary>
   private System.Collections.Generic.IDictionary<ZenbeMex.Node, ZenbeMex.Node> bookmarks;

   internal BookmarkCollector(ZenbeMex.DocumentBase doc, RevisionCollector collector)
   {
      this.document = doc;
      this.selection = collector;
   }

   internal System.Collections.Generic.IDictionary<ZenbeMex.Node, ZenbeMex.Node> CollectBookmarks()
   {
      this.bookmarks = new System.Collections.Generic.Dictionary<ZenbeMex.Node, ZenbeMex.Node>();
      this.CollectFrom(this.document, false);
      return this.bookmarks;
   }

   /// <summary>
   /// Returning false aborts the walk, and every recursive caller passes that false straight up.
   /// Once any ancestor is in the selection, inSelection is true for its whole subtree, which skips
   /// the cnem check there.
   /// </summary>
   private bool CollectFrom(ZenbeMex.CompositeNode parent, bool inSelection)
   {
      bool result = true;
      for (ZenbeMex.Node node = parent.FirstChild; node != null; node = node.NextSibling)
      {
         if (!inSelection && BookmarkNodeChecker.cnem(node))
         {
            if (!this.selection.ContainsNode(node))
            {
               // The map is cleared only when no earlier child of this parent passed the cnem
               // check inside the selection; once one has, result is false and the map keeps what
               // was gathered so far.
               if (result)
               {
                  this.bookmarks.Clear();
               }
               return false;
            }
            result = false;
         }
         if (node is ZenbeMex.CompositeNode)
         {
            if (!this.CollectFrom((ZenbeMex.CompositeNode)node, inSelection || this.selection.ContainsNode(node)))
            {
               return false;
            }
         }
         else
         {
            if (node.NodeType == ZenbeMex.NodeType.BookmarkStart)
            {
               // Dictionary.Add throws on a repeated key, so the same start node must not be
               // reached twice.
               this.bookmarks.Add(node, null);
            }
            else
            {
               if (node.NodeType == ZenbeMex.NodeType.BookmarkEnd)
               {
                  // An end with no start seen before it is ignored, and a second end that matches
                  // the same start overwrites the first.
                  ZenbeMex.Node node2 = BookmarkCollector.FindStart(this.bookmarks, (ZenbeMex.BookmarkEnd)node);
                  if (node2 != null)
                  {
                     this.bookmarks[node2] = node;
                  }
               }
            }
         }
      }
      return true;
   }

   private static ZenbeMex.Node FindStart(System.Collections.Generic.IDictionary<ZenbeMex.Node, ZenbeMex.Node> map, ZenbeMex.BookmarkEnd end)
   {
      // Only BookmarkStart nodes are ever added as keys, so this cast holds; the first name match
      // in enumeration order wins.
      foreach (ZenbeMex.BookmarkStart current in map.Keys)
      {
         if (StringHelper.dwlh(current.Name, end.Name))
         {
            return current;
         }
      }
      return null;
   }
}
