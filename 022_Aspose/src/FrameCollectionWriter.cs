/*
 * Collects mapping appliers plus two tables of PointLabelWriter items, one keyed by string and one
 * by int, and on WriteAll hands the same writer and both tables to each applier in the order they
 * were added. Setting an item again under an existing key replaces the earlier writer.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class FrameCollectionWriter
{
  readonly List<IMappingApplier> appliers;
  readonly IDictionary stringItems;
  readonly IDictionary intItems;

  internal FrameCollectionWriter()
  {
    this.appliers = new List<IMappingApplier>();
    this.stringItems = CaseInsensitiveTableFactory.CreateCaseInsensitiveTable();
    this.intItems = CaseInsensitiveTableFactory.CreateCaseInsensitiveTable();
  }

  internal void AddFrame(IMappingApplier a) => this.appliers.Add(a);

  internal void SetStringItem(string a, PointLabelWriter b) => this.stringItems[(object) a] = (object) b;

  internal void SetIntItem(int a, PointLabelWriter b) => this.intItems[(object) a] = (object) b;

  internal void WriteAll(ImageResourceWriter a)
  {
    for (int index = 0; index < this.appliers.Count; ++index)
      this.appliers[index].ApplyMappings(a, this.stringItems, this.intItems);
  }

  /// <summary>
  /// Returns the live list rather than a copy, so frames added or removed through it change what
  /// later WriteAll calls visit.
  /// </summary>
  internal List<IMappingApplier> GetFrames() => this.appliers;
}
