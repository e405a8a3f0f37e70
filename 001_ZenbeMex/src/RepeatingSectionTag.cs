/*
 * Fits a repeating-section structured document tag to its XML mapping. BindRepeatingSection first
 * brings the number of item children in line with the mapping's fhdy() count: it renumbers kept
 * items, removes the rest and clones the last kept item for any shortfall. It then walks the items
 * with an IndexState built from the mapping XPath and puts each item's one-based position into its
 * descendants' mappings. State is passed explicitly between the static helpers, and SyncItemCount
 * must run before BindItems so that cloned items get indexed too.
 */
using ZenbeMex;
using ZenbeMex.Markup;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

internal sealed partial class RepeatingSectionTag : ControlBase {
 /// <summary>
 /// Built once in the static constructor and applied in UpdateItemXPaths, where only its first
 /// match in the trimmed XPath is replaced.
 /// </summary>
 private static readonly Regex leadingSegmentPattern;
 private string xPath;
 private bool isRepeating;

 public RepeatingSectionTag():base() {
 }

 static RepeatingSectionTag() {
  RepeatingSectionTag.leadingSegmentPattern = new Regex(StringTable.cgza(1246935496));
 }

 [SpecialName]
 internal override SdtType ControlType() {
  return SdtType.RepeatingSection;
 }

 internal string XPath() {
  return this.xPath;
 }

 internal void SetXPath(string value) {
  this.xPath = value;
 }

 internal bool IsRepeating() {
  return this.isRepeating;
 }

 internal void SetIsRepeating(bool value) {
  this.isRepeating = value;
 }

 /// <summary>
 /// Returns true at once when fhea() holds and false when fhdv() does not. Otherwise it resizes the
 /// items, turns off placeholder display when there is no placeholder, and indexes the items
 /// against the mapping XPath.
 /// </summary>
 internal static bool BindRepeatingSection(StructuredDocumentTag sdt) {
  if (sdt.XmlMapping.fhea()) {
   return true;
  }
  if (!sdt.XmlMapping.fhdv()) {
   return false;
  }
  // Resizing comes first because BindItems walks the current children and must also see the clones
  // added here.
  RepeatingSectionTag.SyncItemCount(sdt);
  IndexState state = new IndexState(sdt.XmlMapping.XPath);
  if (sdt.IsShowingPlaceholderText && sdt.Placeholder == null) {
   sdt.IsShowingPlaceholderText = false;
  }
  return RepeatingSectionTag.BindItems(sdt, state);
 }

 /// <summary>
 /// Returns true without indexing when eiea reports this section on state.emyb(); after indexing it
 /// calls eidy with the same section, and it returns true in both cases.
 /// </summary>
 private static bool BindItems(StructuredDocumentTag sdt, IndexState state) {
  RepeatingSectionTag repeatingSection = (RepeatingSectionTag) ((object) sdt.fhbp());
  if (state.emyb().eiea(repeatingSection)) {
   return true;
  }
  // Only direct SDT children are visited: those passing fhbi() are indexed as items, and the rest
  // get fhdx() on their mapping.
  foreach (StructuredDocumentTag tt in sdt.GetChildNodes(NodeType.StructuredDocumentTag, false)) {
   if (tt.fhbi()) {
    RepeatingSectionTag.BindItem(tt, state);
   }
   else {
    tt.XmlMapping.fhdx();
   }
  }
  state.emyb().eidy(repeatingSection);
  return true;
 }

 private static void BindItem(StructuredDocumentTag item, IndexState state) {
  MarkupLevel markupLevel = item.Level;
  if (markupLevel == MarkupLevel.Block || markupLevel == MarkupLevel.Row) {
   RepeatingSectionTag.IndexChildMappings(item, state);
  }
  else if (markupLevel != MarkupLevel.Cell) {
   throw new InvalidOperationException(StringTable.cgza(1246935481));
  }
  // Each accepted item passes emyc() + 1 to state.emyb, and IndexChildMapping uses emyc() + 1 as
  // the position text.
  state.emyb(state.emyc() + 1);
 }

