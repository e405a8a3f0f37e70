/// <summary>
/// Posts one event that carries the given float and the color formatted as text.
/// </summary>
internal sealed class PenWidthWriter : NamedEntityBase
  {
    public void WriteCommand(float a, ArgbColor3 b)
    {
      this.PostEvent(ResourceStrings2.GetString(-923683074), new object[2]
      {
        (object) a,
        (object) ColorStringFormatter.FormatColor(b)
      });
    }
  }
