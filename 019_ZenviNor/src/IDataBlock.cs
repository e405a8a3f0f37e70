/// <summary>
/// Exposes its contents as a byte array through one method.
/// </summary>
interface IDataBlock
{
    byte[] GetBytes();
}