 /// <summary>
 /// Example: fhdy() = 3 with two non-empty items and one empty item removes the empty one and
 /// inserts a single clone after the second kept item.
 /// </summary>
 private static void SyncItemCount(StructuredDocumentTag sdt) {
  // A count of 0, which includes the fhea() case, leaves the children as they are.
  int num = sdt.XmlMapping.fhea() ? 0 : sdt.XmlMapping.fhdy();
  if (num == 0) {
   return;
  }
  CompositeNode compositeNode = sdt;
  // When the first child is a table, items are sought among the table's direct children instead of
  // the section's own.
  if (sdt.FirstChild != null && sdt.FirstChild.NodeType == NodeType.Table) {
   compositeNode = (CompositeNode) ((object) sdt.FirstChild);
  }
  NodeCollection childNodes = compositeNode.GetChildNodes(NodeType.StructuredDocumentTag, false);
  List<StructuredDocumentTag> list = new List<StructuredDocumentTag>();
  StructuredDocumentTag lastItem = null;
  int num2 = 0;
  for (int i = 0; i < childNodes.Count; i++) {
   StructuredDocumentTag sdt2 = (StructuredDocumentTag) ((object) childNodes[i]);
   NodeCollection childNodes2 = sdt2.GetChildNodes(NodeType.StructuredDocumentTag, false);
   for (int j = 0; j < childNodes2.Count; j++) {
    StructuredDocumentTag sdt3 = (StructuredDocumentTag) ((object) childNodes2[j]);
    if (sdt2.fhbi() && sdt3.fhbh()) {
     // Nested sections are only moved when the items sit directly under the section rather than in
     // a table.
     if (compositeNode.NodeType == NodeType.StructuredDocumentTag) {
      RepeatingSectionTag.MoveNestedSection(sdt3, (StructuredDocumentTag) ((object) compositeNode));
     }
    }
   }
   if (sdt2.fhbi()) {
    StructuredDocumentTag item = sdt2;
    // Childless items and items past the target count are collected and removed after the loop, so
    // the collection being indexed does not change during it.
    if (item.HasChildNodes && num2 < num) {
     num2++;
     lastItem = sdt2;
     // The index passed is i, the position among all direct SDT children, not num2.
     RepeatingSectionTag.UpdateItemXPaths(sdt, item, i);
    }
    else if (!list.Contains(item)) {
     list.Add(item);
    }
   }
  }
  foreach (StructuredDocumentTag tt in list) {
   tt.Remove();
  }
  // With no kept item there is nothing to clone from, so no items are added.
  if (lastItem == null) {
   return;
  }
  StructuredDocumentTag insertAfterItem = lastItem;
  // Each clone is a deep copy of the last kept item and goes after the previous insertion. For
  // example, num2 = 1 and num = 3 insert clones numbered with t = 1 and t = 2.
  for (int t = num2; t < num; t++) {
   StructuredDocumentTag structuredDocumentTag = (StructuredDocumentTag) ((object) lastItem.Clone(true));
   RepeatingSectionTag.UpdateItemXPaths(sdt, structuredDocumentTag, t);
   compositeNode.InsertAfter(structuredDocumentTag, insertAfterItem);
   insertAfterItem = structuredDocumentTag;
  }
 }

 /// <summary>
 /// For each mapped descendant, an XPath that starts with the section XPath and not with the marker
 /// loses that prefix and has its first pattern match replaced. If the result starts with the
 /// marker, the mapping is set to a formatted path built from the section XPath, the one-based
 /// number and the remainder with leading slashes trimmed.
 /// </summary>
 private static void UpdateItemXPaths(StructuredDocumentTag repeatingSectionItem, StructuredDocumentTag childSdt, int sectionNumberZeroBased) {
  foreach (StructuredDocumentTag structuredDocumentTag in childSdt.GetChildNodes(NodeType.StructuredDocumentTag, true)) {
   if (structuredDocumentTag.XmlMapping.IsMapped) {
    string xPath = repeatingSectionItem.XmlMapping.XPath;
    string xPath2 = structuredDocumentTag.XmlMapping.XPath;
    if (!RepeatingSectionTag.StartsWithMarker(xPath2) && xPath2.StartsWith(xPath, StringComparison.InvariantCulture)) {
     xPath2 = xPath2.Remove(0, xPath.Length);
     xPath2 = RepeatingSectionTag.leadingSegmentPattern.Replace(xPath2, StringTable.cgza(1247108831), 1);
    }
    if (RepeatingSectionTag.StartsWithMarker(xPath2)) {
     string newValue = string.Format(StringTable.cgza(1246935461), new object[]{
      xPath,
      sectionNumberZeroBased + 1,
      xPath2.TrimStart(new char[]{
       '/'
      })
     });
     structuredDocumentTag.XmlMapping.fhdu(newValue);
    }
   }
  }
 }

