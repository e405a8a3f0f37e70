/*
 * Compares two sequences of document nodes and labels each node with a change type.
 * CompareDocuments is the guarded entry point: it delegates to CompareItems, logs any failure and
 * rethrows it as a DocumentComparisonException. CompareNodes picks the child arrays of a matched
 * pair by node type, stamps the second node's ordinal on them, and passes them to CompareChildren.
 * CompareChildren calls CompareDocuments again, so comparison recurses down the tree, and a parent
 * becomes Modified when any child result shows a change. AddUnmatched and AddAll label leftover
 * nodes as Inserted (second side) or Deleted (first side).
 */
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using ChangeType = GalnoRas.Comparison.Options.ChangeType;

internal sealed partial class DocumentComparer4
{
    /// <summary>
    /// Nested levels also pass through here, so an exception deep in the tree is logged and
    /// rewrapped at every level on the way up.
    /// </summary>
    internal System.Collections.Generic.List<ComparisonNode3> CompareDocuments(ComparisonNode3[] itemsOne, ComparisonNode3[] itemsTwo, CompareOptions _compareOptions, IChangeBuilder _comparisonFileServices)
    {
        try
        {
            return this.CompareItems(itemsOne, itemsTwo, _compareOptions, _comparisonFileServices);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(this.GetType().Name + ": ", ex);
            throw new DocumentComparisonException("Error occurred in comparing Slides documents");
        }
    }

    /// <summary>
    /// For each ComparisonSlide, matched by runtime type name, every non-empty group shape in the
    /// slide's sub-items is replaced by the group's MeasureBase children, appended at the end.
    /// Returns one list per input, in input order, holding the removed group shapes. Non-slides and
    /// null entries get an empty list.
    /// </summary>
    private static System.Collections.Generic.List<System.Collections.Generic.List<MeasureBase>> SplitGroupShapes(ComparisonNode3[] _items)
    {
        int i;
        int j;
        int k;
        System.Collections.Generic.List<System.Collections.Generic.List<MeasureBase>> list = new System.Collections.Generic.List<System.Collections.Generic.List<MeasureBase>>();
        for (i = 0; i < _items.Length; i++)
        {
            System.Collections.Generic.List<MeasureBase> list2 = new System.Collections.Generic.List<MeasureBase>();
            System.Collections.Generic.List<MeasureBase> list3 = new System.Collections.Generic.List<MeasureBase>();
            if (_items[i]?.GetType().Name == "ComparisonSlide")
            {
                for (j = 0; j < _items[i].GetChildNodes().Count; j++)
                {
                    // Assumes child node j and sub-item j are the same shape: the test runs on
                    // child nodes, but the sub-item at index j is the one taken.
                    if (_items[i].GetChildNodes()[j].GetType().BaseType?.Name == "ComparisonShapeBase" && _items[i].GetChildNodes()[j].ReadSource().GetType().Name == "GroupShape" && _items[i].GetChildNodes()[j].GetChildNodes().Count > 0)
                    {
                        list2.Add(((SlideItem)_items[i]).GetSubItems()[j]);
                        list3.Add(((SlideItem)_items[i]).GetSubItems()[j]);
                        for (k = 0; k < _items[i].GetChildNodes()[j].GetChildNodes().Count; k++)
                        {
                            if (_items[i].GetChildNodes()[j].GetChildNodes()[k] is MeasureBase shape)
                            {
                                ((SlideItem)_items[i]).GetSubItems().Add(shape);
                            }
                        }
                    }
                }
                // Removal waits until the scan is over, because removing inside it would shift
                // later sub-items and break the index-j pairing above.
                foreach (MeasureBase item in list2)
                {
                    ((SlideItem)_items[i]).GetSubItems().Remove(item);
                }
            }
            list.Add(list3);
        }
        return list;
    }

    /// <summary>
    /// Casts both nodes to BlockStyleBase, so other node types throw InvalidCastException. Every
    /// result is returned, unchanged ones too. _itemTwo becomes Modified when any result is not
    /// NotModified or has child changes.
    /// </summary>
    private static System.Collections.Generic.List<ComparisonNode3> CompareBlocks(ComparisonNode3 _itemOne, ComparisonNode3 _itemTwo, IChangeBuilder _comparisonFileServices, CompareOptions _compareOptions)
    {
        System.Collections.Generic.List<ComparisonNode3> list = new System.Collections.Generic.List<ComparisonNode3>();
        DocumentDiffer differ = new DocumentDiffer();
        foreach (StyleBase2 item in differ.CompareSequences((BlockStyleBase)_itemOne, (BlockStyleBase)_itemTwo, _compareOptions, _comparisonFileServices))
        {
            if (item.ReadChangeType() != GalnoRas.Comparison.Options.ChangeType.NotModified || item.GetChildChanges().Count > 0)
            {
                _itemTwo.WriteChangeType(ChangeType.Modified);
            }
            list.Add((ComparisonNode3)item);
        }
        return list;
    }

