/// <summary>
/// Names the format after the MessageType member a subclass returns, and creates a new
/// DefaultPlotComponent parser on each call.
/// </summary>
internal abstract class EnumNameProvider : PlotDocument
{
    internal abstract MessageType GetEnumValue();

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName()
    {
        return System.Enum.GetName(typeof(MessageType), GetEnumValue());
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override PlotParserBase CreateParser()
    {
        return new DefaultPlotComponent();
    }
}
