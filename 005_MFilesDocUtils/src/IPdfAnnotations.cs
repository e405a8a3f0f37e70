/*
 * Declares the COM-visible, indexable collection of PDF annotations. DispId -4 exposes the
 * enumerator and DispId 0 the default indexer. Lookups filter the collection by text or find one
 * annotation by its full name.
 */
using System.Runtime.InteropServices;

using System.Collections.Generic;
using System.Collections;

namespace MFiles.DocUtils
{
    [Guid("B505D039-76B6-485a-9CCF-C887B0119A01")]
    [ComVisible(true)]
    public interface IPdfAnnotations : IEnumerable
    {
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        [DispId(1)]
        void Add(int index, IPdfAnnotation annotation);

        [DispId(2)]
        int Count { get; }

        [DispId(3)]
        void Remove(int index);

        [DispId(0)]
        IPdfAnnotation this[int index] { get; set; }

        IPdfAnnotations GetAnnotationsWithText(string text);
        IPdfAnnotation GetAnnotationByFullName(string fullName);
    }
}
