/// <summary>
/// Multiplies (MixBlock) or squares (MixBlockInPlace) numbers split into two 6-word halves, in the
/// Karatsuba pattern. The low and high half products are written at offsets 0 and 12. Their words
/// are folded into the middle at offsets 6 and 18, with carries gathered in num. One product of
/// half differences is then added or subtracted at offset 6, and the collected carry goes in at
/// word 18.
/// </summary>
internal static class BlockMixer
{
    public static void MixBlock(uint[] left, uint[] right, uint[] result)
    {
        ArrayUtil.Multiply(left, right, result);
        ArrayUtil.MultiplyAt(left, 6, right, 6, result, 12);
        uint num = ArrayUtil.AddBothTo(result, 6, result, 12);
        uint num2 = num + ArrayUtil.AddTo(result, 0, result, 6, 0U);
        num += ArrayUtil.AddTo(result, 18, result, 12, num2);
        uint[] array = ArrayUtil.Create();
        uint[] array2 = ArrayUtil.Create();
        // flag is true when the two Difference return values disagree, and it picks AddTo rather
        // than SubtractFrom for the difference product.
        bool flag = ArrayUtil.Difference(left, 6, left, 0, array, 0) != ArrayUtil.Difference(right, 6, right, 0, array2, 0);
        uint[] product = ArrayUtil.CreateDouble();
        ArrayUtil.Multiply(array, array2, product);
        num += (flag ? ArrayFactory.AddTo(12, product, 0, result, 6) : (uint)ArrayFactory.SubtractFrom(12, product, 0, result, 6));
        ArrayFactory.AddWordAt(24, num, result, 18);
    }

    public static void MixBlockInPlace(uint[] input, uint[] result)
    {
        ArrayUtil.Square(input, result);
        ArrayUtil.SquareAt(input, 6, result, 12);
        uint num = ArrayUtil.AddBothTo(result, 6, result, 12);
        uint num2 = num + ArrayUtil.AddTo(result, 0, result, 6, 0U);
        num += ArrayUtil.AddTo(result, 18, result, 12, num2);
        uint[] difference = ArrayUtil.Create();
        ArrayUtil.Difference(input, 6, input, 0, difference, 0);
        uint[] square = ArrayUtil.CreateDouble();
        ArrayUtil.Square(difference, square);
        num += (uint)ArrayFactory.SubtractFrom(12, square, 0, result, 6);
        ArrayFactory.AddWordAt(24, num, result, 18);
    }
}
