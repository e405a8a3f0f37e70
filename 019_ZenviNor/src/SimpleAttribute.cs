/*
 * Wraps a coded value as either the catalog's default marker, matched by reference, or an integer
 * code taken from the truncated weight of the value read as a length.
 */
using System.Drawing.Imaging;

internal sealed class SimpleAttribute : TypedWrapper
{
    private bool isDefault;
    private int code;

    private SimpleAttribute(CodedValue win)
      : base(win)
    {
        if (ReferenceEquals(win, StyleCatalog.Primitives2.Default))
        {
            isDefault = true;
        }
        else
        {
            code = (int) CssLength.FromAny(win).Weight();
        }
    }

    internal static SimpleAttribute Create(CodedValue e) => new SimpleAttribute(e);

    public bool IsDefault() => isDefault;

    public int GetCode() => code;
}
