using System.Linq;
using ZenbeMex.Drawing;

namespace ZenbeMex
{
    /// <summary>
    /// Provides read-only typed access to shape nodes that are the child nodes of the parent node.
    /// </summary>
    sealed class Hca : NodeCollection
    {
        /// <summary>
        /// The true argument is passed unchanged to the base; the collection exposes only Shape
        /// nodes under the parent.
        /// </summary>
        internal Hca(CompositeNode parent) : base(parent, NodeType.Shape, true) { }

        /// <summary>
        /// Gets a shape node at the specified index in this collection.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("a")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public Shape this[int index] => (Shape)base[index];

        /// <summary>
        /// Copies all shapes from this collection to a new array of shapes.
        /// </summary>
        public Shape[] b()
        {
            // Returns a new array each call, so changing it never alters the document.
            return base.n<Shape>().ToArray();
        }
    }
}
