/*
 * Holds export settings through paired getters and setters. Only quality is checked: SetQuality
 * accepts 0 to 100 inclusive and throws ArgumentException otherwise, keeping the previous value.
 * Quality starts at 95, the other numbers at 0, and the palette and ICC profile at null.
 */
using System;

internal sealed class ExportOptions3
{
  private int depth;
  private int colorMode;
  private int compression;
  private ColorPalette9 colorPalette;
  private IccProfile3 iccProfile;
  private int quality = 95;

  public int GetDepth() => this.depth;

  public void SetDepth(int value) => this.depth = value;

  public int GetColorMode() => this.colorMode;

  public void SetColorMode(int value) => this.colorMode = value;

  public int GetCompression() => this.compression;

  public void SetCompression(int value) => this.compression = value;

  public int GetQuality() => this.quality;

  public void SetQuality(int value)
  {
    if (value < 0 || value > 100)
      throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    this.quality = value;
  }

  public ColorPalette9 GetColorPalette() => this.colorPalette;

  public void SetColorPalette(ColorPalette9 value) => this.colorPalette = value;

  public IccProfile3 GetIccProfile() => this.iccProfile;

  public void SetIccProfile(IccProfile3 value) => this.iccProfile = value;
}
