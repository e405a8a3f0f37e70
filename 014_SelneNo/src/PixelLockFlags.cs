/*
 * Bit flags for locking transparency, image pixels and position, where LockAll combines all three
 * as 7.
 */
using System;

[Flags]
[TagAttribute]
internal enum PixelLockFlags
{
    None = 0,
    LockTransparentPixels = 1,
    LockImagePixels = 2,
    LockPosition = 4,
    LockAll = LockTransparentPixels|LockImagePixels|LockPosition
}
