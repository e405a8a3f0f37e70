/*
 * Splits text around the regex matches of an entry's criteria and passes each piece to a callback
 * in text order. Unmatched pieces carry an empty value list. Each matched piece carries a tree of
 * EntryValue ranges built from its capture groups. CollectValues pairs group i with term i. Terms
 * that start with a marker string name another entry, which is fetched from the store and matched
 * inside the capture recursively. BuildTree nests the resulting ranges by containment.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class MatchTreeBuilder : IEntryProcessor
{
  private readonly IEntryConverter converter;
  private readonly IEntryStore store;

  public MatchTreeBuilder(IEntryConverter converter, IEntryStore store)
  {
    this.converter = converter;
    this.store = store;
  }

  public void ProcessEntry(
    string text,
    IEntry entry,
    Action<string, IList<EntryValue>> callback)
  {
    // Null or empty text produces no callback at all.
    if (string.IsNullOrEmpty(text))
      return;
    SearchCriteria criteria = this.converter.Convert(entry);
    this.SplitByMatches(text, criteria, callback);
  }

  private void SplitByMatches(string text, SearchCriteria criteria, Action<string, IList<EntryValue>> callback)
  {
    Match match = criteria.Pattern().Match(text);
    // Without any match, the whole text goes to the callback once with an empty list.
    if (!match.Success)
    {
      callback(text, (IList<EntryValue>) new List<EntryValue>());
    }
    else
    {
      int position = 0;
      while (match.Success)
      {
        // The gap between the previous match end and this match, skipped when empty, such as for
        // adjacent matches.
        string before = text.Substring(position, match.Index - position);
        if (!string.IsNullOrEmpty(before))
          callback(before, (IList<EntryValue>) new List<EntryValue>());
        string matched = text.Substring(match.Index, match.Length);
        // Zero-length matches emit nothing, but position still advances and NextMatch moves on.
        if (!string.IsNullOrEmpty(matched))
        {
          // Passing match.Index as the offset makes every value's start relative to the matched
          // substring.
          List<EntryValue> values = MatchTreeBuilder.BuildTree((IList<EntryValue>) this.CollectValues(match, match.Index, criteria));
          callback(matched, (IList<EntryValue>) values);
        }
        position = match.Index + match.Length;
        match = match.NextMatch();
      }
      string rest = text.Substring(position);
      if (string.IsNullOrEmpty(rest))
        return;
      callback(rest, (IList<EntryValue>) new List<EntryValue>());
    }
  }

  /// <summary>
  /// Sorts by start, then hangs each value under the nearest preceding open range that contains it,
  /// or makes it a root. Example: A(0, len 10), B(2, 3), C(6, 2) gives B and C both as children of
  /// A, because C is outside B and climbs back to A.
  /// </summary>
  private static List<EntryValue> BuildTree(IList<EntryValue> values)
  {
    ListUtilities.InsertionSort<EntryValue>(values, (Comparison<EntryValue>) ((left, right) => left.GetStart().CompareTo(right.GetStart())));
    List<EntryValue> roots = new List<EntryValue>(values.Count);
    EntryValue current = (EntryValue) null;
    foreach (EntryValue value in (IEnumerable<EntryValue>) values)
    {
      if (current == null)
      {
        roots.Add(value);
        current = value;
      }
      else
        MatchTreeBuilder.Attach(value, ref current, (ICollection<EntryValue>) roots);
    }
    return roots;
  }

  private static void Attach(EntryValue value, ref EntryValue current, ICollection<EntryValue> roots)
  {
    // Containment is inclusive at both ends, so a value with identical bounds becomes a child of
    // the earlier one.
    if (value.GetStart() >= current.GetStart() && value.GetStart() + value.GetLength() <= current.GetStart() + current.GetLength())
    {
      current.AddChild(value);
      current = value;
    }
    else
    {
      // Climbs one ancestor per recursion until a container is found or the chain ends at a root.
      current = current.GetParent();
      if (current != null)
      {
        MatchTreeBuilder.Attach(value, ref current, roots);
      }
      else
      {
        roots.Add(value);
        current = value;
      }
    }
  }

  private List<EntryValue> CollectValues(Match match, int offset, SearchCriteria criteria)
  {
    List<EntryValue> values = new List<EntryValue>();
    // Group 0, the whole match, also takes part if Terms()[0] is non-empty. Groups beyond the term
    // list and empty groups are ignored.
    for (int groupIndex = 0; groupIndex < match.Groups.Count; ++groupIndex)
    {
      Group group = match.Groups[groupIndex];
      if (group.Length > 0 && groupIndex < criteria.Terms().Count)
      {
        string term = criteria.Terms()[groupIndex];
        if (!string.IsNullOrEmpty(term))
        {
          // A repeated group yields one value per capture, not only the last one.
          foreach (Capture capture in group.Captures)
            this.AddCapture(capture, offset, term, (ICollection<EntryValue>) values);
        }
      }
    }
    return values;
  }

  private void AddCapture(Capture capture, int offset, string term, ICollection<EntryValue> values)
  {
    if (term.StartsWith(StringTable.Lookup(678437563)))
    {
      // The first character after the prefix check is dropped to get the referenced entry's name.
      string name = term.Substring(1);
      this.AddNestedValues(capture, capture.Index - offset, name, values);
    }
    else
      values.Add(new EntryValue(term, capture.Index - offset, capture.Length));
  }

  private void AddNestedValues(Capture capture, int offset, string name, ICollection<EntryValue> values)
  {
    // A dangling reference is an error rather than being skipped.
    IEntry entry = this.store.Get(name);
    if (entry == null)
      throw new InvalidOperationException(StringTable.Lookup(678447680));
    SearchCriteria criteria = this.converter.Convert(entry);
    // Runs the nested pattern on the capture text alone, so nested starts begin at 0 and must be
    // shifted.
    Match match = criteria.Pattern().Match(capture.Value, 0, capture.Value.Length);
    if (!match.Success)
      return;
    while (match.Success)
    {
      List<EntryValue> nested = MatchTreeBuilder.BuildTree((IList<EntryValue>) this.CollectValues(match, 0, criteria));
      MatchTreeBuilder.ShiftOffsets((IList<EntryValue>) nested, offset);
      foreach (EntryValue value in nested)
        values.Add(value);
      match = match.NextMatch();
    }
  }

  /// <summary>
  /// Shifts in place and recurses into children. For example, a nested start of 2 inside a capture
  /// at relative offset 5 becomes 7.
  /// </summary>
  private static void ShiftOffsets(IList<EntryValue> values, int offset)
  {
    for (int index = 0; index < values.Count; ++index)
    {
      EntryValue value = values[index];
      value.SetStart(value.GetStart() + offset);
      if (value.GetChildren().Count > 0)
        MatchTreeBuilder.ShiftOffsets(value.GetChildren(), offset);
    }
  }
}
