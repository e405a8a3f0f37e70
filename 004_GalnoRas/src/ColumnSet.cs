/*
 * Represents a column made of change groups and builds text from their styled texts, either from
 * every group or from a chosen subset. Each result is cached. Both kinds of text turn bell
 * characters into spaces and collapse runs of spaces.
 */
using System.Text;

internal sealed class ColumnSet : DocumentNodeItem, IChangeTree, IStyledChange {
 string text;
 string selectedText;
 readonly IChangeCollection[] groups;
 int[] selectedIndices = new int[0];
 internal ColumnSet(IChangeCollection[] groups) : base(null) {
  this.groups = groups;
 }
 public IChangeCollection[] GetGroups() {
  return this.groups;
 }
 public override string GetText() {
  // The full text is built once, on the first request, and reused after that.
  if (text == null) {
   text = this.BuildText();
  }
  return text;
 }
 public string FormatPath(int[] indices) {
  // The cache is keyed on the array reference, so an equal but different array still rebuilds the
  // text.
  if (selectedText == null || this.selectedIndices != indices) {
   selectedText = this.BuildText(indices);
   selectedIndices = indices;
  }
  return selectedText;
 }
 public override string Label() {
  return "Column";
 }
 string BuildText() {
  StringBuilder builder = new StringBuilder();
  foreach (IChangeCollection group in this.GetGroups()) {
   builder.Append(' ');
   builder.Append(((IStyledChange)group).GetText());
  }
  return ComparisonTextHelper.CollapseSpaces(builder.ToString().Replace('\a', ' '));
 }
 string BuildText(int[] indices) {
  StringBuilder builder = new StringBuilder();
  for (int index = 0; index < this.GetGroups().Length; index++) {
   if (DocumentLoader12.ContainsValue(indices, index)) {
    builder.Append(((IStyledChange)this.GetGroups()[index]).GetText());
    builder.Append(' ');
   }
  }
  return ComparisonTextHelper.CollapseSpaces(builder.ToString().Replace('\a', ' '));
 }
}
