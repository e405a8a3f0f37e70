/*
 * Turns a PLT text plot object into a PathGeometry3 that holds one TextShape. It takes the
 * absolute font if the current command has one and the active font otherwise, and builds the font
 * from its source name, scale factor and combined flags. It then sizes the text from the
 * start-to-end extent and mirrors it vertically.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal class PltTextConverter : PltPlotConverter
{
    public override NodeBase5 ConvertPlotObject(PltPlotObject plotObject, int imageHeight)
    {
        // The cast throws InvalidCastException for any other plot object kind.
        PltPlotChars item = (PltPlotChars)plotObject;

        ConfigurationSet fontInfo;
        if (item.GetParsingState().GetCurrentCommand().IsAbsoluteFont())
        {
            fontInfo = item.GetParsingState().GetCurrentCommand().GetAbsoluteFont();
        }

        else
        {
            fontInfo = item.GetParsingState().GetCurrentCommand().GetActiveFont();
        }

        TextFont2 font;
        var fontName = fontInfo.GetProfileSource().GetName();
        var fontSize = fontInfo.GetScaleFactor();
        var fontStyle = fontInfo.GetCombinedFlags();
        font = FontRegistry2.GetInstance().CreateFont(fontName, fontSize, fontStyle);
        ArgbColor3 color = GetColor((PltPlotObject)item);

        // The size is the absolute difference on each axis, so a start of (10,40) and an end of
        // (70,20) give (60,20).
        FloatPoint sz = new FloatPoint((float)Math.Abs(item.StartPoint().GetGarmenixPoint().GetX() - item.EndPoint().GetGarmenixPoint().GetX()), (float)Math.Abs(item.StartPoint().GetGarmenixPoint().GetY() - item.EndPoint().GetGarmenixPoint().GetY()));
        float defaultPenWidth = (float)item.GetParsingState().GetGraphic().GetPenAttributes().GetPenWidthAsDouble();
        TextShape graphicsText = new TextShape(font, color, color, item.StartPoint().GetGarmenixPoint(), item.GetText(), sz, defaultPenWidth);

        // The scale of -1 flips Y. The translation uses the text's own Y position, so it has to
        // follow construction of the shape.
        graphicsText.SetCurrent(new Transform2(1d, 0d, 0d, -1d, 0d, 0d));
        graphicsText.GetCurrent().Translate(0d, -graphicsText.GetPosition().GetY() * 2d);
        PathGeometry3 geometry = new PathGeometry3();
        geometry.AddChild(graphicsText);
        return geometry;
    }
}
