/// <summary>
/// Returns two linked parts: an IStringLookup first and an IPlotBuilder second.
/// </summary>
internal interface IPairProvider{IStringLookup GetFirst();IPlotBuilder GetSecond();}
