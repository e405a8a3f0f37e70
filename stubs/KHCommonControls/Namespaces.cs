// Stand-in for the namespaces EvlavelCommon and KHSecurityX, which 015_GarlaZo imports without using any of their types.
namespace EvlavelCommon
{
    internal static class NamespaceMarker
    {
    }
}

namespace KHSecurityX
{
    internal static class NamespaceMarker
    {
    }
}
