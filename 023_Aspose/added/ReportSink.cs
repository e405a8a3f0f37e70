/// <summary>
/// The values of ReportSink that its callers name; the members are those its uses name, listed by name.
/// </summary>
internal enum ReportSink
{
    Drawing,
    Medium,
}
