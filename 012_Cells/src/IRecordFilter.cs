/// <summary>
/// IOptionSet extension that filters an IPdfValue, optionally with a takePercent flag.
/// </summary>
internal interface IRecordFilter : IOptionSet
{
    IPdfValue Filter(IPdfValue af);

    IPdfValue Filter(IPdfValue af, bool takePercent);
}
