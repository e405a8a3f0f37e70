/*
 * Reports Int32 minimum and maximum values.
 */
using System;

internal interface IRange {
    Int32 GetMin();
    Int32 GetMax();
}
