using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Comparison.Options;

/// <summary>
/// Regroups document parts by depth for layout. The input list and the parts in it are changed in
/// place.
/// </summary>
internal sealed class SignatureGrouper
{
    private readonly BoxLayout layout;

    public SignatureGrouper()
    {
        layout = new BoxLayout();
    }

    /// <summary>
    /// Groups parts of the document by index and moves overlapping parts
    /// that do not fit on the page to the following group
    /// </summary>
    /// <param name="sourceParts">the source document content</param>
    /// <param name="targetParts">page settings of the target document</param>
    /// <param name="viewContext">Global comparison context</param>
    /// <returns>list of parts grouped by index</returns>
    internal List<SortedItemCollection> GroupRevocations(List<ChangeElement> sourceParts, List<IPageMetrics> targetParts, IDocumentElementFactory viewContext)
    {
        // An empty source list returns an empty result without reading targetParts.
        if (sourceParts.Count == 0) {
            return new List<SortedItemCollection>();
        }

        // Sorting reorders sourceParts itself. Groups are runs of equal depth. targetParts must
        // hold at least one entry, and a depth past its end uses its last entry.
        List<ChangeElement> orderedPartsList = OrderByIndex(sourceParts);
        int currentIndex = orderedPartsList[0].GetDepth();
        List<SortedItemCollection> resultList = new List<SortedItemCollection>();
        List<ChangeElement> partsList = new List<ChangeElement>();
        foreach (ChangeElement part in orderedPartsList) {
            if (part.GetDepth() != currentIndex) {
                IPageMetrics itemToCompare = GetPageSettings(currentIndex, targetParts);
                resultList.Add(new SortedItemCollection(partsList, currentIndex, itemToCompare));
                currentIndex = part.GetDepth();
                partsList = new List<ChangeElement>();
            }

            partsList.Add(part);
        }

        if (partsList.Count > 0) {
            IPageMetrics itemToCompare = GetPageSettings(currentIndex, targetParts);
            resultList.Add(new SortedItemCollection(partsList, currentIndex, itemToCompare));
        }

        // resultList.Count is read on every pass, so a group inserted at p + 1 is checked next,
        // letting parts move to deeper depths one step at a time.
        for (int p = 0; p < resultList.Count; p++) {
            SortedItemCollection group = resultList[p];
            List<ChangeElement> newParts = MoveOverlappingParts(group.GetItems(), group.GetContext(), viewContext);
            if (newParts.Count > 0) {
                // All moved parts came from one group and each had its depth raised by one, so the
                // first part's depth holds for all. The group keeps the page settings of the group
                // the parts left.
                SortedItemCollection newGroup = new SortedItemCollection(newParts, newParts[0].GetDepth(), group.GetContext());
                // When HasSamePosition accepts it, the moved parts go ahead of the next group's
                // own parts. Otherwise they are inserted as a group of their own.
                if (p + 1 < resultList.Count && newGroup.HasSamePosition(resultList[p + 1])) {
                    resultList[p + 1].PrependAll(newGroup.GetItems());
                }
                else {
                    resultList.Insert(p + 1, newGroup);
                }
            }
        }

        return resultList;
    }

