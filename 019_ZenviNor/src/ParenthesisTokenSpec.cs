/*
 * IndexOf accepts text that starts with either of two resource prefixes and clears esky when it
 * begins with ')'. Accept passes the default font and esky to the document state's SetWriter.
 */
using System;

internal sealed class ParenthesisTokenSpec : DelimitedElement
  {
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
      return ResourceStrings2.GetString(-922797834);
    }

    public override int IndexOf(string a)
    {
      // Any other text throws NamedValue4 built from an empty substring. Valid text always yields
      // index 0, and this method only ever clears esky.
      if (!a.StartsWith(ResourceStrings2.GetString(-923333573)) && !a.StartsWith(ResourceStrings2.GetString(-923333629)))
        throw new NamedValue4(a.Substring(0, 0));
      if (a[0] == ')')
        this.esky = false;
      return 0;
    }

    public override void Accept(IDocumentState a)
    {
      a.SetWriter(DefaultFontSettings.DefaultFont, this.esky);
    }

    public override string ToString()
    {
      string format = NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797834);
      return this.__n04d4cf7f43ecde316759d181(format);
    }
  }
