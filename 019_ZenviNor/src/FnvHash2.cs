/// <summary>
/// Computes a 32-bit FNV-1a hash over each UTF-16 code unit; null yields 0, and an empty string
/// yields the offset basis.
/// </summary>
internal sealed class FnvHash2
{
  internal static uint ComputeHash(string text)
  {
    uint num = 0;
    if (text != null)
    {
      num = 2166136261U;
      for (int index = 0; index < text.Length; ++index)
        num = ((uint) text[index] ^ num) * 16777619U;
    }
    return num;
  }
}
