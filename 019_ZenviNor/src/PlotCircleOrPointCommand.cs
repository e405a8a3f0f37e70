/*
 * Turns a PLT circle command's operands into a plot object: the first numeric operand is the
 * radius and an optional second one is the chord tolerance. A positive radius yields a circle;
 * otherwise a point is built from two values of the line properties. A non-numeric operand or a
 * wrong operand count formats a message into ApplyTitle and returns with no object, and when the
 * scale settings' edrt flag is set the object goes to edrz instead of out through result.
 */
using System;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;
using PltPlotCircle = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotCircle;
using PltPlotPoint = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotPoint;

internal sealed class PlotCircleOrPointCommand : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Circle2;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject result)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462495));
        }
        // Assigned first so every early return leaves result null.
        result = null;
        int count;
        double radius = 0, chordTolerance = 0;
        count = 0;
        // Operands past the second are counted but not read, so a third one fails the count check
        // below.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            if (count == 1)
            {
                NumericValue radiusValue = item as NumericValue;
                if (radiusValue == null)
                {
                    ApplyTitle(string.Format(
                        ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                radius = radiusValue.GetValue();
            }
            if (count == 2)
            {
                NumericValue toleranceValue = item as NumericValue;
                if (toleranceValue == null)
                {
                    ApplyTitle(string.Format(
                        ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                chordTolerance = toleranceValue.GetValue();
            }
        }
        // No operands, or three or more, give no object; for example a count of 3 is reported and
        // the method returns.
        if (count < 1 || count > 2)
        {
            ApplyTitle(string.Format(
                ResourceStrings2.GetString(-923462698), count));
            return;
        }
        if (radius > 0)
        {
            // With one operand the tolerance is not passed, so chordTolerance's initial 0 never
            // reaches the circle.
            PltPlotCircle circle = count == 1
                ? new PltPlotCircle(properties, radius)
                : new PltPlotCircle(properties, radius, chordTolerance);
            if (properties.GetScaleSettings().edrt())
            {
                properties.GetScaleSettings().edrz(circle);
            }
            else
            {
                result = circle;
            }
        }
        else
        {
            PltPlotPoint point = new PltPlotPoint(properties,
                properties.GetLineProperties().auas().cudc(), properties.GetLineProperties().auas().cude());
            if (properties.GetScaleSettings().edrt())
            {
                properties.GetScaleSettings().edrz(point);
            }
            else
            {
                result = point;
            }
        }
    }
}
