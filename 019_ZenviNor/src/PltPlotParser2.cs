/// <summary>
/// Reports the Fsquery message type. ParseObject produces no plot object: it only throws
/// ArgumentNullException when properties is null, and otherwise sets plotObject to null.
/// </summary>
internal sealed class PltPlotParser2 : EnumNameProvider
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override MessageType GetEnumValue()
    {
        return MessageType.Fsquery;
    }

    internal override void ParseObject(ref global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new global::System.ArgumentNullException(global::ResourceStrings2.GetString(-923455565));
        }

        plotObject = null;
    }
}
