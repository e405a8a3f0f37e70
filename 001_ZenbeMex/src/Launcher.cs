/// <summary>
/// Builds a new instance from two DiffData values and runs dobf on it once. The constructor is
/// private, so instances come only through Run.
/// </summary>
internal sealed class Launcher : DiffFormatter {
    private Launcher(DiffData left, DiffData right) : base(left, right) {}

    internal static void Run(DiffData left, DiffData right) {
        Launcher launcher = new Launcher(left, right);
        launcher.dobf();
    }
}
