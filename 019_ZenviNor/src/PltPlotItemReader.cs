/*
 * Parses a plot command whose parameters come in x, y pairs. Each pair yields a segment, either a
 * line or a one-character text item, and all segments are collected into one combo. With no
 * segments, the current position becomes a single point or character. The result goes to the scale
 * settings when their flag is set; otherwise it goes out through plotObject.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotItemReader : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Pd;
    }
    /// <summary>
    /// Parses the specified plotProperties.
    /// </summary>
    /// <param name="plotProperties">The plot properties.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        if (plotProperties == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462385));
        // This is called before any parameter is read, so it takes effect even when parsing stops
        // early.
        plotProperties.GetLineProperties().aual(true);
        plotObject = null;
        int count = 0;
        float xFirst = 0;
        PltPlotCombo tempCombo = null;
        count = 0;
        // Parameters are paired: count rises to 2 and then resets to 0. A trailing odd parameter
        // is stored in xFirst and never used, so for 10, 20, 30 only one segment, for (10, 20), is
        // built.
        foreach (CacheDescriptorBase param in GetObjects())
        {
            count++;
            if (count == 1)
            {
                var tmp = param as NumericValue;
                // A non-numeric parameter reports its position and value through ApplyTitle and
                // returns with plotObject null, dropping any segments already collected.
                if (tmp == null)
                {
                    this.ApplyTitle(String.Format(ResourceStrings2.GetString(-923462771), count, param));
                    return;
                }
                xFirst = (float)tmp.GetValue();
            }
            if (count == 2)
            {
                NumericValue tmp = param as NumericValue;
                if (tmp == null)
                {
                    this.ApplyTitle(String.Format(ResourceStrings2.GetString(-923462771), count, param));
                    return;
                }

                var yFirst = (float)tmp.GetValue();
                PltPlotObject tempSegment = null;
                // When auai() is true, the pair only moves the line and brush positions, adding a
                // character item when auag() is not -1. Otherwise a PltPlotLine is built from
                // auas() and the pair before the positions move.
                if (plotProperties.GetLineProperties().auai())
                {
                    plotProperties.GetLineProperties().auat(new Offset2D(xFirst, yFirst));
                    plotProperties.GetBrushSettings().dgnw(new Offset2D(xFirst, yFirst));

                    if (plotProperties.GetLineProperties().auag() != -1)
                    {
                        // The byte cast keeps only the low eight bits of auag(), which are decoded
                        // as UTF-8 into a one-character string.
                        tempSegment = new PltPlotChars(plotProperties, Encoding.UTF8.GetString(new byte[] { (byte)plotProperties.GetLineProperties().auag() }));
                    }
                }
                else
                {
                    tempSegment = new PltPlotLine(plotProperties, plotProperties.GetLineProperties().auas(), new Offset2D(xFirst, yFirst), false);
                    plotProperties.GetLineProperties().auat(new Offset2D(xFirst, yFirst));
                    plotProperties.GetBrushSettings().dgnw(new Offset2D(xFirst, yFirst));
                }

                if (tempSegment != null)
                {
                    if (tempCombo == null)
                    {
                        tempCombo = new PltPlotCombo(plotProperties, tempSegment);
                    }
                    else
                    {
                        tempCombo.AddObject(tempSegment);
                    }
                }
                count = 0;
            }
        }
        // Reached when no pair produced a segment, including when there were no parameters at all;
        // in auai() mode with auag() equal to -1, nothing is produced.
        if (tempCombo == null)
        {
            PltPlotObject myTempSeg = null;

            if (plotProperties.GetLineProperties().auai())
            {
                if (plotProperties.GetLineProperties().auag() != -1)
                {
                    myTempSeg = new PltPlotChars(plotProperties, Encoding.UTF8.GetString(new byte[] { (byte)plotProperties.GetLineProperties().auag() }));
                }
            }
            else
            {
                myTempSeg = new PltPlotPoint(plotProperties, plotProperties.GetLineProperties().auas().GetX(), plotProperties.GetLineProperties().auas().GetY());
            }
            if (myTempSeg != null)
            {
                // When edrt() is true, the object goes to edrz and plotObject stays null.
                if (plotProperties.GetScaleSettings().edrt() == true)
                {
                    plotProperties.GetScaleSettings().edrz(myTempSeg);
                }
                else
                {
                    plotObject = myTempSeg;
                }
            }
            return;
        }
        else
        {
            if (plotProperties.GetScaleSettings().edrt() == true)
            {
                plotProperties.GetScaleSettings().edrz(tempCombo);
            }
            else
            {
                plotObject = tempCombo;
            }
        }
    }
}
