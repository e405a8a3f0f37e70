/*
 * Models a tree node that keeps a reference to its parent and a list of child objects, both marked
 * with the Serialized attribute.
 */
using System.Collections.Generic;

namespace SelneNo.FileFormats.OpenDocument
{
    //A base class for all od objects
    [Configuration(FormatKind.Object)]
    public class OdObject
    {
        [Serialized]
        protected OdObject parent;

        [Serialized]
        private List<OdObject> objects = new List<OdObject>();

        public OdObject(OdObject parent)
        {
            // Only the parent link is set here; this node is not added to the parent's Items.
            this.parent = parent;
        }

        [DefaultConstructor]
        public OdObject()
        {
            this.parent = null;
        }

        public OdObject Parent { get { return parent; } }
        /// <summary>
        /// Returns the live list, so callers' changes alter this node's children directly.
        /// </summary>
        public List<OdObject> Items { get { return objects; } }
    }
}
