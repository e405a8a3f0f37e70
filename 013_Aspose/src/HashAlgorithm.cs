/// <summary>
/// Names two hash algorithms, each stored with its explicit integer value.
/// </summary>
internal enum HashAlgorithm : int
{
    Sha1 = 128,
    Sha256 = 256,
}
