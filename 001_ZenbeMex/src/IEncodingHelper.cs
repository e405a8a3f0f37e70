/// <summary>
/// Contract that pairs a name with converting a char array to bytes.
/// </summary>
internal interface IEncodingHelper
{
  string Name();

  byte[] Encode(char[] chars);
}
