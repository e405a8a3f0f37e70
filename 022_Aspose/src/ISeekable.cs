/*
 * Moves to an Int32 position and returns no result.
 */
using System;

internal interface ISeekable {
    void Seek(Int32 position);
}
