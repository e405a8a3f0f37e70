/*
 * Declares the COM-visible, indexable collection of captured matches, which can also be turned
 * into a dictionary replacer built from two named groups.
 */
using System.Runtime.InteropServices;

using System.Collections.Generic;

namespace MFiles.DocUtils
{
    [Guid("D61C7718-CA60-413f-8A53-0CF24EE827CD")]
    [ComVisible(true)]
    public interface ICapturedMatches : System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the COM enumerator slot, which lets late-bound clients such as VBA walk the
        /// collection with For Each.
        /// </summary>
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        [DispId(1)]
        void Add(int index, ICapturedMatch match);

        [DispId(2)]
        int Count { get; }

        [DispId(3)]
        void Remove(int index);

        /// <summary>
        /// DispId 0 makes the indexer the default member, so COM callers can write matches(i)
        /// without naming it.
        /// </summary>
        [DispId(0)]
        ICapturedMatch this[int index] { get; set; }

        IDictionaryTextReplacer GetAsDictionaryTextReplacer(string findGroup, string replacementGroup);
    }
}
