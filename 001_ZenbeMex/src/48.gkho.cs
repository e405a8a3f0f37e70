/// <summary>
/// Encrypts a byte array using a Document, two Dimensions3 values and an ImageFormat3.
/// </summary>
internal interface IPayloadCipher
{
    byte[] Encrypt(byte[] value, ZenbeMex.Document p0, Dimensions3 p1, Dimensions3 p2, ImageFormat3 p3);
}
