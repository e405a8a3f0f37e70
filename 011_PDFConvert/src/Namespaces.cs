// The namespaces PDFConvert.View, PDFConvert.Conversions and PDFConvert.Helper, which App, WinMain and
// PageFileList import without using any of their types.
namespace PDFConvert.View
{
    internal static class NamespaceMarker
    {
    }
}

namespace PDFConvert.Conversions
{
    internal static class NamespaceMarker
    {
    }
}

namespace PDFConvert.Helper
{
    internal static class NamespaceMarker
    {
    }
}
