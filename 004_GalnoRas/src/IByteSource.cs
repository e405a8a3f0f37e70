/// <summary>
/// Supplies a byte array through GetBytes; ByteMeasure implements it.
/// </summary>
internal interface IByteSource
{
    byte[] GetBytes();
}
