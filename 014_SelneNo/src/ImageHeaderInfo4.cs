/// <summary>
/// Holds a uint signature, an int width, an int palette array and five boolean flags, each behind a
/// plain get/set pair with no checks. GetPalette returns the stored array itself, so changing its
/// elements changes this object. Fields start at zero, false and a null palette.
/// </summary>
internal sealed class ImageHeaderInfo4
{
  private uint signature;
  private int width;
  private int[] palette;
  private bool flagA;
  private bool flagB;
  private bool flagC;
  private bool flagD;
  private bool flagE;

  public uint GetSignature() => this.signature;

  public void SetSignature(uint value) => this.signature = value;

  public int GetWidth() => this.width;

  public void SetWidth(int value) => this.width = value;

  public int[] GetPalette() => this.palette;

  public void SetPalette(int[] value) => this.palette = value;

  public bool GetFlagA() => this.flagA;

  public void SetFlagA(bool value) => this.flagA = value;

  public bool GetFlagB() => this.flagB;

  public void SetFlagB(bool value) => this.flagB = value;

  public bool GetFlagC() => this.flagC;

  public void SetFlagC(bool value) => this.flagC = value;

  public bool GetFlagD() => this.flagD;

  public void SetFlagD(bool value) => this.flagD = value;

  public bool GetFlagE() => this.flagE;

  public void SetFlagE(bool value) => this.flagE = value;
}
