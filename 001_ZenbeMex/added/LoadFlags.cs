using System;

/// <summary>
/// Loading flags: the mode dlopen takes (Lazy is RTLD_LAZY) and the string table's state (Initialized).
/// </summary>
[Flags]
internal enum LoadFlags
{
    Lazy = 0x1,
    Initialized = 0x100
}
