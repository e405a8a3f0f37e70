/*
 * Sets the brush direction from two numeric parameters and moves the brush origin to the current
 * pen position. Unlike BezierCommand, the two values are used as given and not offset by the pen
 * position. Nothing changes in polygon mode. With no parameters the direction resets to (1, 0).
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PositionCommand : KindBase
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Di;
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        if (plotProperties == null)
        {
            throw new System.ArgumentNullException("plotProperties");
        }
        plotObject = null;
        // In polygon mode the command is ignored entirely, so neither the direction nor the origin
        // changes.
        if (plotProperties.GetScaleSettings().IsPolygonMode())
        {
            return;
        }
        if (GetObjectCount() == 0)
        {
            // The origin is set after the direction in both branches, so a direction change always
            // re-anchors the brush at the pen's current position.
            plotProperties.GetBrushSettings().SetDirection(new Coordinate(1d, 0d));
            plotProperties.GetBrushSettings().SetOrigin(plotProperties.GetLineProperties().GetPosition());
            return;
        }
        int index;

        double directionX      = double.NaN;
        double directionY      = double.NaN;
        index                  = 0;
        foreach (CacheDescriptorBase item in GetObjects())
        {
            // index keeps counting past 2, so it ends up equal to the total number of parameters.
            index++;
            if (index == 1)
            {
                NumericValue firstValue = item as NumericValue;
                
                if (firstValue == null)
                {
                    ApplyTitle(string.Format("item {0} is expected to be a floating point number, but is {1} instead", index, item));
                    return;
                }
                
                directionX = firstValue.GetValue();
            }
            if (index != 2)
            {
                continue;
            }
            
            NumericValue secondValue = item as NumericValue;
            
            if (secondValue == null)
            {
                ApplyTitle(string.Format("item {0} is expected to be a floating point number, but is {1} instead", index, item));
                return;
            }
            
            directionY = secondValue.GetValue();
        }
        // Exactly two parameters are accepted. One parameter leaves index at 1, and three leave it
        // at 3. Both cases report an incomplete vector and leave the brush settings unchanged.
        if (index == 2)
        {
            plotProperties.GetBrushSettings().SetDirection(new Coordinate(directionX, directionY));
            plotProperties.GetBrushSettings().SetOrigin(plotProperties.GetLineProperties().GetPosition());
            return;
        }
        ApplyTitle(string.Format("incomplete direction vector {0}", index));
    }
}
