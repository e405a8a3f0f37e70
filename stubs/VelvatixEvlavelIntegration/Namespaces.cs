// Stand-in for the namespace VelteTix.EvlavelIntegration, which 015_GarlaZo imports without using any of its types.
namespace VelteTix.EvlavelIntegration
{
    internal static class NamespaceMarker
    {
    }
}
