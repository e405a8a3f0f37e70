/*
 * Builds single-paragraph text nodes from strings. Each string becomes a RunFormatting element
 * from CreateTextElement, grouped into run sequences and a Paragraph2 inside a TypeTagNode. Fonts
 * come from the injected factory, and sizes are either given or measured from the text.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;

internal sealed class TextBlockBuilder : IFontMeasurer
{
    public TextBlockBuilder(IFontFactory2 fontFactory)
    {
        this.fontFactory = fontFactory;
    }
    public TypeTagNode CreateLine(string text, float fontSize)
    {
        Paragraph2 paragraph = new Paragraph2(new RunSequence[] { new RunSequence(new RunFormatting[] { CreateTextElement(text, fontSize) }) });
        return new TypeTagNode(new ParagraphBoundsGroup(new Paragraph2[] { paragraph }));
    }
    /// <summary>
    /// The size is given as (width, 0), so the text is not measured, and the element sits at the
    /// origin.
    /// </summary>
    public TypeTagNode CreateLineWithWidth(string text, float width, float fontSize)
    {
        Paragraph2 paragraph = new Paragraph2(new RunSequence[] { new RunSequence(new RunFormatting[] { CreateTextElement(text, fontSize, new PointF?(default(PointF)), new SizeF?(new SizeF(width, 0f)), false, null) }) });
        return new TypeTagNode(new ParagraphBoundsGroup(new Paragraph2[] { paragraph }));
    }
    /// <summary>
    /// Each item gets a fixed size of (0, fontSize), so nothing is measured. Items with content
    /// each get their own run sequence. Items without content collect in runs, which is flushed as
    /// one sequence before the next content item and at the end.
    /// </summary>
    public TypeTagNode CreateParagraphs(IEnumerable<string> items, float fontSize)
    {
        var runs = new RunSequence();
        var paragraph = new Paragraph2(null);
        foreach (string item in items)
        {
            RunFormatting run = CreateTextElement(item, fontSize, null, new SizeF(0f, fontSize), BidiResolver.ContainsRtl(item), null);
            if (run.HasContent())
            {
                if (runs.emry().Count > 0)
                {
                    paragraph.AddRun(runs);
                    runs = new RunSequence();
                }
                paragraph.AddRun(new RunSequence(new RunFormatting[] { run }));
            }
            else
            {
                runs.AddRun(run);
            }
        }
        if (runs.emry().Count > 0)
        {
            paragraph.AddRun(runs);
        }
        // The paragraph's direction is taken from its first run sequence.
        paragraph.IsRightToLeft(paragraph.actt()[0].IsRightToLeft());
        return new TypeTagNode(new ParagraphBoundsGroup(new Paragraph2[] { paragraph }));
    }
    /// <summary>
    /// Page and column breaks are zero-width elements whose text is the control character, with
    /// height fontSize.
    /// </summary>
    public LayoutElement2 CreatePageBreak(float fontSize = 1f)
    {
        return CreateTextElement(ControlChar.PageBreak, fontSize, null, new SizeF(0f, fontSize), false, null);
    }
    public LayoutElement2 CreateColumnBreak(float fontSize = 1f)
    {
        return CreateTextElement(ControlChar.ColumnBreak, fontSize, null, new SizeF(0f, fontSize), false, null);
    }
    /// <summary>
    /// size wins over measuring. Without it, the string from FontResolver.bizn(text) is measured
    /// with the factory font. A given startLocation is treated as a baseline, so the rectangle's
    /// top is startLocation.Y minus the height. For example, (10, 50) with height 12 gives top-left
    /// (10, 38). With no startLocation, the rectangle sits at the origin and startLocation becomes
    /// (0, height).
    /// </summary>
    public RunFormatting CreateTextElement(string text, float fontSize, PointF? startLocation = null, SizeF? size = null, bool isRightToLeft = false, int? position = null)
    {
        IFontDescriptor font = fontFactory.CreateFont(StringTable2.Lookup(-2076910145), fontSize, FontStyle.Regular);
        var measuredSize = size ?? font.MeasureString(FontResolver.bizn(text));
        size = measuredSize;
        PointF location = default(PointF);
        if (startLocation != null)
            location = new PointF(startLocation.Value.X, startLocation.Value.Y - measuredSize.Height);
        else
            startLocation = new PointF(0, measuredSize.Height);

        var describedRectangle = new RectangleF(location, size.Value);
        DrawnLine line = default(DrawnLine);
        line.cnlc(describedRectangle);
        line.cnlc(ColorValue2.dhwv);
        line.cnlc(font);
        line.cnld(ColorValue2.dibu);
        line.cnlc(false);
        line.cnlc(startLocation.Value);
        line.cnld(RectangleF.Empty);
        line.cnlc(0f);
        line.cnlc(text);
        line.cnlc(0);
        line.cnle(isRightToLeft);
        line.cnle(ColorValue2.Auto);
        line.cnld(1f);
        var runFormatting = new RunFormatting(line);
        // The optional position is passed through SetColorIndex unchanged, including null.
        runFormatting.SetColorIndex(position);
        return runFormatting;
    }
    private readonly IFontFactory2 fontFactory;
}
