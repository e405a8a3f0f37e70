/*
 * Width and height, each exposed as a pair of getter and setter overloads.
 */
using System;

internal interface IDimensionPair {
    Int32 Width();
    void Width(Int32 value);
    Int32 Height();
    void Height(Int32 value);
}
