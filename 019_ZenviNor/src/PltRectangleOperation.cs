using System;
using System.Text;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;

/// <summary>
/// Plot action that draws a rectangle from the current position to the given corner.
/// </summary>
internal sealed class PltRectangleOperation : KindBase
{
    #region Methods

    /// <summary>
    /// Gets the operation code of this action.
    /// </summary>
    internal override OperationCode GetKind()
    {
        return OperationCode.Ea;
    }

    /// <summary>
    /// Creates the plot object described by the action.
    /// </summary>
    /// <param name="pltPlotProperties">PLT plot properties</param>
    /// <param name="plotObject">Plt plot object</param>
    /// <exception cref="ArgumentNullException">Thrown when the properties are null.</exception>
    internal override void ParseObject(ref PltPlotProperties pltPlotProperties, out PltPlotObject plotObject)
    {
        // Null properties are rejected before anything else, because every later step reads the
        // scale settings and line properties from them.
        if (pltPlotProperties == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462578));

        // The out value must be set on every path, so it starts as null and stays null when the
        // buffer is suspended or the arguments are rejected.
        plotObject = null;

        // if the buffer is suspended then exit
        if (pltPlotProperties.GetScaleSettings().IsSuspended())
            return;

        // read the number of implemented instructions
        int argc = 0;
        float x = 0f;
        float y = 0f;

        // processing every instruction
        object _argv = null;
        foreach (object inst in GetObjects())
        {
            _argv = inst;

            // Arguments are counted as they are read, so more than two are still counted for the
            // later check even though only the first two are used.
            switch (++argc)
            {
                case 1:
                {
                    NumericValue _argv_NumericValue = _argv as NumericValue;
                    if (_argv_NumericValue == null)
                    {
                        // A non-numeric argument reports its position and value and leaves no plot
                        // object.
                        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), argc, _argv)); return;
                    }
                    x = (float)_argv_NumericValue.GetValue();
                    break;
                }
                case 2:
                {
                    NumericValue _argv_NumericValue = _argv as NumericValue;
                    if (_argv_NumericValue == null)
                    {
                        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), argc, _argv)); return;
                    }
                    y = (float)_argv_NumericValue.GetValue();
                    break;
                }
            }
        }

        // checking the number of implemented instruction
        if (argc < 1 || argc > 2)
        {
            // Zero arguments or more than two are rejected, so a single argument gives a corner
            // with y left at zero.
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), argc));
            return;
        }

        Offset2D corner = new Offset2D(x, y);
        // The scale settings stay suspended while the object is added and are resumed afterwards,
        // which makes a nested call return early at the suspension check above.
        pltPlotProperties.GetScaleSettings().Suspend();

        // checking whether the corner differs from the current position
        if (corner != pltPlotProperties.GetLineProperties().GetCurrentPosition())
        {
            // creating the appropriate plot object
            plotObject = new PltPlotRectangle(pltPlotProperties, corner);
            // A second instance is built for the scale settings, so the out object and the
            // registered one are distinct objects.
            pltPlotProperties.GetScaleSettings().Add(new PltPlotRectangle(pltPlotProperties, corner));
        }
        else
        {
            // a rectangle without extent is drawn as a point
            plotObject = new PltPlotPoint(pltPlotProperties,
                pltPlotProperties.GetLineProperties().GetCurrentPosition().GetX(),
                pltPlotProperties.GetLineProperties().GetCurrentPosition().GetY());
            // A corner equal to the current position has no extent, so a point at that position is
            // registered instead of a rectangle.
            pltPlotProperties.GetScaleSettings().Add(new PltPlotPoint(pltPlotProperties,
                pltPlotProperties.GetLineProperties().GetCurrentPosition().GetX(),
                pltPlotProperties.GetLineProperties().GetCurrentPosition().GetY()));
        }

        pltPlotProperties.GetScaleSettings().Resume();
    }

    #endregion Methods
}
