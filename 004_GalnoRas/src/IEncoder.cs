/// <summary>
/// An InputItem that maps one byte array to another through Encode.
/// </summary>
internal interface IEncoder : InputItem
{
  byte[] Encode(byte[] p0);
}
