/*
 * Contract that maps one list of bytes to another list of bytes.
 */
using System.Collections.Generic;

internal interface IByteTransform
{
    IList<byte> Transform(IList<byte> data);
}
