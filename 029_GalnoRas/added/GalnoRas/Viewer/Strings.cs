// Stand-in for the Viewer's resource strings: their resource file is not in the tree. Written only so that its callers
// compile: it holds no text.
namespace GalnoRas.Viewer
{
    internal static class Strings
    {
        internal static string NestedSlash
        {
            get { throw new System.NotSupportedException(); }
        }
    }
}
