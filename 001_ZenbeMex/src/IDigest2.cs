/// <summary>
/// Digest that computes a hash as bytes and reports its algorithm and size.
/// </summary>
internal interface IDigest2
{
    byte[] ComputeHash();

    ByteCursor GetAlgorithm();

    int GetSize();
}
