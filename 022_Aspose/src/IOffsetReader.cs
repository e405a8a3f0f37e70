/*
 * Attaches to a visitable target and reports a 64-bit offset.
 */
using System;

internal interface IOffsetReader {
    void Attach(IVisitable target);
    Int64 GetOffset();
}
