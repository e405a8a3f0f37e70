/*
 * Keeps a list of WordDocument instances for internal use. Count, Add, Remove and Item forward to
 * a private List, and enumeration hands out that list's enumerator, which marks GetEnumerator as
 * the COM enumeration member through DispId -4.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ZenbeMex;
using ZenbeMex.Fields;

namespace MFiles.DocUtils
{
    internal class WordDocuments : IEnumerable<WordDocument>
    {
        public WordDocuments()
        {
            Documents = new List<WordDocument>();
        }

        private List<WordDocument> Documents { get; set; }
        public int Count { get { return Documents.Count; } }
        public void Add(WordDocument item)
        {
            Documents.Add(item);
        }
        public void Remove(WordDocument item)
        {
            // Removes the first entry equal to the item, and does nothing if the item is absent.
            Documents.Remove(item);
        }
        /// <summary>
        /// The index is zero-based; a value outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public WordDocument Item(int index)
        {
            return Documents[index];
        }
        [DispId(-4)]
        public IEnumerator<WordDocument> GetEnumerator()
        {
            // Changing the list while it is being enumerated makes the enumerator throw.
            return Documents.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
