/*
 * Merges two aligned sequences of metadata blocks, one from each compared document, into a single
 * result array. MultiCompareColumns stores the element factory in a field that MergeModified later
 * needs, so it must run first, and it logs any failure and rethrows it as a
 * DocumentComparisonException. CompareColumns walks both arrays with a shared pair of indexes.
 * Modified pairs become one merged block, and pairs with equal change types keep the source block.
 * Inserted and all remaining cases pass the index array to the ComparisonHelpers collectors.
 * Whatever is left in one array once the other is exhausted is appended unchanged.
 */
using System;
using System.Collections.Generic;

#nullable disable
internal sealed class ColumnComparer
{
  private IDocumentElementFactory elementFactory;

  internal IMetadataBlock[] MultiCompareColumns(IMetadataBlock[] source, IMetadataBlock[] target, IDocumentElementFactory factory)
  {
    try
    {
      this.elementFactory = factory;
      return this.CompareColumns(source, target);
    }
    catch (Exception ex)
    {
      LoggerHub.LogError("Fatal error in MultiCompareColumns. " + ex.Message, ex);
      throw new GalnoRas.Comparison.Common.Exceptions.DocumentComparisonException("Error occurred in multi comparing PDF documents");
    }
  }

  private IMetadataBlock[] CompareColumns(IMetadataBlock[] source, IMetadataBlock[] target)
  {
    List<IMetadataBlock> blockList = new List<IMetadataBlock>();
    // indexes[0] walks source and indexes[1] walks target; it is an array so that the
    // ComparisonHelpers collectors receive both positions together.
    int[] indexes = new int[2];
    while (indexes[0] < source.Length && indexes[1] < target.Length)
    {
      // The order of tests matters: Inserted first, then Modified, then equal change types, and
      // anything else falls through to CollectDeleted.
      if (ComparisonHelpers.HasChangeType((ChangeElement) source[indexes[0]], (ChangeElement) target[indexes[1]], GalnoRas.Comparison.Options.ChangeType.Inserted))
      {
        ComparisonHelpers.CollectInserted<IMetadataBlock>(source[indexes[0]], target[indexes[1]], indexes, blockList);
      }
      else
      {
        if (ComparisonHelpers.HasChangeType((ChangeElement) source[indexes[0]], (ChangeElement) target[indexes[1]], GalnoRas.Comparison.Options.ChangeType.Modified))
        {
          // A modified pair consumes one block from each side and yields one merged block.
          blockList.Add(this.MergeModified(source[indexes[0]], target[indexes[1]]));
          ++indexes[0];
          ++indexes[1];
          continue;
        }
        if (ComparisonHelpers.HaveSameChangeType((ChangeElement) source[indexes[0]], (ChangeElement) target[indexes[1]]))
        {
          // With the same change type, the source block stands for both sides and both indexes
          // advance.
          blockList.Add(source[indexes[0]]);
          ++indexes[0];
          ++indexes[1];
          continue;
        }
        ComparisonHelpers.CollectDeleted<IMetadataBlock>(source[indexes[0]], target[indexes[1]], indexes, blockList);
      }
    }
    ColumnComparer.AppendRemaining((IList<IMetadataBlock>) source, (IList<IMetadataBlock>) target, (ICollection<IMetadataBlock>) blockList, (IList<int>) indexes);
    return blockList.ToArray();
  }

  private IMetadataBlock MergeModified(IMetadataBlock source, IMetadataBlock target)
  {
    // Builds a new block at the source's depth whose record sets merge the source and target sets
    // in that order, then marks it Modified; it relies on elementFactory having been set by
    // MultiCompareColumns.
    List<List<IRecordSet>> recordSetList = new List<List<IRecordSet>>();
    recordSetList.Add(source.Values());
    recordSetList.Add(target.Values());
    IMetadataBlock block = this.elementFactory.CreateEmptyPage();
    ((ChangeElement) block).SetDepth(source.GetDepth());
    block.SetValues(new AnnotationMerger().Merge(recordSetList, this.elementFactory));
    ((ChangeElement) block).SetChangeType(GalnoRas.Comparison.Options.ChangeType.Modified);
    return block;
  }

  private static void AppendRemaining(
    IList<IMetadataBlock> source,
    IList<IMetadataBlock> target,
    ICollection<IMetadataBlock> result,
    IList<int> indexes)
  {
    // The loop stops once either side runs out, so at most one side still has blocks here; if both
    // are exhausted, nothing is added.
    if (source.Count > indexes[0])
    {
      for (int index = indexes[0]; index < source.Count; ++index)
        result.Add(source[index]);
    }
    else
    {
      if (target.Count <= indexes[1])
        return;
      for (int index = indexes[1]; index < target.Count; ++index)
        result.Add(target[index]);
    }
  }
}
