/*
 * Parses a signed integer with an absolute-or-relative flag from text, applies it as a Y scale
 * spread over a count from the context, and writes it back through a resource template.
 */
using System.Runtime.CompilerServices;

internal sealed class IntegerValue3 : NamedRecordBase2
{
  private int value;
  private bool isAbsolute;

  [SpecialName]
  public override string GetName() => ResourceStrings2.GetString(-922802660);

  public int GetValue() => this.value;

  public void SetValue(int a) => this.value = a;

  public bool GetIsAbsolute() => this.isAbsolute;

  public void SetIsAbsolute(bool a) => this.isAbsolute = a;

  public override int IndexOf(string a)
  {
    // Strips two leading characters and the trailing one. For example "xx+5y" gives 5 and leaves
    // isAbsolute unchanged, while "xx5y" gives 5 and sets isAbsolute.
    string s = a.Substring(2, a.Length - 1 - 2);
    if (s.IndexOf('+') > -1)
      this.value = int.Parse(s.Substring(1));
    else
    {
      this.value = int.Parse(s);
      // A negative value returns here without setting isAbsolute.
      if (this.value < 0)
        return 0;
      this.isAbsolute = true;
    }
    return 0;
  }

  public override void Accept(IDocumentState a)
  {
    // Values outside ±32767 are ignored, and so is a relative zero, which would change nothing.
    if (this.value < -32767 || this.value > 32767)
      return;
    if (this.value == 0 && !this.isAbsolute)
      return;
    a.SetScaleY(LayoutMath.SpreadAcrossCount((float) this.value, (int) a.GetContext().__nf176bc19de07c2fb00ba3c82()), this.isAbsolute);
  }

  public override string ToString()
  {
    string str = this.value.ToString();
    // Only positive relative values get the prefix string. Negative values already carry their
    // sign.
    if (!this.isAbsolute && this.value > 0)
      str = ResourceStrings2.GetString(-923431416) + str;
    return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802206).Replace(ResourceStrings2.GetString(-923331296), str);
  }
}
