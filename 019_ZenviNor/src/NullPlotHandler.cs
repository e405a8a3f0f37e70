/// <summary>
/// Handler for MessageType.Default that produces no plot object: ParseObject only checks its
/// argument and always leaves result null.
/// </summary>
internal sealed class NullPlotHandler : global::EnumNameProvider
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override global::MessageType GetEnumValue()
    {
        return global::MessageType.Default;
    }
    internal override void ParseObject(ref global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject result)
    {
        if (properties == null)
        {
            // Null properties throw ArgumentNullException instead of yielding a null result.
            throw new global::System.ArgumentNullException(global::ResourceStrings2.GetString(-923455965));
        }
        result = null;
    }
}
