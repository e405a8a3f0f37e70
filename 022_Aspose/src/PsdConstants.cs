/// <summary>
/// Static holder with a private nested class of four integer edge coordinates.
/// </summary>
internal static class PsdConstants
{
  private sealed class ChannelBounds
  {
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
  }
}
