using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Handles the Np command, which takes zero operands or exactly one numeric operand.
/// </summary>
internal sealed class PlotPenSelect : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Np;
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

        plotObject = null;

        if (properties.GetScaleSettings().edrt())
            return;

        //1 operand value
        int i = 0;

        // With no operands, the pen count falls back to 8.
        if (this.GetObjectCount() == 0)
        {
            properties.GetLineProperties().auap(8);
        }
        else
        {
            int PenNum = 0;
            foreach (CacheDescriptorBase token in this.GetObjects())
            {
                i++;

                if (i == 1)
                {
                    var v = token as NumericValue;
                    if (v == null)
                    {
                        this.ApplyTitle(String.Format("Wrong type of the {0}th operand: `{1}`", i, token));
                        return;
                    }

                    // A fractional value is truncated toward zero by the int cast, so 2.9 becomes
                    // 2.
                    PenNum = (int)v.GetValue();
                }
            }

            // Extra operands are rejected rather than ignored, and the properties are left
            // unchanged.
            if (i != 1)
            {
                this.ApplyTitle(String.Format("Wrong number of operands: `{0}`", i));
                return;
            }

            properties.GetLineProperties().auap(PenNum);
        }
    }
}
