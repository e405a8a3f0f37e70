/*
 * Defines the page-type attribute, offering a shared Instance and a Parse method that attaches a
 * value to a new attribute.
 */
using System.Diagnostics;

internal sealed partial class PageType : AttributeBase
{
    #region KnownAttributes

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PageType Instance = new PageType("page-type");

    internal static PageType Parse(string value)
    {
        // The result of WithValue is cast with as, so Parse returns null if that result is not a
        // PageType.
        return new PageType("page-type").WithValue(value) as PageType;
    }
    #endregion
}
