/*
 * Adds color-selection records to itemCache and keeps two lists of colors already seen, so a
 * repeated color is referred to by its list index instead of being sent again. SelectItem handles
 * fill colors and remembers the last fill index. RegisterItem handles line colors, can add a
 * line-width option, and returns the color's index.
 */
using System.Collections.Generic;

internal sealed partial class ItemStateTracker : DocumentTableBase
{
    private bool initialized;
    private List<ArgbColor3> fillColors;
    private int currentFillIndex;
    private List<ArgbColor3> lineColors;
    private int lineColorCount;
    private int currentLineIndex;

    public ItemStateTracker(IRenderContext context)
        : base(context)
    {
        fillColors = new List<ArgbColor3>();
        lineColors = new List<ArgbColor3>();
        lineColorCount = 0;
    }

    public static int DefaultSize = 16;

    public void SelectItem(ArgbColor3 color)
    {
        if (!initialized)
        {
            Initialize(8);
        }

        ShapeParameters parameters = new ShapeParameters();
        // A known color that is already current still produces a record, but with no index or
        // color set; it is enabled and added all the same.
        if (fillColors.Contains(color))
        {
            int index = fillColors.IndexOf(color);
            // Both index fields are written only when the selection changes, and currentFillIndex
            // is updated between them.
            if (currentFillIndex != index)
            {
                parameters.SetIndexI(index);
                currentFillIndex = index;
                parameters.SetIndexJ(currentFillIndex);
            }
        }
        else
        {
            // A new color's record carries its RGB components and its new index, which is the list
            // count before the add. For example, with 3 known colors the new one gets index 3.
            parameters.SetValueA(color.Red2());
            parameters.SetValueB(color.Green2());
            parameters.SetValueC(color.Blue2());
            currentFillIndex = fillColors.Count;
            parameters.SetIndexI(currentFillIndex);
            parameters.SetIndexJ(currentFillIndex);
            // The new color is added to fillColors, so the same color seen again is reused by index.
            fillColors.Add(color);
        }

        parameters.IsEnabled = true;
        itemCache.Add(parameters);
    }

    public int RegisterItem(ArgbColor3 color, bool applyWidth)
    {
        // For a new color, lineColorCount is the index it is about to take, because the count is
        // incremented with each add below.
        currentLineIndex = lineColorCount;
        if (lineColors.Contains(color))
        {
            currentLineIndex = lineColors.IndexOf(color);
        }
        else
        {
            ShapeRecord2 record = new ShapeRecord2();
            // The record's kind holds the new index, so later references by that index resolve to
            // this color.
            record.SetKind(currentLineIndex);
            record.SetHorizontal(color.Red2());
            record.SetVertical(color.Green2());
            record.SetDepth(color.Blue2());
            record.IsEnabled = true;
            itemCache.Add(record);
            lineColors.Add(color);
            lineColorCount++;
        }

        // The width option refers to the color's index, whether the color is known or new.
        if (applyWidth)
        {
            LineWidthOption option = new LineWidthOption();
            option.SetValue(currentLineIndex);
            option.IsEnabled = true;
            itemCache.Add(option);
        }

        return currentLineIndex;
    }

    public int GetCurrentIndex()
    {
        return currentLineIndex;
    }

    public void SetCurrentIndex(int index)
    {
        currentLineIndex = index;
    }
}
