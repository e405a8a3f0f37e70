/*
 * Holds two static readonly integers, 0 and 2, that debugger windows never display.
 */
using System.Diagnostics;
namespace ZenbeMex
{
    internal struct OCl
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly int d = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly int v = 2;
    }
}
