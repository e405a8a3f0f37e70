/// <summary>
/// Throws InvalidStateException only when a non-null state reports busy; a null state passes.
/// </summary>
[MarkerAttribute2]
internal static class StateGuard {
  [MarkerAttribute2]
  public static void ThrowIfBusy(StateSource state, string message) {
    if (state != null && state.IsBusy()) {
      throw new InvalidStateException(message);
    }
  }
}
