/// <summary>
/// Reads two long values by calling the resource loader's eafy with fixed keys on its resource
/// stream and unboxing each result.
/// </summary>
internal static class CounterReader
{
  public static long GetFirstValue()
  {
    return (long) EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "GdFZZ\\$i\\6", (object[]) null);
  }

  public static long GetSecondValue()
  {
    return (long) EmbeddedResourceLoader2.GetInstance().eafy(EmbeddedResourceLoader2.GetResourceStream(), "NjH!p\\$i\\7", (object[]) null);
  }
}
