/*
 * Sealed CodecFactoryBase subclass holding one private Int32 field, colorsMax.
 */
using System;

internal sealed class IntHolder : CodecFactoryBase
{
    private Int32 colorsMax;
}
