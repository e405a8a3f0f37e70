/*
 * Sealed ByteHolderBase subclass holding one private Byte field.
 */
using System;

internal sealed class FlagHolder2 : ByteHolderBase
{
    private Byte data;
}
