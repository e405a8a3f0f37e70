/*
 * An exception type that adds no members and has only a parameterless constructor.
 */
using Aspose.PSD.Exceptions;
using System;
[LabelAttribute3]
internal sealed class CodecException6 : Exception
{
    public CodecException6() : base()
    {
    }
}
