/*
 * Handles the Fsinit message type. ParseObject only rejects null properties with
 * ArgumentNullException; otherwise it returns a null plot object and changes nothing.
 */
using System;
class PltFsinitCommand : EnumNameProvider {
    [System.Runtime.CompilerServices.SpecialName]
    internal override MessageType GetEnumValue() {
        return MessageType.Fsinit;
    }
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923455527));
        }
        plotObject = null;
    }
}
