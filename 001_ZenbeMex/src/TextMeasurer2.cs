/*
 * Collects drawing shapes into one group after applying a writer and a fill to each, and estimates
 * the size of a text block. MeasureText walks the text in runs from a layout lexer and switches to
 * a fallback font for runs the lexer flags. It tracks the widest line and the number of lines.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

internal sealed class TextMeasurer2
{
    public TextMeasurer2()
    {
    }

    internal static ShapeGroup CollectItems(IList<DrawingShape[]> shapes, NodeWriter2 writer, FillSource2 fill)
    {
        ShapeGroup group = new ShapeGroup(null);
        for (int i = 0; i < shapes.Count; i++)
        {
            foreach (DrawingShape shape in shapes[i])
            {
                shape.Apply(writer);
                shape.Apply(fill);
                group.AddChild(shape);
            }
        }
        return group;
    }

    internal static SizeF MeasureText(string text, FontBase font, IFontFactory shaper, bool forceHorizontal)
    {
        float num = 0f;
        float num2 = 0f;
        int num3 = 1;
        LayoutSourceAdapter shapingLexer = new LayoutSourceAdapter(text, font);
        while (shapingLexer.MoveNext())
        {
            FontBase font2 = font;
            if (shapingLexer.NeedsFallback())
            {
                // The fallback font is chosen from the run's first character alone; if none is
                // found, the original font is kept.
                FontMatch fontMatch = shaper.FindFont(font.GetFontMatch(), (int)shapingLexer.GetText()[0], true);
                font2 = (fontMatch == null) ? font : new FontBase(font.GetSize(), font.GetStyle(), fontMatch);
            }
            string str = shapingLexer.GetText();
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (c == '\n')
                {
                    num = 0f;
                    num3++;
                }
                else
                {
                    // With forceHorizontal, every character advances by the font size instead of
                    // its own width. For example, "ab\nc" at size 10 gives width 20 and two lines.
                    num += ((!forceHorizontal) ? font2.GetCharWidth((int)c) : font2.GetSize());
                    if (num2 < num)
                    {
                        num2 = num;
                    }
                }
            }
        }
        // Line height comes from the original font even when a run used a fallback, and an empty
        // text still counts as one line.
        float num4 = font.GetLineHeight();
        if (forceHorizontal)
        {
            num4 += font.GetSize();
        }
        return new SizeF(num2, (float)num3 * num4);
    }
}
