/*
 * Sets a single Boolean flag and returns no result.
 */
using System;

internal interface IFlagSetter {
    void SetFlag(Boolean value);
}