    private System.Collections.Generic.List<ComparisonNode3> CompareNodes(ComparisonNode3 itemOne, ComparisonNode3 itemTwo, CompareOptions _compareOptions, IChangeBuilder _comparisonFileServices, int index)
    {
        // The key is cut to at most 30 characters for the log: a 45-character key logs 30, and a
        // 12-character key logs all 12.
        LoggerHub.LogTrace("Start comparing " + itemTwo.GetType().Name + " (" + itemTwo.GetKey().Substring(0, (itemTwo.GetKey().Length >= 30) ? 30 : itemTwo.GetKey().Length) + ") with position " + index + ".");
        ComparisonNode3[] array = new ComparisonNode3[0];
        ComparisonNode3[] items = new ComparisonNode3[0];
        // Only the first matching branch runs. When none matches, both arrays stay empty and
        // CompareChildren gets nothing to compare.
        if (BoolArrays.AllTrue(new bool[2]
        {
            itemOne is MeasuredElement,
            itemTwo is MeasuredElement
        }))
        {
            System.Collections.Generic.List<CachingItem> annotationsOne = ((MeasuredElement)itemOne).GetAnnotations();
            System.Collections.Generic.List<CachingItem> annotationsTwo = ((MeasuredElement)itemTwo).GetAnnotations();
            MeasuredElement target = itemTwo as MeasuredElement;
            CompareOptions _options = _compareOptions;
            // Annotations from both elements are merged onto the second element before its
            // sub-items are compared.
            SlideMerger2.MergeAnnotations(annotationsOne, annotationsTwo, target, _options);
            array = ((MeasuredElement)itemOne).GetSubItems().ToArray();
            items = ((MeasuredElement)itemTwo).GetSubItems().ToArray();
            SetOrdinals(array, items, itemTwo.GetOrdinal());
        }
        else if (BoolArrays.AnyTrue(new bool[6]
        {
            BoolArrays.AllTrue(new bool[2] { itemOne is ContainerStyleBase, itemTwo is ContainerStyleBase }),
            BoolArrays.AllTrue(new bool[2] { itemOne is ItemNode, itemTwo is ItemNode }),
            BoolArrays.AllTrue(new bool[2] { itemOne is LabelBase, itemTwo is LabelBase }),
            BoolArrays.AllTrue(new bool[2] { itemOne is ColumnSource, itemTwo is ColumnSource }),
            BoolArrays.AllTrue(new bool[2] { itemOne is ChartPointItem, itemTwo is ChartPointItem }),
            itemTwo is ItemCollectionBase
        }))
        {
            array = itemOne.GetChildNodes().ToArray();
            items = itemTwo.GetChildNodes().ToArray();
            SetOrdinals(array, items, itemTwo.GetOrdinal());
        }
        else if (BoolArrays.AllTrue(new bool[2]
        {
            itemOne is IDocumentSource,
            itemTwo is IDocumentSource
        }))
        {
            IDocumentSource sourceOne = (IDocumentSource)itemOne;
            IDocumentSource sourceTwo = (IDocumentSource)itemTwo;
            // Children are taken only when both documents and both node lists are non-null;
            // otherwise the arrays stay empty.
            if (BoolArrays.AllTrue(new bool[2]
            {
                sourceOne.GetDocument() != null,
                sourceTwo.GetDocument() != null
            }) && BoolArrays.AllTrue(new bool[2]
            {
                sourceOne.GetDocument().GetNodes() != null,
                sourceTwo.GetDocument().GetNodes() != null
            }))
            {
                array = sourceOne.GetDocument().GetNodes().ToArray();
                items = sourceTwo.GetDocument().GetNodes().ToArray();
                SetOrdinals(array, items, itemTwo.GetOrdinal());
            }
        }
        else if (itemTwo is ChartDataBase)
        {
            // Index 0 of the returned pair holds the first side's nodes and index 1 the second
            // side's.
            System.Collections.Generic.List<ParagraphStyleBase>[] all = DiffEngine2.CompareDocuments(itemOne as ChartDataBase, itemTwo as ChartDataBase, _compareOptions, _comparisonFileServices);
            array = all[0].ToArray();
            items = all[1].ToArray();
            SetOrdinals(array, items, itemTwo.GetOrdinal());
        }
        // This is logged before CompareChildren does the nested work, so traces for the children
        // appear after this end line.
        LoggerHub.LogTrace("End comparing " + itemTwo.GetType().Name + " (" + itemTwo.GetKey().Substring(0, (itemTwo.GetKey().Length >= 30) ? 30 : itemTwo.GetKey().Length) + ") with position " + index + ".");
        return CompareChildren(array, items, itemTwo, _compareOptions, _comparisonFileServices);
    }

