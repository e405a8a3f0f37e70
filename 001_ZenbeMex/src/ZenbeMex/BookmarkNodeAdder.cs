/*
 * Both methods read a record from the reader and return early when its check fails. They share the
 * reader's int-to-string map. The start method stores a name under the record's key. The end
 * method looks that name up, adds the matching end node and then removes the key, so an end is
 * only produced after a start with the same key.
 */
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;

namespace ZenbeMex
{
    /// <summary>
    /// Adds bookmark start and end nodes to the generated document.
    /// </summary>
    internal static class BookmarkNodeAdder
    {        
        // Adds the active bookmark
        internal static void AddBookmarkStart(CUC reader)
        {                        
            nCk bookmarkInfo = new nCk(reader.hUCiFv());

            if (!bookmarkInfo.s())
                return;

            // Assigning through the indexer overwrites any name already stored under this key.
            reader.nK()[bookmarkInfo.N()] = bookmarkInfo.K();

            BookmarkStart child = new BookmarkStart(reader.hUCiFd(), bookmarkInfo.K());
            child.N(bookmarkInfo.y());

            // The two values are applied only as a pair, and only when both are zero or greater.
            if (bookmarkInfo.Y() >= 0 && bookmarkInfo.M() >= 0)
            {
                child.O(bookmarkInfo.Y());
                child.u(bookmarkInfo.M());
            }        

            reader.U3(child);
        }

        /// <summary>
        /// Finds the active bookmark and removes it from the bookmark stack.
        /// </summary>
        internal static void AddBookmarkEnd(CUC reader)
        {            
            nCk bookmarkInfo = new nCk(reader.hUCiFv());

            if (!bookmarkInfo.s())
                return;

            string bookmarkName = HE.d<int, string>(reader.nK(), bookmarkInfo.N());
            // When the lookup yields null, no end node is added and the map is left unchanged.
            if (bookmarkName != null)
            {                                
                BookmarkEnd child = new BookmarkEnd(reader.hUCiFd(), bookmarkName);
                child.b(bookmarkInfo.y());

                reader.U3(child);
                reader.nK().Remove(bookmarkInfo.N());
            }
        }
    }
}
