/*
 * Callback over a render context and a byte range; like ByteBlockHandler, but its offset and count
 * are signed Int32.
 */
using System;

internal delegate Boolean ReadBlockCallback(RenderContext2 context, Byte[] buffer, Int32 offset, Int32 count);
