/// <summary>
/// Maps a RecordVariant to a code and a name by using its integer value as an index into two
/// parallel static arrays.
/// </summary>
internal sealed class TagLookup
{
  private static string[] names;
  private static int[] codes;

  public static int GetCode(RecordVariant variant)
  {
    return TagLookup.codes[(int) variant];
  }

  public static string GetName(RecordVariant variant)
  {
    return TagLookup.names[(int) variant];
  }
}
