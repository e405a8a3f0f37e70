/*
 * Handles the Ro plot command by setting the point rotation from a single numeric argument.
 * ParseObject always leaves plotObject null and acts only by changing properties or by reporting a
 * message through ApplyTitle.
 */
using System;

internal sealed class PltPenHandler : KindBase
{
    #region Methods

    internal override OperationCode GetKind()
    {
        return OperationCode.Ro;
    }

    internal override void ParseObject(
        ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
        out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462083));
        }

        plotObject = null;

        // Fixed scale settings leave the rotation untouched, and no arguments reset it to 0.
        if (properties.GetScaleSettings().IsFixed())
        {
            return;
        }

        if (GetObjectCount() == 0)
        {
            properties.GetPointSettings().SetRotation(0);
            return;
        }

        int rotation = 0;
        int count = 0;
        // The loop counts every argument but reads only the first. That argument must be a
        // NumericValue, and its value is cast to int, dropping any fraction. With two or more
        // arguments the rotation is not applied and a message with the count is reported.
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

                rotation = (int)number.GetValue();
            }
        }

        if (count == 1)
        {
            properties.GetPointSettings().SetRotation(rotation);
            return;
        }

        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
    }

    #endregion
}
