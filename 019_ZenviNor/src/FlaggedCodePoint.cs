/*
 * Parses a numeric code from delimited text, derives a boolean flag from it, and on Accept passes
 * that flag and the element's opening state to the document header and the auto-flush setting.
 */
using System;
using System.Text;

#nullable disable

internal sealed class FlaggedCodePoint : DelimitedElement
{
  private int code;
  private bool flag;

  public override string GetName() => ResourceStrings2.GetString(-922797918);

  public int GetCode()
  {
    return this.code;
  }

  public void SetCode(int value)
  {
    this.code = value;
    this.UpdateFlag();
  }

  public override int IndexOf(string parameter)
  {
    this.ParseDelimiter(parameter);
    // Drops the first two characters and the last one, so ab42; yields 42; non-numeric text makes
    // int.Parse throw.
    this.code = int.Parse(parameter.Substring(2, parameter.Length - 1 - 2));
    this.UpdateFlag();
    return 0;
  }

  public override void Accept(IDocumentState data)
  {
    // Codes outside 0 to 32867 leave the document untouched.
    if (this.code < 0 || this.code > 32867)
      return;
    data.GetHeader().__ndcccb8db98bd64e6a90b360b(this.flag, this.GetIsOpening());
    data.SetAutoFlush(this.GetIsOpening());
  }

  public override string ToString()
  {
    string str = NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797912).Replace(ResourceStrings2.GetString(-923331296), this.code.ToString());
    return this.__n04d4cf7f43ecde316759d181(str);
  }

  private void UpdateFlag()
  {
    // Only codes 1 and 5 set the flag; every other value, including 2, 3 and 4, clears it.
    switch (this.code)
    {
      case 1:
        this.flag = true;
        break;
      case 4:
        this.flag = false;
        break;
      case 5:
        this.flag = true;
        break;
      case 2:
      case 3:
      default:
        this.flag = false;
        break;
    }
  }
}
