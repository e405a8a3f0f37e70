/*
 * Rebuilds a font-setting collection as paragraph items, each holding text runs, so they can be
 * compared. Entries that are TextParagraph open a new paragraph. Other non-null entries become
 * runs carrying their font and the slice of the collection's text they cover. Change states are
 * these same paragraphs, rebuilt on each call.
 */
using Aspose.Cells.Drawing.Texts;
using GalnoRas.Comparison.Cells.Style;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;

internal sealed class TextParagraphSource : ITextBody
{
    private readonly FontSettingCollection fontSettings;
    private string itemName;
    private Rectangle bounds;
    private int index = 0;
    private IShapeStyle target;

    internal TextParagraphSource(FontSettingCollection fontSettings)
    {
        this.fontSettings = fontSettings;
        StyleChanges = new List<StyleChangeInfo>();
    }

    internal override string ItemName
    {
        get { return this.itemName; }
        set { this.itemName = value; }
    }

    internal override Rectangle Bounds
    {
        get { return this.bounds; }
        set { this.bounds = value; }
    }

    internal override int Index
    {
        get { return this.index; }
        set { this.index = value; }
    }

    internal sealed override IShapeStyle Target
    {
        get { return this.target; }
        set { this.target = value; }
    }

    internal override string Label => "TextBody";

    internal override ItemBase[] GetParagraphs()
    {
        // With no collection there is nothing to split. GetChangeStates turns this null into an
        // empty list.
        if (this.fontSettings is null)
        {
            return null;
        }

        var paragraphs = new List<ItemBase>();
        ParagraphTableText paragraph = null;
        List<BoxMetrics> runs = null;

        // The walk depends on order, since each run attaches to the most recent paragraph marker.
        // For the sequence paragraph, run, run, paragraph, run, the result is two paragraphs
        // holding two runs and one run.
        foreach (var setting in (Aspose.Cells.CollectionBase<Aspose.Cells.FontSetting>)fontSettings)
        {
            if (setting is TextParagraph textParagraph)
            {
                // A paragraph is closed only when the next marker arrives, so by then its run list
                // is complete.
                if (paragraph != null)
                {
                    paragraph.SetItems(runs.ToArray());
                    paragraphs.Add(paragraph);
                }

                paragraph = new ParagraphTableText(textParagraph);
                runs = new List<BoxMetrics>();
            }
            else if (setting != null)
            {
                var font = (FontBase)new ComparisonFont(setting.Font);
                // StartIndex and Length locate the run inside the collection's full text. A range
                // outside that text makes Substring throw.
                var text = fontSettings.Text.Substring(setting.StartIndex, setting.Length);
                var run = new ComparisonRunItem(font, text, ChangeType.None);
                // Runs that come before the first paragraph marker have no list yet and are
                // dropped.
                if (runs != null)
                {
                    runs.Add((BoxMetrics)run);
                }
            }
        }

        // When no paragraph marker appeared, the result is an empty array.
        if (paragraph == null)
        {
            return paragraphs.ToArray();
        }

        // The last paragraph has no following marker to close it, so it is added here.
        paragraph.SetItems(runs.ToArray());
        paragraphs.Add(paragraph);
        return paragraphs.ToArray();
    }

    internal override object Value()
    {
        return this.fontSettings;
    }

    internal override List<ChangeStateBase> GetChangeStates()
    {
        var states = new List<ChangeStateBase>();

        // Paragraphs are rebuilt on every call rather than stored. Each one is cast to
        // ChangeStateBase, and that cast throws for an item of another type.
        var paragraphs = GetParagraphs();
        if (paragraphs == null)
        {
            return states;
        }

        foreach (var item in paragraphs)
        {
            states.Add((ChangeStateBase)item);
        }

        return states;
    }
}
