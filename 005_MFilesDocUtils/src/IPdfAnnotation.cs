/*
 * Declares the read-only COM view of one PDF annotation: its text, contents, full name and page.
 */
using System.Runtime.InteropServices;

namespace MFiles.DocUtils
{
    [Guid("12DBA9D4-41C8-4c9e-B1AA-08E06BABCE7B")]
    [ComVisible(true)]
    public interface IPdfAnnotation
    {
        string Text { get; }
        string Contents { get; }
        string FullName { get; }
        int Page { get; }
    }
}