    /// <summary>
    /// Takes out the overlapping parts that do not fit on the page and move to the next index
    /// </summary>
    /// <param name="partsList">parts of the document</param>
    /// <param name="partProperties">page settings</param>
    /// <param name="viewContext">Global comparison settings</param>
    /// <returns>list of the parts taken out</returns>
    private List<ChangeElement> MoveOverlappingParts(IList<ChangeElement> partsList, IPageMetrics partProperties, IDocumentElementFactory viewContext)
    {
        // Compares each part with every later part. The && skips TryShiftPart, which changes the
        // part, unless the two boxes are related. A part shifted in place stays and is compared
        // with later parts. A part pushed to the next depth gets a new layout, is removed and
        // returned.
        List<ChangeElement> resultParts = new List<ChangeElement>();
        for (int p = 0; p < partsList.Count - 1; p++) {
            int addition = 1;
            int nextIndex = p + 1;
            while (nextIndex < partsList.Count) {
                addition = 1;
                if (layout.AreBoxesRelated(partsList[p].GetLayout(), partsList[nextIndex].GetLayout()) &&
                    TryShiftPart(partsList[nextIndex], partsList[nextIndex].GetLayout(), partsList[p].GetLayout(), viewContext, partProperties)) {
                    partsList[nextIndex].SetLayout(
                        viewContext.CreateRectangle(
                            partsList[nextIndex].GetLayout().Radius(),
                            partProperties.Width() - partProperties.Left() -
                            partsList[nextIndex].GetLayout().Thickness() - 10,
                            partsList[nextIndex].GetLayout().Opacity(),
                            partsList[nextIndex].GetLayout().Thickness() + 10
                        )
                    );
                    resultParts.Add(partsList[nextIndex]);
                    partsList.Remove(partsList[nextIndex]);
                    // The removal moves the following part into nextIndex, so the index is not
                    // advanced.
                    addition = 0;
                }

                nextIndex += addition;
            }
        }

        return resultParts;
    }

