/*
 * Turns the elements from GetObjects into a combination of plot lines. A first pass checks that
 * every element is a ByteFlagValue. The main loop then treats enabled elements as commands, found
 * through CommandParserBase.Find and parsed with a NumberDecoder, and disabled elements as X/Y
 * coordinate pairs. Pairs gather into the current point list while the line properties' auak
 * reports true. Otherwise the list is closed into the combination and the position just moves. At
 * the end the combination either goes to the scale settings or is returned through plotObject.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>  
/// Plot (Hpgl, Plt) data parser implementation. Use this class to parse plot file data.   
/// </summary>  
internal sealed class PlotReader : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Pe;
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        // The argument is checked before anything reads from plotProperties.
        if (plotProperties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462380));
        }
        object item = null;
        plotObject = null;
        PltPlotCombo pltPlotCombo = null;

        // The counter is 1-based and names the position of a bad element in the message.
        int elementCounter = 0;
        List<ByteFlagValue> conversionList = new List<ByteFlagValue>();
        plotProperties.GetLineProperties().aual(true);
        // The first element that is not a ByteFlagValue stops parsing with a message, and
        // plotObject stays null.
        foreach (CacheDescriptorBase descriptor in GetObjects())
        {
            item = descriptor;
            elementCounter++;
            ByteFlagValue currentElement = item as ByteFlagValue;
            if (currentElement == null)
            {
                ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), elementCounter, item));
                return;
            }

            conversionList.Add(currentElement);
        }
        // With no elements, the brush position is set to the line's current position and no object
        // is produced.
        if (conversionList.Count <= 0)
        {
            plotProperties.GetBrushSettings().dgnw(plotProperties.GetLineProperties().auas());
            return;
        }
        IEnumerator<ByteFlagValue> ibHpGlCommand = conversionList.GetEnumerator();

        // Both values are passed by reference to each command parser, so a command can change
        // which decoder and which precision later values use. Parsing starts with decoder 8 and
        // precision 0.
        int iterator = 8;
        int coordinatesPrecision = 0;
        bool endOfFile = false;
        bool absoluteCoordinates = false;
        bool restoreLineState = false;
        plotProperties.GetLineProperties().aual(false);
        //for polyline
        List<Offset2D> pltPoints = new List<Offset2D>();

        // The loop ends when the elements run out or when a command parse or a value decode
        // returns true.
        while (!endOfFile)
        {
            endOfFile = !ibHpGlCommand.MoveNext();
            if (endOfFile)
            {
                break;
            }
            if (ibHpGlCommand.Current != null)
            {
                // The flag is set after a pair that only moved the position, so aual(true) is set
                // again before the next non-null element is handled.
                if (restoreLineState)
                {
                    plotProperties.GetLineProperties().aual(true);
                    restoreLineState = false;
                }
                if (ibHpGlCommand.Current.IsEnabled())
                {
                    // An unknown command stops parsing with a message, and any lines collected so
                    // far are not returned.
                    CommandParserBase marker = CommandParserBase.Find(ibHpGlCommand.Current.GetValue());
                    if (marker == null)
                    {
                        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462375), ibHpGlCommand.Current.GetValue()));
                        return;
                    }

                    // Create can return null for an unsupported decoder value, which also stops
                    // parsing.
                    NumberDecoder processor = NumberDecoder.Create(iterator);
                    if (processor == null)
                    {
                        ApplyTitle(string.Format(ResourceStrings2.GetString(-923461924), iterator));
                        return;
                    }

                    endOfFile = marker.TryParse(ibHpGlCommand, processor, ref iterator, ref coordinatesPrecision, plotProperties);
                    // The last command's RequiresPayload decides whether the next coordinate pair
                    // is absolute; the flag is cleared once a pair has been used.
                    absoluteCoordinates = marker.RequiresPayload();
                }
                else
                {
                    NumberDecoder processor = NumberDecoder.Create(iterator);
                    endOfFile = processor.TryDecodeValue(ibHpGlCommand, coordinatesPrecision, out var xValue);

                    // The rounding digits are the precision divided by 3.33 and truncated. For
                    // example, precision 10 gives 3 digits and precision 0 rounds to whole
                    // numbers.
                    xValue = Math.Round(xValue, (int)(coordinatesPrecision / 3.33));
                    if (!endOfFile)
                    {
                        // Y comes from the next element. If the input ends right after X, the pair
                        // is dropped.
                        endOfFile = !ibHpGlCommand.MoveNext();
                        if (!endOfFile)
                        {
                            endOfFile = processor.TryDecodeValue(ibHpGlCommand, coordinatesPrecision, out var yValue);

                            yValue = Math.Round(yValue, (int)(coordinatesPrecision / 3.33));
                            // A pair with NaN is skipped. Because the reset below is not reached,
                            // the absolute flag still applies to the next pair.
                            if (double.IsNaN(xValue) || double.IsNaN(yValue))
                            {
                                continue;
                            }

                            // Relative pairs are added to the current position. For example,
                            // position (100, 50) with values (10, -5) gives (110, 45).
                            if (!absoluteCoordinates)
                            {
                                xValue = plotProperties.GetLineProperties().auas().GetX() + xValue;
                                yValue = plotProperties.GetLineProperties().auas().GetY() + yValue;
                            }
                            else
                            {
                                absoluteCoordinates = false;
                            }

                            // When auak is false, the points gathered so far are closed into a
                            // line and a new list is started. The line and brush positions move to
                            // the pair without adding a point.
                            if (!plotProperties.GetLineProperties().auak())
                            {
                                //create path and write first coordinate
                                pltPlotCombo = CreatePlotLineAndSetCoordinates(plotProperties, pltPoints, pltPlotCombo);
                                pltPoints = new List<Offset2D>();
                                plotProperties.GetLineProperties().auat(new Offset2D((float)xValue, (float)yValue));
                                plotProperties.GetBrushSettings().dgnw(new Offset2D((float)xValue, (float)yValue));
                                restoreLineState = true;
                            }
                            else
                            {
                                // A new list starts with the current position, so the line begins
                                // where the last pair ended. From (0, 0), the pair (5, 5) gives
                                // [(0, 0), (5, 5)].
                                if (pltPoints.Count == 0)
                                {
                                    pltPoints.Add(plotProperties.GetLineProperties().auas());
                                }

                                pltPoints.Add(new Offset2D((float)xValue, (float)yValue));
                                plotProperties.GetLineProperties().auat(new Offset2D((float)xValue, (float)yValue));
                                plotProperties.GetBrushSettings().dgnw(new Offset2D((float)xValue, (float)yValue));
                            }
                        }
                    }
                }
            }
        }
        //End Of File
        if (pltPoints.Count > 0)
        {
            // Points still pending when the input ends are closed into a final line.
            pltPlotCombo = CreatePlotLineAndSetCoordinates(plotProperties, pltPoints, pltPlotCombo);
        }

        if (pltPlotCombo == null)
        {
            return;
        }

        // When edrt reports true, the combination goes to edrz and plotObject stays null.
        if (plotProperties.GetScaleSettings().edrt())
        {
            plotProperties.GetScaleSettings().edrz(pltPlotCombo);
            return;
        }

        plotObject = pltPlotCombo;
    }

    /// <summary>
    /// The first call creates the combination around the new line and later calls add to it. The
    /// list is used as passed, which is why the caller starts a fresh list after each call.
    /// </summary>
    private static PltPlotCombo CreatePlotLineAndSetCoordinates(PltPlotProperties plotProperties, List<Offset2D> pltPoints, PltPlotCombo CurrentPltPlotCombo)
    {
        PltPlotLine pltPlotLine = new PltPlotLine(plotProperties, pltPoints);
        if (CurrentPltPlotCombo == null)
        {
            CurrentPltPlotCombo = new PltPlotCombo(plotProperties, pltPlotLine);
        }
        else
        {
            CurrentPltPlotCombo.AddObject(pltPlotLine);
        }

        return CurrentPltPlotCombo;
    }
}
