/*
 * Handles the Td plot command by setting dgny on the brush settings from at most one numeric
 * parameter. With no parameters dgny is set to false. With one numeric parameter, a value of 1
 * sets it true and any other value sets it false. A non-numeric first parameter, or more than one
 * parameter, is reported through buau and leaves the setting unchanged.
 */
using ZenviNor.FileFormats.Plt.PltParsers;
using System;

/// <summary>
/// Handles the plot command that takes a single on/off parameter.
/// </summary>
internal sealed class PlotCommandHandler : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Td;
    }

    /// <summary>
    /// Override plot object creation method
    /// </summary>
    /// <param name="plotProps">Plot properties</param>
    /// <param name="plotItem">Plot item returned</param>
    internal override void ParseObject(ref PltParser.PltPlotProperties plotProps, out PltParser.PltPlotItems.PltPlotObject plotItem)
    {
        if (plotProps == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923461703));
        }

        plotItem = null;

        // When edrt() is true the command is skipped and plotItem stays null.
        if (plotProps.GetScaleSettings().edrt())
        {
            return;
        }

        if (buak() == 0)
        {
            plotProps.GetBrushSettings().dgny(false);
            return;
        }

        int turnSetting = 0;

        int paramIndex = 0;
        foreach (CacheDescriptorBase param in this.bual())
        {
            paramIndex++;

            if (paramIndex == 1) // Only accept one parameter
            {
                var pltPenObj = param as NumericValue;
                if (pltPenObj == null)
                {
                    buau(string.Format(ResourceStrings2.GetString(-923462771), paramIndex,
                        param));
                    return;
                }

                var val = pltPenObj.GetValue();
                // The value is cast to int, and only a result of exactly 1 sets the flag true.
                turnSetting = (int) val;
            }
        }

        // paramIndex counts every parameter, even after the first. Two parameters therefore land
        // in the else branch and are reported with their count.
        if (paramIndex == 1)
        {
            plotProps.GetBrushSettings().dgny(turnSetting == 1);
        }
        else
        {
            buau(string.Format(ResourceStrings2.GetString(-923462698), paramIndex));
        }
    }
}
