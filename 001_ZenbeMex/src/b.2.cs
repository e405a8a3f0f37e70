/*
 * Builds a tree of field nodes from a whole document or from a node range: FromDocument and
 * FromSource create an empty root and hand the source to a FieldTreeBuilder. The builder gets a
 * BookmarkFieldCollector, which stores the current sequence at each bookmark start and end under
 * the bookmark's name. CreateBounds reads those stored sequences back to give each entry its start
 * and end sequence. Each node holds a sorted list of children keyed by string, which may be null,
 * and a list of FieldBounds entries that is created on the first AddEntry. A node is marked for
 * update once any of its entries has a page number replacement.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
internal sealed partial class FieldNode2
{
private readonly FieldEntry definition;
private readonly NodeRange source;
private bool needsUpdate;
/// <summary>
/// May be null; GetKey and GetChild index it directly, so callers check HasChildren first.
/// </summary>
private SortedList<string, FieldNode2> children;
private List<FieldBounds> entries;
private FieldNode2() : this((FieldEntry) null, (NodeRange) null)
{
}
private FieldNode2(FieldEntry entry, NodeRange range)
{
definition = entry;
source = range;
}
internal static FieldNode2 FromDocument(IndexFieldInfo info, SequenceFieldEvaluator evaluator, DocumentBase document)
{
FieldNode2 root = new FieldNode2();
FieldTreeBuilder builder = new FieldTreeBuilder(info, root, true, (Node) document, evaluator);
builder.akeh((Node) document);
return root;
}
internal static FieldNode2 FromSource(IndexFieldInfo info, SequenceFieldEvaluator evaluator, NodeRange range)
{
FieldNode2 root = new FieldNode2();
FieldTreeBuilder builder = new FieldTreeBuilder(info, root, true, range, evaluator);
builder.akeg(range);
return root;
}
private void AddEntry(FieldXE field, FieldEntry entry, FieldSeq sequence, BookmarkFieldCollector collector, SequenceFieldEvaluator evaluator)
{
if (!HasEntries())
{
entries = new List<FieldBounds>();
}
FieldBounds bounds = CreateBounds(field, entry, sequence, collector, evaluator);
entries.Add(bounds);
// SetNeedsUpdate is only ever called with true, so a single such entry marks the node for good.
if (entry.HasPageNumberReplacement())
{
this.SetNeedsUpdate(true);
}
}
private static FieldBounds CreateBounds(FieldXE field, FieldEntry entry, FieldSeq sequence, BookmarkFieldCollector collector, SequenceFieldEvaluator evaluator)
{
FieldSeq startSequence = null, endSequence = null;
BookmarkElement2 bookmark = field.ffnh(entry);
int startPage, endPage;
// A bookmark gives the page range from its own entity and its linked entity, and the sequences
// come from the collector when there is one.
if (bookmark != null)
{
startPage = FieldMarker.GetPageNumber((LayoutEntity)bookmark);
endPage = FieldMarker.GetPageNumber(bookmark.GetLinkedEntity());
if (collector != null)
{
startSequence = collector.aftn(bookmark.dtqh());
endSequence = collector.aftp(bookmark.dtqh());
}
}
else
{
// Without a bookmark only the start page is known: it comes from the marker at the field start, or
// is 0 when no marker is found. The end page is -1, and the sequence passed in becomes the start
// sequence.
FieldMarker marker = field.fewc().fcvz().ygt(field.Start);
startPage = marker != null ? FieldMarker.GetPageNumber((LayoutEntity) marker) : 0;
endPage = -1;
startSequence = sequence;
}
return new FieldBounds(startPage, endPage, startSequence, endSequence, entry, field, evaluator);
}
internal string GetKey(int index)
{
return children.Keys[index];
}
internal FieldNode2 GetChild(int index)
{
return children.Values[index];
}
internal int GetChildCount()
{
// A node without a children list reports zero instead of failing.
if (!this.HasChildren())
{
return 0;
}
return children.Count;
}
internal bool HasChildren()
{
return children != null;
}
internal FieldEntry GetDefinition()
{
return definition;
}
internal NodeRange GetSource()
{
return source;
}
/// <summary>
/// Null when no entry has ever been added; HasEntries separates the two cases.
/// </summary>
internal IList<FieldBounds> GetEntries()
{
return entries;
}
internal bool HasEntries()
{
return entries != null;
}
internal bool GetNeedsUpdate()
{
return needsUpdate;
}
private void SetNeedsUpdate(bool value)
{
needsUpdate = value;
}
private sealed partial class BookmarkFieldCollector : DocumentVisitor2
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly string sequenceName;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private FieldSeq currentSequence;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly LookupTable2<FieldSeq> startSequences = new LookupTable2<FieldSeq>(false);
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly LookupTable2<FieldSeq> endSequences = new LookupTable2<FieldSeq>(false);
private BookmarkFieldCollector(string name)
{
sequenceName = name;
}
public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
{
// The sequence current at this bookmark is stored under its name, and the end visitor below does
// the same, so both can be looked up by name later.
startSequences[bookmarkStart.Name] = currentSequence;
return base.VisitBookmarkStart(bookmarkStart);
}
public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
{
endSequences[bookmarkEnd.Name] = currentSequence;
return base.VisitBookmarkEnd(bookmarkEnd);
}
}
private sealed class NaturalStringComparer : IComparer<string>
{
private NaturalStringComparer()
{
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal static readonly NaturalStringComparer Instance = new NaturalStringComparer();
public int Compare(string first, string second)
{
// The same reference, including two nulls, compares as equal at once.
if ((object) first == (object) second)
{
return 0;
}
int result = string.Compare(first, second, StringComparison.CurrentCulture);
if (result != 0)
{
return result;
}
// Strings that tie under the culture comparison are ordered by the second comparer, so only
// strings equal under both comparisons return 0.
return CultureComparers.afea.Compare(first, second);
}
}
private sealed partial class FieldTreeBuilder : DocumentVisitor2
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly IndexFieldInfo info;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly FieldNode2 root;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly BookmarkFieldCollector collector;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private FieldNode2 current;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private int level;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private FieldSeq sequence;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly bool topLevel;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly SequenceFieldEvaluator evaluator;
/// <summary>
/// Both internal constructors first build the bookmark collector from the start node or range,
/// using the sequence name from the index info, and then delegate to the private constructor.
/// </summary>
internal FieldTreeBuilder(IndexFieldInfo indexInfo, FieldNode2 node, bool isTopLevel, Node start, SequenceFieldEvaluator sequenceEvaluator) : this(indexInfo, node, isTopLevel, BookmarkFieldCollector.aftn(start, indexInfo.GetSequenceName()), sequenceEvaluator)
{
}
internal FieldTreeBuilder(IndexFieldInfo indexInfo, FieldNode2 node, bool isTopLevel, NodeRange range, SequenceFieldEvaluator sequenceEvaluator) : this(indexInfo, node, isTopLevel, BookmarkFieldCollector.aftn(range, indexInfo.GetSequenceName()), sequenceEvaluator)
{
}
private FieldTreeBuilder(IndexFieldInfo indexInfo, FieldNode2 node, bool isTopLevel, BookmarkFieldCollector bookmarkCollector, SequenceFieldEvaluator sequenceEvaluator)
{
info = indexInfo;
root = node;
collector = bookmarkCollector;
topLevel = isTopLevel;
evaluator = sequenceEvaluator;
}
internal sealed class FieldTextWriter : TextVisitor
{
private readonly FieldTreeBuilder builder;
private readonly FieldEntry entry;
private Node currentNode;
private FieldFormat2 format;
private readonly StringBuilder text = new StringBuilder();
/// <summary>
/// The base visitor is given the entry's node as its starting point.
/// </summary>
internal FieldTextWriter(FieldTreeBuilder owner, FieldEntry fieldEntry) : base(fieldEntry.GetEntryNode())
{
builder = owner;
entry = fieldEntry;
}
}
}
}
