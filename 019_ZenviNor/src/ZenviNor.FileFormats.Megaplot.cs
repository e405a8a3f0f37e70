/*
 * Parses and prints a raster option string of number-letter pairs (k for quality, h for
 * horizontal, v for vertical, r for resolution), uses -10 to mark a value as unset, and applies
 * the set values to a document style.
 */
using System.Text;

internal sealed class RasterSettings : NumericFormatBase
{
  private int quality = -10;
  private float horizontal = -10f;
  private float vertical = -10f;
  private int resolution = -10;

  public override string GetName()
  {
    return ResourceStrings2.GetString(-922797300);
  }

  public int GetQuality() => this.quality;

  public void SetQuality(int value) => this.quality = value;

  public float GetVertical() => this.vertical;

  public void SetVertical(float value) => this.vertical = value;

  public float GetHorizontal() => this.horizontal;

  public void SetHorizontal(float value) => this.horizontal = value;

  public int GetResolution() => this.resolution;

  public void SetResolution(int value) => this.resolution = value;

  public override int IndexOf(string strValue)
  {
    // The first two characters are skipped, and digits then accumulate until a letter applies
    // them; for example, two leading characters followed by "300r" set resolution to 300, and
    // other characters such as '.' are dropped.
    strValue = strValue.Substring(2);
    StringBuilder strBuf = new StringBuilder();
    foreach (char c in strValue.ToCharArray())
    {
      if (char.IsLetter(c))
      {
        this.ApplyValue(c, strBuf);
        strBuf = new StringBuilder();
      }
      else if (char.IsDigit(c))
        strBuf.Append(c);
    }
    return 0;
  }

  public override void Accept(IDocumentState quObj)
  {
    if ((double) this.horizontal > -10.0)
      quObj.GetStyle().SetDpiX(LayoutMath.DivideByTen(this.horizontal));
    if ((double) this.vertical > -10.0)
      quObj.GetStyle().SetDpiY(LayoutMath.DivideByTen(this.vertical));
    // Width is set only for the listed resolutions; any other value, including the unset -10,
    // leaves it untouched.
    if (this.resolution != 75 && this.resolution != 100 && this.resolution != 150 && this.resolution != 200 && this.resolution != 300 && this.resolution != 600)
      return;
    quObj.GetStyle().SetWidth(this.resolution);
  }

  public override string ToString()
  {
    StringBuilder sb = new StringBuilder(NumericFormatBase.TextSeparator);
    sb.Append(ResourceStrings2.GetString(-922797300));
    if (this.quality != -10)
    {
      sb.Append(this.quality);
      sb.Append('k');
    }
    if ((double) this.horizontal != -10.0)
    {
      sb.Append(this.horizontal);
      sb.Append('h');
    }
    if ((double) this.vertical != -10.0)
    {
      sb.Append(this.vertical);
      sb.Append('v');
    }
    if (this.resolution != -10)
    {
      sb.Append(this.resolution);
      sb.Append('r');
    }
    // Only the final letter is uppercased, so quality 5 and resolution 300 print as the name
    // followed by "5k300R"; with no set values, the last character of the name is changed instead.
    char ch = sb[sb.Length - 1];
    if (char.IsLower(ch))
      sb.Replace(ch, char.ToUpper(ch), sb.Length - 1, 1);
    return sb.ToString();
  }

  private void ApplyValue(char ch, StringBuilder strBuf)
  {
    // An empty buffer, as when a letter has no digits before it, leaves every field unchanged;
    // letters match in either case, and an unknown letter discards its digits.
    if (strBuf.Length == 0)
      return;
    char ch1 = ch;
    if (ch1 == 'K' || ch1 == 'k')
    {
      this.quality = int.Parse(strBuf.ToString());
    }
    else
    {
      if (ch1 != 'H' && ch1 != 'h')
      {
        if (ch1 != 'V' && ch1 != 'v')
        {
          if (ch1 != 'R' && ch1 != 'r')
            return;
          this.resolution = int.Parse(strBuf.ToString());
          return;
        }
        this.vertical = float.Parse(strBuf.ToString());
        return;
      }
      this.horizontal = float.Parse(strBuf.ToString());
    }
  }
}
