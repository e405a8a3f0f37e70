/*
 * Wraps PDF widget annotations so COM callers can read their shown text, contents, full name and
 * page. It also gives them a list collection of these wrappers to index, insert into and
 * enumerate. The collection can filter by shown text or find one annotation by full name, both
 * ignoring case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DraneZo.Annotations;
using DraneZo.Operators;
using Annotation = DraneZo.Annotations.Annotation;

namespace MFiles.DocUtils
{
    [Guid("7C1D47D4-29E7-404b-866F-117F70BD5422")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public partial class PdfAnnotation : IPdfAnnotation
    {
        /// <summary>
        /// The page number comes from whoever creates the wrapper; it is not read from the
        /// annotation.
        /// </summary>
        private readonly int m_page;
        private WidgetAnnotation Annotation { get; set; }

        public PdfAnnotation(int page, WidgetAnnotation annotation)
        {
            Annotation = annotation;
            m_page = page;
        }

        public string Text
        {
            get
            {
                // The text is trimmed, so leading and trailing spaces never take part in the
                // comparisons in GetAnnotationsWithText.
                return GetContentOperator<ShowText>().Text.Trim();
            }
        }

        public string Contents
        {
            get { return Annotation.Contents; }
        }

        public string FullName
        {
            // Lookups compare against this trimmed name, so callers must pass a name with no
            // surrounding spaces.
            get { return Annotation.FullName.Trim(); }
        }

        public int Page
        {
            get { return m_page; }
        }

        /// <summary>
        /// Each appearance entry is yielded as a DictionaryEntry, one at a time while the caller
        /// enumerates.
        /// </summary>
        private IEnumerable<DictionaryEntry> GetAppearances()
        {
            foreach (var item in Annotation.Appearance)
            {
                yield return new DictionaryEntry(item.Key, item.Value);
            }
        }
    }

    [Guid("01E33FC1-E0AD-474b-B5FF-F90AE62C21C5")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class PdfAnnotations : IPdfAnnotations, IEnumerable
    {
        private List<IPdfAnnotation> Annotations { get; set; }

        public PdfAnnotations()
        {
            Annotations = new List<IPdfAnnotation>();
        }

        /// <summary>
        /// The sequence is copied into a new list, so later edits to this collection leave the
        /// source untouched.
        /// </summary>
        public PdfAnnotations(IEnumerable<IPdfAnnotation> annotations)
        {
            Annotations = new List<IPdfAnnotation>();
            Annotations.AddRange(annotations);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Annotations.GetEnumerator();
        }

        /// <summary>
        /// The index may range from 0 to Count; passing Count appends.
        /// </summary>
        public void Add(int index, IPdfAnnotation annotation) 
        { 
            Annotations.Insert(index, annotation); 
        } 

        public int Count
        { 
            get { return Annotations.Count; } 
        } 

        public void Remove(int index) 
        { 
            Annotations.RemoveAt(index); 
        } 

        public IPdfAnnotation this[int index]
        {
            get { return Annotations[index]; }
            set { Annotations[index] = value; }
        }

        IEnumerator IPdfAnnotations.GetEnumerator()
        {
            return Annotations.GetEnumerator();
        }

        public IPdfAnnotations GetAnnotationsWithText(string text)
        {
            // Matching uses invariant culture and ignores case; the result is a new collection,
            // empty when nothing matches.
            return new PdfAnnotations(Annotations.Where(a => a.Text.Equals(text, StringComparison.InvariantCultureIgnoreCase)));
        }

        public IPdfAnnotation GetAnnotationByFullName(string fullName)
        {
            // This returns null when no name matches, and throws InvalidOperationException when
            // two or more names match regardless of case.
            return Annotations.SingleOrDefault(
                a => a.FullName.Equals(fullName, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
