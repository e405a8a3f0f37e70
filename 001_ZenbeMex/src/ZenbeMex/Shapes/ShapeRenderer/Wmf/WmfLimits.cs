/*
 * Holds two WMF limits as enum constants, both hidden from the debugger's member view.
 */
using System.Diagnostics;

namespace ZenbeMex.Shapes.ShapeRenderer.Wmf
{
    internal enum WmfLimits
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        MaxFileSize = 1024,
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        MaxRecordCount = 262144,
    }
}
