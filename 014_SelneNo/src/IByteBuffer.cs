/// <summary>
/// Holds a byte array behind a getter and setter pair; whether the array is copied on the way in or
/// out is up to the implementer.
/// </summary>
[Label]
internal interface IByteBuffer
{
    byte[] GetBytes();
    void SetBytes(byte[] bytes);
}