 /// <summary>
 /// An ordinal prefix test, unlike the invariant-culture test used against the section XPath.
 /// </summary>
 private static bool StartsWithMarker(string xpath) {
  return xpath.StartsWith(StringTable.cgza(1247179495), StringComparison.Ordinal);
 }

 /// <summary>
 /// Stops when either mapping has fhea(), when the nested fhdy() is 0, or when the nested section
 /// already has that many items. Otherwise, unless the enclosing section holds exactly one item, it
 /// moves the nested section in front of its parent item.
 /// </summary>
 private static void MoveNestedSection(StructuredDocumentTag nestedRepeatingSection, StructuredDocumentTag enclosingRepeatingSection) {
  if (nestedRepeatingSection.XmlMapping.fhea() || enclosingRepeatingSection.XmlMapping.fhea()) {
   return;
  }
  int num = nestedRepeatingSection.XmlMapping.fhdy();
  int num2 = RepeatingSectionTag.CountItems(nestedRepeatingSection);
  if (num == 0 || num2 >= num) {
   return;
  }
  if (RepeatingSectionTag.CountItems(enclosingRepeatingSection) != 1) {
   enclosingRepeatingSection.InsertBefore(nestedRepeatingSection, nestedRepeatingSection.ParentNode);
  }
 }

 /// <summary>
 /// Counts only direct SDT children that pass fhbi(), the same item test SyncItemCount uses.
 /// </summary>
 private static int CountItems(StructuredDocumentTag sdt) {
  int num = 0;
  foreach (Node node in sdt.GetChildNodes(NodeType.StructuredDocumentTag, false)) {
   if (((StructuredDocumentTag) node).fhbi()) {
    num++;
   }
  }
  return num;
 }

 private static void IndexChildMappings(StructuredDocumentTag sdt, IndexState state) {
  // Descendants at every depth are checked, each on its own against the state's XPath.
  foreach (StructuredDocumentTag structuredDocumentTag in sdt.GetChildNodes(NodeType.StructuredDocumentTag, true)) {
   RepeatingSectionTag.IndexChildMapping(sdt, structuredDocumentTag, state);
  }
 }

 private static void IndexChildMapping(StructuredDocumentTag parentSdt, StructuredDocumentTag childSdt, IndexState state) {
  string text = state.emyd();
  // The pattern is rebuilt for each child; escaping makes the root text match literally, without
  // regard to case.
  Regex regex = new Regex(Regex.Escape(text) + StringTable.cgza(1246935434), RegexOptions.IgnoreCase);
  if (!childSdt.XmlMapping.fhea() && childSdt.XmlMapping.fhdv()) {
   string xpath = childSdt.XmlMapping.XPath;
   string item = (state.emyc() + 1).ToString();
   Match match = regex.Match(xpath);
   // A regex match replaces capture group 1 with the position. Otherwise a prefix match inserts
   // the position, wrapped in two table strings, right after the root. Either way the parent
   // mapping gets fhdx().
   if (match.Success) {
    childSdt.XmlMapping.fhdu(RepeatingSectionTag.ReplaceGroup(match, item));
    parentSdt.XmlMapping.fhdx();
   }
   else if (xpath.Length >= text.Length && StringHelper.dwlh(xpath.Substring(0, text.Length), text) && (xpath.Length == text.Length || xpath[text.Length] == '/')) {
    childSdt.XmlMapping.fhdu(xpath.Insert(text.Length, StringTable.cgza(1247211564) + item + StringTable.cgza(1247145217)));
    parentSdt.XmlMapping.fhdx();
   }
  }
 }

 /// <summary>
 /// The result is only the matched text, with group 1 cut out and newValue inserted at that group's
 /// index.
 /// </summary>
 private static string ReplaceGroup(Match match, string newValue) {
  return match.Value.Remove(match.Groups[1].Index, match.Groups[1].Length).Insert(match.Groups[1].Index, newValue);
 }

 private sealed partial class IndexState {
  private int count;
  private readonly string rootXPath;
  private readonly UniqueSet<RepeatingSectionTag> visited = new UniqueSet<RepeatingSectionTag>();

  /// <summary>
  /// A new state is created for each BindRepeatingSection call, so count starts at 0 and visited
  /// starts empty.
  /// </summary>
  internal IndexState(string rootXPath) {
   this.rootXPath = rootXPath;
  }
 }
}
