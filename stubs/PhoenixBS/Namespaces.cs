// Stand-in for the namespace PhoenixBS.KeyhouseIntegration, which 017_DaldaNo imports without using any of its types.
namespace PhoenixBS.KeyhouseIntegration
{
    internal static class NamespaceMarker
    {
    }
}
