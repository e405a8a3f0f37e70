/// <summary>
/// Averages a packed color's red, green and blue bytes into a real Complex3.
/// </summary>
internal static class ColorConverter
{
  public static Complex3 ToGray(int color)
  {
    int sum = (color >> 16 & 255) + (color >> 8 & 255) + (color & 255);
    return new Complex3(sum / 3, 0.0d);
  }
}
