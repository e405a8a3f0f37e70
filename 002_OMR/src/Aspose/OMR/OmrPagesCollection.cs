using System;
using System.Collections;

namespace Aspose.OMR
{
    /// <summary>
    /// Represents a collection of OMR document pages.
    /// </summary>
    public class OmrPagesCollection : CollectionBase
    {
        /// <summary>
        /// Initializes a new instance of the OmrPagesCollection class.
        /// </summary>
        /// <param name="pages">The pages to initialize the collection with</param>
        /// <exception cref="ArgumentNullException">The pages passed in is null</exception>
        public OmrPagesCollection(ICollection pages)
        {
            if (pages == null)
            {
                throw new ArgumentNullException("pages");
            }
            
            foreach (OmrPage page in pages)
            {
                // This goes through List, so OnValidate runs for every page.
                Add(page);
            }
        }

        /// <summary>
        /// Gets or sets a page at the specified index.
        /// </summary>
        public OmrPage this[int index]
        {
            get { return (OmrPage)List[index]; }
            // Setting goes through List, so OnValidate rejects null or non-page values here too.
            set { List[index] = value; }
        }

        /// <summary>
        /// Adds a page to the collection.
        /// </summary>
        /// <param name="value">The page to add to the collection</param>
        /// <returns>The position index of this page</returns>
        public int Add(OmrPage value)
        {
            // List.Add calls OnValidate first, so a null page throws ArgumentException.
            return List.Add(value);
        }

        /// <summary>
        /// Returns the index of the given page in the collection.
        /// </summary>
        /// <param name="value">The page to find in the collection</param>
        /// <returns>The index of the given page in the collection</returns>
        public int IndexOf(OmrPage value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts a page to the collection at the specified index.
        /// </summary>
        /// <param name="index">The position to insert the page at</param>
        /// <param name="value">The page to insert</param>
        public void Insert(int index, OmrPage value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Deletes a page from the collection.
        /// </summary>
        /// <param name="value">The page to delete from the collection</param>
        public void Remove(OmrPage value)
        {
            // Pages are matched by reference equality, because OmrPage does not override Equals.
            List.Remove(value);
        }

        /// <summary>
        /// Checks if the collection contains a page.
        /// </summary>
        /// <param name="value">The page to check if the collection contains</param>
        /// <returns><c>true</c> if the collection contains the given page; <c>false</c> otherwise</returns>
        public bool Contains(OmrPage value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Copies the elements of the collection to a specified array, starting at a specified index in the array.
        /// </summary>
        /// <param name="array">An array of pages
        /// that receives the elements copied from the collection.</param>
        /// <param name="index">A 32-bit signed integer that represents
        /// the zero-based index in the array at which copying begins.</param>
        public void CopyTo(OmrPage[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Validates whether a value is of <see cref="OmrPage"/> type.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        protected override void OnValidate(Object value)
        {
            // CollectionBase calls this for Add, Insert and the indexer setter. A null value fails
            // the type test as well.
            if (!(value is OmrPage))
            {
                throw new ArgumentException(
                    "Only Aspose.OMR.OmrPage type objects can be added to the OmrPageCollection.",
                    "value");
            }
        }
    }
}
