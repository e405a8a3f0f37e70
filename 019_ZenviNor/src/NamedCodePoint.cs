/*
 * Parses a numeric value from delimited text and, on Accept, resolves it to a charset name that is
 * passed to the document header together with the element's opening state.
 */
using System;
using System.Text;

#nullable disable

internal sealed class NamedCodePoint : DelimitedElement
{
  private int value;

  public override string GetName() => ResourceStrings2.GetString(-922797954);

  public int GetValue()
  {
    return this.value;
  }

  public void SetValue(int value) => this.value = value;

  public override int IndexOf(string parameter)
  {
    this.ParseDelimiter(parameter);
    // Two leading characters and the trailing one are dropped, so ab65; gives 65; non-numeric text
    // makes int.Parse throw.
    this.value = int.Parse(parameter.Substring(2, parameter.Length - 1 - 2));
    return 0;
  }

  public override void Accept(IDocumentState data)
  {
    // Only values in the unsigned 16-bit range, 0 to 65535, are applied.
    if (this.value < 0 || this.value > (int) ushort.MaxValue)
      return;
    string str = CharsetLookup.LookupName(this.value);
    // An unknown value still updates the header, using a fixed fallback name from the resources.
    if (str == null)
      str = ResourceStrings2.GetString(-923521255);
    data.GetHeader().__nf48035ef63de6b21514926bd(str, this.GetIsOpening());
  }

  public override string ToString()
  {
    string str = NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922798012).Replace(ResourceStrings2.GetString(-923331296), this.value.ToString());
    return this.__n04d4cf7f43ecde316759d181(str);
  }
}
