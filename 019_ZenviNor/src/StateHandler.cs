/// <summary>
/// Resets through the base hook, and passes false to ffkn when applying flags.
/// </summary>
internal class StateHandler : ViewControlReader {
protected override void ResetState() {
__nacf30b44d57834a45a6e242d();
}

protected override void ApplyFlags() {
ffkn.ccui(false);
}
}
