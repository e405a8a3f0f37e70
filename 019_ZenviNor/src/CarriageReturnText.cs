/*
 * Represents a single carriage-return node whose name and string form are both "\r". Visiting it
 * calls Begin2 on the extractor, and IndexOf always reports 0.
 */
using System.Runtime.CompilerServices;

#nullable disable
internal sealed class CarriageReturnText : NamedNodeBase
{
  public static readonly string CarriageReturn = new string(new char[1]
  {
    '\r'
  });

  [SpecialName]
  public override string GetName() => CarriageReturnText.CarriageReturn;

  public override void Accept(IDocumentState extractor) => extractor.Begin2();

  public override int IndexOf(string s) => 0;

  public override string ToString() => CarriageReturnText.CarriageReturn;
}
