/// <summary>
/// Named encoder turning a char array into bytes.
/// </summary>
internal interface IStringEncoder
{
    string Name();

    byte[] Encode(char[] chars);
}
