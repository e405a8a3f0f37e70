/// <summary>
/// Provides predicates that always return false.
/// </summary>
internal static class NoOpPredicates
{
  /// <summary>
  /// Always returns false, whatever source is given.
  /// </summary>
  internal static bool Reject(BindingSource source)
  {
    return false;
  }

  /// <summary>
  /// Takes no arguments and always returns false.
  /// </summary>
  internal static bool RejectAll()
  {
    return false;
  }
}
