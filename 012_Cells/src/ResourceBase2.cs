/// <summary>
/// Supplies resource contents as a byte array.
/// </summary>
internal interface ResourceBase2
{
    byte[] GetResourceBytes();
}
