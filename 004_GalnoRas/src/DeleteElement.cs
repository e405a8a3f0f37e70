/// <summary>
/// Represents a "del" element whose clone is a new DeleteElement carrying a copy of this element's
/// attributes.
/// </summary>
internal sealed class DeleteElement : CitationElement {
 public const string TagName = "del";
 public override string GetName2() {
  return DeleteElement.TagName;
 }
 public override DocumentNode CloneNode() {
  DeleteElement clone = new DeleteElement();
  NamedItemCollection2.CopyAttributes(this.GetContext(), clone.GetContext(), null);
  return clone;
 }
}
