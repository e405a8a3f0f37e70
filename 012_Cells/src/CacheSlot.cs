/*
 * Public fields describing a byte range within a buffer, plus a DateTime stamp.
 */
using System;

internal sealed class CacheSlot
{ public byte[] Buffer; public int Offset; public int Length; public DateTime Timestamp; }
