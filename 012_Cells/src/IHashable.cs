/// <summary>
/// Contract with one method, ComputeHash, that returns a byte array.
/// </summary>
internal interface IHashable
{
    byte[] ComputeHash();
}
