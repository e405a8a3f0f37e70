/// <summary>
/// IsUnsupported returns false on every call and reads no state.
/// </summary>
internal static class FeatureFlags3 {
 internal static bool IsUnsupported() {
  return false;
 }
}
