/*
 * Handles one plot command by checking that its parameters come in pairs. When one parameter is
 * left over it reports a formatted title message; otherwise it marks itself initialized and hands
 * the properties to a new parsing chain.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class BpPlotCommand : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Bp;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        plotObject = null;

        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462427));
        }

        int count = 0;
        // count toggles between 1 and 0, so after the loop it is 1 exactly when the number of
        // parameters is odd; three parameters, for example, leave it at 1.
        foreach (CacheDescriptorBase parameter in GetObjects())
        {
            count++;

            if (count == 2)
            {
                count = 0;
            }
        }

        if (count == 1)
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
            return;
        }

        // Initialization is marked before the chain runs, and plotObject is whatever the new chain
        // returns through its out argument.
        SetInitialized(true);
        new PltParsingChain().ParseObject(ref properties, out plotObject);
    }
}
