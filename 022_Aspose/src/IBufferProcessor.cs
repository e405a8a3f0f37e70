/*
 * Processes bytes from a list: one overload returns bytes and updates a ref position, the other
 * takes a range and a value.
 */
using System;
using System.Collections.Generic;

internal interface IBufferProcessor {
    Byte[] Process(IList<Byte> data, ref Int32 position);
    void Process(IList<Byte> data, Int32 offset, Int32 count, Int32 value);
}
