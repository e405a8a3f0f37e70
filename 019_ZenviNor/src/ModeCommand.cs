/*
 * Holds an integer mode parsed from a command string, applies it to the document's geometry by
 * calling one of several geometry methods, and formats it back into text through a resource
 * template.
 */
using ZenviNor.FileFormats.Cad;
using System;

internal sealed class ModeCommand : NumericFormatBase
{
  private int mode;

  public override string GetName() => ResourceStrings2.GetString(-922797671);

  public int GetMode() => this.mode;

  public void SetMode(int mode) => this.mode = mode;

  public override int IndexOf(string command)
  {
    // Drops the first two characters and the last one before parsing. For a 5-character command,
    // Substring(2, 2) parses the characters at positions 2 and 3; non-numeric text makes int.Parse
    // throw.
    this.mode = int.Parse(command.Substring(2, command.Length - 1 - 2));
    return 0;
  }

  public override void Accept(IDocumentState state)
  {
    // Modes 4 and 5 share one geometry method, passing true and false respectively; mode 3 and any
    // unlisted value change nothing.
    switch (this.mode)
    {
      case 0:
        state.GetGeometry().__n35bf79169bf6c252afa246c2();
        break;
      case 1:
        state.GetGeometry().__n31bbed5b2b01a8fc5249335c();
        break;
      case 2:
        state.GetGeometry().__n7c0e6d6a27624465b90d2f8f();
        break;
      case 5:
        state.GetGeometry().__n7ccdc3e0668ca26be7dbd39f(false);
        break;
      case 4:
        state.GetGeometry().__n7ccdc3e0668ca26be7dbd39f(true);
        break;
    }
  }

  public override string ToString()
  {
    string separator = NumericFormatBase.TextSeparator;
    string template = ResourceStrings2.GetString(-922797713);
    string oldValue = ResourceStrings2.GetString(-923331296);
    string str = this.mode.ToString();
    // The template's placeholder is replaced with the mode's decimal text, and TextSeparator is
    // put in front.
    return separator + template.Replace(oldValue, str);
  }
}
