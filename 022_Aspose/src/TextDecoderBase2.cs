/// <summary>
/// Abstract base for turning count chars from index in an array into a string.
/// </summary>
internal abstract class TextDecoderBase2
{
    public abstract string DecodeChars(char[] chars, int index, int count);
}