    /// <summary>
    /// Orders parts in given group by index
    /// </summary>
    /// <param name="items">list of parts</param>
    private static List<ChangeElement> OrderByIndex(List<ChangeElement> items)
    {
        // Stable bubble sort by depth, done in place on the caller's list. Parts of equal depth
        // keep their input order.
        for (int p = 0; p < items.Count; ++p) {
            for (int v = 0; v < items.Count - 1 - p; v++) {
                if (items[v].GetDepth() > items[v + 1].GetDepth()) {
                    ChangeElement tmp = items[v];
                    items[v] = items[v + 1];
                    items[v + 1] = tmp;
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Shifts the part beside or above the adjacent part, or moves it to the next index when it does not fit on the page
    /// </summary>
    /// <param name="comparisonPart">part of the document</param>
    /// <param name="currentPartProperties">location of the part</param>
    /// <param name="adjacentPartProperties">location of the adjacent part</param>
    /// <param name="viewContext">global comparison context</param>
    /// <param name="pageSettings">page settings</param>
    /// <returns>true if the part was moved to the next index</returns>
    private static bool TryShiftPart(ChangeElement comparisonPart, ShapeStyleBase currentPartProperties, ShapeStyleBase adjacentPartProperties, IDocumentElementFactory viewContext, IPageMetrics pageSettings)
    {
        // First tries a horizontal shift. With adjacent ShadowColor X 200 and current FillColor X
        // 150 the distance is 60, allowed when current ShadowColor X + 60 stays below page width
        // minus right margin. Otherwise it shifts vertically by current ShadowColor Y - adjacent
        // FillColor Y + 10, allowed while current FillColor Y minus that stays greater than Top.
        // If neither fits, depth rises by one and true is returned. Both shifts return false.
        double addDistance = adjacentPartProperties.ShadowColor().GetX() -
                             currentPartProperties.FillColor().GetX() + 10;
        if (addDistance + currentPartProperties.ShadowColor().GetX() < pageSettings.GetPageWidth() - pageSettings.GetRightMargin()) {
            ShiftPart(comparisonPart, addDistance, 0, viewContext, true);
        }
        else {
            if (currentPartProperties.FillColor().GetY() - (currentPartProperties.ShadowColor().GetY() -
                                                            adjacentPartProperties.FillColor().GetY() + 10) > pageSettings.Top()) {
                ShiftPart(comparisonPart, 0, currentPartProperties.ShadowColor().GetY() - adjacentPartProperties.FillColor().GetY() + 10, viewContext, false);
            }
            else {
                comparisonPart.SetDepth(comparisonPart.GetDepth() + 1);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Shifts document part by given values
    /// </summary>
    /// <param name="comparisonPart">document part</param>
    /// <param name="deltaX">shift by X value</param>
    /// <param name="deltaY">shift by Y value</param>
    /// <param name="viewContext">comparison context</param>
    /// <param name="setUpPage">true to shift by X, false to shift by Y</param>
    private static void ShiftPart(ChangeElement comparisonPart, double deltaX, double deltaY, IDocumentElementFactory viewContext, bool setUpPage)
    {
        // A horizontal shift adds deltaX. A vertical shift subtracts deltaY.
        if (setUpPage) {
            if (comparisonPart is IMatrixHolder) {
                foreach (List<IMetadataBlock> itemList in ((IMatrixHolder)comparisonPart).Rows()) {
                    foreach (IMetadataBlock internalText in itemList) {
                        ((ChangeElement)internalText).SetLayout(viewContext.CreateRectangle(internalText.GetLayout().Radius() + deltaX, internalText.GetLayout().Spacing(), internalText.GetLayout().Opacity(), internalText.GetLayout().Thickness()));
                    }
                }

                // The cells move first because the holder's own layout is rebuilt from a cell's
                // shifted position. Every block in Rows must be a ChangeElement, or the cast
                // throws.
                IMatrixHolder text = (IMatrixHolder)comparisonPart;
                comparisonPart.SetLayout(viewContext.CreateRectangle(text.Columns()[text.RowCount() - 1][0].GetLayout().Radius(), text.Columns()[text.RowCount() - 1][0].GetLayout().Spacing(), text.GetLayout().Opacity(), text.GetLayout().Thickness()));
            }

            // Not else-if: a part implementing both interfaces gets both updates.
            if (comparisonPart is IDocumentMetrics) {
                ((IDocumentMetrics)comparisonPart).SetWidth(((IDocumentMetrics)comparisonPart).Width() + deltaX);
                ((IDocumentMetrics)comparisonPart).SetDepth(((IDocumentMetrics)comparisonPart).Depth() + deltaX);
            }
        }
        else {
            if (comparisonPart is IMatrixHolder) {
                foreach (List<IMetadataBlock> itemList in ((IMatrixHolder)comparisonPart).Rows()) {
                    foreach (IMetadataBlock elementText in itemList) {
                        ((ChangeElement)elementText).SetLayout(viewContext.CreateRectangle(elementText.GetLayout().Radius(), elementText.GetLayout().Spacing() - deltaY, elementText.GetLayout().Opacity(), elementText.GetLayout().Thickness()));
                    }
                }

                IMatrixHolder text = (IMatrixHolder)comparisonPart;
                comparisonPart.SetLayout(viewContext.CreateRectangle(text.Columns()[text.RowCount() - 1][0].GetLayout().Radius(), text.Columns()[text.RowCount() - 1][0].GetLayout().Spacing(), text.GetLayout().Opacity(), text.GetLayout().Thickness()));
            }

            if (comparisonPart is IDocumentMetrics) {
                ((IDocumentMetrics)comparisonPart).SetHeight(((IDocumentMetrics)comparisonPart).Height() - deltaY);
                ((IDocumentMetrics)comparisonPart).SetBottom(((IDocumentMetrics)comparisonPart).Bottom() - deltaY);
            }
        }
    }

    /// <summary>
    /// Returns the page settings for the given index
    /// </summary>
    /// <param name="index">index of the part</param>
    /// <param name="items">list of page settings</param>
    /// <returns>the page settings at the index, or the last ones when the index is beyond the list</returns>
    private static IPageMetrics GetPageSettings(int index, List<IPageMetrics> items)
    {
        // Throws when items is empty or index is negative.
        return index > items.Count - 1 ? items[items.Count - 1] : items[index];
    }

    /// <summary>
    /// Leaves out record sets and unchanged parts
    /// </summary>
    /// <param name="partsList">parts of the document</param>
    internal static List<ChangeElement> FilterChanged(List<ChangeElement> partsList)
    {
        // Keeps the input order. Record sets are dropped even when changed.
        List<ChangeElement> resultParts = new List<ChangeElement>();
        for (int p = 0; p < partsList.Count; p++) {
            if (!(partsList[p] is IRecordSet)) {
                if (!partsList[p].GetChangeType().Equals(ChangeType.None)) {
                    resultParts.Add(partsList[p]);
                }
            }
        }

        return resultParts;
    }
}
