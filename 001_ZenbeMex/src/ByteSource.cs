/*
 * Base for sources that hand out data one byte per NextByte call.
 */
using System;

internal abstract class ByteSource
{
    public abstract Byte NextByte();
}
