/*
 * Callback signature that receives a read context and an unsigned byte range (buffer, offset and
 * count) and returns a Boolean.
 */
using System;

internal delegate Boolean ByteBlockHandler(ReadContext context, Byte[] buffer, UInt32 offset, UInt32 count);
