/*
 * A resolver that reports MessageType.Fsdownload as its enum value. Its parse step only validates
 * its input.
 */
using System;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;

internal sealed class PltObjectResolver2 : EnumNameProvider
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override MessageType GetEnumValue()
    {
        return MessageType.Fsdownload;
    }
    
    internal override void ParseObject(ref PltPlotProperties a, out PltPlotObject b)
    {
        // A null properties reference throws; otherwise the output is always null.
        if (a == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923455532));
        }
        
        b = null;
    }
}
