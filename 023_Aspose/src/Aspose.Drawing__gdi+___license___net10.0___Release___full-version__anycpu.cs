/// <summary>
/// Offers a registration hook that takes a report sink and does nothing.
/// </summary>
internal static class AssemblyLabel {
    public static void Register(ReportSink sink) {
    }
}
