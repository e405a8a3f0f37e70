/*
 * Base node of an object tree, where each instance holds an optional parent and a list of child
 * objects.
 */
using System.Collections.Generic;

namespace SelneNo.FileFormats.OpenDocument.Objects
{
    public class OdObject 
    {
        protected OdObject parent;
        /// <summary>
        /// Items hands out this list itself, so callers add children directly, and nothing here
        /// sets a child's parent to match.
        /// </summary>
        private readonly List<OdObject> items = new List<OdObject>();

        public OdObject(OdObject parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Builds a root node with no parent.
        /// </summary>
        public OdObject()
        {
            this.parent = null;
        }

        public OdObject Parent
        {
            get { return this.parent; }
        }

        public List<OdObject> Items
        {
            get { return items; }
        }
    }
}
