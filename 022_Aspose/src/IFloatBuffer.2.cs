/*
 * Transforms a source Single array into a target array and can export its contents as an array.
 */
using System;

internal interface IFloatBuffer {
    void Transform(Single[] source, Single[] target);
    Single[] ToArray();
}
