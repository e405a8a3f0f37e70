/*
 * Sealed AiSectionBase subclass holding four private single-precision fields.
 */
using System;

internal sealed class FourFloatHolder : AiSectionBase, CodecFactoryBase
{
    private Single res;
    private Single res2;
    private Single res3;
    private Single resS;
}
