/*
 * Extends the base node with a resource name and an unsigned visibility value. Both are plain
 * stored fields with no checks, so a new instance has a null resource name and visibility 0 until
 * a caller sets them.
 */
using System.Diagnostics;

namespace ZenviNor.FileFormats.U3d.Nodes
{
    public class U3dModelNode : U3dNode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fbju;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint fbjv;

        public string ResourseName
        {
            [DebuggerHidden]
            get
            {
                return fbju;
            }
            [DebuggerHidden]
            set
            {
                fbju = value;
            }
        }

        public uint ModelVisibility
        {
            [DebuggerHidden]
            get
            {
                return fbjv;
            }
            [DebuggerHidden]
            set
            {
                fbjv = value;
            }
        }

        /// <summary>
        /// Only forwards the name; the base constructor also creates the empty parent list.
        /// </summary>
        public U3dModelNode(string name)
            : base(name)
        {
        }
    }
}
