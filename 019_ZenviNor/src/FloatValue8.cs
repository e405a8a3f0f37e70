/*
 * Holds a float parsed from text, passes it to the current frame, and renders it back through a
 * resource template. Because it starts at -1, Accept does nothing until a value is parsed or set.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class FloatValue8 : NumericFormatBase
{
  private float value = -1f;

  [SpecialName]
  public override string GetName() => ResourceStrings2.GetString(-922802758);

  public float GetValue() => this.value;

  public void SetValue(float a) => this.value = a;

  public override int IndexOf(string a)
  {
    // Drops the first two characters and the last one before parsing, so "ab1.5c" gives 1.5. Text
    // that is not a number makes float.Parse throw.
    this.value = float.Parse(a.Substring(2, a.Length - 1 - 2), (IFormatProvider) NumericFormatBase.DefaultFormat);
    return 0;
  }

  public override void Accept(IDocumentState a)
  {
    // Only values from 0 to 32767 reach the frame, and other values are ignored.
    if (this.value >= 0f && this.value <= 32767f)
      a.GetCurrentFrame().__nf3a13f5c674ed15a6da47e0d(this.value);
  }

  public override string ToString() => NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802816).Replace(ResourceStrings2.GetString(-923331296), this.value.ToString((IFormatProvider) NumericFormatBase.DefaultFormat));
}