    /// <summary>
    /// Results are returned in the order CompareDocuments yields them. Any result with a change or
    /// with child changes marks _parentItem Modified.
    /// </summary>
    private System.Collections.Generic.List<ComparisonNode3> CompareChildren(ComparisonNode3[] itemOne, ComparisonNode3[] itemTwo, ComparisonNode3 _parentItem, CompareOptions _compareOptions, IChangeBuilder _comparisonFileServices)
    {
        System.Collections.Generic.List<ComparisonNode3> list = new System.Collections.Generic.List<ComparisonNode3>();
        foreach (ComparisonNode3 item in CompareDocuments(itemOne, itemTwo, _compareOptions, _comparisonFileServices))
        {
            if (item.ReadChangeType() != GalnoRas.Comparison.Options.ChangeType.NotModified || item.GetChildChanges().Count > 0)
            {
                _parentItem.WriteChangeType(ChangeType.Modified);
            }
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// Scans the first sequence, then the second, and returns true at the first ParagraphStyleBase.
    /// Two empty sequences give false.
    /// </summary>
    private static bool ContainsParagraphs(System.Collections.Generic.IEnumerable<ComparisonNode3> _items1, System.Collections.Generic.IEnumerable<ComparisonNode3> _items2)
    {
        foreach (ComparisonNode3 _item in _items1)
        {
            if (_item is ParagraphStyleBase)
            {
                return true;
            }
        }
        foreach (ComparisonNode3 _item2 in _items2)
        {
            if (_item2 is ParagraphStyleBase)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Every non-null node in both arrays receives the same ordinal, the parent's in CompareNodes;
    /// null entries are skipped.
    /// </summary>
    private static void SetOrdinals(ComparisonNode3[] itemOne, ComparisonNode3[] itemTwo, int index)
    {
        foreach (ComparisonNode3 _item in itemOne)
        {
            if (_item != null)
            {
                _item.SetOrdinal(index);
            }
        }
        foreach (ComparisonNode3 _item2 in itemTwo)
        {
            if (_item2 != null)
            {
                _item2.SetOrdinal(index);
            }
        }
    }

    /// <summary>
    /// Caps the count at 2 when the license is not a trial, the first item is a MeasuredElement and
    /// there are more than 2 items: 5 such items give 2, and 2 give 2. Outside a trial the array
    /// needs at least one item, since _items[0] is read.
    /// </summary>
    private static int GetItemLimit(ComparisonNode3[] _items)
    {
        if (!GalnoRas.Comparison.License.IsTrialLicense && _items[0] is MeasuredElement && _items.Length > 2)
        {
            return 2;
        }
        return _items.Length;
    }

    /// <summary>
    /// Walks depth-first, giving each child its parent's change type, so Deleted on a root reaches
    /// every descendant. Each child is also added to its parent's ReadChildren() list.
    /// </summary>
    private static void MarkNested(ComparisonNode3 item)
    {
        foreach (ComparisonNode3 child in item.GetChildNodes())
        {
            ComparisonNode3 obj = child;
            obj.WriteChangeType(item.ReadChangeType());
            item.ReadChildren().Add(obj);
            MarkNested(obj);
        }
    }

    /// <summary>
    /// Either node may be null and is then skipped. The inserted node is added before the deleted
    /// one, and each log line carries the given index.
    /// </summary>
    private static void AddUnmatched(ComparisonNode3 itemOne, ComparisonNode3 itemTwo, System.Collections.Generic.List<ComparisonNode3> _list, int index, CompareOptions _compareOptions)
    {
        if (itemTwo != null)
        {
            itemTwo.WriteChangeType(ChangeType.Inserted);
            if (_compareOptions.MarkNestedContent)
            {
                MarkNested(itemTwo);
            }
            _list.Add(itemTwo);
            LoggerHub.LogTrace(itemTwo.GetType().Name + " was added as " + itemTwo.ReadChangeType().ToString() + " with position " + index.ToString() + ".");
        }
        if (itemOne != null)
        {
            itemOne.WriteChangeType(ChangeType.Deleted);
            if (_compareOptions.MarkNestedContent)
            {
                MarkNested(itemOne);
            }
            _list.Add(itemOne);
            LoggerHub.LogTrace(itemOne.GetType().Name + " was added as " + itemOne.ReadChangeType().ToString() + " with position " + index.ToString() + ".");
        }
    }

    /// <summary>
    /// Adds all of items1 as Deleted, then all of items2 as Inserted. Unlike AddUnmatched, it never
    /// marks nested content.
    /// </summary>
    private static void AddAll(System.Collections.Generic.ICollection<ComparisonNode3> items1, System.Collections.Generic.ICollection<ComparisonNode3> items2, System.Collections.Generic.ICollection<ComparisonNode3> _list)
    {
        if (items1.Count > 0)
        {
            foreach (ComparisonNode3 item in items1)
            {
                item.WriteChangeType(ChangeType.Deleted);
                _list.Add(item);
                LoggerHub.LogTrace(item.GetType().Name + " was added as " + item.ReadChangeType().ToString() + ".");
            }
        }
        if (items2.Count <= 0)
        {
            return;
        }
        foreach (ComparisonNode3 item2 in items2)
        {
            item2.WriteChangeType(ChangeType.Inserted);
            _list.Add(item2);
            LoggerHub.LogTrace(item2.GetType().Name + " was added as " + item2.ReadChangeType().ToString() + ".");
        }
    }
}
