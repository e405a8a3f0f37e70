/*
 * Checks that a list holds exactly two inputs: a Tensor<float> followed by a Tensor<int> whose
 * shape is 1 at dimensions 0, 2 and 3, with the first input holding at least one element. Any
 * failed check throws ArgumentException.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Validates a pair of tensors.
/// </summary>
internal static class ArrayValidator
{
    private static void Validate(List<IDimensionSource> shapeChildObjects)
    {
        if (shapeChildObjects == null || shapeChildObjects.Count != 2)
            throw new ArgumentException(StringTable2.Lookup(-2076933028));

        if (!(shapeChildObjects[0] is Tensor<float>))
            throw new ArgumentException(StringTable2.Lookup(-2076933007));

        if (!(shapeChildObjects[1] is Tensor<int>))
            throw new ArgumentException(StringTable2.Lookup(-2076932992));

        int[] isConst = shapeChildObjects[1].GetShape();
        // The shape must have at least four entries; a shorter shape makes this indexing throw
        // IndexOutOfRangeException before the check runs.
        if (isConst[0] != 1 || isConst[2] != 1 || isConst[3] != 1)
            throw new ArgumentException(StringTable2.Lookup(-2076932899));

        if (shapeChildObjects[0].GetElementCount() == 0)
            throw new ArgumentException(string.Format(StringTable2.Lookup(-2076932886), shapeChildObjects[0].GetShape()));
    }
}
