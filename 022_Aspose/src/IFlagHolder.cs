/*
 * Applies a Boolean flag and returns a Boolean result.
 */
using System;

internal interface IFlagHolder {
    Boolean ApplyFlag(Boolean value);
}
