/// <summary>
/// Three BigNumber2 contracts. IBlockTransform2 repeats IValueHolder2's Apply and IBlockDigest's
/// Compute without extending either, so an implementer is neither unless it says so.
/// </summary>
internal interface IValueHolder2
{
    BigNumber2 GetValue();

    BigNumber2 Apply(BigNumber2 value);
}

internal interface IBlockTransform2
{
    BigNumber2 Apply(BigNumber2 value);

    BigNumber2 Compute(byte[] first, byte[] second, byte[] third);
}

internal interface IBlockDigest
{
    BigNumber2 Compute(byte[] first, byte[] second, byte[] third);
}
