/// <summary>
/// Plot command that answers with MessageType.Dinquire and produces no plot object. Parsing throws
/// ArgumentNullException when the plot properties are null and otherwise sets the output object to
/// null.
/// </summary>
internal sealed class PltNullCommand : EnumNameProvider
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override MessageType GetEnumValue()
    {
        return MessageType.Dinquire;
    }

    internal override void ParseObject(
        ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties plotProperties,
        out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject next)
    {
        if (plotProperties == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923455960));
        }

        next = null;
    }
}
