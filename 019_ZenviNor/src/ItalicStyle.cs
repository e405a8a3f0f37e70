/// <summary>
/// Supplies the italic font style together with a slant of -5.0.
/// </summary>
internal sealed class ItalicStyle : CommandFactoryBase
{
  internal override double GetSlant()
  {
    return -5.0d;
  }

  internal override FontStyle3 CreateUnit()
  {
    return FontStyle3.Italic;
  }
}
