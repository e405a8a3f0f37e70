/*
 * Receives Aspose.Cells draw callbacks and, for drawn shapes or cells that match a change entry,
 * passes that entry the current index and a rectangle scaled by 1.333333. A shape is matched
 * against the first entry only. A cell is matched by name against all entries. Modified or
 * style-changed cells also get one rectangle per rich-text run. The index comes from SetIndex.
 */
using Aspose.Cells.Rendering;
using Aspose.Cells;
using GalnoRas.Comparison.Options;
using System.Collections.Generic;

internal sealed class HighlightDrawHandler : Aspose.Cells.Rendering.DrawObjectEventHandler
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ChangeStateBase[] changes;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int index;

    internal HighlightDrawHandler(ChangeStateBase[] changes)
    {
        this.changes = changes;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int index)
    {
        this.index = index;
    }


    public override void Draw(DrawObject drawObject, float left, float top, float width, float height)
    {

        // Only changes[0] is tested: it must be a ResourceBase2 whose name equals the shape name,
        // and the shape must carry image bytes. Coordinates are multiplied by 1.333333, so a left
        // of 72 becomes about 96.
        if (drawObject.Shape != null && (drawObject.Shape != null && changes[0] is ResourceBase2) &&
            (drawObject.ImageBytes != null && drawObject.Shape.Name == ((ResourceBase2)changes[0]).__n7f56f9991f7a6fafff6c25cd()))
        {
            changes[0].__n16accad614a481fc6849cfdf(GetIndex());
            changes[0].__n16accad614a481fc6849cfdf(new GalnoRas.Comparison.Result.Rectangle(left * 1.333333f, top * 1.333333f, width * 1.333333f, height * 1.333333f));
            return;
        }

        // The type test on element 0 stands for the whole array, but every element is cast to
        // SettingsBase2 in the search, so a mixed array throws InvalidCastException. The first
        // entry whose Title equals the cell name wins.
        if (drawObject.Cell != null && changes[0] is SettingsBase2)
        {
            int num;
            for (num = 0; num < changes.Length; num++)
            {
                if (drawObject.Cell != null && ((SettingsBase2)changes[num]).Title() == drawObject.Cell.Name)
                {
                    changes[num].__n16accad614a481fc6849cfdf(GetIndex());
                    changes[num].__n16accad614a481fc6849cfdf(new GalnoRas.Comparison.Result.Rectangle(left * 1.333333f, top * 1.333333f, width * 1.333333f, height * 1.333333f));
                    // Only modified or style-changed entries with children get per-run rectangles,
                    // and these entries must be CompositeNode4.
                    if ((changes[num].ChangeType() == ChangeType.Modified || changes[num].ChangeType() == ChangeType.StyleChanged) && ((CompositeNode4)changes[num]).children.Count > 0)
                    {
                        // top and height are scaled here, while left and width are scaled inside
                        // SetCharacterBounds, so each coordinate is multiplied once.
                        this.SetCharacterBounds(((CompositeNode4)changes[num]).children.ToArray(), drawObject.Cell, left, top * 1.333333f, width, height * 1.333333f);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Runs and characterChanges are paired by index, so characterChanges needs at least one entry
    /// per run. Each run starts from the previous run's left plus that run's GetOffset width, and
    /// its own GetOffset becomes its recorded width.
    /// </summary>
    private void SetCharacterBounds(IList<ChangeStateBase> characterChanges, Cell cell, float left, float top, float width, float height)
    {
        Style style = cell.GetStyle();
        int widthOfValue = cell.GetWidthOfValue();
        float num = width * 1.333333f;
        float position = left * 1.333333f;
        FontSetting[] characters = cell.GetCharacters();
        // A cell without formatted runs yields null here, and then nothing is recorded.
        if (characters == null) return;

        float num2 = 0f;
        for (int i = 0; i < characters.Length; i++)
        {
            // Left-aligned example: a scaled left of 40 puts the first run (StartIndex 0) at 43,
            // and with an offset of 20 the next run starts at 64.
            position = NextCharacterLeft(position, num, widthOfValue, characters[i].StartIndex, num2, style.HorizontalAlignment);
            float num3 = ((BoxMetrics)characterChanges[i]).GetOffset();
            float characterLeft = position;
            characterChanges[i].__n16accad614a481fc6849cfdf(new GalnoRas.Comparison.Result.Rectangle(characterLeft, top, num3, height));
            characterChanges[i].__n16accad614a481fc6849cfdf(GetIndex());
            num2 = ((BoxMetrics)characterChanges[i]).GetOffset();
        }
    }

    /// <summary>
    /// Right and Center are offset inside the cell, and every other alignment falls back to
    /// left-aligned placement.
    /// </summary>
    private static float NextCharacterLeft(float left, float cellWidth, float valueWidth, int startIndex, float previousWidth, TextAlignmentType alignment)
    {
        TextAlignmentType textAlignmentType = alignment;
        if (textAlignmentType == TextAlignmentType.Right)
        {
            return HighlightDrawHandler.NextRightAlignedPosition(left, cellWidth, valueWidth, startIndex, previousWidth);
        }
        switch (alignment)
        {
            case TextAlignmentType.Center:
                return HighlightDrawHandler.NextCenteredPosition(left, cellWidth, valueWidth, startIndex, previousWidth);
            default:
                return HighlightDrawHandler.NextLeftAlignedPosition(left, startIndex, previousWidth);
        }
    }

    /// <summary>
    /// The first run sits 3 past the left edge, and later runs follow the previous one with a gap
    /// of 1.
    /// </summary>
    private static float NextLeftAlignedPosition(float left, int startIndex, float previousWidth)
    {
        int num = startIndex;
        if (num != 0)
        {
            return left + previousWidth + 1f;
        }
        return left + 3f;
    }

    /// <summary>
    /// With cell width 100, value width 60 and left 40, the first run starts at 60, and later runs
    /// follow with no gap.
    /// </summary>
    private static float NextCenteredPosition(float left, float cellWidth, float valueWidth, int startIndex, float previousWidth)
    {
        int num = startIndex;
        if (num != 0)
        {
            return left + previousWidth;
        }
        return (cellWidth - valueWidth) / 2f + left;
    }


    /// <summary>
    /// With the same numbers the first run starts at 80, and later runs follow with no gap.
    /// </summary>
    private static float NextRightAlignedPosition(float left, float cellWidth, float valueWidth, int startIndex, float previousWidth)
    {
        int num = startIndex;
        if (num != 0)
        {
            return left + previousWidth;
        }
        return cellWidth - valueWidth + left;
    }

}
