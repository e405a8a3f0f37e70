using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltArcCommandHandler : KindBase
{
    internal override OperationCode GetKind() => OperationCode.Aa;

    internal override void ParseObject(
        ref PltPlotProperties plotProperties,
        out PltPlotObject plotObject)
    {
        if (plotProperties == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923462719));
        }

        plotObject = null;

        int argumentCount = 0;
        PltPlotArc arc;
        float centerX = 0;
        float centerY = 0;
        double sweepAngle = 0;
        double chordAngle = 0;
        foreach (var item in GetObjects())
        {
            argumentCount++;
            if (argumentCount == 1)
            {
                NumericValue value = item as NumericValue;
                if (value == null)
                {
                    break;
                }

                centerX = (float)value.GetValue();
            }

            if (argumentCount == 2)
            {
                NumericValue value = item as NumericValue;
                if (value == null)
                {
                    break;
                }

                centerY = (float)value.GetValue();
            }

            if (argumentCount == 3)
            {
                NumericValue value = item as NumericValue;
                if (value == null)
                {
                    argumentCount--;
                    break;
                }

                sweepAngle = value.GetValue();
            }

            if (argumentCount == 4)
            {
                NumericValue value = item as NumericValue;
                if (value == null)
                {
                    argumentCount--;
                    break;
                }

                chordAngle = value.GetValue();
            }
        }

        if (argumentCount == 3)
        {
            arc = new PltPlotArc(plotProperties, new Offset2D(centerX, centerY), sweepAngle);
        }
        else if (argumentCount == 4)
        {
            arc = new PltPlotArc(plotProperties, new Offset2D(centerX, centerY), sweepAngle, chordAngle);
        }
        else
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), (object)argumentCount));
            return;
        }

        plotProperties.GetLineProperties().auat(arc.__n5bf05d5373660abdad99d403());
        plotProperties.GetBrushSettings().dgnw(arc.__n5bf05d5373660abdad99d403());
        if (plotProperties.GetScaleSettings().edrt())
        {
            plotProperties.GetScaleSettings().edrz(arc);
            return;
        }

        plotObject = arc;
    }
}
