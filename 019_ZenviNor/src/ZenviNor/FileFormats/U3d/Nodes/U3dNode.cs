/*
 * Base node type that carries a settable name and a list of parent entries; subclasses add their
 * own stored properties and pass the name through this constructor.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ZenviNor.FileFormats.U3d.Elements;

namespace ZenviNor.FileFormats.U3d.Nodes
{
    public class U3dNode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fbjw;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<U3dParentNode> fbjx;

        public string Name
        {
            [DebuggerHidden]
            get
            {
                return fbjw;
            }
            [DebuggerHidden]
            set
            {
                fbjw = value;
            }
        }

        public List<U3dParentNode> ParentNodes => fbjx;

        public U3dNode(string name)
        {
            Name = name;
            // The list is created once and the field is readonly, so ParentNodes is never null,
            // though callers may add or remove entries freely.
            fbjx = new List<U3dParentNode>();
        }
    }
}
