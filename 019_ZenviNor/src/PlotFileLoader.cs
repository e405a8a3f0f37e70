/*
 * Handles the Enter message type by choosing a plot parser: it scans its objects for a disabled
 * FlaggedIdentifier whose index is the Label item code, then compares that label's text with two
 * resource strings.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PlotFileLoader : EnumNameProvider
{
    internal override MessageType GetEnumValue()
    {
        return MessageType.Enter;
    }

    internal override bool __n9d61eabfa9d1de6bf52303cd()
    {
        return true;
    }

    internal override PlotParserBase __n30bc805a8afac7153d20ac65()
    {
        FlaggedIdentifier cadPartStructure = null;
        string label = null;
        // Records that are not FlaggedIdentifier, or whose label text matches neither string, are
        // skipped and the scan goes on; the first match returns a PltStreamParser.
        foreach (CacheDescriptorBase record in this.GetObjects())
        {
            if ((cadPartStructure = record as FlaggedIdentifier) == null)
            {
                continue;
            }

            if (!cadPartStructure.GetEnabled() && Enum.IsDefined(typeof(ItemCode), cadPartStructure.GetIndex()) && cadPartStructure.GetIndex() == ItemCode.Label)
            {
                label = cadPartStructure.GetText();
                if (label == ResourceStrings2.GetString(-923455998))
                {
                    return new PltStreamParser();
                }

                if (label == ResourceStrings2.GetString(-923455978))
                {
                    return new PltStreamParser();
                }
            }
        }
        // With no matching label, including an empty object list, a DefaultPlotComponent is
        // returned.
        return new DefaultPlotComponent();
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        if (plotProperties == null)
        {
            throw new ArgumentNullException("plotProperties");
        }

        // After the null check, no plot object is produced.
        plotObject = null;
    }
}
