/*
 * Adds a resource name and an unsigned attribute value to the base name and parent list; both are
 * stored exactly as given and start as null and 0.
 */
using System.Diagnostics;

namespace ZenviNor.FileFormats.U3d.Nodes
{
    public class U3dViewNode : U3dNode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fbjy;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint fbjz;

        public string ResourseName
        {
            [DebuggerHidden]
            get
            {
                return fbjy;
            }
            [DebuggerHidden]
            set
            {
                fbjy = value;
            }
        }

        public uint Attributes
        {
            [DebuggerHidden]
            get
            {
                return fbjz;
            }
            [DebuggerHidden]
            set
            {
                fbjz = value;
            }
        }

        /// <summary>
        /// Passes the name to the base, which also sets up the empty parent list; the other
        /// properties stay unset.
        /// </summary>
        public U3dViewNode(string name)
            : base(name)
        {
        }
    }
}
