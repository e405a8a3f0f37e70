/*
 * Parses the Ul command's arguments into the plot properties' coordinate settings. The first
 * number becomes an integer pattern and the rest become its values, so 3, 0.25, 0.5 sets pattern 3
 * with values 0.25 and 0.5. No arguments clears the settings, locked scale settings skip the
 * command, and a non-numeric argument stops parsing with a title message.
 */
using System;
using System.Collections.Generic;

internal sealed class PltPenSelectCommand : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Ul;
    }

    internal override void ParseObject(
        ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
        out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923461741));

        plotObject = null;
        if (properties.GetScaleSettings().IsLocked())
            return;

        if (GetObjectCount() == 0)
        {
            properties.ClearCoordinates();
            return;
        }

        int index = 0;
        int pattern = 0;
        List<double> values = new List<double>();
        foreach (CacheDescriptorBase item in GetObjects())
        {
            index++;
            NumericValue number = item as NumericValue;
            if (number == null)
            {
                // The message receives the argument's 1-based position and the item, and the
                // properties are left untouched.
                ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), index, item));
                return;
            }

            if (index == 1)
                pattern = (int)number.GetValue();
            else
                values.Add(number.GetValue());
        }

        if (index == 1)
        {
            properties.SetCoordinates(pattern, Array.Empty<double>());
            return;
        }

        properties.SetCoordinates(pattern, values.ToArray());
    }
}
