using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Properties of list element in structured documents, such as PDF or DOCX.
    /// </summary>
    public sealed class ListProperties : StructuredElementProperties
    {
        private ListType listType;
        private int depth;

        /// <summary>
        /// Initializes a new instance of the class <see cref="ListProperties"/>
        /// </summary>
        /// <param name="listType">Type of the lis</param>
        public ListProperties(ListType listType) : this(listType, 0)
        {
            setListType(listType);
        }

        /// <summary>
        /// Initializes a new instance of the class <see cref="ListProperties"/>
        /// </summary>
        /// <param name="listType">Type of the lis</param>
        /// <param name="depth">Depth of the list (zero-based)</param>
        public ListProperties(ListType listType, int depth) : base(StructuredElementType.List)
        {
            setListType(listType);
            setDepth(depth);
        }

        /// <summary>
        /// Gets the type of the list.
        /// </summary>
        public ListType ListType
        {
            get { return this.listType; }
        }
        private void setListType(ListType value)
        {
            this.listType = value;
        }

        /// <summary>
        /// Gets the depth of the list (zero-based).
        /// </summary>
        public int Depth
        {
            get { return this.depth; }
        }
        private void setDepth(int value)
        {
            this.depth = value;
        }
    }
}
