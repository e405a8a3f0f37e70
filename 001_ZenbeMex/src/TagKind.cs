/*
 * Two named uint constants; zero, the default value, names neither of them.
 */
using System.Diagnostics;

internal enum TagKind : uint
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Tag1885434470 = 1885434470u,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    Tag1935764838 = 1935764838u
}
