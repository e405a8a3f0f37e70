/*
 * Sets an Int32 position and returns no result.
 */
using System;

internal interface IPositionSetter {
    void SetPosition(Int32 position);
}
