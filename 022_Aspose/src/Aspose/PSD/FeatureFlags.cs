/*
 * Computes DetectSupport once, when the type is first used, and caches it.
 */
namespace Aspose.PSD
{
  internal static partial class FeatureFlags
  {
    private static readonly bool isSupported;

    static FeatureFlags() => FeatureFlags.isSupported = FeatureFlags.DetectSupport();
  }
}
