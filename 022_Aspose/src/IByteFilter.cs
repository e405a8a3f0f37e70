/*
 * Filters a list of bytes into a resulting list of bytes.
 */
using System;
using System.Collections.Generic;

internal interface IByteFilter {
    IList<Byte> Filter(IList<Byte> data);
}
