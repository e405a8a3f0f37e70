/*
 * Sets the plot bounds from zero, one or two numeric parameters, then notifies the point settings'
 * observer and rescales line properties so both follow the new extents. Nothing happens while the
 * scale settings are frozen. A non-numeric parameter, or more than two parameters, reports a
 * formatted title message and leaves the bounds unchanged.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PsPlotCommand : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Ps;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462017));
        }

        plotObject = null;

        if (properties.GetScaleSettings().IsFrozen())
        {
            return;
        }

        if (GetObjectCount() == 0)
        {
            // With no parameters the bounds reset through the argument-free SetExtents, followed
            // by the same notify-and-rescale steps as below.
            properties.GetPointSettings().GetPlotBounds().SetExtents();

            properties.GetPointSettings().GetObserver().Notify(properties.GetPointSettings());

            properties.GetLineProperties().ApplyScaling(properties.GetPointSettings().GetPlotBounds().GetScaling());

            return;
        }

        int count;
        int length;
        int width;
        length = 0;
        width = 0;
        count = 0;

        // Only the first two parameters are type-checked; count keeps growing so that the check
        // after the loop can reject longer lists.
        foreach (CacheDescriptorBase parameter in GetObjects())
        {
            count++;

            if (count == 1)
            {
                NumericValue lengthValue = parameter as NumericValue;

                if (lengthValue == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, parameter));
                    return;
                }

                length = (int)lengthValue.GetValue();
            }

            if (count == 2)
            {
                NumericValue widthValue = parameter as NumericValue;

                if (widthValue == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, parameter));
                    return;
                }

                width = (int)widthValue.GetValue();
            }
        }

        if (count == 1 || count == 2)
        {
            // The first value becomes the Y extent and the second the X extent, and a single value
            // keeps the current maximum X. Values 1000 and 2000 give bounds from (0,0) to
            // (2000,1000).
            properties.GetPointSettings().GetPlotBounds().SetExtents(new Offset2D(0f, 0f), new Offset2D(count == 2 ? width : properties.GetPointSettings().GetPlotBounds().GetMaximum().GetX(), length));

            properties.GetPointSettings().GetObserver().Notify(properties.GetPointSettings());

            // Rescaling comes after notification and reads its scaling from the updated bounds.
            properties.GetLineProperties().ApplyScaling(properties.GetPointSettings().GetPlotBounds().GetScaling());
            return;
        }

        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
    }
}
