/*
 * Opens a named resource stream through ng.l, keyed on Document's type.
 */
using System.IO;

namespace ZenbeMex
{
    internal static class Kab
    {
        public static Stream a(string resourceName)
        {
            return ng.l(resourceName, typeof(Document));
        }
    }
}
