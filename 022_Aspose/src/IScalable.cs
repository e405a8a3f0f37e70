/*
 * Scale is exposed as a getter overload and as an overload that takes a value and also returns a
 * Double.
 */
using System;

internal interface IScalable {
    Double Scale();
    Double Scale(Double value);
}
