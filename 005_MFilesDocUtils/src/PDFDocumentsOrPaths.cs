using System.Runtime.InteropServices;
using System.Collections;
using System;

namespace MFiles.DocUtils
{
    /// <summary>
    /// A collection of file versions or file paths of PDFs.
    /// </summary>
    [GuidAttribute("F46270E6-F918-4C22-A3DB-31020B88DB4E")]
    public class PDFDocumentsOrPaths : System.Collections.CollectionBase
    {
        /// <summary>
        /// Adds a value of type FileVer or string to the collection.
        /// </summary>
        public void Add(object value)
        {
            // Insertion order is merge order.
            this.InnerList.Add(value);
        }

        /// <summary>
        /// Removes a value of type FileVer or string from the collection
        /// </summary>
        public void Remove(object value)
        {
            this.InnerList.Remove(value);
        }

        /// <summary>
        /// Inserts a FileVer or string object at a given index in the collection
        /// </summary>
        public void Insert(int index, object value)
        {
            this.InnerList.Insert(index, value);
        }

        /// <summary>
        /// Retrieves the FileVer or string object stored at a given index in the collection using the default Item property
        /// </summary>
        public object this[int index]
        {
            get
            {
                return this.InnerList[index];
            }
            set
            {
                this.InnerList[index] = value;
            }
        }

        /// <summary>
        /// Determines whether a given FileVer or string is in the collection
        /// </summary>
        public bool Contains(object value)
        {
            return this.InnerList.Contains(value);
        }

        /// <summary>
        /// Determines the index in the collection of a given FileVer or string object
        /// </summary>
        public int IndexOf(object value)
        {
            return this.InnerList.IndexOf(value);
        }

        /// <summary>
        /// Copies the collection to an Array of FileVer or string objects starting at an index
        /// </summary>
        public void CopyTo(object[] array, int arrayIndex)
        {
            this.InnerList.CopyTo(array, arrayIndex);
        }
    }
}
