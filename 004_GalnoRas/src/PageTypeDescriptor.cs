/*
 * Describes the page-type data attribute, either as a shared instance or as a new copy that
 * carries a given value.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
internal sealed partial class PageTypeDescriptor : HtmlDataAttribute {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageTypeDescriptor PageType = new PageTypeDescriptor("page-type");
    /// <summary>
    /// Yields null if SetValue returns something other than a PageTypeDescriptor.
    /// </summary>
    internal static PageTypeDescriptor FromName(string name) => new PageTypeDescriptor("page-type").SetValue(name) as PageTypeDescriptor;
}
