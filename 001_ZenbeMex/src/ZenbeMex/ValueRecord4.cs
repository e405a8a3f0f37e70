/*
 * A record of a tag, an error code, four ushort values and a pointer. A private flags int packs a
 * kind in its low byte and one flag in bit 8. All fields are hidden from the debugger.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal struct ValueRecord4
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public ushort Tag;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public ErrorCode3 Code;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public ushort Value1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public ushort Value2;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public ushort Value3;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public ushort Value4;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _flags;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public System.IntPtr Pointer;

        /// <summary>
        /// Keeps only the low byte of _flags. For 0x105 the kind is 5.
        /// </summary>
        public px GetKind()
        {
            return (px)(byte)_flags;
        }

        /// <summary>
        /// Tests bit 8 only. 0x105 has it set and 0x005 does not.
        /// </summary>
        public bool IsFlagSet()
        {
            return (_flags & 0x100) != 0;
        }
    }
}
