using System;
using System.Collections;

using Aspose.OMR.ImageProcessing;

namespace Aspose.OMR {
    /// <summary>
    /// Represents collection of OMR elements.
    /// </summary>
    public class OmrElementsCollection : CollectionBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="OmrElementsCollection"/> class.
        /// </summary>
        /// <param name="elements">The elements.</param>
        public OmrElementsCollection(ICollection elements) {
            // A null collection is rejected, while an empty one yields an empty collection.
            if (elements == null) {
                throw new ArgumentNullException("elements");
            }

            // The cast in foreach throws InvalidCastException for items that are not elements,
            // before Add validates them.
            foreach (Elements.BasicElement item in elements) {
                Add(item);
            }
        }

        #region Public members

        /// <summary>
        /// Gets or sets the <see cref="Elements.BasicElement"/> at the specified index.
        /// </summary>
        /// <value></value>
        public Elements.BasicElement this[int index] {
            get { return (Elements.BasicElement)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Adds the specified <see cref="Elements.BasicElement"/> to collection.
        /// </summary>
        /// <param name="omrElement"></param>
        /// <returns></returns>
        public int Add(Elements.BasicElement value) {
            // List.Add runs OnValidate, so non-element values are rejected with an
            // ArgumentException.
            return List.Add(value);
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="Elements.BasicElement"/> instance.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The index of value if found in the list; otherwise, -1.</returns>
        public int IndexOf(Elements.BasicElement value) {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts an item to the <see cref="Elements.BasicElement"/> at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void Insert(int index, Elements.BasicElement value) {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific <see cref="Elements.BasicElement"/> from collection.
        /// </summary>
        /// <param name="omrElement"></param>
        public void Remove(Elements.BasicElement value) {
            List.Remove(value);
        }

        /// <summary>
        /// Determines whether the <see cref="Elements.BasicElement"/> contains a specific value/>
        /// </summary>
        /// <param name="value"></param>
        /// <returns>true if the <see cref="Elements.BasicElement"/> contains the specified value; otherwise, false.</returns>
        public bool Contains(Elements.BasicElement value) {
            return List.Contains(value);
        }

        /// <summary>
        /// Copies the entire <see cref="Elements.BasicElement"/> to a compatible one-dimensional
        /// System.Array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public void CopyTo(Elements.BasicElement[] array, int index) {
            List.CopyTo(array, index);
        }
        #endregion

        #region CollectionBase overrides
        /// <summary>
        /// CollectionBase calls this on add, insert and set, so the check also covers writes
        /// through IList.
        /// </summary>
        protected override void OnValidate(Object value) {
            Object any = value;
            if (any is Elements.BasicElement) { return; }
            throw new ArgumentException("Item must be OmrElement", "value");
        }
        #endregion
    }
}
