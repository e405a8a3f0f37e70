/*
 * Handles the Sr operation of a PLT plot by computing an X and Y size and storing it as a
 * DoublePoint in the brush settings' extra data. With no operands, the size is 0.75% of the X
 * extent and 1.5% of the Y extent between buuu and buuw of the point settings' cnce(). Otherwise
 * the first two operands are read as percentages of those extents. A non-numeric operand, or any
 * count other than two, sends a formatted message to ApplyTitle instead. Nothing is done when the
 * scale settings' edrt() is true.
 */
using System;
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;

internal sealed class PltPlotRenderer : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Sr;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        // Null properties throw. On every other path plotObject comes back null, because this
        // operation only updates brush state.
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923461713));
        }
        plotObject = null;
        if (properties.GetScaleSettings().edrt())
        {
            return;
        }
        if (GetObjectCount() == 0)
        {
            RenderState6 brush = properties.GetBrushSettings();
            double widthFactor = 0.0075;
            float upperX = properties.GetPointSettings().cnce().buuw().GetX();
            float lowerX = properties.GetPointSettings().cnce().buuu().GetX();
            // For example, an X extent from 0 to 1000 gives a width of 7.5, and a Y extent from 0
            // to 800 gives a height of 12.
            double width = widthFactor * (upperX - lowerX);
            double heightFactor = 0.015;
            float upperY = properties.GetPointSettings().cnce().buuw().GetY();
            float lowerY = properties.GetPointSettings().cnce().buuu().GetY();
            brush.SetExtraData(new DoublePoint(width, heightFactor * (upperY - lowerY)));
            return;
        }
        int count;
        double sizeX = double.NaN;
        double sizeY = double.NaN;
        count = 0;
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            if (count == 1)
            {
                NumericValue number = item as NumericValue;
                if (number == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                // An operand of 50 over an X extent of 1000 gives 500.
                double percent = number.GetValue() / 100d;
                float upperX = properties.GetPointSettings().cnce().buuw().GetX();
                float lowerX = properties.GetPointSettings().cnce().buuu().GetX();
                sizeX = percent * (upperX - lowerX);
            }
            if (count == 2)
            {
                NumericValue number = item as NumericValue;
                if (number == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                double percent = number.GetValue() / 100d;
                float upperY = properties.GetPointSettings().cnce().buuw().GetY();
                float lowerY = properties.GetPointSettings().cnce().buuu().GetY();
                sizeY = percent * (upperY - lowerY);
            }
        }
        // A third or later operand is counted but never read, so more than two operands fall
        // through to the message below.
        if (count == 2)
        {
            properties.GetBrushSettings().SetExtraData(new DoublePoint(sizeX, sizeY));
            return;
        }
        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
    }
}
