/*
 * Handles the Iw plot command. Unless the scale settings' edrt check returns true, it calls ffpe
 * on the point settings' cncg object: with no arguments when the command has no operands, or with
 * two points built from exactly four numeric operands. Operand errors are reported through
 * ApplyTitle and leave the settings unchanged, and plotObject is always left null.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PlotCommandNoOp : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Iw;
    }

    /// <summary>
    /// Interprets the implemented user command and processes its operand token list.
    /// </summary>
    /// <param name="properties">The plotter properties (&quot;context&quot;) used during command processing.</param>
    /// <param name="plotObject">Out parameter. Can contain an apropriate plot-item object if required.</param>
    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
            throw new ArgumentNullException("plp"); //plp - "The plotter properties (context) used during command processing."

        // Assigned before any early return, so every normal exit leaves the out parameter null.
        plotObject = null;

        // When edrt reports true, the command is skipped entirely and even malformed operands go
        // unreported.
        if (properties.GetScaleSettings().edrt())
            return;

        if (this.GetObjectCount() == 0)
        {
            properties.GetPointSettings().cncg().ffpe();
        }
        else
        {
            // i serves as both the operand position and the final operand count.
            int i = 0;
            float P1X = float.NaN;
            float P1Y = float.NaN;
            float P2X = float.NaN;
            float P2Y = float.NaN;

            foreach (CacheDescriptorBase token in this.GetObjects())
            {
                i++;

                // Each position checks its own type. A non-numeric token stops processing at once,
                // so later operands are never inspected. Operands past the fourth are only
                // counted.
                if (i == 1)
                {
                    var v = token as NumericValue;
                    if (v == null)
                    {
                        this.ApplyTitle(String.Format("Wrong type of the {0}th operand: `{1}`", i, token));
                        return;
                    }

                    P1X = (float)v.GetValue();
                }

                if (i == 2)
                {
                    var v = token as NumericValue;
                    if (v == null)
                    {
                        this.ApplyTitle(String.Format("Wrong type of the {0}th operand: `{1}`", i, token));
                        return;
                    }

                    P1Y = (float)v.GetValue();
                }

                if (i == 3)
                {
                    var v = token as NumericValue;
                    if (v == null)
                    {
                        this.ApplyTitle(String.Format("Wrong type of the {0}th operand: `{1}`", i, token));
                        return;
                    }

                    P2X = (float)v.GetValue();
                }

                if (i == 4)
                {
                    var v = token as NumericValue;
                    if (v == null)
                    {
                        this.ApplyTitle(String.Format("Wrong type of the {0}th operand: `{1}`", i, token));
                        return;
                    }

                    P2Y = (float)v.GetValue();
                }
            }

            // Five operands reach here with i = 5 and fail. Three operands leave P2Y as NaN but
            // also fail here, so ffpe only ever receives fully set points.
            if (i != 4)
            {
                this.ApplyTitle(String.Format("Wrong number of operands: `{0}`", i));
                return;
            }

            // Operands 0, 0, 100, 50 give the points (0,0) and (100,50).
            properties.GetPointSettings().cncg().ffpe(new Offset2D(P1X, P1Y), new Offset2D(P2X, P2Y));
        }
    }
}
